using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class J19AutoPilotTests : FlightPhysicsScene
	{
		static int Shown(string readout) { return GameObject.Find("PainelAutoPilot/" + readout).GetComponent<HUDDigital>().n; }

		// The Cessna and the triplane, each switched on in a climb, its targets seeded from the flight (the altitude down to the hundred below); the heading
		// then set 20° to the right. It brings both to their targets, then holds them and the speed for 30 s (the height sags some tens of metres while the throttle catches up).
		[Fact]
		public void TheAutoPilotBringsAltitudeAndHeadingToItsTargetsAndHoldsThem()
		{
			foreach (var (airplane, group) in new[] { ("cezna_172", "private"), ("foker_dreidcke_1", "military") })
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
