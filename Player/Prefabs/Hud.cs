// The flight's HUD prefab: the canvas with the instruments strip, speed/altitude/heading readouts and map, the throttle,
// the panel buttons and their six panels (cameras, lights, autopilot, comms, engines, controls), ATC, extras, the
// on-screen stick, the pause menu and the game-over dialog, each with the script and references it binds; the tabs', the
// camera list's, the lights', the extras', the flaps' and the brake's change events bound to their panels' scripts, and the
// presses on the screen behind the HUD and on the sliders bound as the prefab's event triggers bind them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Prefabs
{
	static class Hud
	{
		public static GameObject Prefab()
		{
			using (Loop.Assets())
			{
				// Full-screen children below (ClickArea, PauseMenu, GameOverBack) use the same
				// 2560×1536 size so they cover the whole canvas.
				var root = Parts.UI("HUD", null, 2560f, 1536f);
				var t = root.transform;
				var scaler = root.gameObject.AddComponent<CanvasScaler>();
				var clickManager = root.gameObject.AddComponent<HUDClickManager>();
				// ClickArea is the canvas's first child, so it draws behind everything added later
				// and only gets presses that miss the other controls. Down calls clicked, up calls
				// parouClick.
				var clickArea = Parts.UI("ClickArea", t, 2560f, 1536f).gameObject.AddComponent<HUDClickArea>();
				Parts.OnPointer(clickArea, EventTriggerType.PointerDown, clickManager, "clicked");
				Parts.OnPointer(clickArea, EventTriggerType.PointerUp, clickManager, "parouClick");
				Parts.UI("Instruments", t, 1200f, 300f).gameObject.AddComponent<HUDInstrumentsAirplane>();
				// Each named sprite is a blank made by Parts.Blank; the HUD scripts only hold the
				// references.
				System.Func<string, Sprite> sprite = name => Parts.Blank<Sprite>(name);

				var manche = Parts.UI("Manche", t, 300f, 300f).gameObject;
				var stick = manche.AddComponent<Joystick>();
				stick.stick = Parts.Img("Stick", manche.transform).transform;

				// The pause menu needs the stick, so it is built after Manche; it must also exist
				// before InfoMinimap, whose PauseMenu field points at it.
				var pause = Pause(t, manche, stick);
				var info = Parts.UI("InfoMinimap", t, 800f, 400f).gameObject.AddComponent<HUDInfoMinimap>();
				info.lblSpeed = Digital("Speed", info.transform);
				info.lblAltitude = Digital("Altitude", info.transform);
				info.lblHeading = Digital("Heading", info.transform);
				info.compass = Parts.UI("Compass", info.transform, 500f, 500f);
				info.spt1x = sprite("time1x");
				info.spt2x = sprite("time2x");
				info.spt4x = sprite("time4x");
				info.imageTime = Parts.Img("Time", info.transform);
				info.PauseMenu = pause;
				// The minimap, indicator and aircraft marker are children of the compass, so they
				// move and scale with it.
				info.minimap = Parts.UI("Minimap", info.compass, 400f, 400f).gameObject;
				info.minimap.AddComponent<RawImage>();
				info.mapIndication = Parts.Img("Indication", info.compass).gameObject;
				info.mapAircraft = Parts.Img("Aircraft", info.compass).gameObject;
				info.manche = manche;

				// The engine panel is created before the throttle because throttle.engineHud needs
				// it; its contents are filled in further down.
				var engine = Panel<HUDEngine>("PainelEngine", t);
				var throttle = Parts.UI("Throttle", t, 300f, 800f).gameObject.AddComponent<HUDThrottle>();
				throttle.throttle1 = sprite("throttle1"); throttle.throttle2 = sprite("throttle2"); throttle.throttle4 = sprite("throttle4");
				throttle.lever1 = sprite("lever1"); throttle.lever2 = sprite("lever2"); throttle.lever4 = sprite("lever4");
				// One, two and four bar images go with the throttle1, throttle2 and throttle4
				// sprite sets.
				throttle.barLever1 = Parts.Many(1, i => Parts.Img("BarLever1_" + i, throttle.transform));
				throttle.barLever2 = Parts.Many(2, i => Parts.Img("BarLever2_" + i, throttle.transform));
				throttle.barLever4 = Parts.Many(4, i => Parts.Img("BarLever4_" + i, throttle.transform));
				throttle.lever = Parts.Img("Lever", throttle.transform);
				throttle.throttleBkg = Parts.Img("ThrottleBackground", throttle.transform, 200f, 700f);
				throttle.slider = Parts.UI("Slider", throttle.transform, 100f, 700f).gameObject.AddComponent<Slider>();
				// Only the minimum is changed, so the slider runs from -0.2 up to Slider's default
				// maximum of 1.
				throttle.slider.minValue = -0.2f;
				throttle.engineHud = engine;
				throttle.phantomTuto = Parts.Img("PhantomTutorial", throttle.transform).gameObject;
				// The gyro tutorial hangs on the canvas, not the throttle, and starts hidden.
				throttle.gyroTuto = Parts.Img("GyroTutorial", t, 400f, 400f).gameObject;
				throttle.gyroTuto.SetActive(false);
				throttle.GyroImagePC = sprite("gyroPC");

				engine.barLeft = Parts.UI("FuelLeft", engine.transform);
				engine.barRight = Parts.UI("FuelRight", engine.transform);
				engine.switchButton = Parts.UI("TransferSwitch", engine.transform);
				engine.horizontalGroupRPM = Parts.UI("RPM", engine.transform, 800f, 200f).gameObject.AddComponent<HorizontalLayoutGroup>();
				engine.horizontalGroupSwitch = Parts.UI("Switches", engine.transform, 800f, 200f).gameObject.AddComponent<HorizontalLayoutGroup>();
				// Four engine slots are made first. The next three arrays index
				// engineRPMComponent[i], so each must keep this order and a count of at most 4.
				engine.engineRPMComponent = Parts.Many(4, i => Parts.UI("Engine" + i, engine.horizontalGroupRPM.transform));
				engine.imgRPM = Parts.Many(4, i => Parts.Img("RPM", engine.engineRPMComponent[i]).rectTransform);
				engine.labelPower = Parts.Many(4, i => Parts.Txt("Power", engine.engineRPMComponent[i]));
				engine.rpmVelocimetro = Parts.Many(4, i => Parts.Img("Gauge", engine.engineRPMComponent[i]));
				engine.switchComponent = Parts.Many(4, i => Parts.UI("Switch" + i, engine.horizontalGroupSwitch.transform));
				engine.imgSwitchOn = Parts.Many(4, i => Parts.Img("On", engine.switchComponent[i]));
				// Each Off image is disabled, so every switch first shows its On image.
				engine.imgSwitchOff = Parts.Many(4, i =>
				{
					var off = Parts.Img("Off", engine.switchComponent[i]);
					off.enabled = false;
					return off;
				});

				var cameras = Panel<HUDCamera>("PainelCameras", t);
				cameras.group = cameras.gameObject.AddComponent<ToggleGroup>();
				cameras.windowLeft = Parts.Img("WindowLeft", t, 600f, 1536f).rectTransform;
				cameras.windowRight = Parts.Img("WindowRight", t, 600f, 1536f).rectTransform;
				// Eight toggles, one for each of the eight views in CameraManager's order.
				// Camera2, the third, starts on, and that is the orbit view, which holds the main
				// camera.
				cameras.lstCameras = Parts.Many(8, i =>
				{
					var item = Parts.UI("Camera" + i, cameras.transform, 200f, 80f);
					var toggle = item.gameObject.AddComponent<Toggle>();
					toggle.isOn = i == 2;
					// The shared ToggleGroup keeps one view toggle on at a time, and each change
					// calls clicked on HUDCamera.
					toggle.group = cameras.group;
					toggle.onValueChanged.AddPersistentListener(cameras, "clicked");
					Parts.Txt("Text", item);
					Parts.Txt("Number", item);
					return item;
				});

				var lights = Panel<HUDLights>("PainelLight", t);
				System.Func<string, string, Toggle> lightToggle = (name, number) =>
				{
					var toggle = Parts.UI(name, lights.transform, 200f, 80f).gameObject.AddComponent<Toggle>();
					// The light's number, "1" to "6", goes to clicked as a string argument.
					toggle.onValueChanged.AddPersistentListener(lights, "clicked", number);
					return toggle;
				};
				lights.toggleNav = lightToggle("Nav", "1");
				lights.toggleLanding = lightToggle("Landing", "2");
				lights.toggleStroble = lightToggle("Strobe", "3");
				lights.toggleTransponder = lightToggle("Transponder", "4");
				lights.toggleNoSmoke = lightToggle("NoSmoke", "5");
				lights.togglePassanger = lightToggle("Passenger", "6");

				var autoPilot = Panel<HUDAutoPilot>("PainelAutoPilot", t);
				autoPilot.IAS = Digital("IAS", autoPilot.transform);
				autoPilot.heading = Digital("Heading", autoPilot.transform);
				autoPilot.verticalSpeed = Digital("VerticalSpeed", autoPilot.transform);
				autoPilot.altitude = Digital("Altitude", autoPilot.transform);

				var comms = Panel<HUDCommunication>("PainelComms", t);

				var controls = Panel<HUDControl>("PainelControls", t);
				// Only the minimum is set, so with Slider's default maximum of 1 flaps run from 0
				// to 1 and rudder and trim from -1 to 1.
				System.Func<string, float, Slider> slider = (name, min) =>
				{
					var s = Parts.UI(name, controls.transform, 100f, 500f).gameObject.AddComponent<Slider>();
					s.minValue = min;
					return s;
				};
				controls.flapSlider = slider("Flaps", 0f);
				controls.flapSlider.onValueChanged.AddPersistentListener(controls, "flapChangeValue");
				// Dragging calls flapChangeValue on every change; releasing calls snapFlap, which
				// gets the last word on the position.
				Parts.OnPointer(controls.flapSlider, EventTriggerType.PointerUp, controls, "snapFlap");
				controls.flapSliderLabels = Parts.UI("FlapLabels", controls.transform);
				controls.lblsFlap = Parts.Many(5, i => Parts.Txt("Flap" + i, controls.flapSliderLabels));
				controls.rudderSlider = slider("Rudder", -1f);
				controls.trimSlider = slider("Trim", -1f);
				controls.objGear = Parts.UI("Gear", controls.transform).gameObject;
				controls.gearSlider = Parts.UI("GearSlider", controls.objGear.transform, 100f, 300f).gameObject.AddComponent<Slider>();
				// Pressing the gear slider calls canMoveGearSlider before any drag, and releasing
				// calls snapGear.
				Parts.OnPointer(controls.gearSlider, EventTriggerType.PointerDown, controls, "canMoveGearSlider");
				Parts.OnPointer(controls.gearSlider, EventTriggerType.PointerUp, controls, "snapGear");
				controls.gearEffects = Parts.Many(2, i =>
				{
					var effect = Parts.UI("GearEffect" + i, controls.objGear.transform).gameObject.AddComponent<HUDGearEffect>();
					effect.texto = Parts.Img("Text", effect.transform);
					effect.seta = Parts.Img("Arrow", effect.transform);
					return effect;
				});
				controls.objSpoiler = Parts.UI("Spoiler", controls.transform).gameObject;
				controls.breakSlider = Parts.UI("BreakSlider", controls.objSpoiler.transform, 100f, 300f).gameObject.AddComponent<Slider>();
				// The value is set to 1 before the listener is bound, so building the prefab never
				// calls breakValueChange.
				controls.breakSlider.value = 1f;
				controls.breakSlider.onValueChanged.AddPersistentListener(controls, "breakValueChange");
				Parts.OnPointer(controls.breakSlider, EventTriggerType.PointerUp, controls, "breakSnap");
				controls.breakName = Parts.Txt("BreakName", controls.objSpoiler.transform);

				var buttons = Parts.UI("Botoes", t, 1200f, 150f).gameObject.AddComponent<HUDBotoes>();
				var group = buttons.gameObject.AddComponent<ToggleGroup>();
				// With switch-off allowed, all six panel buttons can be off at once, and each
				// starts off.
				group.allowSwitchOff = true;
				foreach (var name in new[] { "camera", "light", "autopilot", "comms", "engine", "controls" })
				{
					var toggle = Parts.UI(name, buttons.transform, 150f, 150f).gameObject.AddComponent<Toggle>();
					toggle.isOn = false;
					toggle.group = group;
					// The button's name, e.g. "engine", is passed to clicked. The panels below are
					// looked up through the HUDPainel that Panel put on each.
					toggle.onValueChanged.AddPersistentListener(buttons, "clicked", name);
				}
				buttons.painelCameras = cameras.GetComponent<HUDPainel>();
				buttons.painelLight = lights.GetComponent<HUDPainel>();
				buttons.painelAutoPilot = autoPilot.GetComponent<HUDPainel>();
				buttons.painelComms = comms.GetComponent<HUDPainel>();
				buttons.painelEngine = engine.GetComponent<HUDPainel>();
				buttons.painelControls = controls.GetComponent<HUDPainel>();
				buttons.scaler = scaler;

				var atc = Parts.UI("ATC", t, 1600f, 300f).gameObject.AddComponent<HUDATC>();
				// Two wide ATC reply buttons, each with a Text child.
				atc.atcButton = Parts.Many(2, i =>
				{
					var button = Parts.Img("ATCButton" + i, atc.transform, 1400f, 120f).rectTransform;
					Parts.Txt("Text", button);
					return button;
				});
				atc.canvasScaler = scaler;

				var extras = Parts.UI("Extras", t, 400f, 150f).gameObject.AddComponent<HUDExtra>();
				extras.btnExtra = Parts.Many(3, i =>
				{
					var toggle = Parts.UI("Extra" + i, extras.transform, 120f, 120f).gameObject.AddComponent<Toggle>();
					toggle.isOn = false;
					// Each extra passes its index 0 to 2 as an int, and each starts inactive.
					toggle.onValueChanged.AddPersistentListener(extras, "clicked", i);
					toggle.gameObject.SetActive(false);
					return toggle;
				});

				var gameOver = Parts.UI("GameOverBack", t, 2560f, 1536f).gameObject.AddComponent<GameOverDialog>();
				gameOver.fullReviveSprite = sprite("fullRevive");
				Parts.Img("ButtonRestart", Parts.UI("GameOverFrame", gameOver.transform, 1000f, 700f));
				// Find looks only among direct children by name, so this returns the frame made on
				// the line above and puts ButtonMenu next to ButtonRestart.
				Parts.Img("ButtonMenu", gameOver.transform.Find("GameOverFrame"));
				return root.gameObject;
			}
		}

		/// <summary>
		/// Each panel gets HUDPainel first and then its own script on the same 1000×700 object;
		/// HUDBotoes reads the HUDPainel back through GetComponent.
		/// </summary>
		static T Panel<T>(string name, Transform parent) where T : HUDScript
		{
			var panel = Parts.UI(name, parent, 1000f, 700f).gameObject;
			panel.AddComponent<HUDPainel>();
			return panel.AddComponent<T>();
		}

		// A number shown in digit images, units first; the minus sign takes the next free place.
		static HUDDigital Digital(string name, Transform parent)
		{
			// Five digit places plus the minus image, all 40×60.
			var digital = Parts.UI(name, parent, 300f, 80f).gameObject.AddComponent<HUDDigital>();
			var t = digital.transform;
			digital.imgNumero = Parts.Img("Units", t, 40f, 60f);
			digital.imgDezena = Parts.Img("Tens", t, 40f, 60f);
			digital.imgCentena = Parts.Img("Hundreds", t, 40f, 60f);
			digital.imgMilhar = Parts.Img("Thousands", t, 40f, 60f);
			digital.imgDezenaMilhar = Parts.Img("TenThousands", t, 40f, 60f);
			digital.imgNegativo = Parts.Img("Minus", t, 40f, 60f);
			// Parts.Many's index order puts the sprite named "digit" + d at numbers[d].
			digital.numbers = Parts.Many(10, i => Parts.Blank<Sprite>("digit" + i));
			digital.negative = Parts.Blank<Sprite>("minus");
			return digital;
		}

		static GameObject Pause(Transform hud, GameObject manche, Joystick stick)
		{
			// The menu covers the full canvas. Its leave and controls panels start hidden, and the
			// whole menu is set inactive at the end, so it is built closed.
			var pause = Parts.UI("PauseMenu", hud, 2560f, 1536f).gameObject.AddComponent<PauseScript>();
			var t = pause.transform;
			pause.joysticktext = Parts.Img("JoystickText", t);
			pause.joysticktext.gameObject.AddComponent<Outline>();
			pause.accelerometertext = Parts.Img("AccelerometerText", t);
			pause.accelerometertext.gameObject.AddComponent<Outline>();
			pause.glowjoy = Parts.Img("GlowJoystick", t).gameObject;
			pause.glowphone = Parts.Img("GlowPhone", t).gameObject;
			pause.manche = manche;
			pause.joystick = stick;
			pause.leavepanel = Parts.UI("LeavePanel", t).gameObject;
			pause.leavepanel.SetActive(false);
			pause.controlChangePanel = Parts.UI("ControlsPanel", t).gameObject;
			pause.controlChangePanel.SetActive(false);
			pause.map = Parts.UI("Map", t, 1000f, 1000f);
			pause.minusbtn = Parts.Img("Minus", t);
			pause.plusbtn = Parts.Img("Plus", t);
			// The waypoint, airplane marker and A-to-B line are children of MinimapImage, so they
			// share its coordinates inside the 1000×1000 map.
			pause.MinimapImage = Parts.UI("MinimapImage", pause.map, 1000f, 1000f).gameObject;
			pause.MinimapImage.AddComponent<RawImage>();
			pause.mapwaypoint = Parts.Img("Waypoint", pause.MinimapImage.transform).gameObject;
			pause.maphelicopter = Parts.Img("Airplane", pause.MinimapImage.transform).gameObject;
			pause.lineAtoB = Parts.Img("Line", pause.MinimapImage.transform).rectTransform;
			pause.gameObject.SetActive(false);
			return pause.gameObject;
		}
	}
}
