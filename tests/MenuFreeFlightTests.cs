using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MenuFreeFlightTests : MenuScene
	{
		[Fact]
		public void FreeFlightPicksCityAirportAndRunwayOnBothSidesAndHandsItsOwnMissionToTheGame()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna"));
			Send("ImageFreeFlight OnClick");
			var button = GameObject.Find("ImageFreeFlight").GetComponent<ButtonFreeFlight>();
			Assert.True(RunUntil(() => button.currentState == ButtonFreeFlight.FreeFlightState.FreeFlightVisible, 2f));
			Assert.Null(GameObject.Find("CitiesContainer"));

			// Both sides start on the first city; the destination skips the airport the origin took.
			var freeFlight = Object.FindObjectOfType<MenuContainerFreeFlight>();
			Assert.Equal(("newyork", "KJFK", "KJFK 04L"), (freeFlight.selectedFromCity, freeFlight.selectedFromAirport, freeFlight.selectedFromRunway));
			Assert.Equal(("newyork", "KLGA", "KLGA 04"), (freeFlight.selectedToCity, freeFlight.selectedToAirport, freeFlight.selectedToRunway));

			// Each picker opens its list below it; a card closes it with the choice, and an airport picks its first runway.
			Send("ImageFromAirport OnClick", "wait 0.5", "KLGA OnClick", "wait 0.5");
			Assert.Equal(("KLGA", "KLGA 04"), (freeFlight.selectedFromAirport, freeFlight.selectedFromRunway));
			Send("ImageToAirport OnClick", "wait 0.5", "KJFK OnClick", "wait 0.5", "ImageToRunway OnClick", "wait 0.5");
			Assert.NotNull(GameObject.Find("KJFK 04L"));
			Send("KJFK 22R OnClick", "wait 0.5");
			Assert.Equal("22 R", TextOf("ImageToRunway", "Text"));
			Assert.Null(GameObject.Find("KJFK 04L"));

			// A city not owned starts its purchase instead.
			Send("ImageToCity OnClick", "wait 0.5", "chicago OnClick", "wait 0.5");
			Assert.Contains("Unibill: purchase of example.studio.game.chicago failed (unpaid)", Log);
			Assert.Equal("newyork", freeFlight.selectedToCity);

			Send("ButtonPlay Play");
			Assert.Equal("Loading", Loop.LoadedScene);
			var mission = TGGameManager.currentMission;
			Assert.Equal(("Mission_00_newyork", "KLGA 04", "newyork", "KJFK 22R"), (mission.name, mission.originRunway, mission.destCity, mission.destRunway));
			Assert.Equal("cezna_172", TGGameManager.currentAirplane.name);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
