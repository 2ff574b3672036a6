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

		// The Cessna, switched on after 50 s of climb at full throttle from the runway: the targets it seeds (the altitude and heading rounded
		// down, the autopilot on the elevator), then those set on the panel (200 m higher, 30° right, 500 up), then those it seeds again,
		// switched off (the targets cleared) and on.
		[Fact]
		public void TheAutoPilotReachesAndHoldsTheTargetsItSeedsAndThoseSetOnItsPanel()
		{
			Fly();
			Throttle(1f);
			Loop.Run(50f);
			Open("autopilot");
			Send("PainelAutoPilot autoPilotOnOff");
			Assert.Equal(((int)Plane.altimeterAltitude / 100 * 100, (int)Plane.transform.eulerAngles.y / 10 * 10), (Shown("Altitude"), Shown("Heading")));
			Phase(40f, 60f);
			Assert.Equal(Plane.GetComponent<TGAutoPilot>().autoInput.y, Plane.airplaneController.inputElevator);

			Send("PainelAutoPilot setAltitude true", "PainelAutoPilot setAltitude true");
			for (int i = 0; i < 30; i++) Send("PainelAutoPilot setHeading true");
			for (int i = 0; i < 23; i++) Send("PainelAutoPilot setVerticalSpeed true");
			Assert.Equal(500, Shown("VerticalSpeed"));
			Phase(70f, 100f);

			Send("PainelAutoPilot autoPilotOnOff");
			Assert.Equal(0, Shown("Altitude"));
			Send("PainelAutoPilot autoPilotOnOff");
			Phase(50f, 80f);
			Assert.False(Object.FindObjectOfType<TGDestroyAircraft>().isDestroyed);
			Send("PainelAutoPilot autoPilotOnOff");
			Assert.Empty(Loop.Exceptions);
		}

		// The triplane, switched on in a climb, its targets seeded from the flight (the altitude down to the hundred below); the heading
		// then set 20° to the right. It brings both to their targets, then holds them and the speed for 30 s (the height sags some tens of metres while the throttle catches up).
		[Fact]
		public void TheAutoPilotBringsAltitudeAndHeadingToItsTargetsAndHoldsThem()
		{
			foreach (var (airplane, group) in new[] { ("foker_dreidcke_1", "military") })
			{
				Fly(airplane, group);
				Climb(240f);
				Open("autopilot");
				Send("PainelAutoPilot autoPilotOnOff");
				Assert.True(HUDAutoPilot.autoPilotOn);
				Assert.Equal((int)Plane.altimeterAltitude / 100 * 100, Shown("Altitude"));
				Assert.Equal((int)Plane.transform.eulerAngles.y / 10 * 10, Shown("Heading"));
				for (int i = 0; i < 20; i++) Send("PainelAutoPilot setHeading true");
				int altitude = Shown("Altitude"), heading = Shown("Heading"), speed = Shown("IAS");
				Assert.True(altitude < Plane.altimeterAltitude - 20f);

				Assert.True(RunUntil(() => Mathf.Abs(Signed(Plane.transform.eulerAngles.y - heading)) < 3f, 40f));
				Assert.True(RunUntil(() => Mathf.Abs(Plane.altimeterAltitude - altitude) < 10f, 40f));
				Assert.Equal(Plane.GetComponent<TGAutoPilot>().autoInput.y, Plane.airplaneController.inputElevator);
				for (int i = 0; i < 60; i++)
				{
					Loop.Run(0.5f);
					Assert.InRange(Plane.altimeterAltitude, altitude - 70f, altitude + 70f);
					Assert.InRange(Signed(Plane.transform.eulerAngles.y - heading), -10f, 10f);
					Assert.InRange(Plane.IAS, speed - 25, speed + 25);
				}
				Assert.False(Object.FindObjectOfType<TGDestroyAircraft>().isDestroyed);

				Send("PainelAutoPilot autoPilotOnOff");
				Loop.Run(0.5f);
				Assert.Equal(0, Shown("Altitude"));
				Assert.Equal(0f, Plane.airplaneController.inputElevator);
				Assert.Empty(Loop.Exceptions);
			}
		}
	}
}
