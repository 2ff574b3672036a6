/*
 * Drives a free-flight city button whose backgrounds show a price, DOWNLOAD or the owned state.
 * Every SetContent overload stores the city definition and ends in SetupCityStatus. That method
 * finds missing references, registers this button in the parent's freeFlightCitiesDictionary by
 * product bundle id, and sets the ownership and download state. OnClick starts a purchase, opens
 * the city through the parent, or queues a download. A download needs the matching MenuButtonCity
 * to be registered in menuController.citiesButtonsBundles.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonFreeFlightCities : MonoBehaviour
{
	[HideInInspector]
	public MenuContainerFreeFlight.FreeFlightSubMenuOption myOption;
	[HideInInspector]
	public MenuContainerFreeFlight.FreeFlightButtonType myType;
	Image myImage;
	Text myText;
	MenuContainerFreeFlight parent;
	[HideInInspector]
	public DefinitionCity cityDefinition;
	GameObject ownedBackground;
	GameObject buyBackground;
	MenuController menuController;
	Text infoText;
	bool downloaded;

	public void UpdateDownloadStatus(string status)
	{
		// infoText is found in SetupCityStatus, so updates that arrive before that are dropped.
		if (infoText != null)
		{
			infoText.text = status;
		}
	}

	public void UpdateCityDownloaded()
	{
		downloaded = true;
		buyBackground.SetActive(false);
		ownedBackground.SetActive(true);
	}

	public void SetItemPurchased()
	{
		cityDefinition.owned = true;
		// In the full game both backgrounds lose their images. Otherwise the buy background
		// switches to the download sprite. Either way the label reads DOWNLOAD.
		if (MenuController.IsFullGame()) 
		{
			buyBackground.GetComponent<Image>().enabled = false;
			ownedBackground.GetComponent<Image>().enabled = false;
		}
		else
		{
			buyBackground.GetComponent<Image>().sprite = menuController.upperDownloadImage;
		}
		infoText.text = "DOWNLOAD";
	}

	/// <summary>
	/// Can run more than once. References are looked up only while still null, and the dictionary
	/// entry for the bundle id is overwritten rather than added twice.
	/// </summary>
	private void SetupCityStatus()
	{
		if (menuController == null)
		{
			menuController = FindObjectOfType<MenuController>();
		}
		if (parent == null)
		{
			parent = FindObjectOfType<MenuContainerFreeFlight>();
		}
		if (ownedBackground == null)
		{
			ownedBackground = GetComponent<RectTransform>().FindChild("ImageOwnedBackground").gameObject;
		}
		if (buyBackground == null)
		{
			buyBackground = GetComponent<RectTransform>().FindChild("ImagePriceBackground").gameObject;
		}
		if (infoText == null)
		{
			// infoText is the first Text under the buy background, so it is hidden with it in the
			// owned state.
			infoText = buyBackground.GetComponentInChildren<Text>();
		}

		string productBundleId = InAppManager.GetProductBundleId(cityDefinition.name.ToLower().Trim());

		if (parent.freeFlightCitiesDictionary.ContainsKey(productBundleId)) {
			parent.freeFlightCitiesDictionary[productBundleId] = this;
		} else {
			parent.freeFlightCitiesDictionary.Add(productBundleId, this);
		}

		// Ownership is re-read from the in-app manager on each call, replacing whatever the
		// definition held.
		cityDefinition.owned = menuController.inapps.CheckOwnsItem(cityDefinition.name.ToLower().Trim());
		if (cityDefinition.owned)
		{
			// "newyork" counts as downloaded without checking the cache.
			if (cityDefinition.name.ToLower().Trim() == "newyork" || BundlesDownloader.instance.CheckAssetIsCached(cityDefinition.name, BundlesDownloader.CurrentBundleVersion))
			{
				buyBackground.SetActive(false);
				ownedBackground.SetActive(true);
				downloaded = true;
			}
			else 
			{
				ownedBackground.SetActive(false);
				buyBackground.SetActive(true);
				buyBackground.GetComponent<Image>().sprite = menuController.upperDownloadImage;
				downloaded = false;
				infoText.text = "DOWNLOAD";
			}
		}
		else
		{
			downloaded = false;
			ownedBackground.SetActive(false);
			buyBackground.SetActive(true);
			// The price is shown exactly as the in-app manager returns it.
			infoText.text = menuController.inapps.GetItemPrice(cityDefinition.name.ToLower().Trim());
		}

		if (MenuController.IsFullGame()) 
		{
			buyBackground.GetComponent<Image>().enabled = false;
			ownedBackground.GetComponent<Image>().enabled = false;
		}
	}

	public void SetContent(Sprite image, DefinitionCity cityDefinition)
	{
		this.cityDefinition = cityDefinition;		
		if (myImage == null)
		{
			myImage = GetComponent<Image>();
		}
		myImage.sprite = image;
		SetupCityStatus();
	}
	
	public void SetContent(string text, DefinitionCity cityDefinition)
	{
		this.cityDefinition = cityDefinition;
		// Both branches do the same thing: the text goes to the first Text on this object or its
		// children.
		if (myOption == MenuContainerFreeFlight.FreeFlightSubMenuOption.Runway)
		{
			if (myText == null)
			{
				myText = GetComponentInChildren<Text>();
			}
			myText.text = text;
		}
		else
		{
			if (myText == null)
			{
				myText = GetComponentInChildren<Text>();
			}
			myText.text = text;
		}
		SetupCityStatus();
	}

	public void SetContent(Sprite image, string text, DefinitionCity cityDefinition)
	{
		this.cityDefinition = cityDefinition;
		if (myImage == null)
		{
			myImage = GetComponent<Image>();
		}
		myImage.sprite = image;
		// Sets the image, then defers to the text overload, which assigns cityDefinition again and
		// runs SetupCityStatus once.
		SetContent(text, cityDefinition);
	}

	public void OnClick()
	{
		// Unowned starts a purchase. Owned and downloaded opens the city through the parent. Owned
		// but not downloaded queues a download.
		if (!cityDefinition.owned)
		{
			menuController.inapps.StartPurchase(cityDefinition.name.ToLower().Trim());
		} 
		else if (downloaded)
		{
			parent.HandleMenuCityClick(this);
		}
		else 
		{
			string productBundleId = InAppManager.GetProductBundleId(cityDefinition.name.ToLower().Trim());
			// Passes the matching MenuButtonCity, which registers itself by bundle id in its
			// Initialize, along with this button.
			BundlesDownloader.instance.AddCityDownload(cityDefinition.name, menuController.citiesButtonsBundles[productBundleId], this);
		}
	}
}
