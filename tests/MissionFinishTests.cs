// J26: a landing at the destination after more than 10 s of flight ends the mission (a free flight's records nothing);
// the finish ring of a leg toward another city reloads the scene for that city.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MissionFinishTests : FlightPhysicsScene
	{
		static MissionStatus Status(string mission) { return PlayerPrefsHelper.GetMissionStatus("cezna_172", mission); }

		/// <summary>Puts the airplane 3 m over LaGuardia's runway 04, a third of the way down, at 20 m/s and idle.</summary>
		void Land()
		{
			Vector3 a = Middle("Runway_KLGA_04_Threshold") - Terrain.position, b = Middle("Runway_KLGA_22_Threshold") - Terrain.position;
			Throttle(0f);
			Place(a + (b - a) / 3f + Vector3.up * 3f, Mathf.Atan2(b.x - a.x, b.z - a.z) * Mathf.Rad2Deg, 20f);
		}

		[Fact]
		public void ALandingAfterTenSecondsOfFlightSavesTheMissionUnlocksTheNextAddsFuelAndGoesBackToTheMenuButAFreeFlightsSavesNothing()
		{
			Fly(mission: "Mission_01_newyork");
			TGMediation.SetRewardCount(5);
			// On the destination's runway without having flown, nothing ends.
			Land();
			Loop.Run(3f);
			Assert.False(Game.finishCoroutineStarted);

			TakeOff(11f);
			Land();
			Assert.True(RunUntil(() => Game.finishCoroutineStarted, 2f));
			Assert.True(Plane.grounded);
			Assert.NotEmpty(Object.FindObjectsOfType<RoadSmokeManager>());
			Loop.Run(4f);
			Assert.Empty(Object.FindObjectsOfType<RoadSmokeManager>());
			Assert.Equal(new[] { "Congratulations!", "Mission completed" }, Object.FindObjectOfType<HUDATC>().atcButton.Select(b => b.Find("Text").GetComponent<UnityEngine.UI.Text>().text));
			Assert.Equal("GameScene", Loop.LoadedScene);

			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 15f));
			Assert.Equal((MissionStatus.Done, MissionStatus.Unlocked, 6), (Status("Mission_01_newyork"), Status("Mission_02_newyork"), TGMediation.GetRewardCount()));

			// A free flight's landing goes back to the menu recording nothing.
			var before = Status("Mission_00_newyork");
			Fly(mission: "Mission_00_newyork");
			TakeOff(11f);
			Land();
			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 20f));
			Assert.Equal((before, MissionStatus.Done, MissionStatus.Unlocked), (Status("Mission_00_newyork"), Status("Mission_01_newyork"), Status("Mission_02_newyork")));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheFinishRingOfALegToAnotherCityReloadsTheSceneOnThatCityWithTheAirplaneCarriedOverToItsEdge()
		{
			Fly(mission: "Mission_03_newyork", toCity: "washington");
			int fuel = TGMediation.GetRewardCount();
			var path = Game.waypointsGenerator.ringsPositions;
			Vector3 last = path.Last().position, toWashington = (last - path.First(r => r.position.y > 600f).position).normalized;
			// The last ring, the leg's finish box, stands at the terrain's edge toward Washington.
			Assert.True(Mathf.Max(Mathf.Abs(last.x), Mathf.Abs(last.z)) > 19000f);
			Assert.True(Vector3.Dot(new Vector3(toWashington.x, 0f, toWashington.z).normalized, new Vector3(-77.2f - -73.9f, 0f, 38.9f - 40.7f).normalized) > 0.9f);
			var finish = GameObject.Find("FinishCityCollider");
			Assert.Equal((last, true, false), (finish.transform.position - Terrain.position, finish.GetComponent<BoxCollider>().isTrigger, finish.GetComponent<FinishMissionCollider>().airport));
			var airplane = TGGameManager.airplane;
			// 800 m short of the finish ring on the line it was laid on, flying at it.
			Throttle(1f);
			Place(last - toWashington * 800f, Mathf.Atan2(toWashington.x, toWashington.z) * Mathf.Rad2Deg, 60f);
			Assert.True(RunUntil(() => Loop.LoadedScene == "Loading", 30f));
			Assert.True(TGGameManager.goToDestinationCity);
			Assert.True(RunUntil(() => Loop.LoadedScene == "GameScene", 10f));

			// The same airplane, at Washington's edge toward New York, flying on; the first ring 1000 m along its heading.
			Assert.Same(airplane, TGGameManager.airplane);
			Assert.Equal(("washington", "washington"), (TGGameManager.currentCityDefinition.name, Game.waypointsGenerator.gameManager.destinationCity));
			var at = OnTerrain;
			Assert.True(Mathf.Max(Mathf.Abs(at.x), Mathf.Abs(at.z)) > 19000f);
			Assert.True(Vector3.Dot(new Vector3(at.x, 0f, at.z).normalized, -toWashington) > 0.9f);
			path = Game.waypointsGenerator.ringsPositions;
			Assert.InRange(Vector3.Distance(at, path[0].position), 997f, 1003f);
			Assert.True(Vector3.Dot((path[0].position - at).normalized, Plane.transform.forward) > 0.99f);
			Assert.True(Body.velocity.magnitude > 30f);
			Assert.True(GameObject.Find("KDCA").GetComponent<FinishMissionCollider>().airport);
			Assert.True(Vector3.Distance(Middle("Runway_KDCA_01_FDMK") - Terrain.position, path[path.Count - 2].position) < 0.1f);
			Assert.Equal(fuel, TGMediation.GetRewardCount());
			Assert.NotEqual(MissionStatus.Done, Status("Mission_03_newyork"));
			Loop.Run(2f);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
