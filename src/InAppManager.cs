using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif

public class InAppManager : MonoBehaviour
{
	// Preferences Key
	public static string GAS_INITIALIZED    = "GAS_INITIALIZED";

	// Payment stuffs
	public static string IAP_ALL_PRODUCTS = "packall";
	public static string IAP_PREMIUM_SUBSCRIBE = "premiumsubscribe";
	public static string IAP_FULL_GAS     = "fullgas";
	public static string IAP_PACK_CARGO = "packcargo";
	public static string IAP_PACK_COMMERCIAL = "packcommercial";
	public static string IAP_PACK_MILITARY = "packmilitary";
	public static string IAP_PACK_SPECIAL = "packspecial";
	public static string IAP_PACK_PRIVATE = "packprivate";
	public static string IAP_PACK_CITIES = "packcities";
	public static string[] Cities = { "newyork", "chicago", "lasvegas", "losangeles", "saintmartin", "sanfrancisco", "seattle", "washington", "hawaii", "sidney"};
	public static string[] planesCargo = {"arbus_380_800_quanta","boing_747_cargo_ubs",
		"boing_757_200f_dlh","boing_777_200f_febex","cezna_182","embrar_170_virgo"};
	public static string[] planesCommercial = {"arbus_318_asiaarways","arbus_319_della_airlines","arbus_320_usa_airways",
		"arbus_321_emarites","arbus_380_700_lifthanza","boing_747_200_britain_airways","boing_747_400_della_airlines",
		"boing_747_8i_lifthanza","boing_757_200_unified","boing_757_300_america_airlines","boing_777_200lr_france_air",
		"boing_777_200_britain_airways","boing_777_300_america","boing_777_9x_kml_airlines","embrar_175_azil",
		"embrar_195_taw_airlines", "arbus_380_neo_emarites" };
	public static string[] planesMilitary = {"corair_fu41_world_war_2","drone_mk9_reaper","embrar_190_brazil_aero_force","fighter_14",
		"fighter_15","fighter_22","richtofe_red_baron_war_1","spitfire_super_world_war_2","zero_a6_mitshu", "drone_mk9_predator", "fighter_117", "sopwith_kamel", "p51", "me_109"};
	public static string[] planesSpecial = {"boing_747_sac","boing_747_vc25_united_states_of_america","corair_fu41_after_world_war",
		"space_shutler_atantis","space_shutler_challeng","space_shutler_columb","space_shutler_discover",
		"space_shutler_endvour","boing_747_sofia","drone_mk9_guardian","supersonic_concord"};
	public static string[] planesPrivate = {"leerjet_70_ambulance_911",
		"leerjet_75_black_vip","leerjet_60xl_bombard","bart_g58"};


    // STATIC
	public static InAppManager instance;

	// List of included products

	public string[] includedOnFree;
	public string[] includedOnPaid;
	public string[] includedOnPremium;

	public TextAsset[] includedAssets;
    // MANAGER
	 MenuController menuController;

    public void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
		TGMediation.onRewardedFinish += onRewardedFinish;

    }

	public void onRewardedFinish()
	{
		UpdateGas ( 1 );
	}

    /*
     * PAYMENT SETTINGS
     */
    public static void UpdateGas(int gasAmount)
	{
		TGMediation.AddRewardCount(gasAmount);
		ButtonFuel fuel = FindObjectOfType<ButtonFuel>();
		if (fuel)
			fuel.UpdateFuel ();
    }

    /// <summary>
    /// Get Product's id with the bundle.product
    /// </summary>
    /// <param name="productId">String product id</param>
    /// <returns></returns>
    public static string GetProductBundleId(string productId)
    {
		return PublishSettingsController.publishingPlatform.bundleID + "." + productId;
    }

	public string GetItemPrice(string itemName){
		itemName = itemName.ToLower ().Trim ();
		PurchasableItem p = Unibiller.GetPurchasableItemById(GetProductBundleId(itemName));
		
		if(p != null)
			return p.localizedPriceString;
		else
			return "Loading...";
	}

	public decimal GetPriceNumber(string itemName){
		itemName = itemName.ToLower ().Trim ();
		PurchasableItem p = Unibiller.GetPurchasableItemById(GetProductBundleId(itemName));
		
		if(p != null)
			return p.priceInLocalCurrency;
		else
			return 0;
	}

	public bool CheckOwnsItem (string itemName)
	{
		if (PlayerPrefs.GetInt (GetProductBundleId (itemName)) == 0) {
			return false;
		}
		return true;

    }


    public void StartPurchase(string productId)
    {

		productId = productId.ToLower ();

		if ( PlayerPrefs.GetInt ( GetProductBundleId(productId) ) == 0 )
			Unibiller.initiatePurchase ( GetProductBundleId ( productId ) , "" );
		
    }

    public void RestoreAllPurchases()
    {
		Unibiller.restoreTransactions();
    }

    public static void SetProductAsOwned(string bundleId)
    {
        PlayerPrefs.SetInt(bundleId, 1);
		PlayerPrefs.Save ();
    }



	/// <summary>
	/// Checks the premium.
	/// </summary>
	public static void CheckPremium()
	{
		PurchasableItem p = Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PREMIUM_SUBSCRIBE));
        if ( PlayerPrefs.GetInt ( p.Id ) == 1 )
        {
			TGMediation.SetRewardToMax ();
			SetProductAsOwned ( GetProductBundleId ( IAP_PREMIUM_SUBSCRIBE ) );

			TGMediation.PurchaseRemoveAds ( );
			PlayerPrefs.SetInt ( IAP_PREMIUM_SUBSCRIBE , 1 );
			UpdateGas ( 10 );
			UpdateOffers ();
        }		
	}

    public static void OwnProducts()
    {
        string[] productsToOwn = null;

        switch(PublishSettingsController.publishingPlatform.platformType)
		{
			case PublishingPlatform.PlatformType.Free:
				productsToOwn = instance.includedOnFree;
				break;
			case PublishingPlatform.PlatformType.Paid:
				productsToOwn = instance.includedOnPaid;
				break;
			case PublishingPlatform.PlatformType.Premium:
			case PublishingPlatform.PlatformType.Underground:
				productsToOwn = instance.includedOnPremium;
				break;
		}

		foreach (string product in productsToOwn)
		{
			string bundledID = GetProductBundleId(product);

			InAppManager.finished(bundledID , string.Empty );
		}
    }


    public static void SetAllProductAsOwned (string receipt)
    {
        foreach ( PurchasableItem p in Unibiller.AllPurchasableItems )
        {
			if(p.Id != Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PREMIUM_SUBSCRIBE)).Id){
				SetProductAsOwned ( p.Id);
	             instance.menuController.UpdatePurchaseInfo ( p.Id  , receipt );
			}
        }
    }

	public static void UpdateOffers () 
	{
		ButtonOffers offer = FindObjectOfType<ButtonOffers>();
		if (offer != null)
			offer.UpdateOfferChecks ();
	}

	public static void finished(string bundleId , string receipt)
	{
		if ( instance.menuController == null )
			instance.menuController = FindObjectOfType<MenuController> ();

		if ( bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PREMIUM_SUBSCRIBE)).Id )
		{
			TGMediation.SetRewardToMax ();
			SetProductAsOwned ( GetProductBundleId ( IAP_PREMIUM_SUBSCRIBE ) );
			TGMediation.PurchaseRemoveAds ( );
			PlayerPrefs.SetInt ( IAP_PREMIUM_SUBSCRIBE , 1 );
			UpdateGas ( 10 );
			UpdateOffers ();
			instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PREMIUM_SUBSCRIBE)).Id, receipt );
			CheckPremium();

		}

		else if ( bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_ALL_PRODUCTS)).Id )
		{
			SetAllProductAsOwned ( receipt );
			TGMediation.SetRewardToMax ();
			SetProductAsOwned ( GetProductBundleId ( IAP_PREMIUM_SUBSCRIBE ) );
			TGMediation.PurchaseRemoveAds ( );
			PlayerPrefs.SetInt ( IAP_PREMIUM_SUBSCRIBE , 1 );
			UpdateGas ( 10 );
			UpdateOffers ();
			CheckPremium();
		}

		else if ( bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_FULL_GAS)).Id )
		{
			TGMediation.SetRewardToMax ();
			ButtonFuel fuel = FindObjectOfType<ButtonFuel>();
			fuel.UpdateFuel ();
		}
		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_CARGO)).Id )
		{
			for (int i=0;i<planesCargo.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(planesCargo[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(planesCargo[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			UpdateOffers ();

		}
		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_CITIES)).Id )
		{
			for (int i=0;i<Cities.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(Cities[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(Cities[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			UpdateOffers ();

		}

		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_COMMERCIAL)).Id )
		{
			for (int i=0;i<planesCommercial.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(planesCommercial[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(planesCommercial[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			UpdateOffers ();;
		}
		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_MILITARY)).Id )
		{
			for (int i=0;i<planesMilitary.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(planesMilitary[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(planesMilitary[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			UpdateOffers ();;
		}
		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_SPECIAL)).Id )
		{
			for (int i=0;i<planesSpecial.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(planesSpecial[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(planesSpecial[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			UpdateOffers ();;
		}
		else if (bundleId == Unibiller.GetPurchasableItemById(GetProductBundleId(IAP_PACK_PRIVATE)).Id )
		{
			for (int i=0;i<planesPrivate.Length;i++){
				SetProductAsOwned(Unibiller.GetPurchasableItemById(GetProductBundleId(planesPrivate[i])).Id );
				instance.menuController.UpdatePurchaseInfo (Unibiller.GetPurchasableItemById(GetProductBundleId(planesPrivate[i])).Id, receipt );

			}
			SetProductAsOwned (bundleId);
			instance.menuController.UpdatePurchaseInfo (bundleId, receipt );
			UpdateOffers ();
		}

		else
		{
            SetProductAsOwned ( bundleId );
            instance.menuController.UpdatePurchaseInfo (bundleId, receipt );
			var t = FindObjectOfType<WeekPromotion>();
			t.checkOwnedPromotion ();
		}
		PlayerPrefs.Save ();
	}



}
