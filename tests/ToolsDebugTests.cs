// J31, the debug tools in the Player's debug scene (start argument Debug): after the menu's Play, the flight with DebugScript
// and its TextDebug text, the airplane's TGDebugHud, TGForcePlay, CameraTest with TestToZero, DebugSceneScript and TranslateObject.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ToolsDebugTests : MenuScene
	{
		[Fact]
		public void TheSwitchTurnsTheHudAndTheSceneSystemsOffAndBackOnAndTheDebugToolsFollowTheFlight()
		{
			var shadows = QualitySettings.shadowDistance;
			try
			{
				Player.Game.SetupDebug();
				OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork"));
				Send("ButtonPlay Play");
				Assert.True(RunUntil(() => Loop.LoadedScene == "GameScene", 5f));
				Loop.Run(1f);
				Assert.Contains("Error: esse script está errado e não deveria existir mais.", Log);
				var aircraft = GameObject.Find("cezna_172(Clone)");
				var plane = aircraft.GetComponent<TGPlaneControl>();
				var hud = aircraft.GetComponent<TGDebugHud>();

				Send("Throttle/Slider Slide 1", "wait 3");
				Assert.Matches(@"^TextDebug: \d+\.\d ms \(\d+ fps\)", Show("TextDebug")[0]);
				Assert.True(plane.IAS > 0);
				Assert.Contains(Show(aircraft.name), box => box.StartsWith(aircraft.name + ": INSTRUMENTS \nSpeed: " + plane.IAS + "Kts\nV. Speed: " + hud.vSpeed + "m/s\nThrottle: 100%"));

				// The free camera flies by the axes and P brings it back over the origin; the marker slides left.
				Send("axis Vertical 1", "wait 0.5", "axis Vertical 0");
				Assert.Matches(@"^CameraTest: at \(0, 0, 10[0-3](\.\d+)?\)", Where("CameraTest"));
				Send("key P");
				Assert.StartsWith("CameraTest: at (0, 0, 0)", Where("CameraTest"));
				Assert.StartsWith("TranslateObject: at (-", Where("TranslateObject"));

				var objects = new[] { "HUD(Clone)", "Sky Dome", "RunwayLights", "NewYork(Clone)", "Joystick", "ATCFakeAudios(Clone)", "AircraftShadow(Clone)",
					"TGHeyZapListener", "DownloadsManager(Clone)", "cezna_172(Clone)/_model" }.Select(GameObject.Find)
					.Concat(new[] { Object.FindObjectOfType<InAppManager>().gameObject, Object.FindObjectOfType<UnibillUnityUtil>().gameObject }).ToArray();
				var parts = new[] { typeof(TGPlaneControl), typeof(TGEnginesManager), typeof(TGInputsManager), typeof(TGDebugHud), typeof(TGWheelsManager),
					typeof(TGControlAnimator), typeof(TGPlaneSoundControl), typeof(AircraftInfo), typeof(AirplaneController), typeof(FlapManager),
					typeof(GearManager), typeof(ReverseManager), typeof(WingManager), typeof(TGLightManager), typeof(TGAutoPilot) }
					.Select(t => (Behaviour)aircraft.GetComponent(t)).Append(Object.FindObjectOfType<TGGameManager>()).ToArray();
				var body = aircraft.GetComponent<Rigidbody>();
				Assert.Empty(Loop.Exceptions);
				foreach (var on in new[] { false, true })
				{
					Send("Debug SwitchUI");
					Loop.Run(0.5f);
					// While the sky is off, the aircraft's reflection probe finds no sky (TOD_Sky.Instance) each time it runs.
					if (!on)
					{
						Assert.All(Loop.Exceptions, e => Assert.Contains("ReflectionProbeUpdate.UpdateCityLights", e.StackTrace));
						Loop.Exceptions.Clear();
					}
					Assert.All(objects, o => Assert.Equal(on, o.activeSelf));
					Assert.All(parts, p => Assert.Equal(on, p.enabled));
					Assert.Equal(on ? RigidbodyConstraints.None : RigidbodyConstraints.FreezePositionY, body.constraints);
					Assert.Null(aircraft.GetComponent<TGAircraftCreator>());
				}
				Loop.Run(1f);
				Assert.Empty(Loop.Exceptions);
			}
			finally { QualitySettings.shadowDistance = shadows; }
		}
	}
}
