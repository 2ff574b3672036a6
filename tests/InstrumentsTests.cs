// J20: the HUD readouts, the three gauges HUDInstrumentsAirplane picks by cockpit type and the cockpit panels follow the flight.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class InstrumentsTests : FlightPhysicsScene
	{
		static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
		/// <summary>The angle that show prints for a needle under that object.</summary>
		static float Turned(string path, string needle)
		{
			return float.Parse(Show(path).Single(l => l.StartsWith(needle + ": turned ")).Split(' ')[2].TrimEnd('°'), CultureInfo.InvariantCulture);
		}

		// Held at 250 m and 40 m/s (77 kts) down runway 04: each family's gauges, the readouts and, in the cockpit view, the cabin's panel.
		[Fact]
		public void EachCockpitTypesGaugesReadAKnownSpeedAltitudeAndHeading()
		{
			var families = new[]
			{
				("cezna_172", "private", new[] { "CSA_SPEED", "CSA_ALTIMETER", "CSA_INC" }),
				("fighter_15", "military", new[] { "LEARJET_ALT_SPEED", "LEARJET_GPS_ENGINE", "BOEING_COMPASS" }),
				("boing_757_200f_dlh", "cargo", new[] { "BOEING_ALT_SPEED", "BOEING_COMPASS", "BOEING_ENGINE" }),
			};
			foreach (var (airplane, group, gauges) in families)
			{
				Fly(airplane, group);
				Body.isKinematic = true;
				Plane.transform.position = new Vector3(0f, TGPlaneControl.altimeterCorrection + 250f, 0f);
				Body.velocity = Plane.transform.forward * 40f;
				Loop.Run(1f);
				Assert.Empty(Loop.Exceptions);
				int heading = (int)Plane.transform.eulerAngles.y;
				Assert.Equal((77, 250f), (Plane.IAS, Plane.altimeterAltitude));
				Assert.Equal(gauges.Select(g => g + "(Clone)"), GameObject.Find("HUD(Clone)/Instruments").GetComponentsInChildren<PainelCockpit>().Select(p => p.name));
				var readouts = new[] { "Speed: ", "Altitude: ", "Heading: " };
				Assert.Equal(new[] { "Speed: 77", "Altitude: 250", "Heading: " + heading }, Show("InfoMinimap").Where(l => readouts.Any(l.StartsWith)));
				string i = "Instruments/" + gauges[0] + "(Clone)/";
				if (airplane == "cezna_172")
				{
					// 1.25° a knot; the long needle turns 3.6° a metre, the short one a tenth of that.
					Assert.Equal(-96.25f, Turned(i.TrimEnd('/'), "Needle"), 1);
					Assert.Equal(180f, Mathf.Abs(Turned("CSA_ALTIMETER(Clone)", "NeedleUnit")), 1);
					Assert.Equal(-90f, Turned("CSA_ALTIMETER(Clone)", "NeedleHundreds"), 1);
					continue;
				}
				// The tapes' labels step 20 kts and 200 m around the value rounded down.
				Assert.Equal(("77", "250"), (Text(i + "Speed"), Text(i + "Altimeter")));
				Assert.Equal(new[] { "20", "40", "60", "80", "100", "-200", "0", "200", "400", "600" }, Enumerable.Range(0, 5).Select(k => Text(i + "Speed" + k)).Concat(Enumerable.Range(0, 5).Select(k => Text(i + "Altitude" + k))));
				Assert.Equal("" + heading, Text("Instruments/BOEING_COMPASS(Clone)/Direction"));
				if (airplane == "fighter_15") continue;
				Assert.Equal("DOWN", Text("Instruments/BOEING_ENGINE(Clone)/GearStatus"));

				// In the cockpit view the cabin's panel shows the value; its tape labels are left to the texture.
				Send("key Alpha1");
				Loop.Run(0.5f);
				var cabin = Plane.GetComponent<TGAircraftCreator>().lstCockpitPanelVetor[0].GetComponentInChildren<BOEINGAltSpeed>();
				Assert.Equal(("77", ""), (cabin.speed.text, cabin.labelSpeed[0].text));
				Assert.Empty(Loop.Exceptions);
			}
		}
	}
}
