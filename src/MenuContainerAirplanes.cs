/*
 * Builds a horizontally scrolling row of airplane buttons from an XML text asset, registers each
 * airplane definition in the shared MenuController.airplaneDefinitions dictionary, places the
 * container and scrolls it toward a preselected airplane. SelectAirplane drives the rest of the
 * screen: it swaps the center preview image, plays a sound named in a per-airplane config text,
 * with a pitch derived from the button index, moves the selected flag between buttons, informs the
 * play button and rebuilds the missions list of the selected city. Initialize must run first,
 * because OnDrag, IsItemVisible and SelectAirplane read the arrays and references it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
 
public class MenuContainerAirplanes : MonoBehaviour {
	
	List<DefinitionAirplane> airplanes;
	public GameObject airplaneTemplate;
	MenuButtonAirplane[] airplaneButtons;

	float itemPositionLeft, itemPositionRight;
	RectTransform contentRectTransform;

	[HideInInspector] public string selectedAirplaneName;

	int leftOffsetPixels;
	MenuContainerCities cities;
	ButtonPlay buttonPlay;
	MenuController menuController;
	Image centerAirplaneImage;
	RectTransform myRectTransform;


	/// <summary>
	/// The preselected airplane comes from the weekly promotion when its flag is set, and the flag
	/// is cleared here so the promotion applies once; otherwise the last airplane stored in player
	/// prefs is used.
	/// </summary>
	public void Initialize(TextAsset airplanesXML, int leftOffsetPixels){
		centerAirplaneImage = GameObject.Find("ImageAirplane").GetComponent<Image>();
		menuController = FindObjectOfType<MenuController>();
		buttonPlay = FindObjectOfType<ButtonPlay>();
		cities = FindObjectOfType<MenuContainerCities>();
		myRectTransform = GetComponent<RectTransform>();

		this.leftOffsetPixels = leftOffsetPixels;
		airplanes = new List<DefinitionAirplane>();
		selectedAirplaneName = string.Empty;
		ObjectDefinition.LoadXmlIntoList<DefinitionAirplane>(airplanesXML.text, airplanes); 
		airplanes.Sort(delegate(DefinitionAirplane plane1, DefinitionAirplane plane2) {
			return plane1.menuOrder.CompareTo(plane2.menuOrder);
		});

		// Running x position: each button is placed at the current value, which then grows by the
		// button width rounded up plus the gap, e.g. width 200 and gap 20 give positions 0, 220,
		// 440.
		int locationToMove = 0;
		contentRectTransform = GetComponent<ScrollRect>().content;

		List<MenuButtonAirplane> l_airplaneButtons = new List<MenuButtonAirplane>();
		RectTransform l_rectTransform = null;

		int indexToSelect = 0;
		string lastAirplane;
		if(menuController.weeklyPromotion.selectThisAirplane == true){
			lastAirplane = menuController.weeklyPromotion.GetPromotedAirplaneName();
			menuController.weeklyPromotion.selectThisAirplane = false;
		}else{
			lastAirplane = PlayerPrefsHelper.GetLastAirplane().ToLower().Trim();
		}

		for(int i=0; i<airplanes.Count; i++){
			//associate the airplanes definitions with a string
			if(!MenuController.airplaneDefinitions.ContainsKey(airplanes[i].name.ToLower().Trim())){
				MenuController.airplaneDefinitions.Add(airplanes[i].name.ToLower().Trim(), airplanes[i]);
			}

			// If no name matches, indexToSelect stays 0; if several match, the last one wins.
			if(airplanes[i].name.ToLower().Trim() == lastAirplane){
				indexToSelect = i;
			}

			GameObject l_airplaneButtonObject = Instantiate(airplaneTemplate);
			l_airplaneButtons.Add(l_airplaneButtonObject.GetComponent<MenuButtonAirplane>());
			l_airplaneButtonObject.name = "Airplane_"+airplanes[i].name;
			l_airplaneButtonObject.transform.SetParent(contentRectTransform);

			l_rectTransform = l_airplaneButtonObject.GetComponent<RectTransform>();
			l_rectTransform.localScale = Vector3.one;
			l_rectTransform.anchoredPosition = new Vector2(locationToMove, 0);
			locationToMove += leftOffsetPixels + (int)Mathf.Ceil(l_rectTransform.sizeDelta.x);

			l_airplaneButtons[l_airplaneButtons.Count-1].Initialize(this, l_airplaneButtons.Count-1, airplanes[i]);
		}

		//see if we need to move the container to be centered
		if(menuController.hasMultipleAirplaneGroups){
			// With several groups, one button width plus two gaps is reserved. Example: reference
			// width 1280, button 200, gap 20, three airplanes: reserved 240, row 640,
			// spaceForAirplaneGroups (1280-640-240)/2 = 200, so the container sits at x 40.
			float spaceForAirplanes = l_rectTransform.sizeDelta.x+(2*leftOffsetPixels);
			float spaceForAirplaneGroups = (menuController.referenceResolution.x-((l_rectTransform.sizeDelta.x*airplanes.Count) + (leftOffsetPixels*(airplanes.Count-1))) - spaceForAirplanes)/2;
			if(spaceForAirplaneGroups > 0){
				myRectTransform.anchoredPosition = new Vector2(spaceForAirplanes-spaceForAirplaneGroups, 0);
			}else{
				myRectTransform.anchoredPosition = new Vector2(spaceForAirplanes, 0);
			}
		}else{
			myRectTransform.anchoredPosition = new Vector2(leftOffsetPixels, 0);
		}


		//last adjustment to locationToMove value before set NormalizedPosition
		if(menuController.hasMultipleAirplaneGroups){
			// offsetMax sets how far the content extends past the canvas, which is the scrollable
			// range; with several groups one more button width and gap is added to match the
			// reserved space.
			locationToMove += (int)Mathf.Ceil(l_rectTransform.sizeDelta.x)+leftOffsetPixels-menuController.canvasX;
		}else{
			locationToMove += -menuController.canvasX;
		}
		
		contentRectTransform.offsetMax = new Vector2(locationToMove, 0);
		airplaneButtons = l_airplaneButtons.ToArray();

		SelectAirplane(airplanes[indexToSelect]);

		// Aims to put the selected button about 1.5 slots from the left edge: index 4, width 200,
		// gap 20 gives 2.5*220 = 550, clamped to the scroll range and normalized; for index 0 or 1
		// the value is not positive and the scroll stays at the start.
		float desiredX = (indexToSelect-1.5f)*l_rectTransform.sizeDelta.x+(indexToSelect-1.5f)*leftOffsetPixels;
		if(desiredX > 0){
			desiredX = Mathf.Clamp(desiredX, 0.0f, contentRectTransform.offsetMax.x);
			ScrollRect myScroll = GetComponent<ScrollRect>();
			myScroll.horizontalNormalizedPosition = desiredX / contentRectTransform.offsetMax.x;
		}

		OnDrag();
	}

	public void OnDrag () {
		for(int i=0; i<airplaneButtons.Length; i++){
			airplaneButtons[i].CheckVisibleAndAdjust();
		}
	}


	/// <summary>
	/// Uses the button's original x plus the content offset, so visibility follows scrolling; the
	/// right limit leaves two gaps, and also a button width when the group column shares the
	/// screen.
	/// </summary>
	public bool IsItemVisible(int index){
		itemPositionLeft = contentRectTransform.offsetMin.x+airplaneButtons[index].originalXPosition;
		itemPositionRight = itemPositionLeft+airplaneButtons[index].myTransform.sizeDelta.x;

		if(menuController.hasMultipleAirplaneGroups){
			return (itemPositionRight >= 0) && (itemPositionLeft <= (menuController.canvasX-airplaneButtons[index].myTransform.sizeDelta.x+(leftOffsetPixels*-2)));
		}else{
			return (itemPositionRight >= 0) && (itemPositionLeft <= (menuController.canvasX+(leftOffsetPixels*-2)));
		}		
	}

	/// <summary>
	/// Exact, case-sensitive match on name; when nothing matches, nothing changes.
	/// </summary>
	public void SelectAirplane(string name){
		for(int i=0; i<airplanes.Count; i++){
			if(airplanes[i].name == name){
				menuController.weeklyPromotion.selectThisAirplane = false;
				SelectAirplane(airplanes[i]);
				return;
			}
		}
	}


	public void SelectAirplane(DefinitionAirplane airplane){
		// Reselecting the current airplane returns early, so the image is not reset and the sound
		// is not replayed.
		if((selectedAirplaneName != string.Empty) && (selectedAirplaneName == airplane.name)) return;

		centerAirplaneImage.sprite = menuController.airplaneTexturesDictionary["preview_"+airplane.name.Trim()];
		centerAirplaneImage.SetNativeSize();
	
		// Selects new airplane sound
		TextAsset tmpAssetAux = (TextAsset)Resources.Load("AircraftCreator/TODO/" + airplane.name.Trim());
		// The sound clip name is read from the airplane's config text under this key.
		string SoundNameAux = getConfigurationValue(tmpAssetAux, 
		                                            "Sound_stage1:");


		AudioClip airplaneSound = (AudioClip)Resources.Load("AircraftCreator/Sounds/" + SoundNameAux);

		centerAirplaneImage.GetComponent<AudioSource>().clip = airplaneSound;
		centerAirplaneImage.GetComponent<AudioSource>().Play();

		if(selectedAirplaneName != string.Empty){
			// Buttons are matched by lowercased, trimmed name, so case and padding differences
			// between definitions and buttons do not matter.
			airplaneButtons.Where(plane => plane.airplaneName.ToLower().Trim() == selectedAirplaneName.ToLower().Trim()).First().SetSelected(false);
		}

		airplaneButtons.Where(plane => plane.airplaneName.ToLower().Trim() == airplane.name.ToLower().Trim()).First().SetSelected(true);

		selectedAirplaneName = airplane.name;

		// Finds the index of new airplane
		int NumAirAux = 0;
		for (int aux = 0; aux < airplaneButtons.Length; aux++) {

			if(airplaneButtons[aux].airplaneName.ToLower().Trim() == airplane.name.ToLower().Trim()){
				NumAirAux = aux;
				break;
					}
				}
		// Takes the index modulo 6
		int AuxNum  = (NumAirAux % 6);

		// Maps the value 0 - 5 to 2,4,0,1,5,3 to vary the sound pitch
		int AuxNum2 = AuxNum == 0 ? 2 : AuxNum == 1 ? 4 : AuxNum == 2 ? 0 :
						AuxNum == 3 ? 1 : AuxNum == 4 ? 5 : AuxNum == 5 ? 3 : 6;

		// Pitch ranges from 0.7 to 1.2; e.g. index 7 gives 7 % 6 = 1, mapped to 4, pitch 1.1.
		centerAirplaneImage.GetComponent<AudioSource>().pitch = AuxNum2 / 10.0f + 0.7f;

		buttonPlay.SetSelectedAirplane(airplane, airplane.downloaded);

		// Missions depend on both airplane and city, so they are reloaded from a file named like
		// airplane_city_missions, both lowercased and trimmed.
		if(cities != null && cities.GetSelectedCityName() != string.Empty){
			string missionsFile = selectedAirplaneName.ToLower().Trim()+"_"+cities.GetSelectedCityName().ToLower().Trim()+"_missions";
			TextAsset missionsText = Resources.Load<TextAsset>("Menu/Data/Missions/"+missionsFile);
			cities.cityButtonObjects[cities.selectedCity].CreateMissionsContainer(missionsText);
		}

		FakeAirplaneMovement FlyingAirplane = centerAirplaneImage.GetComponent<FakeAirplaneMovement>();
		FlyingAirplane.imageChanged();


	}

	/// <summary>
	/// Returns the text between the first and second colon of the first line containing the key,
	/// trimmed, so a value that itself contains a colon is cut short; when no line matches it
	/// returns an empty string and logs unless the key contains ExtraTexture.
	/// </summary>
	private string getConfigurationValue(TextAsset txt, string key) {

		string[] multilineSplitted = txt.text.Split(new char[]{'\n'});
		
		for (int a=0; a<multilineSplitted.Length; ++a) {
			if (multilineSplitted[a].IndexOf(key) >= 0) {
				string[] splitted2 = multilineSplitted[a].Split(new char[]{':'});
				string ret = splitted2[1];
				return ret.Trim();
			}
		}
		
		if (key.IndexOf("ExtraTexture") < 0) {
			Debug.Log("Parametro: " + key + " nao encontrado no arquivo " + txt.name);
		}
		return string.Empty;
	}
}
