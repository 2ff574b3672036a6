/*
 * Builds a horizontal strip of city cards and runs the animations for choosing one. LoadCities
 * creates one button per entry in MenuController.citiesDefinitions, lays them out left to right
 * and works out a scroll position near the last city the player used. Start then applies that
 * position and clicks that card, so LoadCities has to run before Start. HandleItemClick starts
 * either a purchase, a select animation or a restore animation, and Update advances whichever
 * animation is active each frame. During a select, the visible cards to the right of the chosen
 * one slide left and vanish one at a time, then the chosen card steps left over its neighbours.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuContainerCities : MonoBehaviour
{
	[HideInInspector]
	public MenuButtonCity[] cityButtonObjects;
	[HideInInspector]
	public int selectedCity;
	/// <summary>
	/// Speed in pixels per second, used with Time.deltaTime in Vector2.MoveTowards.
	/// </summary>
	float itemHideSpeed;
	RectTransform contentRectTransform;
	int parentCanvasWidth;
	float itemPositionLeft;
	float itemPositionRight;

	Vector2 awayItemsPosition;
	/// <summary>
	/// Index of the card being animated by MoveItems; -1 when no select animation is running.
	/// </summary>
	int movingItemIndex;
	Vector2 movingItemNewPos;
	int leftOffsetPixels;
	bool restoringItemPositions;
	ScrollRect myScroll;
	/// <summary>
	/// Counts the cards to the left of the selected one that have been hidden so far during the
	/// current select.
	/// </summary>
	int movedAwayItems;
	MenuButtonCity movingCity;
	MenuContainerAirplaneGroups airplanesGroups;
	InAppManager inAppManager;
	MenuController menuController;
	
	public string GetSelectedCityName()
	{
		if (selectedCity != -1)
			return MenuController.citiesDefinitions[selectedCity].name;
		else return string.Empty;
	}

	public void LoadCities(int leftOffsetPixels, int canvasWidth)
	{
		menuController = FindObjectOfType<MenuController>();
        inAppManager = FindObjectOfType<InAppManager>();
		selectedCity = -1;
		movingItemIndex = -1;
		itemHideSpeed = 4500.0f;
		this.leftOffsetPixels = leftOffsetPixels;
		movedAwayItems = 0;
		restoringItemPositions = false;
		
		myScroll = GetComponent<ScrollRect>();
		parentCanvasWidth = canvasWidth;
		airplanesGroups = FindObjectOfType<MenuContainerAirplaneGroups>();
		awayItemsPosition = new Vector2(-1000.0f, 0.0f);
		
		List<MenuButtonCity> tempCityButtons = new List<MenuButtonCity> ();
		contentRectTransform = GetComponent<ScrollRect>().content;

		int totalScrollX = leftOffsetPixels;

		// The saved city is matched after lowercasing and trimming; with no match the strip jumps
		// to card 0.
		string lastSel = PlayerPrefsHelper.GetLastCity().ToLower().Trim();
		int indexToJump = 0;

		RectTransform lastCardTransform = null;

		//instantiate buttons and set size
		for(int i = 0; i < MenuController.citiesDefinitions.Count; i++)
		{	
			if (lastSel == MenuController.citiesDefinitions[i].name.ToLower().Trim())
				indexToJump = i;

			GameObject newCityButton = Instantiate(menuController.cityButtonTemplate);
			newCityButton.name = "CityButton_" + MenuController.citiesDefinitions[i].name;
			newCityButton.transform.SetParent(contentRectTransform);
			RectTransform recTr = newCityButton.GetComponent<RectTransform>();
			lastCardTransform = recTr;
			Image im = newCityButton.GetComponent<Image>();
			// The sprite key is "city" plus the lowercased name, and the dictionary indexer throws
			// if that key is absent.
			im.sprite = menuController.citiesTexturesDictionary["city" + MenuController.citiesDefinitions[i].name.ToLower()];

			//adjust scale and slot position
			recTr.localScale = Vector3.one;
			recTr.anchoredPosition = new Vector2(totalScrollX, 0.0f);
			// Each card's x is the sum of the widths of the cards before it plus one gap per card.
			// With width 200 and gap 10, the cards start at 10, 220 and 430.
			totalScrollX += (int)recTr.sizeDelta.x + leftOffsetPixels;

			tempCityButtons.Add(newCityButton.GetComponent<MenuButtonCity>());
			tempCityButtons[tempCityButtons.Count - 1].Initialize(this, (tempCityButtons.Count - 1), leftOffsetPixels, MenuController.citiesDefinitions[i].name);
		}
		
		//put panel at correct height
		transform.GetComponent<RectTransform>().SetSiblingIndex(2);

		// Turns the layout width into the scrollable excess beyond the canvas. Three cards from
		// the example give 640; with a canvas of 400 this becomes 640 - 10 - 400 = 230.
		totalScrollX += ((leftOffsetPixels * -1) - canvasWidth);

		contentRectTransform.offsetMax = new Vector2(totalScrollX, 0.0f);
		cityButtonObjects = tempCityButtons.ToArray ();
		
		OnDrag();
		// Aims the view 2.5 cards before the saved card. Index 5 with width 200 and gap 10 gives
		// 2.5*200 + 2.5*10 = 525, which is clamped to the scrollable width and normalized.
		float posToUse = (indexToJump - 2.5f) * lastCardTransform.sizeDelta.x + (indexToJump - 2.5f) * leftOffsetPixels;

		// For indexes 0 to 2 the result is not positive and position keeps its default of 0, the
		// left end.
		if (posToUse > 0f) {
			posToUse = Mathf.Clamp (posToUse, 0f, contentRectTransform.offsetMax.x);
			position = posToUse / contentRectTransform.offsetMax.x;
		}

		index = indexToJump;
	}

	int index;
	float position;

	void SetPositionSelect()
	{
		ScrollRect rect = GetComponent<ScrollRect>();

		rect.horizontalNormalizedPosition = position;
		// Simulates a click on the saved card, which sends it through the same path as a user
		// click.
		cityButtonObjects[index].OnClick();
	}

	public void SetPricesVisibility()
	{
		for(int i = 0; i < cityButtonObjects.Length; i++)
			cityButtonObjects[i].CheckVisibleAndAdjust();
	}

	void Start()
	{
		SetPositionSelect();
	}
	
	public void HandleItemClick(int itemIndex, bool owned, string price, string itemName, bool downloaded)
	{
		//click again already selected button -> return to left and unselect
		if (!restoringItemPositions && movingItemIndex == -1)
		{
			if (itemIndex == selectedCity)
			{
				cityButtonObjects[itemIndex].UnselectThisItem();
				
				// Cards that are away from their original x are first snapped to the selected
				// card's x, so they slide out from behind it.
				movingItemNewPos.x = cityButtonObjects[selectedCity].myTransform.anchoredPosition.x;
				
				for (int i = 0; i < cityButtonObjects.Length; i++)
				{
					cityButtonObjects[i].desiredX = cityButtonObjects[i].originalXPosition;
					cityButtonObjects[i].CheckVisibleAndAdjust();
					cityButtonObjects[i].myTransform.SetSiblingIndex(i);
					//attempt at smoothen animation so items dont jump
					if (cityButtonObjects[i].myTransform.anchoredPosition.x != cityButtonObjects[i].originalXPosition)
						cityButtonObjects[i].myTransform.anchoredPosition = movingItemNewPos; 
				}
				
				// Keeps the selected card drawn on top while the others move back.
				cityButtonObjects[selectedCity].myTransform.SetSiblingIndex(cityButtonObjects.Length - 1);
				
				selectedCity = -1;
				SetPricesVisibility();
				restoringItemPositions = true;
				movedAwayItems = 0;
                menuController.imageCityPlus.SetActive(false);
			}
			else if (!owned)
				inAppManager.StartPurchase(itemName);
			else if(downloaded)
			{
				// Scrolling stays off until RestoreItemsPositions finishes after a later unselect.
				myScroll.enabled = false;

				int furthestVisibleScrollItem = itemIndex;
				// Stops at the first hidden card, so only the unbroken run of visible cards to the
				// right is animated.
				for(int i = itemIndex + 1; i < cityButtonObjects.Length; i++)
				{
					if(IsItemVisible(i))
						furthestVisibleScrollItem = i;
					else
						break;
				}

				selectedCity = itemIndex;
				// The chain starts with the rightmost visible card and works left toward the
				// selected one.
				SetToMoveHide(furthestVisibleScrollItem);
			}
		}
	}
	
	void Update()
	{
		// once unselect button is pressed, restore all items to their original X pos in the pile
		if (restoringItemPositions)
			RestoreItemsPositions();
		else if (movingItemIndex != -1)
			MoveItems();
	}
	
	void RestoreItemsPositions()
	{
		restoringItemPositions = false;
		for (int i = 0; i < cityButtonObjects.Length; i++)
		{
			// The flag stays true while any card is more than 0.1 away from its target, so the
			// restore repeats every frame until all cards settle.
			if (Mathf.Abs(cityButtonObjects[i].desiredX - cityButtonObjects[i].myTransform.anchoredPosition.x) > 0.1f)
			{
				movingItemNewPos.x = cityButtonObjects[i].desiredX;
				cityButtonObjects[i].myTransform.anchoredPosition = Vector2.MoveTowards(cityButtonObjects[i].myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);
				restoringItemPositions = true;
			}
		}
		
		if (!restoringItemPositions)
		{
			// Once the cards settle, drawing order goes back to list order.
			for (int i = 0; i < cityButtonObjects.Length; i++)
				cityButtonObjects[i].myTransform.SetSiblingIndex(i);
			
			myScroll.enabled = true;
		}
	}
	
	void MoveItems()
	{
		movingCity = cityButtonObjects[movingItemIndex];
		movingItemNewPos.x = movingCity.desiredX;
		
		//check if item has been moved entirely away from view, if so just disable it
		movingCity.myTransform.anchoredPosition = Vector2.MoveTowards(movingCity.myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);
		
		if (Mathf.Abs(movingCity.myTransform.anchoredPosition.x - movingItemNewPos.x) <= 0.1f)
		{
			// A card to the right of the selection was sliding onto its left neighbour's slot.
			if (movingItemIndex == selectedCity)
			{
				// clear to the left out of sight!
				if (Mathf.Abs(movingCity.myTransform.anchoredPosition.x - (leftOffsetPixels + contentRectTransform.offsetMin.x * -1.0f)) > 0.1f)
				{
					// The incremented count points at the next card left of the selection, which
					// is hidden before the selected card takes its slot.
					movedAwayItems++;
					
					cityButtonObjects[selectedCity - movedAwayItems].myTransform.anchoredPosition = awayItemsPosition;
					
					cityButtonObjects[selectedCity - movedAwayItems].AdjustVisibility(false);
					
					SetToMoveHide(selectedCity);
				}
				//final selected position reached
				else
				{

					// Missions are loaded only when an airplane is selected. The resource name is
					// airplane_city_missions, lowercased.
					if (airplanesGroups != null && airplanesGroups.GetSelectedAirplaneName() != string.Empty)
					{
						string missionsName = airplanesGroups.GetSelectedAirplaneName().ToLower().Trim() + "_" + 
							   MenuController.citiesDefinitions[selectedCity].name.ToLower().Trim() + "_missions";
						
						TextAsset missionsText = Resources.Load<TextAsset>("Menu/Data/Missions/" + missionsName);
						cityButtonObjects[selectedCity].CreateMissionsContainer(missionsText);
					}
					
					movingItemIndex = -1;
                    menuController.imageCityPlus.SetActive(true);
				}	
			}
			else
			{
				// When a card to the right reaches its target, it is parked off screen and the
				// next card to its left starts moving.
				movingCity.myTransform.anchoredPosition = awayItemsPosition;
				
				movingCity.AdjustVisibility(false);
				
				SetToMoveHide(movingItemIndex - 1);
			}
		}
	}
	
	void SetToMoveHide(int index)
	{
		//move selected city to front, otherwise you will hide the other cities as you move him to the left
		if (index != selectedCity)
			cityButtonObjects[index].myTransform.SetSiblingIndex(0);
		else
			cityButtonObjects[index].myTransform.SetSiblingIndex(cityButtonObjects.Length - 1);
		
		//first piece stops at the corner as side-scrolling element but at 0 offset!
		if (index == 0)
			cityButtonObjects[index].desiredX = leftOffsetPixels + contentRectTransform.offsetMin.x * -1.0f;
		//stop exactly after the previous cities that have already stopped!
		//if the content rect transform has been already scrolled
		else if (index == selectedCity)
		{
			
			// The selected card targets the original slot of the nearest card not yet hidden, or
			// the left edge if that slot is already scrolled past or no card remains. With index 4
			// and none hidden yet, it targets card 3.
			if (index - movedAwayItems - 1 < 0)
			{
				cityButtonObjects[index].desiredX = leftOffsetPixels + contentRectTransform.offsetMin.x * -1.0f;
			}
			else if (leftOffsetPixels + contentRectTransform.offsetMin.x * -1.0f > cityButtonObjects[index - movedAwayItems - 1].originalXPosition)
				cityButtonObjects[index].desiredX = leftOffsetPixels + contentRectTransform.offsetMin.x * -1.0f;
			else cityButtonObjects[index].desiredX = cityButtonObjects[index - movedAwayItems - 1].originalXPosition;
		}	
		//stop exactly after the previous cities that have already stopped!
		else
			cityButtonObjects[index].desiredX = cityButtonObjects[index - 1].originalXPosition;
		
		movingItemIndex = index;	
	}

	public bool IsItemVisible(int index)
	{
		// offsetMin.x turns the card's content x into a viewport x. A card counts as visible if
		// any part of it overlaps 0 to parentCanvasWidth.
		itemPositionLeft = contentRectTransform.offsetMin.x + cityButtonObjects[index].originalXPosition;
		itemPositionRight = itemPositionLeft + cityButtonObjects[index].myTransform.sizeDelta.x;
		
		return (itemPositionRight >= 0.0f && itemPositionLeft <= parentCanvasWidth);
	}
	
	public void OnDrag()
	{
		// Refreshes visibility for each card. LoadCities also calls this once after building the
		// strip.
		for (int i = 0; i < cityButtonObjects.Length; i++)
			cityButtonObjects[i].CheckVisibleAndAdjust();
	}
}
