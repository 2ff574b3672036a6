using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Horizontal strip of aircraft group buttons. Picking one slides the visible groups to its left
/// off to awayItemsPosition one at a time, then moves the pick to the left edge and opens its
/// airplanes container. Picking it again slides every group back to its original position.
/// </summary>
public class MenuContainerAirplaneGroups : MonoBehaviour {

	float itemHideSpeed;
	List<DefinitionAirplaneGroup> airplaneGroupsDefinitions;
	RectTransform contentRectTransform;
	MenuButtonAirplaneGroup[] airplaneGroupsButtonObjects;
	/// <summary>
	/// Index into airplaneGroupsButtonObjects, or -1 when no group is selected.
	/// </summary>
	int selectedAirplaneGroup;
	int parentCanvasWidth;
	float itemPositionLeft, itemPositionRight;
	GameObject imageAirplaneGroupPlus;
	Vector2 awayItemsPosition;

	/// <summary>
	/// Index of the button animating in Update, or -1 when none is moving. While it is not -1,
	/// clicks are ignored.
	/// </summary>
	int movingItemIndex;
	Vector2 movingItemNewPos;

	int leftOffsetPixels;
	bool restoringItemPositions;
	ScrollRect myScroll;

	int movedAwayItems;
	MenuButtonAirplaneGroup movingAirplaneGroup;

	MenuController menuController;
	/// <summary>
	/// Group to select once the restore animation ends, or -1 for none. This lets SelectGroup
	/// switch groups in two steps.
	/// </summary>
	int forceSelection;

	public string GetSelectedAirplaneName(){
		if(selectedAirplaneGroup == -1) return string.Empty;
		return airplaneGroupsButtonObjects[selectedAirplaneGroup].GetSelectedAirplaneName();
	}

	public string GetSelectedAirplaneGroupName(){
		if(selectedAirplaneGroup != -1)
			return airplaneGroupsButtonObjects[selectedAirplaneGroup].groupName;
		return string.Empty;
	}


	/// <summary>
	/// Must run before any other member, since it sets every field, including the -1 sentinels.
	/// Throws if the groups file or a per-group airplanes file is missing. An empty groups list
	/// fails at the final OnClick.
	/// </summary>
	public void LoadAirplaneGroups(int leftOffsetPixels, int canvasWidth){
		forceSelection = -1;
		menuController = FindObjectOfType<MenuController>();
		selectedAirplaneGroup = -1;
		movingItemIndex = -1;

		itemHideSpeed = 4500.0f;
		this.leftOffsetPixels = leftOffsetPixels;
		movedAwayItems = 0;
		restoringItemPositions = false;
		myScroll = GetComponent<ScrollRect>();
		parentCanvasWidth = canvasWidth;

		awayItemsPosition = new Vector2(-1000.0f, 0.0f);

		imageAirplaneGroupPlus = GameObject.Find("ImageAirplanePlus");
		imageAirplaneGroupPlus.SetActive(false);

		List<MenuButtonAirplaneGroup> l_airplaneGroupsButtonObjects = new List<MenuButtonAirplaneGroup>();

		contentRectTransform = GetComponent<ScrollRect>().content;

		airplaneGroupsDefinitions = new List<DefinitionAirplaneGroup>();
		//first read the airplaneGroupsDefinitions file
		TextAsset airplaneGroupsText = Resources.Load<TextAsset>("Menu/Data/Airplanes/Airplane_Groups");
		ObjectDefinition.LoadXmlIntoList<DefinitionAirplaneGroup>(airplaneGroupsText.text, airplaneGroupsDefinitions);
		// Groups show in ascending menuOrder. The index of each button matches this sorted order,
		// not the file order.
		airplaneGroupsDefinitions.Sort(delegate(DefinitionAirplaneGroup item1, DefinitionAirplaneGroup item2) {
			return item1.menuOrder.CompareTo(item2.menuOrder);
		});
			
		int locationToMove = leftOffsetPixels;
		int selectedGroupIndex = 0;
		//for each groupXML, load it on the ButtonPlane controller
		string lastAirplaneGroup = PlayerPrefsHelper.GetLastAirplaneGroup().ToLower().Trim();
		// With exactly one group, the plus image stays hidden after selection.
		menuController.hasMultipleAirplaneGroups = airplaneGroupsDefinitions.Count != 1;
		for(int i=0; i<airplaneGroupsDefinitions.Count; i++){
			// The last match wins. With no match, the first group is selected.
			if(airplaneGroupsDefinitions[i].name.ToLower().Trim() == lastAirplaneGroup){
				selectedGroupIndex = i;
			}

			GameObject l_airplaneGroupButtonObject = Instantiate<GameObject>(menuController.airplaneGroupButtonTemplate);			
			l_airplaneGroupButtonObject.name = "AirplaneGroupButton_"+airplaneGroupsDefinitions[i].name;
			l_airplaneGroupButtonObject.transform.SetParent(contentRectTransform);

			RectTransform l_rectTransform = l_airplaneGroupButtonObject.GetComponent<RectTransform>();
			Image l_Image = l_airplaneGroupButtonObject.GetComponent<Image>();
			l_Image.sprite = menuController.airplaneGroupsTexturesDictionary["package"+airplaneGroupsDefinitions[i].name.ToLower()];

			l_rectTransform.localScale = Vector3.one;
			l_rectTransform.anchoredPosition = new Vector2(locationToMove, 0);
			// Buttons are packed left to right with leftOffsetPixels gaps. With offset 20 and
			// width 200, they sit at x=20, 240, 460.
			locationToMove += (int)l_rectTransform.sizeDelta.x+leftOffsetPixels;
			l_airplaneGroupsButtonObjects.Add(l_airplaneGroupButtonObject.GetComponent<MenuButtonAirplaneGroup>());


			TextAsset l_textAsset = Resources.Load<TextAsset>("Menu/Data/Airplanes/"+airplaneGroupsDefinitions[i].name.ToLower()+"_airplanes");
			List<DefinitionAirplane> l_groupDefinitions = new List<DefinitionAirplane>();
			ObjectDefinition.LoadXmlIntoList<DefinitionAirplane>(l_textAsset.text, l_groupDefinitions);
			l_airplaneGroupsButtonObjects[l_airplaneGroupsButtonObjects.Count-1].Initialize(this, l_airplaneGroupsButtonObjects.Count-1, l_groupDefinitions.Count, l_textAsset, leftOffsetPixels, airplaneGroupsDefinitions[i].name);
		}

		//the airplane groups container should be behind the airplanes container
		GetComponent<RectTransform>().SetSiblingIndex(2);

		// The content's right edge is the end of the last button minus one offset and one canvas
		// width, so the strip scrolls until the last button is on screen.
		locationToMove += leftOffsetPixels*-1-canvasWidth;
		contentRectTransform.offsetMax = new Vector2(locationToMove, 0);
		airplaneGroupsButtonObjects = l_airplaneGroupsButtonObjects.ToArray();
		// Visibility must be set after the array is assigned, because OnDrag reads it.
		OnDrag();

		airplaneGroupsButtonObjects[selectedGroupIndex].OnClick();
	}

	public void ForceSelection(int itemIndex){
		forceSelection = itemIndex;
	}

	/// <summary>
	/// Clicks are ignored while any animation runs, so the selection state cannot change partway
	/// through.
	/// </summary>
	public void HandleItemClick(int itemIndex){
		if((restoringItemPositions == false) && (movingItemIndex == -1)){

			//if we are pressing on the same item, back to the original positions
			if(itemIndex == selectedAirplaneGroup){
				//we will restore the items positions
				airplaneGroupsButtonObjects[itemIndex].UnselectThisItem();

				//set movingItemNewPos as the selected status
				movingItemNewPos.x = airplaneGroupsButtonObjects[selectedAirplaneGroup].myTransform.anchoredPosition.x;

				for(int i=0; i<airplaneGroupsButtonObjects.Length; i++){
					//set the desiredX as the original positions
					airplaneGroupsButtonObjects[i].desiredX = airplaneGroupsButtonObjects[i].originalXPosition;
					airplaneGroupsButtonObjects[i].CheckVisibleAndAdjust();

					//put in the correct hierarchy index
					airplaneGroupsButtonObjects[i].myTransform.SetSiblingIndex(i);

					//if this item is selected, adjust this transform manually
					if(airplaneGroupsButtonObjects[i].myTransform.anchoredPosition.x != airplaneGroupsButtonObjects[i].originalXPosition){
						// Only the selected button was away from its original spot. It restarts
						// from its current x so it slides back rather than jumping.
						airplaneGroupsButtonObjects[i].myTransform.anchoredPosition = movingItemNewPos;
					}

				}
				airplaneGroupsButtonObjects[selectedAirplaneGroup].myTransform.SetSiblingIndex(airplaneGroupsButtonObjects.Length-1);

				selectedAirplaneGroup = -1;
				restoringItemPositions = true;
				movedAwayItems = 0;
				imageAirplaneGroupPlus.SetActive(false);
				
				menuController.downloader.ClearAirplaneReferences();
			}else{
				//set myScroll as READ ONLY
				myScroll.enabled = false;


				//find which item we need to move to the left
				int itemIndexToMove = itemIndex;
		
				// The rightmost on-screen group after the clicked one hides first. Hiding then
				// walks leftward from it.
				for(int i=itemIndex+1; i<airplaneGroupsButtonObjects.Length; i++){
					if(IsItemVisible(i)){
						itemIndexToMove = i;
					}else{
						//we are here because this item is not in the screen. So the previous one should be moved
						break;
					}
				}

				// The selection is set after SetToMoveHide, so that the index passed to it is
				// handled as a plain item to hide.
				SetToMoveHide(itemIndexToMove);			
				selectedAirplaneGroup = itemIndex;
			}
		}
	}

	void Update () {
		if(restoringItemPositions)
			RestoreItemsPositions();
		else if(movingItemIndex != -1)
			MoveItems();
	}

	/// <summary>
	/// Moves every button one speed step per frame and keeps the flag set until all are within 0.1
	/// of desiredX.
	/// </summary>
	void RestoreItemsPositions(){
		restoringItemPositions = false;

		//move the items towards its original positions
		for(int i=0; i<airplaneGroupsButtonObjects.Length; i++){
			if(Mathf.Abs(airplaneGroupsButtonObjects[i].desiredX-airplaneGroupsButtonObjects[i].myTransform.anchoredPosition.x) > 0.1f){
				movingItemNewPos.x = airplaneGroupsButtonObjects[i].desiredX;
				airplaneGroupsButtonObjects[i].myTransform.anchoredPosition = Vector2.MoveTowards(airplaneGroupsButtonObjects[i].myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);
				restoringItemPositions = true;
			}
		}

		if(!restoringItemPositions){
			//set the siblings indexes again
			for(int i=0; i<airplaneGroupsButtonObjects.Length; i++){
				airplaneGroupsButtonObjects[i].myTransform.SetSiblingIndex(i);
			}

			//set myScroll to READ WRITE again
			myScroll.enabled = true;

			//if we have a forced selection, we must change it to this item
			if(forceSelection != -1){
				// Runs only after scrolling is enabled again and the flag is cleared, because
				// HandleItemClick ignores clicks while restoring.
				HandleItemClick(forceSelection);
				forceSelection = -1;
			}
		}
	}

	void MoveItems(){
		movingAirplaneGroup = airplaneGroupsButtonObjects[movingItemIndex];
		movingItemNewPos.x = movingAirplaneGroup.desiredX;

		//move the item towards its desired position
		movingAirplaneGroup.myTransform.anchoredPosition = Vector2.MoveTowards(movingAirplaneGroup.myTransform.anchoredPosition, movingItemNewPos, itemHideSpeed * Time.deltaTime);

		//check if the item has reached the desired position. In this case, stop the movement
		if(Mathf.Abs(movingAirplaneGroup.myTransform.anchoredPosition.x-movingItemNewPos.x) <= 0.1f){

			// The selected button moves in steps. Each time it stops short of the left edge, the
			// next group to its left is sent away, and it moves again with movedAwayItems one
			// higher.
			if(movingItemIndex == selectedAirplaneGroup){
				//if we moved the selected item to the end of the list, start to hide the other items
				if(Mathf.Abs(movingAirplaneGroup.myTransform.anchoredPosition.x-(leftOffsetPixels+contentRectTransform.offsetMin.x*-1))
				   > 0.1f){
					movedAwayItems++;

					airplaneGroupsButtonObjects[selectedAirplaneGroup-movedAwayItems].myTransform.anchoredPosition = awayItemsPosition;
					airplaneGroupsButtonObjects[selectedAirplaneGroup-movedAwayItems].AdjustVisibility(false);
					SetToMoveHide(selectedAirplaneGroup);
				}else{
					//here the selected item is already on its final position. Create the airplanes container
					airplaneGroupsButtonObjects[selectedAirplaneGroup].CreateAirplanesContainer();
					movingItemIndex = -1;
					if(menuController.hasMultipleAirplaneGroups){
						imageAirplaneGroupPlus.SetActive(true);
					}
				}

			}else{
				//the item reached the desired position, but it is not the selected one. So, move it away and go on
				movingAirplaneGroup.myTransform.anchoredPosition = awayItemsPosition;
				movingAirplaneGroup.AdjustVisibility(false);

				//let's move the next item
				SetToMoveHide(movingItemIndex-1);
			}
		}
	}
	
	/// <summary>
	/// Sets the target x for a button and starts its animation. Hiding buttons go to sibling index
	/// 0 so they draw under the others, and the selected one is drawn on top.
	/// </summary>
	void SetToMoveHide(int index){
		//set the index of the hidding items on the bottom of the hierarchy tree
		if(index != selectedAirplaneGroup){
			airplaneGroupsButtonObjects[index].myTransform.SetSiblingIndex(0);
		}else{
			//selectedAirplaneGroup must be on top
			airplaneGroupsButtonObjects[index].myTransform.SetSiblingIndex(airplaneGroupsButtonObjects.Length-1);
		}
		

		if(index == 0){
			// offsetMin.x is negative when the content is scrolled, so this is the left edge in
			// content coordinates. At scroll -300 with offset 20, the target is 320.
			airplaneGroupsButtonObjects[index].desiredX = leftOffsetPixels+contentRectTransform.offsetMin.x*-1;
		}else if(index == selectedAirplaneGroup){
			//here we should check if the selected item doesn't have another item along its way. So, which position should it have?
			if((leftOffsetPixels+contentRectTransform.offsetMin.x*-1) > airplaneGroupsButtonObjects[index-movedAwayItems-1].originalXPosition){
				airplaneGroupsButtonObjects[index].desiredX = leftOffsetPixels+contentRectTransform.offsetMin.x*-1;
			}else{
				airplaneGroupsButtonObjects[index].desiredX = airplaneGroupsButtonObjects[index-movedAwayItems-1].originalXPosition;
			}
		}else{
			airplaneGroupsButtonObjects[index].desiredX = airplaneGroupsButtonObjects[index-1].originalXPosition;
		}
		movingItemIndex = index;
	}

	/// <summary>
	/// Uses the original x and not the current x, so buttons that are mid-animation are judged by
	/// their slot. Partial overlap with the canvas counts as visible.
	/// </summary>
	public bool IsItemVisible(int index){
		itemPositionLeft = contentRectTransform.offsetMin.x+airplaneGroupsButtonObjects[index].originalXPosition;
		itemPositionRight = itemPositionLeft+airplaneGroupsButtonObjects[index].myTransform.sizeDelta.x;

		return (itemPositionRight >= 0) && (itemPositionLeft <= parentCanvasWidth);
	}

	public void OnDrag () {
		for(int i=0; i<airplaneGroupsButtonObjects.Length; i++){
			airplaneGroupsButtonObjects[i].CheckVisibleAndAdjust();
		}
	}


	/// <summary>
	/// If a different group is selected, it is closed first, and the new one is queued through
	/// ForceSelection to open after the restore finishes. If the same group is already open, the
	/// promoted airplane is selected in it instead.
	/// </summary>
	public void SelectGroup(string groupName){
		if((GetSelectedAirplaneGroupName() != groupName) || (selectedAirplaneGroup == -1)){
			int otherGroupIndex = -1;
			for(int i=0; i<airplaneGroupsButtonObjects.Length; i++){
				if(airplaneGroupsButtonObjects[i].groupName == groupName){
					otherGroupIndex = i;
					break;
				}
			}
			if(selectedAirplaneGroup != -1){
				HandleItemClick(selectedAirplaneGroup);
				ForceSelection(otherGroupIndex);
			}else{
				HandleItemClick(otherGroupIndex);
			}

		}else{
			airplaneGroupsButtonObjects[selectedAirplaneGroup].SelectAirplane(menuController.weeklyPromotion.GetPromotedAirplaneName());
		}
	}
}
