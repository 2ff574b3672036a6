/*
 * Each MenuButtonAirplane is one aircraft entry in the menu list. Initialize works out its
 * ownership, price and download state, picks the price-strip sprite, may queue the airplane or
 * cockpit bundle, and registers the button in menuController.airplanesButtonsBundles under its
 * product bundle id. The downloader and the purchase flow then call UpdateDownloadPct,
 * UpdateAirplaneDownloaded, MissingCockpitWasDownloaded, SetItemPurchased and SetPriceText. These
 * update the shared DefinitionAirplane and, when this airplane is selected, the play button.
 * Initialize must run before Update or any of these calls, because it sets the references they
 * use.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonAirplane : MonoBehaviour
{
	[HideInInspector]
	public RectTransform myTransform;
	public float originalXPosition;
	private MenuContainerAirplanes parentContainer;
	private int myIndex;
	private Image myImage;
	private Image airplaneImage;
	public string airplaneName;
	private DefinitionAirplane airplane;

	private GameObject[] priceItems;


	private Image imagePriceBackground;
	private MenuController menuController;
	private ButtonPlay playButton;

	private InAppManager inapps;

	private WeekPromotion wp;


	private GameObject imageDownloading;

	private float rotationSpeed = -3;

	[HideInInspector]
	public bool missingCockpitOnly = false;

	
	/// <summary>
	/// An airplane counts as included when it is on the free list, or on the paid list on any
	/// platform except the free edition, or on the premium list in the full game. Names are compared
	/// in lower case with spaces trimmed, so a name found only on the paid list returns false on
	/// the free edition.
	/// </summary>
	public static bool checkIncludedAirplane (string airplaneName)
	{
		airplaneName = airplaneName.ToLower ().Trim ();


		for (int i = 0; i < PublishSettingsController.freeAirplanesToCopy.Length; i++) {
			if (PublishSettingsController.freeAirplanesToCopy [i].ToLower ().Trim () == airplaneName)
				return true;
		}



		if (PublishSettingsController.publishingPlatform.platformType != PublishingPlatform.PlatformType.Free) {
			for (int i = 0; i < PublishSettingsController.paidAirplanesToCopy.Length; i++) {
				if (PublishSettingsController.paidAirplanesToCopy [i].ToLower ().Trim () == airplaneName)
					return true;
			}
		}


		if (MenuController.IsFullGame ()) {
			for (int i = 0; i < PublishSettingsController.premiumAirplanesToCopy.Length; i++) {
				if (PublishSettingsController.premiumAirplanesToCopy [i].ToLower ().Trim () == airplaneName)
					return true;
			}
		}

		return false;
	}

	// Update is called once per frame
	void Update ()
	{
		
		// Spins the downloading icon by rotationSpeed, -3 degrees per frame, only while it is
		// shown.
		if (imageDownloading.activeInHierarchy) {

			imageDownloading.GetComponent<RectTransform> ().Rotate (0, 0, rotationSpeed);

		}

	}

	
	// Use this for initialization
	public void Initialize (MenuContainerAirplanes parent, int index, DefinitionAirplane definition)
	{
		Debug.Log (definition.name);
		missingCockpitOnly = false;
		inapps = FindObjectOfType<InAppManager>() as InAppManager;
		playButton = FindObjectOfType<ButtonPlay> ();
		menuController = FindObjectOfType<MenuController> ();
		wp = menuController.weeklyPromotion;
		airplane = definition;
		myImage = GetComponent<Image> ();
		myTransform = GetComponent<RectTransform> ();
		
		imageDownloading = myTransform.FindChild ("ImageAirplanePriceBackground/ImageDownloading").gameObject;
		// The spinner stays hidden until UpdateDownloadPct reports progress.
		imageDownloading.SetActive (false);

		parentContainer = parent;
		originalXPosition = myTransform.anchoredPosition.x;

		myIndex = index;
		airplaneName = definition.name;
		airplaneImage = myTransform.FindChild ("AirplaneImage").GetComponent<Image> ();

		if (!menuController.airplaneTexturesDictionary.ContainsKey ("preview_" + definition.name)) {
			Debug.LogError ("Sprite \"preview_" + definition.name + " not found !");
		}
		// A missing preview sprite is logged and caught, so setup carries on and the image keeps
		// its current sprite.
		try {
			airplaneImage.sprite = menuController.airplaneTexturesDictionary ["preview_" + definition.name];
		} catch {
			Debug.LogError ("menuController.airplaneTexturesDictionary does not contain preview_" + definition.name);
		}

		priceItems = new GameObject[] {
			myTransform.FindChild ("ImageAirplanePriceBackground").gameObject
		};


		imagePriceBackground = priceItems [0].GetComponent<Image> ();


		// Ownership is always asked of the store here, replacing the value from the data file.
		// Outside the full game, owning the "_promotion" product also counts.
		definition.owned = inapps.CheckOwnsItem (definition.name);

		if (!MenuController.IsFullGame ()) {
			if (definition.name + "_promotion" == wp.airplanePromotion) {
				GetComponent<Image> ().sprite = wp.goldenButton;
			}

			if (!definition.owned)
				definition.owned = inapps.CheckOwnsItem (definition.name + "_promotion");
		}

		// Three states. An unowned airplane that is not the promotion gets its store price and the
		// buy strip. An owned or promotion airplane missing from the cache gets "DOWNLOAD", and is
		// queued right away when included or when it is the promotion. A cached airplane is ready,
		// unless the cockpit check below flags it.
		if (!definition.owned && (airplaneName + "_promotion" != wp.airplanePromotion)) {
				
			definition.price = inapps.GetItemPrice (definition.name.ToLower ().Trim ());

			imagePriceBackground.sprite = menuController.lowerBuyImage;

		} else if (!menuController.downloader.CheckAssetIsCached (airplaneName, BundlesDownloader.CurrentBundleVersion)) {
			definition.price = "DOWNLOAD";
			definition.downloaded = false;

			if (checkIncludedAirplane (airplaneName) || airplaneName + "_promotion" == wp.airplanePromotion) {
				menuController.downloader.AddAirplaneDownload (airplaneName, this);
			}
            imagePriceBackground.sprite = menuController.lowerToDowloadImage;
		} 
		else {
			// Outside the full game, a false result from AddCockpitDownload sets
			// missingCockpitOnly and keeps the download state; ButtonPlay then does not queue the
			// airplane bundle for this button.
			if (!MenuController.IsFullGame () && !menuController.downloader.AddCockpitDownload (airplaneName, this)) {
				Debug.Log ("cockpitdownload added");
				missingCockpitOnly = true;
				definition.price = "DOWNLOAD";
				definition.downloaded = false;
				
				imagePriceBackground.sprite = menuController.lowerToDowloadImage;
				
			}

			if (!missingCockpitOnly) {
				definition.price = string.Empty;
				definition.downloaded = true;
				imagePriceBackground.sprite = menuController.lowerOwnedImage;
			}
		}

		// In the full game the price strip is hidden altogether.
		if (MenuController.IsFullGame ())
			imagePriceBackground.enabled = false;

		myTransform.FindChild ("AirplaneName").GetComponent<Text> ().text = definition.displayName;

		string productBundleId = InAppManager.GetProductBundleId (airplaneName);
		// A later button with the same product bundle id replaces the earlier one, so lookups by
		// that id reach the latest button.
		if (menuController.airplanesButtonsBundles.ContainsKey (productBundleId)) {
			menuController.airplanesButtonsBundles [productBundleId] = this;
		} else {
			menuController.airplanesButtonsBundles.Add (productBundleId, this);
		}

	}

	public void MissingCockpitWasDownloaded ()
	{
		// Acts only when Initialize flagged a missing cockpit; UpdateAirplaneDownloaded then hides
		// the spinner and refreshes the play button.
		if (missingCockpitOnly) {
			missingCockpitOnly = false;
			airplane.price = string.Empty;
			airplane.downloaded = true;
			imagePriceBackground.sprite = menuController.lowerOwnedImage;
			UpdateAirplaneDownloaded ();
		}
	}

	public void SetItemPurchased ()
	{
		airplane.owned = true;

		// If the airplane is bought but not downloaded, it switches to the DOWNLOAD state; if it
		// is already downloaded, it queues the cockpit bundle instead.
		if (!airplane.downloaded) {

			airplane.downloaded = false;
			airplane.price = "DOWNLOAD";

			if (imageDownloading == null) {
				Debug.LogWarning ("imageDownloading estava nulo ?");
				return;
			}

			imageDownloading.SetActive (false);

			// Only the selected airplane's state goes to the play button, because that button
			// shows a single airplane.
			if (parentContainer.selectedAirplaneName == airplaneName) {
				playButton.SetTextAndImage ("DOWNLOAD", true, false);
			}
			if (imagePriceBackground != null)
				imagePriceBackground.sprite = menuController.lowerToDowloadImage;
		} else {
			BundlesDownloader.instance.AddCockpitDownload (airplane.name, this);
		}
	}

	public void UpdateDownloadPct (string pct)
	{
		if (parentContainer.selectedAirplaneName == airplaneName) {
			playButton.SetTextAndImage (pct, true, false);
		}
		if (!imageDownloading.activeInHierarchy) {
			imageDownloading.SetActive (true);
		}

		// The strip changes to the downloading sprite on the first progress report and stays that
		// way.
		if (imagePriceBackground.sprite != menuController.lowerDownloadImage)
			imagePriceBackground.sprite = menuController.lowerDownloadImage;
	}

	public void UpdateAirplaneDownloaded ()
	{

		imageDownloading.SetActive (false);
		airplane.downloaded = true;
		imagePriceBackground.sprite = menuController.lowerOwnedImage;
		if (parentContainer.selectedAirplaneName == airplaneName) {
			playButton.SetTextAndImage (string.Empty, true, true);
		}
	}

	public void AdjustVisibility (bool visible)
	{
		// Hides or shows the background, every child and the price strip together.
		myImage.enabled = visible;
		for (int i = 0; i < myTransform.childCount; i++) {
			myTransform.GetChild (i).gameObject.SetActive (visible);
		}
		ShowPrice (visible);
	}

	public void CheckVisibleAndAdjust ()
	{
		// Whether the button is visible comes from the container, looked up by this button's
		// index.
		AdjustVisibility (parentContainer.IsItemVisible (myIndex));
	}

	public void OnClick ()
	{
		parentContainer.SelectAirplane (airplane);
	}

	public void SetSelected (bool selected)
	{
		if (selected) {
			// A selected button gets a colored tint, and white gives the sprite back its own
			// colors.
			myImage.color = new Color (0.7647f, 0.7764f, 1f);
		} else {
			myImage.color = new Color (1, 1, 1);
		}
	}

	public void ShowPrice (bool show)
	{
		for (int i = 0; i < priceItems.Length; i++) {
			priceItems [i].SetActive (show);
		}
	}

	public void SetPriceText (string price)
	{
		// A blank price becomes "BUY". Owned airplanes ignore this call, so their DOWNLOAD or
		// empty label stays.
		if (price.Trim ().Length == 0)
			price = "BUY";

		if (!airplane.owned) {
			airplane.price = price;
			if (parentContainer.selectedAirplaneName == airplaneName) {
				playButton.SetTextAndImage (price, false, false);
			}
		}
	}
	
}
