/*
 * Tests the menu's city buttons and mission cards, built from the city data and the mission
 * statuses saved before the menu opens. They check card order, the done frame and lock marks, the
 * selection rules for done, unlocked and locked missions, and the start of a purchase for a city
 * that is not owned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MenuCitiesTests : MenuScene
	{
		[Fact]
		public void CitiesComeFromTheDataAndEachMissionIsDoneUnlockedOrLockedFromTheSavedProgress()
		{
			OpenMenu(() =>
			{
				Cache("cezna_172", "cockpit_cessna");
				PlayerPrefsHelper.SetMissionStatus("cezna_172", "Mission_01_newyork", MissionStatus.Done);
				PlayerPrefsHelper.SetMissionStatus("cezna_172", "Mission_02_newyork", MissionStatus.Unlocked);
			});
			var cities = UnityEngine.Object.FindObjectsOfType<MenuButtonCity>().OrderBy(c => c.originalXPosition).Select(c => c.name);
			// The city buttons, in on-screen order, match the list of cities in InAppManager one
			// for one.
			Assert.Equal(InAppManager.Cities.Select(c => "CityButton_" + c), cities);
			Assert.Equal("New York", MenuController.citiesDefinitions[0].displayName);

			// The last city (none saved: New York) opens its missions for the selected airplane.
			var missions = new[] { "01", "02", "03" }.Select(n => GameObject.Find("Mission_Mission_" + n + "_newyork").GetComponent<MenuButtonMission>()).ToArray();
			// No status is saved for mission 03, so it reads as Locked.
			Assert.Equal(new[] { MissionStatus.Done, MissionStatus.Unlocked, MissionStatus.Locked }, missions.Select(m => m.missionStatus));
			var shown = Show("CitiesContainer");
			Assert.Equal(new[] { "AirportImageFrame: [MissionDone]", "AirportImageFrame: []", "AirportImageFrame: []" }, shown.Where(l => l.StartsWith("AirportImageFrame")));
			// The only lock image follows directly after the last ICAO line, so it sits on the
			// third card.
			Assert.Equal(shown.FindLastIndex(l => l.StartsWith("TextICAOs")) + 1, shown.IndexOf("LockedImage(Clone): []"));
			Assert.Equal(1, shown.Count(l => l.StartsWith("LockedImage")));
			Assert.Equal("John F. Kennedy Intl", missions[0].transform.Find("TextAirportName").GetComponent<Text>().text);
			// Carriage returns are stripped so the text compares the same whichever line endings
			// the data has.
			Assert.Equal("KJFK 04L\nKDCA 01", missions[2].transform.Find("TextICAOs").GetComponent<Text>().text.Replace("\r", ""));

			// The first unlocked mission after the first is selected; a locked one ignores clicks, a done one can be flown again.
			Assert.Equal("New York - 02", TextOf("TextPlayMission"));
			Send("Mission_Mission_03_newyork OnClick");
			// A click on the locked mission leaves the selection on 02.
			Assert.Equal("New York - 02", TextOf("TextPlayMission"));
			Send("Mission_Mission_01_newyork OnClick");
			Assert.Equal("New York - 01", TextOf("TextPlayMission"));

			// A city not owned starts its purchase.
			Send("CityButton_chicago OnClick");
			Assert.Contains("Unibill: purchase of example.studio.game.chicago failed (unpaid)", Log);
			// The purchase fails, so the selected city stays newyork.
			Assert.Equal("newyork", UnityEngine.Object.FindObjectOfType<MenuContainerCities>().GetSelectedCityName());
			Assert.Empty(Loop.Exceptions);
		}
	}
}
