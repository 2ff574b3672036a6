/*
 * Drives the main-menu play button. It keeps the chosen aircraft and mission and shows a buy,
 * download or owned look with a price or label. A click opens the promotion offer, starts a
 * purchase, queues downloads or launches the game. In the full game, Play goes through
 * FullVersionPlay, which, given fuel and a mission, queues any uncached city and airplane
 * bundles and polls BundlesDownloader until its queue is empty before calling PlayGame. PlayGame
 * needs fuel, builds a free-flight mission when that panel is visible, hands the selection to
 * TGGameManager and loads the Loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ButtonPlay : MonoBehaviour
{
	private DefinitionMission selectedMission;
	private DefinitionAirplane selectedAirplane;

	ButtonFreeFlight buttonFreeFlight;
	MenuContainerFreeFlight menuFreeFlight;

	private Text buttonText;
	private InAppManager inAppManager;
	/// <summary>
	/// Set once a launch or a bundle wait begins, so later clicks on Play do nothing; nothing in
	/// this class sets it back to false.
	/// </summary>
	private bool clicked;
	private MenuController menuController;
	private MenuContainerAirplaneGroups airplaneGroups;

	public Sprite ownedSprite;
	public Sprite downloadSprite;
	public Sprite buySprite;


	private Image currentBackground;

	public GameObject FuelOffer;

	WeekPromotion wp;

	Text missionText;



	public void PlayFromWeeklyOffer ()
	{
		menuController.weeklyPromotion.panel.SetActive (false);
		PlayGame ();
	}
	// Use this for initialization
	void Start ()
	{
		wp = FindObjectOfType<WeekPromotion> ();
		airplaneGroups = FindObjectOfType<MenuContainerAirplaneGroups> ();
		menuController = FindObjectOfType<MenuController> ();
		currentBackground = GetComponent<Image> ();
		clicked = false;
		buttonText = GameObject.Find("TextButtonPlay").GetComponent<Text>();
		buttonFreeFlight = GameObject.Find ("ImageFreeFlight").GetComponent<ButtonFreeFlight> ();
		menuFreeFlight = FindObjectOfType<MenuContainerFreeFlight> ();
		inAppManager = FindObjectOfType<InAppManager>() as InAppManager;
		missionText = GetComponent<Transform>().FindChild("TextPlayMission").GetComponent<Text> ();

	}

    public void Play()
    {

		// In the full game with an airplane selected, the button takes the
		// download-then-play path. Otherwise an unowned airplane opens the offer when its name
		// plus "_promotion" equals wp.airplanePromotion, and starts a store purchase under its
		// name when it does not. An owned airplane, or no selection, goes straight to PlayGame.
		if (!clicked) {
			if (MenuController.IsFullGame () && selectedAirplane != null) {
				FullVersionPlay ();			

			} else {

				if (selectedAirplane != null && !selectedAirplane.owned) {
					if (wp.airplanePromotion == (selectedAirplane.name + "_promotion") && !selectedAirplane.owned) {
						wp.OpenOffer ();
					} else {
						inAppManager.StartPurchase (selectedAirplane.name);
					}
				} else {
					PlayGame ();
				}
			}
		}
    }

	private void FullVersionPlay ()
	{
		// With no fuel, or no mission chosen outside free flight, PlayGame launches nothing (it
		// shows the fuel offer or does nothing), so it runs at once and the UI stays on.
		if (PlayerPrefsHelper.GetFuel () <= 0 || (selectedMission == null && buttonFreeFlight.currentState != ButtonFreeFlight.FreeFlightState.FreeFlightVisible)) {
			PlayGame ();
			return;
		}
		// Turning off the EventSystem stops all UI input during the download wait and the scene
		// change; this class never turns it back on.
		GameObject.Find ("EventSystem").SetActive (false);
		string airplaneName = selectedAirplane.name;
		string missionName;
		// In free flight both the origin and the destination city may need bundles, so the origin
		// is queued here and missionName is then reused for the destination.
		if (buttonFreeFlight.currentState == ButtonFreeFlight.FreeFlightState.FreeFlightVisible) {
			missionName = menuFreeFlight.selectedFromCity.ToLower ().Trim ();
			if (!Caching.IsVersionCached (missionName + ".bytes", 1)) {
				BundlesDownloader.instance.AddCityDownload (missionName, null, null);
			}
			missionName = menuFreeFlight.selectedToCity.ToLower ().Trim ();
		} else {
			// The third underscore-separated part of a mission name is its city, for example
			// "Mission_00_CityA" gives "citya".
			missionName = selectedMission.name.Split (new char[]{ '_' }) [2].ToLower ().Trim ();
		}


		if (!Caching.IsVersionCached (missionName + ".bytes", 1)) {
			BundlesDownloader.instance.AddCityDownload (missionName, null, null);
		}

		if (!Caching.IsVersionCached (airplaneName + ".bytes", 1)) {
			BundlesDownloader.instance.AddAirplaneDownload (airplaneName, null);
		}
		
		clicked = true;
		StartCoroutine (WaitForInstall ());
	}
	IEnumerator WaitForInstall ()
	{
		currentBackground.sprite = downloadSprite;
		buttonText.text = "LOADING";

		// Polls once a second and calls PlayGame only after the downloader's whole queue is empty.
		while (BundlesDownloader.instance.nextDownloads.Count != 0) {
			yield return new WaitForSeconds (1);
		}

		PlayGame ();
		
	}
	void PlayGame ()
	{
		// With zero or negative fuel, the fuel offer is shown instead of a launch.
		if (PlayerPrefsHelper.GetFuel () > 0) {
			if (selectedAirplane == null || selectedAirplane.downloaded || MenuController.IsFullGame ()) {
				if (buttonFreeFlight.currentState == ButtonFreeFlight.FreeFlightState.FreeFlightVisible) {


					// A new mission from the free-flight panel replaces any chosen one. It is
					// named "Mission_00_" plus the origin city, so the split on '_' below still
					// finds that city at index 2.
					selectedMission = new DefinitionMission 
					{
						name = "Mission_00_" + menuFreeFlight.selectedFromCity,
						displayName = "Free Flight",
						menuOrder = -1,
						originRunway = menuFreeFlight.selectedFromRunway,
						destCity = menuFreeFlight.selectedToCity,
						destRunway = menuFreeFlight.selectedToRunway,
						distance = 0
					};	
				}
			
				if (selectedAirplane != null && selectedMission != null) {
					PlayerPrefsHelper.SetLastCity (selectedMission.name.Split ('_') [2]);
					PlayerPrefsHelper.SetLastAirplane (airplaneGroups.GetSelectedAirplaneGroupName (), airplaneGroups.GetSelectedAirplaneName ());

                    // Without the premium subscription flag, every launch adds -1 to the
                    // TGMediation reward count.
                    if (PlayerPrefs.GetInt(InAppManager.IAP_PREMIUM_SUBSCRIBE) == 0)
						TGMediation.AddRewardCount (-1);
					menuController.setPush ();
					clicked = true;
					LoadingScene.SceneToLoad = "GameScene";
					// The mission and airplane go into static fields before the scene changes.
					TGGameManager.currentMission = selectedMission;
					TGGameManager.currentAirplane = selectedAirplane;
					BundlesDownloader.instance.ClearMenuReferences ();


					Application.LoadLevel ("Loading");
				}
					
			} else {
				// The airplane is owned but not downloaded, so its bundle is queued through the
				// menu button found by product bundle id. This is skipped when that button is only
				// missing its cockpit.
				if (!menuController.airplanesButtonsBundles [InAppManager.GetProductBundleId (selectedAirplane.name)].missingCockpitOnly) {
					menuController.downloader.AddAirplaneDownload (selectedAirplane.name, menuController.airplanesButtonsBundles [InAppManager.GetProductBundleId (selectedAirplane.name)]);
				}
			}
		} else {
			FuelOffer.SetActive (true);
		}
    }
	
	public void SetSelectedMission(DefinitionMission mission)
	{
		selectedMission = mission;
		if (mission != null)
		{
			// Shows the matching city's displayName, then " - ", then the second name part; for
			// example "Mission_03_CityA" gives CityA's display name + " - 03". First throws if no
			// city name matches.
			missionText.text = MenuController.citiesDefinitions.Where (c => c.name.ToLower ().Trim () == selectedMission.name.Split ('_') [2].ToLower ().Trim ()).First ().displayName + " - " + selectedMission.name.Split ('_') [1];
		}
		else
		{

			missionText.text = string.Empty;
		}
	}

	public void SetSelectedAirplane(DefinitionAirplane airplane, bool downloaded)
	{
		selectedAirplane = airplane;

		// The promotion airplane gets the owned look with no text, before ownership is checked.
		if (airplane.name + "_promotion" == wp.airplanePromotion) {
			buttonText.text = string.Empty;

			currentBackground.sprite = ownedSprite;
		} else if (airplane != null && !airplane.owned)
		{
			// An unowned airplane shows its price text, or "BUY" when the price is null or blank.
			if(airplane.price == null || airplane.price.Trim() == string.Empty)
				buttonText.text = "BUY";
			else
				buttonText.text = airplane.price.ToString();

			currentBackground.sprite = buySprite;
		}
		else {
			if (!downloaded) {
				buttonText.text = "DOWNLOAD";
				currentBackground.sprite = downloadSprite;
			}
			else {
				buttonText.text = string.Empty;
				currentBackground.sprite = ownedSprite;
			}
		}
	}

	public void SetTextAndImage(string text, bool owned, bool downloaded)
	{
		buttonText.text = text;
		// Owned and downloaded gives the owned sprite, owned only gives the download sprite,
		// anything else gives the buy sprite; the text is shown exactly as passed.
		if (owned && downloaded) {
			currentBackground.sprite = ownedSprite;
		} else if (owned && !downloaded) {
			currentBackground.sprite = downloadSprite;
		} else {
			currentBackground.sprite = buySprite;
		}
	}


	public string GetSelectedAirplane() {
		if (selectedAirplane != null)
			return selectedAirplane.name;

		// Returns the empty string when no airplane is selected.
		return string.Empty;
	}
}
