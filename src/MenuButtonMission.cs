/*
 * Drives a mission button. Initialize loads the airport definitions for the mission's city into
 * MenuController.airportsDefinitions the first time that city is seen. It shows the origin airport
 * name, a two-digit mission number built from sprites, and the origin and destination runways. It
 * then marks the frame done or overlays a lock, based on the status saved for the selected
 * airplane. Clicks on missions that aren't locked go to the missions container, and UnlockMission
 * removes the overlay and saves the new status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class MenuButtonMission : MonoBehaviour
{
	[HideInInspector]
	public float originalXPosition;
	[HideInInspector]
	public RectTransform myTransform;
	MenuContainerMissions parentContainer;
	int myIndex;
	Image myFrame;
	DefinitionMission mission;
	GameObject lockedImage;
	[HideInInspector]
	public string missionName;
	[HideInInspector]
	public MissionStatus missionStatus;
	MenuController menuController;
	
	public void Initialize(MenuContainerMissions parent, int index, DefinitionMission mission)
	{
		menuController = FindObjectOfType<MenuController>();

		this.mission = mission;
		myTransform = GetComponent<RectTransform>();
		myFrame = myTransform.FindChild("AirportImageFrame").GetComponent<Image>();
		parentContainer = parent;
		originalXPosition = myTransform.anchoredPosition.x;
		myIndex = index;
		missionName = mission.name;

		// The key is the third underscore-separated part of the mission name, lower-cased, plus
		// "_airports". For example, a name a_b_Paris gives paris_airports, which is also the
		// resource name under Menu/Data/Cities.
		if (!FindObjectOfType<MenuController>().airportsDefinitions.ContainsKey(mission.name.Split('_')[2].ToLower() + "_airports"))
		{
			List<DefinitionAirport> airportDefinitions = new List<DefinitionAirport>();
			TextAsset airportsXML = Resources.Load<TextAsset>("Menu/Data/Cities/" + mission.name.Split('_')[2].ToLower() + "_airports");
			ObjectDefinition.LoadXmlIntoList<DefinitionAirport>(airportsXML.text, airportDefinitions);

			FindObjectOfType<MenuController>().airportsDefinitions.Add(mission.name.Split('_')[2].ToLower() + "_airports", airportDefinitions);
		}

		// Takes the first airport whose name equals the first space-separated word of
		// originRunway, compared lower-cased and trimmed. First throws if nothing matches.
		myTransform.FindChild("TextAirportName").GetComponent<Text>().text = FindObjectOfType<MenuController>().airportsDefinitions[mission.name.Split('_')[2].ToLower() + "_airports"].Where(a => a.name.ToLower().Trim() == mission.originRunway.Split(' ')[0].ToLower().Trim()).First().displayName;

		// menuOrder is split into tens and units, and each digit picks the sprite of that name.
		// For example, 7 gives "0" and "7", and 23 gives "2" and "3".
		myTransform.FindChild("MissionNumber1").GetComponent<Image>().sprite = menuController.missionNumberSprites.Where(s => s.name == (mission.menuOrder / 10).ToString()).First();
		myTransform.FindChild("MissionNumber2").GetComponent<Image>().sprite = menuController.missionNumberSprites.Where(s => s.name == (mission.menuOrder % 10).ToString()).First();

		myTransform.FindChild("TextICAOs").GetComponent<Text>().text = mission.originRunway + System.Environment.NewLine + mission.destRunway;

		// Status is stored per airplane, so the same mission can differ between airplanes.
		missionStatus = PlayerPrefsHelper.GetMissionStatus(menuController.GetSelectedAirplaneName(), mission.name);

		if (missionStatus == MissionStatus.Done)
		{
			myFrame.sprite = menuController.doneMissionSprite;
		}
		else if (missionStatus == MissionStatus.Locked)
		{
			// The lock overlay becomes a child of this button, centred and at unit scale, and
			// UnlockMission destroys it.
			lockedImage = Instantiate(menuController.lockedImagePrefab);
			RectTransform lockedImageTransform = lockedImage.GetComponent<RectTransform>();
			lockedImageTransform.SetParent(myTransform);
			lockedImageTransform.anchoredPosition = Vector2.zero;
			lockedImageTransform.localScale = Vector3.one;
		}
	}

	public void UnlockMission()
	{
		// Only a locked mission changes; done and unlocked missions are left as they are.
		if (missionStatus == MissionStatus.Locked)
		{
			Destroy(lockedImage);
			missionStatus = MissionStatus.Unlocked;
			PlayerPrefsHelper.SetMissionStatus(menuController.GetSelectedAirplaneName(), mission.name, MissionStatus.Unlocked);
		}
	}
	
	public void AdjustVisibility(bool visible)
	{
		// Only the children are toggled; nothing on this object itself is changed.
		for (int i = 0; i < myTransform.childCount; ++i)
		{
			myTransform.GetChild(i).gameObject.SetActive(visible);
		}
	}
	
	public void CheckVisibleAndAdjust()
	{
		AdjustVisibility(parentContainer.IsItemVisible(myIndex));
	}
	
	public void OnClick()
	{
		if (missionStatus != MissionStatus.Locked)
		{
			SelectThisMission();
		}
	}

	private void SelectThisMission()
	{
		parentContainer.SelectMission(mission);
	}

	public void SetSelected(bool selected)
	{
		// A selected frame gets a bluish tint, and white restores the sprite's own colours.
		if (selected) {
			myFrame.color = new Color (0.7647f, 0.7764f, 1f);
		} else {
			myFrame.color = new Color (1, 1, 1);
		}
	}
}
