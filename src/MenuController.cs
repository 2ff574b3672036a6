/*
 * Sets up the menu scene: Awake fixes the canvas reference resolution, finds and hides the dialog
 * panels, builds sprite lookups, loads city data and has the airplane, city and free-flight
 * containers build themselves using the shared offset and canvas width. Start schedules an
 * interstitial ad, checks the premium state and credits fuel for hours passed since the last
 * reminder was set. Update maps the Escape key onto closing the topmost open dialog or toggling
 * the quit prompt. UpdatePurchaseInfo saves receipts and marks the matching city or airplane
 * button as bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public ButtonFuel buttonFuel;
    public GameObject airplaneGroupButtonTemplate;
    public GameObject cityButtonTemplate;
    public GameObject airplanesContainerTemplate;
    public GameObject missionsContainerTemplate;
    public GameObject lockedImagePrefab;
    public GameObject downloadsManagerPrefab;
    [HideInInspector]
    public GameObject promotionDialog;

    private GameObject errorMessage;
    private GameObject quitMessage;
    private GameObject fuelDialog;
    private GameObject offerDialog;
    public GameObject weatherDialog;

    public Sprite[] airplaneGroupsTextures;
    public Sprite[] airplaneTextures;
    public Sprite[] citiesTextures;
    public Sprite[] missionNumberSprites;
    public Sprite upperOwnedImage;
    public Sprite upperBuyImage;
    public Sprite upperDownloadImage;
    public Sprite lowerOwnedImage;
    public Sprite lowerBuyImage;
    public Sprite lowerDownloadImage;
    public Sprite lowerToDowloadImage;
    public Sprite doneMissionSprite;
    [HideInInspector]
    public bool hasMultipleAirplaneGroups;
    [HideInInspector]
    public Dictionary<string, Sprite> airplaneGroupsTexturesDictionary;
    [HideInInspector]
    public Dictionary<string, Sprite> airplaneTexturesDictionary;
    [HideInInspector]
    public Dictionary<string, Sprite> citiesTexturesDictionary;
    [HideInInspector]
    public static List<DefinitionCity> citiesDefinitions;
    [HideInInspector]
    public Dictionary<string, List<DefinitionAirport>> airportsDefinitions;
    [HideInInspector]
    public int leftOffsetPixels;
    [HideInInspector]
    public int canvasX;
    [HideInInspector]
    public BundlesDownloader downloader;
    [HideInInspector]
    public GameObject imageCityPlus = null;
    [HideInInspector]
    public Dictionary<string, MenuButtonCity> citiesButtonsBundles;
    [HideInInspector]
    public Dictionary<string, MenuButtonAirplane> airplanesButtonsBundles;

    private ButtonPlay buttonPlay;
    private bool enableInAppCallback;

    [HideInInspector]
    public MenuContainerFreeFlight freeFlightContainer;
    [HideInInspector]
    public InAppManager inapps;
    [HideInInspector]
    public WeekPromotion weeklyPromotion;

    [HideInInspector]
    public Vector2 referenceResolution;

    [HideInInspector]
    public static Dictionary<string, DefinitionAirplane> airplaneDefinitions = null;
    
    private MenuContainerAirplaneGroups menuContainerAirplaneGroups;

    /// <summary>
    /// Both the Premium and Underground platform types count as the full game; every other type
    /// does not.
    /// </summary>
    public static bool IsFullGame()
    {
        if (PublishSettingsController.publishingPlatform.platformType == PublishingPlatform.PlatformType.Premium ||
            PublishSettingsController.publishingPlatform.platformType == PublishingPlatform.PlatformType.Underground)
        {
            return true;
        }
        return false;
    }

    void Awake()
    {
        var resolution = GetComponent<CanvasScaler>();
        // canvasX below is read from this value, so all layout widths in the menu assume a 2560
        // wide canvas.
        resolution.referenceResolution = new Vector2(2560, 1536);

        if (MenuController.IsFullGame())
        {
            GameObject.Find("ImageWeekPromotion").SetActive(false);
        }

        referenceResolution = resolution.referenceResolution;

        airplaneDefinitions = new Dictionary<string, DefinitionAirplane>();
        inapps = FindObjectOfType<InAppManager>();
        weeklyPromotion = FindObjectOfType<WeekPromotion>();

        // GameObject.Find only returns active objects, so each panel is found while still active
        // and kept in a field before being hidden; it could not be found by name again afterwards.
        errorMessage = GameObject.Find("ErrorDialogPanel");
        errorMessage.SetActive(false);
        quitMessage = GameObject.Find("QuitDialogPanel");
        quitMessage.SetActive(false);
        fuelDialog = GameObject.Find("ImageBuyFuel");
        fuelDialog.SetActive(false);
        offerDialog = GameObject.Find("PanelOffers");
        offerDialog.SetActive(false);

        promotionDialog = GameObject.Find("PanelWeekPromotion");
        // The promotion is started while its panel is still active and only then hidden.
        if (!MenuController.IsFullGame())
        {
            weeklyPromotion.OnStartGamePromotion();
        }
        promotionDialog.SetActive(false);

        weatherDialog = GameObject.Find("WeatherManager");
        // Initialized before it is deactivated.
        weatherDialog.GetComponent<WeatherManager>().Initialize();
        weatherDialog.SetActive(false);

        TGMediation.HideBanner();

        freeFlightContainer = FindObjectOfType<MenuContainerFreeFlight>();
        // Stays false until the end of Awake, so an UpdatePurchaseInfo call arriving while the
        // containers load only stores the receipt and leaves the buttons untouched.
        enableInAppCallback = false;

        InAppManager.OwnProducts();

        buttonPlay = FindObjectOfType<ButtonPlay>();

        imageCityPlus = GameObject.Find("ImageCityPlus");
        imageCityPlus.SetActive(false);

        // A downloader from an earlier scene is reused; only when none exists is one created from
        // the prefab.
        if (FindObjectOfType<BundlesDownloader>() == null)
        {
            Instantiate(downloadsManagerPrefab);
        }

        downloader = FindObjectOfType<BundlesDownloader>();
        downloader.Initialize();

        airplaneTexturesDictionary = new Dictionary<string, Sprite>();
        airplaneGroupsTexturesDictionary = new Dictionary<string, Sprite>();
        citiesTexturesDictionary = new Dictionary<string, Sprite>();
        citiesButtonsBundles = new Dictionary<string, MenuButtonCity>();
        airplanesButtonsBundles = new Dictionary<string, MenuButtonAirplane>();

        // Keys are lowercased and trimmed names; Dictionary.Add throws on a duplicate key, so two
        // sprites whose names differ only in case or surrounding spaces cannot both be listed.
        for (int i = 0; i < airplaneTextures.Length; ++i)
        {
            airplaneTexturesDictionary.Add(airplaneTextures[i].name.ToLower().Trim(), airplaneTextures[i]);
		}
		
        for (int i = 0; i < airplaneGroupsTextures.Length; ++i)
        {
            airplaneGroupsTexturesDictionary.Add(airplaneGroupsTextures[i].name.ToLower().Trim(), airplaneGroupsTextures[i]);
		}

        for (int i = 0; i < citiesTextures.Length; ++i)
        {
            citiesTexturesDictionary.Add(citiesTextures[i].name.ToLower().Trim(), citiesTextures[i]);
		}

        TGMediation.ResumeGame();

        // A negative offset makes neighbouring menu items overlap by 78 units.
        leftOffsetPixels = -78;
        canvasX = (int)resolution.referenceResolution.x;
        citiesDefinitions = new List<DefinitionCity>();
        // Cities are loaded from the Resources folder and ordered by menuOrder before the
        // containers read them.
        TextAsset citiesXML = (TextAsset)Resources.Load("Menu/Data/Cities/Cities");
        ObjectDefinition.LoadXmlIntoList(citiesXML.text, citiesDefinitions);
        citiesDefinitions.Sort((city1, city2) => city1.menuOrder.CompareTo(city2.menuOrder));

        // Created empty here and handed to the free-flight container below.
        airportsDefinitions = new Dictionary<string, List<DefinitionAirport>>();

        menuContainerAirplaneGroups = FindObjectOfType<MenuContainerAirplaneGroups>();
        // The airplane groups container is kept in a field because SelectWeeklyPromoAirplane uses
        // it later.
        menuContainerAirplaneGroups.LoadAirplaneGroups(leftOffsetPixels, canvasX);

        FindObjectOfType<MenuContainerCities>().LoadCities(leftOffsetPixels, canvasX);

        FindObjectOfType<MenuContainerFreeFlight>().Initialize(airportsDefinitions);

        TGGameManager.goToDestinationCity = false;

        enableInAppCallback = true;
    }

    void Start()
    {
        // Invoke calls ShowInterstitial by name a quarter of a second after Start.
        Invoke("ShowInterstitial", 0.25f);

        InAppManager.CheckPremium();
        
        checkPush();
    }

    void Update()
    {
        // Escape closes only the first open dialog in this order: error, fuel, offers, promotion,
        // weather. The offers and weather panels are closed through their own toggle methods. With
        // none of them open it toggles the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (errorMessage.activeInHierarchy)
            {
                errorMessage.SetActive(false);
            }
            else if (fuelDialog.activeInHierarchy)
            {
                fuelDialog.SetActive(false);
            }
            else if (offerDialog.activeInHierarchy)
            {
                FindObjectOfType<ButtonOffers>().openCloseBtn(true);
            }
            else if (promotionDialog.activeInHierarchy)
            {
                promotionDialog.SetActive(false);
            }
            else if (weatherDialog.activeInHierarchy)
            {
                FindObjectOfType<WeatherManager>().openCloseBtn(true);
            }
            else if (!quitMessage.activeInHierarchy)
            {
                quitMessage.SetActive(true);
            }
            else
            {
                quitMessage.SetActive(false);
            }
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    private void ShowInterstitial()
    {
        TGMediation.ShowInterstitial();
    }

    public string GetSelectedAirplaneName()
    {
        return buttonPlay.GetSelectedAirplane();
    }

    /// <summary>
    /// The panel is activated before its text is set because GetComponentInChildren skips
    /// components on inactive objects by default.
    /// </summary>
    public void ShowErrorMessage(string message)
    {
        errorMessage.SetActive(true);
        errorMessage.transform.GetComponentInChildren<Text>().text = message;
    }

    /// <summary>
    /// The receipt is saved on every call, even before the callback flag is enabled.
    /// </summary>
    public void UpdatePurchaseInfo(string bundleId, string receipt)
    {
        PlayerPrefsHelper.SetItemReceipt(bundleId, receipt);

        if (enableInAppCallback)
        {
            // A city bundle also updates its free-flight entry when one exists for the same id.
            if (citiesButtonsBundles.ContainsKey(bundleId))
            {
                citiesButtonsBundles[bundleId].SetItemPurchased();
                if (freeFlightContainer.freeFlightCitiesDictionary.ContainsKey(bundleId))
                {
                    freeFlightContainer.freeFlightCitiesDictionary[bundleId].SetItemPurchased();
                }
            }
            else if (airplanesButtonsBundles.ContainsKey(bundleId))
            {
                airplanesButtonsBundles[bundleId].SetItemPurchased();
            }
            else
            {
                // An unknown id is retried as an airplane after removing "_promotion", so
                // "jet_promotion" marks the "jet" button.
                bundleId = bundleId.Replace("_promotion", string.Empty);
                if (airplanesButtonsBundles.ContainsKey(bundleId))
                {
                    airplanesButtonsBundles[bundleId].SetItemPurchased();
                }
            }
        }

        // With a premium subscription or the full game the fuel image is hidden; Find returns
        // nothing once it is already inactive, hence the null check.
        if (PlayerPrefs.GetInt(InAppManager.IAP_PREMIUM_SUBSCRIBE) == 1 || MenuController.IsFullGame())
        {
            GameObject fuel = GameObject.Find("ImageFuel");
            if (fuel)
                fuel.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Replaces any earlier reminder. The delay in hours equals 10 minus the current fuel,
    /// for example 7 fuel gives 3 hours or 10800 seconds; with a full tank nothing is scheduled.
    /// </summary>
    public void setPush() {
        LocalNotification.CancelNotification(1);
        // The flag tells checkPush on the next Start that a reminder time was stored.
        PlayerPrefs.SetInt("PUSHCHECK", 1);
        
        PlayerPrefs.SetInt("PUSHGAS", (PlayerPrefsHelper.GetFuel()-10) * -1);
        
        int pushHours = PlayerPrefs.GetInt("PUSHGAS")*3600;
        
        if (pushHours > 0) {
            LocalNotification.SendNotification(1, pushHours, "Flight Simulator", "Your fuel is complete! come back now to play Flight Simulator.", new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
        }
        
        // The time is stored as a file-time number in text so checkPush can parse it back.
        PlayerPrefs.SetString("PUSHTIME", System.DateTime.Now.ToFileTime().ToString());
    }
    
    /// <summary>
    /// Runs only when setPush has stored a time. Whole hours since then are added to the reward
    /// count, so 3 hours 40 minutes adds 3. A missing time reads as now and adds 0. The flag is
    /// cleared so the same hours are not added twice.
    /// </summary>
    private void checkPush() {
        if(PlayerPrefs.GetInt("PUSHCHECK") == 1){
            string fileTimeStr = PlayerPrefs.GetString("PUSHTIME");
            long fileTime = System.DateTime.Now.ToFileTime();
            
            if (fileTimeStr == string.Empty) {
                fileTimeStr = fileTime.ToString();
            }
            long longLastTime = System.Int64.Parse(fileTimeStr);
            
            var time = System.DateTime.FromFileTime(fileTime) - System.DateTime.FromFileTime(longLastTime);
            
            PlayerPrefs.SetInt("PUSHCHECK", 0);
            
            TGMediation.AddRewardCount((int)time.TotalHours);
            
            // Falls back to a scene search when no fuel button was assigned in the Inspector.
            if (buttonFuel == null) {
                buttonFuel = FindObjectOfType<ButtonFuel>();
            }

            buttonFuel.UpdateFuel();
        }
    }

    public void SelectWeeklyPromoAirplane()
    {
        menuContainerAirplaneGroups.SelectGroup(weeklyPromotion.GetPromotedAirplaneGroupName());
    }
}
