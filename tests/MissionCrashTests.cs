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
			PlayerPrefs.SetInt("Control", 1);
			Fly(mission: "Mission_01_newyork");
			TakeOff(3f);
			var crash = Object.FindObjectOfType<TGDestroyAircraft>();
			var engines = Plane.GetComponent<TGEnginesManager>().engines;
			Assert.False(DialogShown);
			// The on-screen stick held fully forward: the nose goes down into the ground.
			Stick(0f, -0.95f);
			Assert.True(RunUntil(() => crash.isDestroyed, 10f));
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

		// The on-screen stick flown as a user flies it from 25 m after the take-off, reading the bank and the pitch each half second
		// and moving the stick toward the wanted ones, back onto the runway at full throttle (over 100 knots), until the wheels touch.
		void DiveOntoTheRunway(float bank, float pitch)
		{
			Throttle(1f);
			Assert.True(RunUntil(() => Plane.altimeterAltitude > 25f, 40f));
			for (int i = 0; i < 40 && !Plane.grounded; i++)
			{
				var stick = Vector2.ClampMagnitude(new Vector2((bank - Bank) * 0.1f, (pitch - Pitch) * 0.6f), 0.95f);
				Stick(stick.x, stick.y);
				RunUntil(() => Plane.grounded, 0.5f);
			}
			Assert.True(Plane.grounded && Plane.IAS > 100 && Pitch < -5f);
		}

		// TGPlaneControl's ground rule: on the ground over 100 knots, the nose over 5 degrees off level ends the flight only with
		// the wings banked over 15 degrees.
		[Fact]
		public void TouchingTheRunwayBankedAndNoseDownAtSpeedCrashesAndTheDialogsMenuButtonGoesBackToTheMenu()
		{
			PlayerPrefs.SetInt("Control", 1);
			Fly(mission: "Mission_01_newyork");
			DiveOntoTheRunway(5f, -12f);
			Loop.Run(0.5f);
			Assert.False(DialogShown);

			Stick(0f, 0f);
			Fly(mission: "Mission_01_newyork");
			int fuel = TGMediation.GetRewardCount();
			var status = PlayerPrefsHelper.GetMissionStatus("cezna_172", "Mission_01_newyork");
			DiveOntoTheRunway(19f, -12f);
			Assert.True(Bank > 15f);
			Assert.True(RunUntil(() => DialogShown, 0.1f));

			Send("GameOverBack ReturnToMenu");
			Assert.True(RunUntil(() => Loop.LoadedScene == "MenuScene", 5f));
			Assert.Equal((status, fuel), (PlayerPrefsHelper.GetMissionStatus("cezna_172", "Mission_01_newyork"), TGMediation.GetRewardCount()));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
