/*
 * Builds a horizontal row of mission buttons inside a ScrollRect from mission data read from a
 * text asset and sorted by menuOrder. Initialize must run first: it creates and places the
 * buttons, sizes the scroll content, selects a mission and scrolls toward it. OnDrag and
 * IsItemVisible then use the stored content transform and button array, and SelectMission keeps a
 * single button highlighted and hands the mission to the play button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuContainerMissions : MonoBehaviour
{
    private List<DefinitionMission> missions;
    public GameObject missionTemplate;
    private MenuButtonMission[] missionButtons;
    private float itemPositionLeft;
    private float itemPositionRight;
    private RectTransform contentRectTransform;
    private string selectedMissionName;
    private int leftOffsetPixels;
    private ButtonPlay buttonPlay;
    private MenuController menuController;

    public void Initialize(TextAsset missionsXML, int leftOffsetPixels)
    {
        menuController = FindObjectOfType<MenuController>();
        buttonPlay = FindObjectOfType<ButtonPlay>();
        this.leftOffsetPixels = leftOffsetPixels;
        missions = new List<DefinitionMission>();
        selectedMissionName = string.Empty;

        ObjectDefinition.LoadXmlIntoList(missionsXML.text, missions);
        missions.Sort((mission1, mission2) => mission1.menuOrder.CompareTo(mission2.menuOrder));

        int x = 0;
        var scrollRect = GetComponent<ScrollRect>();
        contentRectTransform = scrollRect.content;

        var missionButtonList = new List<MenuButtonMission>();
        RectTransform rectTransform = null;
        int indexToSelect = 0;
        for (int i = 0; i < missions.Count; ++i)
        {
            GameObject myMission = Instantiate(missionTemplate);
            missionButtonList.Add(myMission.GetComponent<MenuButtonMission>());

            myMission.name = "Mission_" + missions[i].name;
            myMission.transform.SetParent(contentRectTransform);
            rectTransform = myMission.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
            rectTransform.anchoredPosition = new Vector2(x, 0);
            // Each button starts leftOffsetPixels past the previous one's right edge, so a
            // negative offset overlaps them; with width 400 and offset -78 the buttons sit at 0,
            // 322 and 644.
            x += this.leftOffsetPixels + (int)Mathf.Ceil(rectTransform.sizeDelta.x);
            missionButtonList[missionButtonList.Count - 1].Initialize(this, missionButtonList.Count - 1, missions[i]);
            // indexToSelect keeps the first unlocked mission found after index 0; if only index 0 is
            // unlocked it stays 0 and the first mission is selected.
            if ((missionButtonList[missionButtonList.Count - 1].missionStatus == MissionStatus.Unlocked) &&
                indexToSelect == 0)
            {
                indexToSelect = i;
            }
        }

        // The mission data must hold at least one entry. The first mission is unlocked only after
        // indexToSelect was chosen, so its earlier status decided the choice.
        missionButtonList[0].UnlockMission();

        // rectTransform is the last button's here. With 10 buttons 400 wide, offset -78 and a 2560
        // canvas, x is 3220 after the loop and the right offset becomes 3220 + 400 - 78 - 2560 =
        // 982.
        x += (int)Mathf.Ceil(rectTransform.sizeDelta.x) + this.leftOffsetPixels - menuController.canvasX;
        contentRectTransform.offsetMax = new Vector2(x, 0);

        missionButtons = missionButtonList.ToArray();

        // Must follow the assignment of missionButtons, which OnDrag iterates.
        OnDrag();

        SelectMission(missions[indexToSelect]);
        // Scroll so the selected button sits about one and a half slots from the left; for indexToSelect =
        // 3, width 400 and offset -78 this gives 1.5 * 322 = 483.
        var desiredX = (indexToSelect - 1.5f) * rectTransform.sizeDelta.x + (indexToSelect - 1.5f) * this.leftOffsetPixels;
        // Only index 2 and later give a positive value; the scroll position is that value over the
        // content's right offset, for example 483 / 982, about 0.49.
        if (desiredX > 0)
        {
            desiredX = Mathf.Clamp(desiredX, 0, contentRectTransform.offsetMax.x);
            var scroll = GetComponent<ScrollRect>();
            scroll.horizontalNormalizedPosition = desiredX / contentRectTransform.offsetMax.x;
        }
    }

    public void OnDrag()
    {
        for (int i = 0; i < missionButtons.Length; ++i)
        {
            missionButtons[i].CheckVisibleAndAdjust();
        }
    }

    /// <summary>
    /// Visible means the right edge is at or past 0 and the left edge is at most canvas width minus
    /// button width minus twice the offset; with 2560, 400 and -78 that limit is 2316.
    /// </summary>
    public bool IsItemVisible(int index)
    {
        itemPositionLeft = contentRectTransform.offsetMin.x + missionButtons[index].originalXPosition;
        itemPositionRight = itemPositionLeft + missionButtons[index].myTransform.sizeDelta.x;
        return (itemPositionRight >= 0 &&
                itemPositionLeft <= (menuController.canvasX - missionButtons[index].myTransform.sizeDelta.x + leftOffsetPixels * (-2)));
    }

    /// <summary>
    /// Buttons match by lowercased, trimmed name and First() throws when none matches. The old
    /// selection is cleared before the new one is set, so choosing the same mission again leaves it
    /// selected.
    /// </summary>
    public void SelectMission(DefinitionMission mission)
    {
        if (selectedMissionName != string.Empty)
        {
            missionButtons.Where(m => m.missionName.ToLower().Trim() == selectedMissionName.ToLower().Trim()).First().SetSelected(false);
        }

        missionButtons.Where(m => m.missionName.ToLower().Trim() == mission.name.ToLower().Trim()).First().SetSelected(true);
        selectedMissionName = mission.name;
        buttonPlay.SetSelectedMission(mission);
    }
}
