/*
 * Drives one airplane-group button in the menu. Initialize records the button's starting x, its
 * index and the airplane count shown on its first child, and keeps the airplanes XML and offset
 * for later. Clicks only pass the index to the owning groups container. CreateAirplanesContainer
 * spawns the airplane list, and UnselectThisItem sends it away. Selecting or querying an airplane
 * goes through that list's MenuContainerAirplanes, so Initialize and then CreateAirplanesContainer
 * must run before those calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonAirplaneGroup : MonoBehaviour
{
	MenuContainerAirplaneGroups parentContainer;
	[HideInInspector]
	public float originalXPosition;
	[HideInInspector]
	public RectTransform myTransform;
	int myIndex;
	GameObject airplanesContainer;
	[HideInInspector]
	public float desiredX;
	TextAsset airplanesXML;
	int leftOffsetPixels;
	MenuController menuController;
	[HideInInspector]
	public string groupName;
	MenuContainerAirplanes menuContainerAirplanes;
	
	public void Initialize(MenuContainerAirplaneGroups parent, int index, int airplanesCount, TextAsset airplanesXML, int leftOffsetPixels, string groupName)
	{
		this.groupName = groupName;
		menuController = FindObjectOfType<MenuController>();
		myTransform = GetComponent<RectTransform>();
		parentContainer = parent;
		myIndex = index;
		originalXPosition = myTransform.anchoredPosition.x;
		desiredX = originalXPosition;
		// The first child's Text shows the count with a plus sign, so 12 airplanes gives "+12".
		myTransform.GetChild(0).GetComponent<Text>().text = "+" + airplanesCount;
		this.leftOffsetPixels = leftOffsetPixels;
		this.airplanesXML = airplanesXML;
	}

	public string GetSelectedAirplaneName()
	{
		// Stays empty until CreateAirplanesContainer has set the airplane list.
		if (menuContainerAirplanes != null)
		{
			return menuContainerAirplanes.selectedAirplaneName;
		}
		return string.Empty;
	}

	public void OnClick()
	{
		parentContainer.HandleItemClick(myIndex);
	}
	
	public void UnselectThisItem()
	{
		if (airplanesContainer != null)
		{
			// The list is not destroyed here. MoveRightAndDestroy is attached to it and the
			// reference is dropped, so a second call does nothing.
			airplanesContainer.AddComponent<MoveRightAndDestroy>();
			airplanesContainer = null;
		}
	}
	
	public void CreateAirplanesContainer()
	{
		airplanesContainer = Instantiate(menuController.airplanesContainerTemplate);
		RectTransform container = airplanesContainer.GetComponent<RectTransform>();
		container.SetParent(myTransform.parent);
		container.SetSiblingIndex(0);
		container.localScale = Vector3.one;
		// With a single group, this button hides itself once its airplane list is shown.
		if (!menuController.hasMultipleAirplaneGroups)
			gameObject.SetActive(false);
		// The width is the canvas width minus twice the button's x plus its width. For example,
		// canvas 1920, x 40 and width 300 give 1920 - 380 = 1540.
		container.sizeDelta = new Vector2(menuController.canvasX - (myTransform.anchoredPosition.x * 2f + myTransform.sizeDelta.x), 0);
		menuContainerAirplanes = airplanesContainer.GetComponent<MenuContainerAirplanes>();
		menuContainerAirplanes.Initialize(airplanesXML, leftOffsetPixels);
	}
	
	public void AdjustVisibility(bool visible)
	{
		GetComponent<Image>().enabled = visible;
		for (int i = 0; i < myTransform.childCount; ++i)
		{
			myTransform.GetChild(i).gameObject.SetActive(visible);
		}
	}
	
	public void CheckVisibleAndAdjust()
	{
		AdjustVisibility(parentContainer.IsItemVisible(myIndex));
	}
	
	/// <summary>
	/// Needs CreateAirplanesContainer to have run first, because menuContainerAirplanes is null
	/// before that.
	/// </summary>
	public void SelectAirplane(string name)
	{
		menuContainerAirplanes.SelectAirplane(name);
	}
}
