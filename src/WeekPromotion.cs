/*
 * Picks a weekly featured jet from three parallel arrays, rotating every seven days counted from
 * the player's first launch. OnStartGamePromotion must run first: it finds the InAppManager, sets
 * idPromotion and the item ids, and fills the texts that the buy, select and ownership checks rely
 * on. OpenOffer shows Play or Find depending on whether the menu already has that jet selected.
 * Start schedules the reminder notification.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class WeekPromotion : MonoBehaviour {

	public GameObject btnPlay;
	public GameObject btnOpenPromotion;
	public GameObject buttonFind;
	public Text txtAircraftName;
	public Text txtNormalPrice;
	public Text txtPromotionPrice;
	public Text txtTimeLeft;
	public Sprite goldenButton; 
	[HideInInspector]
	public string airplanePromotion;
	string airplaneName;
	InAppManager inapps;


	/// <summary>
	/// The day-of-year offset means the jet changes when (DayOfYear - 5) crosses a multiple of 7.
	/// </summary>
	int mondayStart = 5;

	int idPromotion;

		
	public Sprite[] airplaneImages;

	private string[] airplanesBundlesName = new string[]
	{
		"fighter_117",
		"fighter_22",
		"fighter_15",
	};

	private string[] airplaneGroupNames = new string[]
	{
							"military",	
							"military",	
							"military",
	};

	private string[] aircraftTextName = new string[]
	{
		"Fighter 117",
		"Fighter 22",
		"Fighter 15",
	};

	[HideInInspector]
	public bool selectThisAirplane = false;


	MenuController menuController;

	public GameObject panel , imageAirplane;


	// Use this for initialization
	void Start () 
	{
		if (menuController == null) 
		{
			menuController = FindObjectOfType<MenuController> ();
		}

		selectThisAirplane = false;
		SetPushWeekPromo ();
	}


	public void OpenOffer()
	{
		// This refreshes idPromotion first, so the comparison below uses this week's jet.
		OnStartGamePromotion ();

		if (GetPromotedAirplaneName () == menuController.GetSelectedAirplaneName ()) 
		{
			OnButtonClicked (true);
		} 
		else 
		{
			OnButtonClicked (false);
		}
	}

	void OnButtonClicked(bool showPlay)
	{
		// we already own it or we selected it
		if (showPlay) 
		{
			buttonFind.SetActive (false);
			btnPlay.SetActive (true);
		} else 
		{
			btnPlay.SetActive (false);
			buttonFind.SetActive (true);
		}

		// check if menu controller has deleted this prefab
		if (menuController == null) 
		{
			menuController = FindObjectOfType<MenuController> ();
		}


		menuController.promotionDialog.SetActive (true);
	}


	public void OnStartGamePromotion()
	{
		inapps =FindObjectOfType<InAppManager> ();

		// Integer division gives the week number and modulo 3 the slot: day 12 gives (7/7)%3 = 1.
		// Days 1 to 4 truncate to 0, so the slot stays in 0..2.
		idPromotion =((System.DateTime.Now.DayOfYear - mondayStart) / 7) %3;

		// first time playing , initialize the player prefs value
		if (PlayerPrefs.GetInt ("firsttime") == 0) 
		{
			// GetInt returns 0 for a missing key, so this runs once and stores the launch week's
			// slot as an offset.
			PlayerPrefs.SetInt ("firsttime", 1);
			PlayerPrefs.SetInt ("weekpromo", idPromotion);

		}

		// This subtracts the stored offset modulo 3, so the first week always shows index 0;
		// offset 2 with slot 0 gives -2, which wraps to 1.
		if (PlayerPrefs.GetInt ("weekpromo") == 0) 
		{

		}

		else if (PlayerPrefs.GetInt ("weekpromo") == 1) 
		{
			idPromotion -= 1;
			if (idPromotion == -1) 
			{
				idPromotion = 2;
			}
		}

		else if (PlayerPrefs.GetInt ("weekpromo") == 2) 
		{
			idPromotion -= 2;
			if (idPromotion == -2) 
			{
				idPromotion = 1;
			}
			else if (idPromotion == -1) 
			{
				idPromotion = 2;
			}


		}

		Debug.Log ("auxIdPromotion: " + idPromotion);

		imageAirplane.gameObject.GetComponent<Image>().sprite = airplaneImages[idPromotion];

		txtAircraftName.text = aircraftTextName [idPromotion];

		airplanePromotion = airplanesBundlesName[(idPromotion)]+"_promotion";

		airplaneName = airplanesBundlesName[(idPromotion)];


		txtTimeLeft.text = DayOfTheWeek ().ToString () + " DAYS LEFT";

		// A null price shows "Loading..." until this method runs again.
		if(inapps.GetItemPrice(airplanePromotion) != null)
            txtPromotionPrice.text = inapps.GetItemPrice(airplanePromotion).ToString();
		else
            txtPromotionPrice.text = "Loading...";

		if (inapps.GetItemPrice (airplaneName) != null)
            txtNormalPrice.text = inapps.GetItemPrice(airplaneName).ToString();
		else
            txtNormalPrice.text = "Loading...";

		checkOwnedPromotion ();

	}

	/// <summary>
	/// Days until next Monday, counting today: Monday gives 7, Friday 3, Sunday 1.
	/// </summary>
	int DayOfTheWeek()
	{
		switch(System.DateTime.Now.DayOfWeek)
		{
		case DayOfWeek.Monday:
			return 7;
		case DayOfWeek.Tuesday:
			return 6;
		case DayOfWeek.Wednesday:
			return 5;
		case DayOfWeek.Thursday:
			return 4;
		case DayOfWeek.Friday:
			return 3;
		case DayOfWeek.Saturday:
			return 2;
		default: 
			return 1;
		}
	}


	/// <summary>
	/// This needs inapps and airplanePromotion from OnStartGamePromotion.
	/// </summary>
	public void BuyPromotion()
	{
		inapps.StartPurchase(airplanePromotion);
		panel.SetActive (false);
	}

	public void SelectAirplane()
	{
		panel.SetActive (false);
		selectThisAirplane = true;
		menuController.SelectWeeklyPromoAirplane ();

	}

	public string GetPromotedAirplaneName() 
	{
		return airplanesBundlesName [idPromotion];
	}

	public string GetPromotedAirplaneGroupName() 
	{
		return airplaneGroupNames [idPromotion];
	}


	public void SetPushWeekPromo() 
	{

		int dayOfWeek = DayOfTheWeek ();

		// Days left times 86400 seconds; on Friday, 3 × 86400 = 259200.
		int time = 60*60*24*(dayOfWeek);

		LocalNotification.SendNotification(2, time, "Flight Simulator","New free plane of the week Available.", new Color32(0xff, 0x44, 0x44, 255),   
			true, true, true, "app_icon");
		

		// Saves now as a Windows file time, written as text because PlayerPrefs stores no long.
		PlayerPrefs.SetString ("promotime", DateTime.Now.ToFileTime().ToString ());

	}

	public void checkOwnedPromotion()
	{
		// The offer button hides if either the regular or the discounted item is owned.
		if (inapps.CheckOwnsItem (airplanesBundlesName [idPromotion])) 
		{
			btnOpenPromotion.SetActive (false);
		} 
		else if(inapps.CheckOwnsItem(airplanePromotion))
		{
			btnOpenPromotion.SetActive (false);
		}
		else
		{
			btnOpenPromotion.SetActive (true);
		}
	}
}
