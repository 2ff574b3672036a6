// J31, the debug tools on the Player's GameScene after a menu Play: DebugScript (with its "TextDebug" text) and the
// aircraft's TGDebugHud attached as a test scene holds them.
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
		public void TheSwitchTurnsTheHudAndTheSceneSystemsOffAndBackOnAndTheDebugHudFollowsTheAircraft()
		{
			// A device without shadows keeps the aircraft's shadow object (TGShadow), which the switch turns off too.
			var shadows = QualitySettings.shadowDistance;
			QualitySettings.shadowDistance = 0f;
			try
			{
				OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork"));
				Send("ButtonPlay Play");
				Assert.True(RunUntil(() => Loop.LoadedScene == "GameScene", 5f));
				Loop.Run(1f);
				var aircraft = GameObject.Find("cezna_172(Clone)");
				var hud = aircraft.AddComponent<TGDebugHud>();
				var text = new GameObject("TextDebug").AddComponent<Text>();
				new GameObject("Debug").AddComponent<DebugScript>();

				Object.FindObjectOfType<HUDThrottle>().slider.value = 1f;
				Loop.Run(3f);
				var plane = aircraft.GetComponent<TGPlaneControl>();
				Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)", text.text);
				Assert.True(plane.IAS > 0);
				Assert.Equal((plane.IAS, 100, (int)aircraft.transform.position.y), (hud.IAS, hud.throttle, hud.altitude));
				Assert.Contains(GUI.Shown, box => box.StartsWith("INSTRUMENTS \nSpeed: " + plane.IAS + "Kts\nV. Speed: " + hud.vSpeed + "m/s\nThrottle: 100%"));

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
