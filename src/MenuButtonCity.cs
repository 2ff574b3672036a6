/*
 * Drives a city button whose price tag has three states. A city that isn't owned shows its store
 * price or "BUY". An owned city that isn't cached shows "DOWNLOAD". An owned, available city gets
 * the owned sprite and a narrower tag. Initialize reads ownership from the in-app manager and the
 * cache from the downloader, then registers the button in menuController.citiesButtonsBundles by
 * product bundle id. OnClick either queues a download, handing this button to the downloader, or
 * passes the click and the city's state to the cities container. The city "newyork" always counts
 * as downloaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonCity : MonoBehaviour
{
	[HideInInspector]
	public float desiredX;
	[HideInInspector]
	public float originalXPosition;
	[HideInInspector]
	public RectTransform myTransform;
	MenuContainerCities parentContainer;
	int myIndex;
	GameObject missionsContainer;
	int leftOffsetPixels;
	GameObject[] priceItems;
	/// <summary>
	/// owned and downloaded together choose the tag state. downloaded is set false whenever the
	/// city is not owned.
	/// </summary>
	bool owned;
	string price;
	string itemName;
	Image imagePriceBackground;
	MenuController menuController;
	Text infoText;
	bool downloaded;

	public void SetPriceText(string price)
	{
		// A blank or whitespace-only price becomes "BUY".
		if (price.Trim().Length == 0) {
			price = "BUY";
		}
		// Once the city is owned the call is ignored, so a late price never overwrites the
		// DOWNLOAD or owned label.
		if (!owned)
		{
			this.price = price;
			infoText.text = price;
		}
	}

	public void Initialize(MenuContainerCities parent, int index, int leftOffsetPixels, string itemname)
	{
		menuController = FindObjectOfType<MenuController>();
		myTransform = GetComponent<RectTransform>();
		parentContainer = parent;
		myIndex = index;
		originalXPosition = myTransform.anchoredPosition.x;
		desiredX = originalXPosition;
		this.leftOffsetPixels = leftOffsetPixels;
		
		// priceItems holds only the price background object, and ShowPrice toggles every entry in
		// it.
		priceItems = new GameObject[] 
		{
			myTransform.FindChild("ImagePriceBackground").gameObject
		};
		
		imagePriceBackground = myTransform.FindChild("ImagePriceBackground").gameObject.GetComponent<Image>();
		// This is the first Text found on this object or its children. All state labels and
		// download progress are written to it.
		infoText = gameObject.GetComponentInChildren<Text>();
		owned = menuController.inapps.CheckOwnsItem(itemname);
		if (!owned)
		{
			downloaded = false;
			// The price is looked up with the lower-cased, trimmed name, and a null or blank
			// result falls back to "BUY".
			price = menuController.inapps.GetItemPrice(itemname.ToLower().Trim());
			if (price == null || price.Trim().Length == 0) {
				price = "BUY";
			}
			infoText.text = price;
			imagePriceBackground.sprite = menuController.upperBuyImage;
			imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(104.33f, -121.5f);
			imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(272, 86);
		}
		else
		{
			price = string.Empty;
			// "newyork" never needs a download, so it takes the owned layout even when it isn't
			// cached.
			if (!menuController.downloader.CheckAssetIsCached(itemname, BundlesDownloader.CurrentBundleVersion) && itemname.ToLower().Trim() != "newyork")
			{
				downloaded = false;
				infoText.text = "DOWNLOAD";
				imagePriceBackground.sprite = menuController.upperDownloadImage;
				imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(104.33f, -121.5f);
				imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(272, 86);
			}
			else
			{
				downloaded = true;
				imagePriceBackground.sprite = menuController.upperOwnedImage;
				// The owned tag uses a different position and a narrower size than the buy and
				// download tags.
				imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(165f, -121.5f);
				imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(152, 86);
			}

			// Outside the full game, an owned "newyork" is still queued with the downloader. It is
			// paired with the free-flight city button for the same bundle id when one is
			// registered, and with null otherwise.
			if (!MenuController.IsFullGame() && itemname.ToLower().Trim() == "newyork")
			{
				string productBundleId = InAppManager.GetProductBundleId(itemname.ToLower().Trim());
				if (menuController.freeFlightContainer.freeFlightCitiesDictionary != null && menuController.freeFlightContainer.freeFlightCitiesDictionary.ContainsKey(productBundleId)){
					menuController.downloader.AddCityDownload(itemname, this, menuController.freeFlightContainer.freeFlightCitiesDictionary[productBundleId]);
				}else{
					menuController.downloader.AddCityDownload(itemname, this, null);
				}
				
			}
		}
		
		// In the full game the tag's image is hidden in every state, but infoText is still set.
		if (MenuController.IsFullGame())
		{
			imagePriceBackground.enabled = false;
		}

		this.itemName = itemname;
		imagePriceBackground = priceItems[0].GetComponent<Image>();
		// Registered by product bundle id so the free-flight city buttons can find this button
		// when they start a download.
		menuController.citiesButtonsBundles.Add(InAppManager.GetProductBundleId(itemname), this);
	}

	public void SetItemPurchased()
	{
		// Ignored once the city is downloaded. Otherwise the city is marked owned here and in the
		// matching entry of MenuController.citiesDefinitions, with names compared lower-cased and
		// trimmed. The tag then switches to the DOWNLOAD layout.
		if (!downloaded) 
		{
			owned = true;
			for (int i=0; i<MenuController.citiesDefinitions.Count; ++i)
			{
				if (MenuController.citiesDefinitions[i].name.ToLower().Trim() == itemName.ToLower().Trim())
				{
					MenuController.citiesDefinitions[i].owned = true;
					break;
				}
			}
			infoText.text = "DOWNLOAD";
			imagePriceBackground.sprite = menuController.upperDownloadImage;
			imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(104.33f, -121.5f);
			imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(272, 86);
		}
	}

	public void UpdateDownloadPct(string pct)
	{
		// The text is shown exactly as passed in, with no formatting.
		infoText.text = pct;
	}

	public void UpdateCityDownloaded()
	{
		// Switches to the owned layout and clears the label.
		downloaded = true;
		imagePriceBackground.sprite = menuController.upperOwnedImage;
		imagePriceBackground.GetComponent<RectTransform>().anchoredPosition = new Vector2(165f, -121.5f);
		imagePriceBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(152, 86);
		infoText.text = string.Empty;
	}

	public void OnClick()
	{
		string productBundleId = InAppManager.GetProductBundleId(itemName.ToLower().Trim());
		// A city that is owned, not cached and not "newyork" starts a download instead of being
		// selected.
		if (owned && !menuController.downloader.CheckAssetIsCached(itemName, BundlesDownloader.CurrentBundleVersion) && itemName.ToLower().Trim() != "newyork")
		{
			if (menuController.freeFlightContainer.freeFlightCitiesDictionary.ContainsKey(productBundleId)){
				menuController.downloader.AddCityDownload(itemName, this, menuController.freeFlightContainer.freeFlightCitiesDictionary[productBundleId]);
			}else{
				menuController.downloader.AddCityDownload(itemName, this, null);
			}
			
		}
		else
		{
			// Every other case, unowned cities included, goes to the container with its state and
			// price. "newyork" is always reported as downloaded.
			parentContainer.HandleItemClick(myIndex, owned, price, itemName, downloaded || itemName.ToLower().Trim() == "newyork");
		}
	}
	
	public void UnselectThisItem()
	{
		if (missionsContainer != null)
		{
			missionsContainer.AddComponent<MoveRightAndDestroy>();
			missionsContainer = null;
		}
	}

	public void CreateMissionsContainer(TextAsset missionsXML)
	{
		// An existing missions container is sent off with MoveRightAndDestroy before a new one
		// replaces it.
		if (missionsContainer != null)
		{
			missionsContainer.AddComponent<MoveRightAndDestroy>();
		}
		missionsContainer = Instantiate(menuController.missionsContainerTemplate);
		RectTransform container = missionsContainer.GetComponent<RectTransform>();
		container.SetParent(myTransform.parent);
		container.SetSiblingIndex(0);
		container.localScale = Vector3.one;
		// The container sits just right of the button. For example, x 40, width 300 and offset 20
		// put it at 360. Its width is the canvas width minus twice x plus the button width.
		container.anchoredPosition = new Vector2(myTransform.anchoredPosition.x + myTransform.sizeDelta.x + leftOffsetPixels, 0f);
		container.sizeDelta = new Vector2(menuController.canvasX - (myTransform.anchoredPosition.x * 2f + myTransform.sizeDelta.x), 0);
		container.GetComponent<MenuContainerMissions>().Initialize(missionsXML, leftOffsetPixels);
		// Asks the cities container to refresh price visibility now that a mission list is shown.
		parentContainer.SetPricesVisibility();
	}


	public void AdjustVisibility(bool visible)
	{
		GetComponent<Image>().enabled = visible;
		for (int i = 0; i < myTransform.childCount; ++i)
		{
			myTransform.GetChild(i).gameObject.SetActive(visible);
		}

		// The price tag follows visibility, but ShowPrice still keeps it hidden while a city is
		// selected.
		ShowPrice(visible);
	}
	
	public void CheckVisibleAndAdjust()
	{
		AdjustVisibility(parentContainer.IsItemVisible(myIndex));
	}

	public void ShowPrice(bool show)
	{
		// A selectedCity of -1 means no selection. Any other value forces the tag hidden whatever
		// show says.
		if (parentContainer.selectedCity != -1)
			show = false;
		for (int i = 0; i < priceItems.Length; ++i)
		{
			priceItems[i].SetActive(show);
		}
	}
}
