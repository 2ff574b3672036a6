// J27: a crash, on scenery or by the ground rule, ends the flight in the game-over dialog; its revive (after the rewarded
// video) puts the airplane back in the air at full power, its menu button goes back to the menu.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class MissionCrashTests : FlightPhysicsScene
	{
		static bool DialogShown { get { return Game.gameOverDialog.gameObject.activeSelf; } }

		[Fact]
		public void HittingTheGroundShowsTheGameOverDialogAndTheRevivedAirplaneFliesOnAtFullPower()
		{
			Fly(mission: "Mission_01_newyork");
			TakeOff(3f);
			var crash = Object.FindObjectOfType<TGDestroyAircraft>();
			var engines = Plane.GetComponent<TGEnginesManager>().engines;
			Assert.False(DialogShown);
			// 15 m over the ground, diving at 40 degrees.
			Place(OnTerrain - Vector3.up * (Plane.altimeterAltitude - 15f), Plane.transform.eulerAngles.y, 50f, -40f);
			Assert.True(RunUntil(() => crash.isDestroyed, 1f));
			Loop.Run(1f);
			Assert.True(DialogShown);
			Assert.All(engines, e => Assert.False(e.on));
			Assert.False(Plane.transform.Find("_model").gameObject.activeSelf);
			Assert.NotEmpty(Object.FindObjectsOfType<Detonator>());
			Assert.Null(Object.FindObjectOfType<GameCamera>().transform.parent);

			// The revive waits for the rewarded video's end, a later frame.
			Assert.True(TGMediation.isReadyRewarded());
			Game.gameOverDialog.Restart();
			Assert.True(crash.isDestroyed);
			Assert.True(RunUntil(() => !crash.isDestroyed, 0.5f));
			Assert.False(DialogShown);
			Assert.All(engines, e => Assert.True(e.on && e.throttle == 1f));
			Assert.True(Plane.transform.Find("_model").gameObject.activeSelf);
			Assert.NotNull(Object.FindObjectOfType<GameCamera>().transform.parent);
			// Back 600 m over the ground on the destination's final approach, heading down its runway at 75 m/s.
			Assert.InRange(Plane.transform.position.y, 595f, 605f);
			var runway = Middle("Runway_KLGA_22_Threshold") - Middle("Runway_KLGA_04_Threshold");
			Assert.True(Vector3.Dot(new Vector3(runway.x, 0f, runway.z).normalized, Plane.transform.forward) > 0.99f);
			Loop.Run(0.05f);
			Assert.InRange(Body.velocity.magnitude, 70f, 80f);
			Loop.Run(3f);
			Assert.Empty(Object.FindObjectsOfType<Detonator>());
			Assert.False(crash.isDestroyed || Plane.grounded);
			Assert.True(Plane.altimeterAltitude > 500f && Plane.IAS > 60);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TiltedOnTheRunwayAtSpeedTheAirplaneCrashesAndTheDialogsMenuButtonGoesBackToTheMenu()
		{
			Fly(mission: "Mission_01_newyork");
			int fuel = TGMediation.GetRewardCount();
			var status = PlayerPrefsHelper.GetMissionStatus("cezna_172", "Mission_01_newyork");
			var start = OnTerrain;
			float heading = Plane.transform.eulerAngles.y;
			// Over 100 knots a nose up of 10 degrees alone is no crash; with a bank of 20 it is.
			Place(start, heading, 60f, 10f);
			Loop.Run(0.1f);
			Assert.False(DialogShown);
			Place(start, heading, 60f, 10f, 20f);
			Assert.True(RunUntil(() => DialogShown, 0.1f));

			Send("GameOverBack ReturnToMenu");
			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 5f));
			Assert.Equal((status, fuel), (PlayerPrefsHelper.GetMissionStatus("cezna_172", "Mission_01_newyork"), TGMediation.GetRewardCount()));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
