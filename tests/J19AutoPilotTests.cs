using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class J19AutoPilotTests : FlightPhysicsScene
	{
		static int Shown(string readout) { return GameObject.Find("PainelAutoPilot/" + readout).GetComponent<HUDDigital>().n; }

		/// <summary>The panel's altitude and heading reached (20 m, 5°) within that time, then held (70 m, 10°) until the phase's end.</summary>
		void Phase(float reach, float end)
		{
			int altitude = Shown("Altitude"), heading = Shown("Heading");
			System.Func<float, float, bool> within = (metres, degrees) => Mathf.Abs(Plane.altimeterAltitude - altitude) <= metres
				&& Mathf.Abs(Signed(((Plane.transform.eulerAngles.y - heading) % 360f + 360f) % 360f)) <= degrees;
			float start = Time.time;
			Assert.True(RunUntil(() => within(20f, 5f), reach));
			while (Time.time - start < end)
			{
				Loop.Run(0.5f);
				Assert.True(within(70f, 10f));
			}
		}

		// The Cessna after 50 s of climb at full throttle from the runway, the triplane after 35 s, switched on: the targets it seeds (the altitude
		// and heading rounded down, the autopilot on the elevator), then those set on the panel (200 m higher, 30° right, 500 up), then those it
		// seeds again, switched off (the targets and the elevator cleared) and on.
		[Theory]
		[InlineData("cezna_172", "private", 50f)]
		[InlineData("foker_dreidcke_1", "military", 35f)]
		public void TheAutoPilotReachesAndHoldsTheTargetsItSeedsAndThoseSetOnItsPanel(string airplane, string group, float climb)
		{
			Fly(airplane, group);
			ThreePhases(climb);
		}

		// The week's fighter as a user flies it: the weekly offer's airplane played from the menu, 50 s of climb. At its mass (2000 or
		// more) the autopilot allows only -0.05 of nose-down input, so the seeded altitude comes later: within 90 s, held to 110 s.
		[Fact]
		public void TheWeeksFighterFlownFromTheMenuReachesAndHoldsThem()
		{
			OpenMenu(() => { PlayerPrefs.SetInt("firsttime", 1); PlayerPrefs.SetInt("weekpromo", 0); });
			string jet = Object.FindObjectOfType<WeekPromotion>().GetPromotedAirplaneName();
			Send("WeekPromotion SelectAirplane");
			Loop.Run(2f);
			Send("ButtonPlay Play", "ButtonPlay PlayFromWeeklyOffer");
			HeavyThreePhases(jet);
		}

		// The airliner as a user flies it after buying it: its group's first airplane, played from the menu, 50 s of climb. Its mass gives
		// it the week's fighter's deadlines.
		[Fact]
		public void TheAirlinerFlownFromTheMenuReachesAndHoldsThem()
		{
			const string airliner = "arbus_318_asiaarways";
			OpenMenu(() => { PlayerPrefs.SetInt("firsttime", 1); InAppManager.SetProductAsOwned(InAppManager.GetProductBundleId(airliner)); Cache(airliner, "cockpit_airbus"); });
			Send("AirplaneGroupButton_commercial OnClick");
			Assert.True(RunUntil(() => Play.GetSelectedAirplane() == airliner, 2f));
			Send("ButtonPlay Play");
			HeavyThreePhases(airliner);
		}

		// Switched on in a dive above the altitude it seeds, sinking faster than its descent rate allows, it pulls the nose up.
		[Fact]
		public void InADiveAboveItsAltitudeTheAutoPilotPullsUp()
		{
			PushedDownThenSwitchedOn("cezna_172", "private");
			Assert.True(Plane.VerticalSpeed < -12f && Plane.altimeterAltitude > Shown("Altitude") + 50f);
			Loop.Run(2f);
			Assert.True(Plane.VerticalSpeed > -10f);
			Assert.Empty(Loop.Exceptions);
		}

		// The airliner (mass 2000 or more) switched on above the altitude it seeds keeps its nose-down input as it starts to sink faster
		// than allowed: a nose-up step there would climb it away from its altitude.
		[Fact]
		public void AboveItsAltitudeTheAirlinerKeepsItsNoseDownInputWhileItSinks()
		{
			PushedDownThenSwitchedOn("arbus_318_asiaarways", "commercial");
			float sink = 0f;
			for (int i = 0; i < 20; i++)
			{
				Loop.Run(0.1f);
				sink = Mathf.Min(sink, Plane.VerticalSpeed);
				Assert.True(Plane.GetComponent<TGAutoPilot>().autoInput.y <= 0f);
			}
			Assert.True(sink < -2f && Plane.altimeterAltitude > Shown("Altitude"));
		}

		/// <summary>60 s of climb at full throttle, the on-screen stick pushed forward for 4 s, then the autopilot switched on.</summary>
		void PushedDownThenSwitchedOn(string airplane, string group)
		{
			PlayerPrefs.SetInt("Control", 1);
			Fly(airplane, group);
			Throttle(1f);
			Loop.Run(60f);
			Stick(0f, -1f);
			Loop.Run(4f);
			Stick(0f, 0f);
			Open("autopilot");
			Send("PainelAutoPilot autoPilotOnOff");
		}

		/// <summary>The flight that Play started, of that airplane of mass 2000 or more: 50 s of climb, the seeded altitude within 90 s, held to 110 s.</summary>
		void HeavyThreePhases(string airplane)
		{
			Loop.Run(3f);
			Plane = Object.FindObjectOfType<TGPlaneControl>();
			Assert.Equal(airplane + "(Clone)", Plane.name);
			ThreePhases(50f, 90f, 110f);
		}

		void ThreePhases(float climb, float reach = 40f, float end = 60f)
		{
			Throttle(1f);
			Loop.Run(climb);
			Open("autopilot");
			Send("PainelAutoPilot autoPilotOnOff");
			Assert.Equal(((int)Plane.altimeterAltitude / 100 * 100, (int)Plane.transform.eulerAngles.y / 10 * 10), (Shown("Altitude"), Shown("Heading")));
			Phase(reach, end);
			Assert.Equal(Plane.GetComponent<TGAutoPilot>().autoInput.y, Plane.airplaneController.inputElevator);

			Send("PainelAutoPilot setAltitude true", "PainelAutoPilot setAltitude true");
			for (int i = 0; i < 30; i++) Send("PainelAutoPilot setHeading true");
			for (int i = 0; i < 23; i++) Send("PainelAutoPilot setVerticalSpeed true");
			Assert.Equal(500, Shown("VerticalSpeed"));
			Phase(70f, 100f);

			Send("PainelAutoPilot autoPilotOnOff");
			Loop.Run(0.5f);
			Assert.Equal((0, 0f), (Shown("Altitude"), Plane.airplaneController.inputElevator));
			Send("PainelAutoPilot autoPilotOnOff");
			Phase(50f, 80f);
			Assert.False(Object.FindObjectOfType<TGDestroyAircraft>().isDestroyed);
			Send("PainelAutoPilot autoPilotOnOff");
			Assert.Empty(Loop.Exceptions);
		}
	}
}
