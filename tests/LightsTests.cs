// J22: the light panel's toggles switch each group of the airplane's lights; the blinking ones blink; cabin lights follow night and day.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class LightsTests : FlightPhysicsScene
	{
		[Fact]
		public void TogglesSwitchTheirGroupsAndCabinLightsFollowNightAndDay()
		{
			PlayerPrefs.SetInt(WeatherManager.prefixWeather + "HOUR", 10);
			PlayerPrefs.SetInt(WeatherManager.prefixWeather + "AMPM", 1);
			Fly();
			Open("light");
			Loop.Run(0.5f);
			var panel = Hud<HUDLights>();
			var lights = Plane.GetComponentsInChildren<LightBlinking>(true);
			System.Func<string, bool[]> on = name => lights.Where(l => l.name == name).Select(l => l.gameObject.activeSelf).ToArray();
			var manager = Plane.GetComponent<TGLightManager>();
			var cabin = manager.cabine.GetComponent<MeshRenderer>().material;

			// At 22 h the passenger toggle is on and the airframe and cabin are lit; the transponder blinks, the nav lights stay on.
			Assert.Equal((true, 1f, 1f, 1f), (panel.togglePassanger.isOn, manager.materialAviao.GetFloat("_Lights"), cabin.GetFloat("_Lights"), manager.materialAviao.GetFloat("_LandingLight")));
			var seen = new HashSet<(bool, bool)>();
			for (int i = 0; i < 90; i++)
			{
				Loop.Frame(1f / 60f);
				seen.Add((lights.First(l => l.name == "LIGHT_TRANSPONDER").GetComponent<MeshRenderer>().enabled, lights.First(l => l.name == "LIGHT_GREEN").GetComponent<MeshRenderer>().enabled));
			}
			Assert.Equal(new[] { (false, true), (true, true) }, seen.OrderBy(s => s.Item1));

			// Nav and landing switch their groups off; the strobes stay.
			Send("PainelLight/Nav Click", "PainelLight/Landing Click");
			Assert.Equal(new[] { false, false, false, false, true, true, true }, new[] { "LIGHT_RED", "LIGHT_GREEN", "LIGHT_FAROL", "LIGHT_WHITE", "LIGHT_BLINK" }.SelectMany(on));
			Assert.Equal(0f, manager.materialAviao.GetFloat("_LandingLight"));
			Send("PainelLight/Nav Click");
			Assert.Equal(new[] { true, true }, on("LIGHT_RED").Concat(on("LIGHT_GREEN")));

			// Daybreak turns the cabin lights off within the three-second check; the passenger toggle turns them back on.
			Object.FindObjectOfType<TOD_Sky>().Cycle.Hour = 7f;
			Assert.True(RunUntil(() => !panel.togglePassanger.isOn, 3.1f));
			Assert.Equal((0f, 0f), (manager.materialAviao.GetFloat("_Lights"), cabin.GetFloat("_Lights")));
			Send("PainelLight/Passenger Click");
			Assert.Equal(1f, cabin.GetFloat("_Lights"));
			Assert.Empty(Loop.Exceptions);
		}
	}
}
