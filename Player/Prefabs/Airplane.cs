// An airplane bundle's prefab, one layout for each family (AircraftBuilder.AircraftPadrao), sized by the family: the
// root with the aircraft's components, the "_model" meshes with the control surfaces and the markers that
// TGAircraftCreator.install fills ([ENGINE_*], [LIGHT_*], instrument panels, CABINE, GLASS), the "_refs" force points,
// "Cog", "pointer", "Collider", the wheels, the aerodynamic surfaces with their action points and curves, the sounds,
// the cockpit levers and the camera rig. Sound names come from the airplane's AircraftCreator/TODO text.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Padrao = AircraftBuilder.AircraftPadrao;
using EngineType = AircraftBuilder.EngineType;

namespace Player.Prefabs
{
	static class Airplane
	{
		class Family
		{
			public float scale, mass, power, spool, wingArea, stabArea, efficiency, size, eixo, aspect = 7f;
			// Roll power and damping and the fin, per kg of mass, and the shares of the span in the yaw and roll inertia: how far
			// the autopilot's small steps of aileron bank the airplane.
			public float roll = 1.9f, rollDamp = 0.1f, fin = 0.1f, yawInertia = 1f, rollInertia = 0.3f;
			// Pitch and yaw power, the weathervane, the air brake per kg of mass and the body's angular drag.
			public float pitch = 0.6f, yaw = 0.2f, steady = 0.1f, brake = 0.5f, angularDrag = 1.5f;
			// The wings' and the stabilisers' incidence: the lift that the airplane trims at, so its speed.
			public float wingIncidence = 3f, stabIncidence = -3f;
			public EngineType engine;
			public Vector3[] engines;
			public int cockpit;
			public bool gear, spoiler, tailWheel;
			public float[] flaps;
			public string[] panels;
		}

		static Family Of(Padrao type)
		{
			switch (type)
			{
				case Padrao.Fighter:
					// TGAircraftCreator.patchPhysics sets the fighter's areas and its roll and pitch forces. The autopilot allows little
					// nose-down input at 2000 kg or more: a light airplane with the weathervane near neutral, so that -0.05 trims it well
					// faster than it climbs at full throttle (it descends at the speed it holds) and about 0 holds it level, and the thrust
					// line through the centre of gravity, so that the throttle the autopilot sets doesn't raise the nose.
					return new Family { scale = 2f, mass = 6500f, power = 1800f, spool = 1f, wingArea = 30f, stabArea = 8f, efficiency = 0.2f, size = 19f, eixo = 15f, aspect = 10.309f,
						fin = 0.123f, yawInertia = 1f, rollInertia = 0.263f, yaw = 0.384f, steady = 1.7f, brake = 0.361f, angularDrag = 2.549f, wingIncidence = -1.5f, stabIncidence = -2.55f,
						engine = EngineType.TurbinaJato, engines = new[] { new Vector3(-0.6f, 1.2f, -6f), new Vector3(0.6f, 1.2f, -6f) },
						cockpit = JoystickCockpit.JOYSTICK_AIRBUS, gear = true, flaps = new[] { 0f, 10f, 20f },
						panels = new[] { "LEARJET_ALT_SPEED", "LEARJET_GPS_ENGINE", "BOEING_COMPASS" } };
				case Padrao.Jato:
				case Padrao.Comercial:
					var jet = new Family { scale = 4.5f, mass = 60000f, power = 9000f, spool = 0.5f, wingArea = 60f, stabArea = 15f, efficiency = 0.8f, size = 40f, eixo = 35f,
						engine = EngineType.Turbina, engines = new[] { new Vector3(-1.6f, 1.1f, 0.5f), new Vector3(1.6f, 1.1f, 0.5f) },
						cockpit = JoystickCockpit.JOYSTICK_BOEING, gear = true, spoiler = true, flaps = new[] { 0f, 5f, 15f, 25f, 30f },
						panels = new[] { "BOEING_ALT_SPEED", "BOEING_COMPASS", "BOEING_ENGINE", "BOEING_RADIO", "BOEING_DIGITAL" } };
					if (type == Padrao.Comercial)
					{
						// TGAircraftCreator.patchPhysics gives the airliner 330 m² of stabiliser: spanned to match, so that the lift it trims with
						// doesn't drag the airplane down, and a large wing lifting little, so that the autopilot's small steps of elevator move it.
						jet.mass = 41120f; jet.power = 11000f; jet.wingArea = 107.2f; jet.stabArea = 165f; jet.aspect = 7.836f;
						jet.wingIncidence = 3.297f; jet.stabIncidence = -2.458f; jet.pitch = 1.965f; jet.steady = 0.8874f; jet.angularDrag = 2.903f; jet.brake = 0.2f;
						jet.roll = 17.7f; jet.rollDamp = 0.09138f; jet.fin = 0.2521f; jet.yawInertia = 0.8515f; jet.rollInertia = 0.227f; jet.yaw = 0.2369f;
						// The thrust line above the centre of gravity.
						jet.engines = new[] { new Vector3(-1.6f, 2.083f, 0.5f), new Vector3(1.6f, 2.083f, 0.5f) };
					}
					return jet;
				case Padrao.BIPLANO:
					// The Cessna at the triplane's size (0.8): its mass, areas and control powers by Froude's scaling (the engine stronger), so that the autopilot flies it alike.
					return new Family { scale = 0.8f, mass = 563f, power = 280f, spool = 2f, wingArea = 5.12f, stabArea = 1.02f, efficiency = 0.8f, size = 7f, eixo = 6f,
						roll = 13.4f, rollDamp = 0.0625f, fin = 0.257f, yawInertia = 0.36f, rollInertia = 0.26f, pitch = 0.67f, yaw = 0.224f, steady = 0.125f, brake = 0.56f, angularDrag = 1.68f,
						engine = EngineType.Helice3, engines = new[] { new Vector3(0f, 1.6f, 2.2f) }, tailWheel = true,
						cockpit = JoystickCockpit.JOYSTICK_CESSNA, flaps = new[] { 0f, 10f },
						panels = new[] { "CSA_SPEED", "CSA_ALTIMETER", "CSA_ROLL", "CSA_VERTICAL", "CSA_COMPASS" } };
				case Padrao.WW2:
					// TGAircraftCreator.patchPhysics gives the WW2 family 400 m² of wing: trimmed near no lift, so that at this mass it flies a
					// fighter's speed, with the wing's span short and the roll power that turns it.
					return new Family { scale = 0.8f, mass = 12000f, power = 6000f, spool = 2f, wingArea = 200f, stabArea = 100f, efficiency = 0.8f, size = 7f, eixo = 6f, aspect = 3.691f,
						roll = 48.025f, rollDamp = 0.106f, fin = 0.355f, yawInertia = 0.697f, rollInertia = 0.225f, pitch = 2.6f, yaw = 0.355f, steady = 0.404f, brake = 0.55f, angularDrag = 2.215f,
						wingIncidence = -2.224f, stabIncidence = -3.159f,
						engine = EngineType.Helice3, engines = new[] { new Vector3(0f, 1.454f, 2.2f) }, tailWheel = true,
						cockpit = JoystickCockpit.JOYSTICK_CESSNA, flaps = new[] { 0f, 10f },
						panels = new[] { "CSA_SPEED", "CSA_ALTIMETER", "CSA_ROLL", "CSA_VERTICAL", "CSA_COMPASS" } };
				default:
					return new Family { scale = 1f, mass = 1100f, power = 300f, spool = 2f, wingArea = 8f, stabArea = 1.6f, efficiency = 0.8f, size = 11f, eixo = 8f,
						roll = 12f, rollDamp = 0.05f, fin = 0.23f, yawInertia = 0.36f, rollInertia = 0.26f,
						// The thrust line above the centre of gravity: power lowers the nose, so a descent at idle doesn't dive.
						engine = EngineType.Helice2, engines = new[] { new Vector3(0f, 1.6f, 2.2f) },
						cockpit = JoystickCockpit.JOYSTICK_CESSNA, flaps = new[] { 0f, 10f, 20f, 30f },
						panels = new[] { "CSA_SPEED", "CSA_ALTIMETER", "CSA_INC", "CSA_COMPASS_MINI" } };
			}
		}

		static string Config(string text, string key)
		{
			var line = text.Split('\n').FirstOrDefault(l => l.StartsWith(key + ":"));
			return line == null ? string.Empty : line.Substring(key.Length + 1).Trim();
		}

		public static GameObject Prefab(DefinitionAirplane definition)
		{
			string name = definition.name.Trim();
			var todo = Resources.Load<TextAsset>("AircraftCreator/TODO/" + name);
			string config = todo == null ? string.Empty : todo.text.Replace("\r", "");
			// The type the prefab's scripts branch on: the airplane's own (C172, biplane, airliner) where its configuration names one.
			string named = Config(config, "AircraftType");
			var type = named == string.Empty ? definition.airplaneType : (Padrao)System.Enum.Parse(typeof(Padrao), named);
			var f = Of(type);
			float s = f.scale, m = f.mass;
			bool propeller = f.engine == EngineType.Helice2 || f.engine == EngineType.Helice3;
			using (Loop.Assets())
			{
				var root = new GameObject(definition.name);
				root.layer = LayerMask.NameToLayer("Aircraft");
				var t = root.transform;
				var body = root.AddComponent<Rigidbody>();
				body.mass = m;
				body.angularDrag = f.angularDrag;
				var info = root.AddComponent<AircraftInfo>();
				var creator = root.AddComponent<TGAircraftCreator>();
				var plane = root.AddComponent<TGPlaneControl>();
				var controller = root.AddComponent<AirplaneController>();
				var enginesManager = root.AddComponent<TGEnginesManager>();
				var wheels = root.AddComponent<TGWheelsManager>();
				var inputs = root.AddComponent<TGInputsManager>();
				var animator = root.AddComponent<TGControlAnimator>();
				var curves = root.AddComponent<TGCurvesManager>();
				var sound = root.AddComponent<TGPlaneSoundControl>();
				var flaps = root.AddComponent<FlapManager>();
				var gear = root.AddComponent<GearManager>();
				var reverse = root.AddComponent<ReverseManager>();
				root.AddComponent<WingManager>().animationName = "Wing";

				// The visible model: fuselage, wings, tail and the control surfaces, all in the airplane's material.
				var skin = Parts.Mat(definition.name + "_Mat");
				var model = Parts.Obj("_model", t);
				var anim = model.AddComponent<Animation>();
				anim.AddClip(new AnimationClip { name = "Take 001" }, "Take 001");
				model.AddComponent<TGGearAnimation>();
				var pivot = Parts.Obj("[PIVOT_CENTER_OF_GRAVITY]", model.transform);
				System.Func<string, Vector3, Vector3, GameObject> part = (name, at, size) => Parts.Mesh(name, pivot.transform, at * s, Parts.Box(size * s), skin);
				var meshes = new[]
				{
					part("Fuselage", new Vector3(0f, 1.5f, 0f), new Vector3(1.2f, 1.4f, 8f)),
					part("Wing_L", new Vector3(-3f, 1.8f, 0f), new Vector3(5f, 0.2f, 1.5f)),
					part("Wing_R", new Vector3(3f, 1.8f, 0f), new Vector3(5f, 0.2f, 1.5f)),
					part("Tail", new Vector3(0f, 2.6f, -3.8f), new Vector3(0.2f, 1.6f, 1f)),
				}.ToList();
				var aileronL = part(BuilderVARIABLES.AILERON_LEFT + "]", new Vector3(-4.5f, 1.8f, -0.9f), new Vector3(1.5f, 0.1f, 0.3f));
				var aileronR = part(BuilderVARIABLES.AILERON_RIGHT + "]", new Vector3(4.5f, 1.8f, -0.9f), new Vector3(1.5f, 0.1f, 0.3f));
				var elevatorL = part(BuilderVARIABLES.ELEVATOR_LEFT + "]", new Vector3(-1f, 1.6f, -4.4f), new Vector3(1.6f, 0.1f, 0.4f));
				var elevatorR = part(BuilderVARIABLES.ELEVATOR_RIGHT + "]", new Vector3(1f, 1.6f, -4.4f), new Vector3(1.6f, 0.1f, 0.4f));
				var rudder = part(BuilderVARIABLES.RUDDER, new Vector3(0f, 2.8f, -4.4f), new Vector3(0.1f, 1.2f, 0.4f));
				// The F-117's V tail: a second rudder, the pair moving as ruddervators (TGRudderWithAileronAndElevator).
				var rudders = name == "fighter_117" ? new[] { rudder, part(BuilderVARIABLES.RUDDER + "_R", new Vector3(0.2f, 2.8f, -4.4f), new Vector3(0.1f, 1.2f, 0.4f)) } : new[] { rudder };
				var flapL = part(BuilderVARIABLES.FLAPS_LEFT + "]", new Vector3(-1.8f, 1.8f, -0.9f), new Vector3(2f, 0.1f, 0.3f));
				var flapR = part(BuilderVARIABLES.FLAPS_RIGHT + "]", new Vector3(1.8f, 1.8f, -0.9f), new Vector3(2f, 0.1f, 0.3f));
				meshes.AddRange(new[] { aileronL, aileronR, elevatorL, elevatorR, flapL, flapR }.Concat(rudders));
				// The surfaces that TGControlAnimator deflects with the controls, each with its throw; the ailerons are the extras' too (TGAileron).
				System.Func<GameObject, float, TGControlSurface> surface = (piece, most) =>
				{
					var control = piece.AddComponent<TGControlSurface>();
					control.obj = piece.transform;
					control.maxDeflection = most;
					return control;
				};
				aileronL.AddComponent<TGAileron>();
				aileronR.AddComponent<TGAileron>();
				animator.leftAilerons = new[] { surface(aileronL, 20f) };
				animator.rightAilerons = new[] { surface(aileronR, 20f) };
				// The fighters' tails that their scripts mix with the roll (TGElevatorWithAileron, the F-117's ruddervators) move with AirplaneController alone.
				animator.elevators = type == Padrao.Fighter && name != "fighter_117" ? new TGControlSurface[0] : new[] { surface(elevatorL, 20f), surface(elevatorR, 20f) };
				animator.rudders = name == "fighter_117" ? new TGControlSurface[0] : rudders.Select(r => surface(r, 25f)).ToArray();
				GameObject[] spoilersL = new GameObject[0], spoilersR = new GameObject[0];
				if (f.spoiler)
				{
					spoilersL = new[] { part(BuilderVARIABLES.SPOILER_LEFT + "]", new Vector3(-2.5f, 1.9f, -0.5f), new Vector3(1.5f, 0.05f, 0.3f)) };
					spoilersR = new[] { part(BuilderVARIABLES.SPOILER_RIGHT + "]", new Vector3(2.5f, 1.9f, -0.5f), new Vector3(1.5f, 0.05f, 0.3f)) };
					meshes.AddRange(spoilersL.Concat(spoilersR));
				}
				var glass = Parts.Mesh(BuilderVARIABLES.GLASS, pivot.transform, new Vector3(0f, 2.1f, 1f) * s, Parts.Box(new Vector3(1f, 0.5f, 1f) * s), Parts.Mat("Glass"));
				meshes.Add(glass);

				// Engines, in the model, each with its thrust, its three sound loops and a mesh that install replaces.
				var engines = f.engines.Select((at, i) =>
				{
					var engine = Parts.Mesh(i % 2 == 0 ? BuilderVARIABLES.ENGINE_LEFT + "]" : BuilderVARIABLES.ENGINE_RIGHT + "]", pivot.transform, at * s, Parts.Box(new Vector3(1.6f, 1.6f, 0.6f) * s * (f.engines.Length > 1 ? 0.5f : 1f)), skin);
					var e = engine.AddComponent<TGEngine>();
					e.power = f.power;
					e.inertia = f.spool;
					e.fuelConsumRate = 1f;
					e.PitchFactor = 0.5f;
					e.startUpTime = 3f;
					Parts.Sound("SOUND_stage1", engine.transform, true);
					Parts.Sound("SOUND_stage2", engine.transform, true);
					Parts.Sound("SOUND_far", engine.transform, true);
					if (propeller)
					{
						// The propeller's own engine: rpm settles at addedTorque / friction (2400), the hub turning with it.
						var simple = engine.AddComponent<TGSimpleEngine>();
						simple.friction = 0.5f;
						simple.addedTorque = 1200f;
						simple.forceFactor = f.power / 2400f;
						var starter = engine.AddComponent<TGEngineStarter>();
						starter.starterRpm = 600f;
						starter.speed = 300f;
						var hub = Parts.Mesh("Hub", engine.transform, new Vector3(0f, 0f, 0.4f) * s, Parts.Box(new Vector3(0.3f, 0.3f, 0.4f) * s), skin).AddComponent<TGHidroProp>();
						hub.mass = 20f;
						hub.radius = 0.9f * s;
						hub.efficiencyFactor = 0.8f;
						hub.shaftLength = 0.4f * s;
					}
					return e;
				}).ToArray();

				// Light markers, filled with AircraftCreator/Lights/AIRCRAFT_LIGHT by install.
				var lights = new[]
				{
					Parts.Obj(BuilderVARIABLES.LIGHT_GREEN + "]", pivot.transform, new Vector3(5.5f, 1.8f, 0f) * s),
					Parts.Obj(BuilderVARIABLES.LIGHT_RED + "]", pivot.transform, new Vector3(-5.5f, 1.8f, 0f) * s),
					Parts.Obj(BuilderVARIABLES.LIGHT_BLINK + "]", pivot.transform, new Vector3(0f, 3.4f, -4.3f) * s),
					Parts.Obj(BuilderVARIABLES.LIGHT_WHITE + "]", pivot.transform, new Vector3(0f, 1.5f, -4.2f) * s),
					Parts.Obj(BuilderVARIABLES.LIGHT_TRANSPONDER + "]", pivot.transform, new Vector3(0f, 0.8f, 0f) * s),
					Parts.Obj(BuilderVARIABLES.LIGHT_FAROL + "]", pivot.transform, new Vector3(-1.5f, 1.7f, 0.8f) * s),
				};

				// The cockpit: the cabin with its instrument panels, stick and levers, and the low cabin with the pilot.
				var cabin = Parts.Mat(definition.name + "_Cabin");
				var cabine = Parts.Mesh(BuilderVARIABLES.CABINE, t, new Vector3(0f, 1.6f, 1f) * s, Parts.Box(new Vector3(1f, 1f, 1.5f) * s), cabin);
				var cabineLow = Parts.Mesh(BuilderVARIABLES.CABINE_LOW, t, new Vector3(0f, 1.6f, 1f) * s, Parts.Box(new Vector3(1f, 1f, 1.5f) * s), Parts.Mat(definition.name + "_Extra"));
				Parts.Mesh("Pilot", cabineLow.transform, new Vector3(0f, 0.2f, 0f) * s, Parts.Box(new Vector3(0.4f, 0.8f, 0.4f) * s), Parts.Mat("Pilot"));
				meshes.Add(cabine);
				meshes.Add(cabineLow);
				var panels = f.panels.Select((name, i) =>
				{
					var panel = Parts.Mesh(name, cabine.transform, new Vector3((i - f.panels.Length / 2f) * 0.2f, 0.1f, 0.6f) * s, Parts.Quad(0.09f * s, 0.09f * s), cabin);
					panel.transform.localRotation = Quaternion.Euler(-80f, 0f, 0f);
					return panel;
				}).ToArray();
				var stick = cabine.AddComponent<JoystickCockpit>();
				stick.JOYSTICK_TYPE = f.cockpit;
				stick.joystickBase = Parts.Obj(BuilderVARIABLES.JOYSTICK_BASE, cabine.transform, new Vector3(0f, -0.2f, 0.3f) * s);
				stick.joystickTurn = Parts.Obj(BuilderVARIABLES.JOYSTICK_TURN, stick.joystickBase.transform, new Vector3(0f, 0.2f, 0f) * s);
				stick.maxBase = 0.05f;
				Lever<LEVERThrottle>(BuilderVARIABLES.LEVER_THROTTLE, cabine.transform, root, f.cockpit, 0);
				Lever<LEVERFlap>(BuilderVARIABLES.LEVER_FLAP, cabine.transform, root, f.cockpit, 1);
				if (f.gear) Lever<LEVERGear>(BuilderVARIABLES.LEVER_GEAR, cabine.transform, root, f.cockpit, 2);
				if (f.spoiler) Lever<LEVERSpeedBreak>(BuilderVARIABLES.LEVER_SPEED_BREAK, cabine.transform, root, f.cockpit, 3);

				// Force points and the centre of gravity that TGPlaneControl looks up.
				var refs = Parts.Obj("_refs", t);
				Parts.Obj("A1", refs.transform, new Vector3(0f, 1.5f, 3f) * s);
				Parts.Obj("A2", refs.transform, new Vector3(0f, 1.5f, 0f) * s);
				Parts.Obj("L_aileronPoint", refs.transform, new Vector3(-4.5f, 1.8f, 0f) * s);
				Parts.Obj("R_aileronPoint", refs.transform, new Vector3(4.5f, 1.8f, 0f) * s);
				Parts.Obj("elevatorPoint", refs.transform, new Vector3(0f, 1.6f, -4.4f) * s);
				Parts.Obj("vertStabPoint", refs.transform, new Vector3(0f, 3.2f, -4.2f) * s);
				Parts.Obj("Cog", t, new Vector3(0f, 1.2f, 0f) * s);
				Parts.Obj("pointer", t);

				// The body's solid parts, clear of the ground when the wheels carry it.
				var colliders = Parts.Obj("Collider", t);
				var corpo = Parts.Obj("Corpo", colliders.transform, new Vector3(0f, 1.5f, 0f) * s).AddComponent<BoxCollider>();
				corpo.size = new Vector3(1.2f, 1.2f, 8f) * s;
				var cube = Parts.Obj("Cube", colliders.transform, new Vector3(0f, 1.8f, 0f) * s).AddComponent<BoxCollider>();
				cube.size = new Vector3(11f, 0.2f, 1.5f) * s;

				// Landing gear: the wheel meshes (RotatingWheels) under the object that scatters them on a crash,
				// and the three TGWheel contacts, mains first.
				var landing = Parts.Obj("Landing", t);
				landing.AddComponent<TGDestroyAircraft>().aircraftMaterial = skin;
				// A tail-wheel layout has its mains ahead of the centre of gravity and the centre-line wheel under the tail, high enough
				// that both touch with the nose 15° up, as TGPlaneControl sets a tail-wheel airplane at the start.
				float mainZ = f.tailWheel ? 0.6f : -0.6f, centreZ = f.tailWheel ? -3.8f : 1.2f;
				var rotating = new[] { "FRONT", "LEFT", "RIGHT" }.Select((side, i) =>
				{
					var mesh = Parts.Mesh(BuilderVARIABLES.WHEEL + "_" + side, landing.transform, new Vector3(i == 0 ? 0f : (i == 1 ? -1.2f : 1.2f), 0.3f, i == 0 ? centreZ : mainZ) * s, Parts.Box(new Vector3(0.2f, 0.6f, 0.6f) * s), Parts.Mat("Wheel"));
					var spin = mesh.AddComponent<RotatingWheels>();
					spin.planeControl = plane;
					spin.aircraft = root;
					return mesh;
				}).ToArray();
				float radius = 0.3f * s, run = 0.3f * s, rest = 0.45f;
				float tailLift = f.tailWheel ? (mainZ - centreZ) * s * Mathf.Tan(15f * Mathf.Deg2Rad) : 0f;
				var contacts = new[] { "WheelLeft", "WheelRight", f.tailWheel ? "WheelTail" : "WheelFront" }.Select((wheel, i) =>
				{
					var at = new Vector3((i == 2 ? 0f : (i == 0 ? -1.2f : 1.2f)) * s, (1f - rest) * (radius + run) + (i == 2 ? tailLift : 0f), (i == 2 ? centreZ : mainZ) * s);
					// A tail wheel hangs at the end of its leg.
					var go = i == 2 && f.tailWheel ? Parts.Obj(wheel, Parts.Obj("TailWheelLeg", t, at).transform) : Parts.Obj(wheel, t, at);
					go.AddComponent<AudioSource>();
					go.AddComponent<TGHoldLocalPosition>();
					var w = go.AddComponent<TGWheel>();
					w.suspensionAnchor = go.transform;
					w.suspensionArm = go.transform;
					w.radius = radius;
					w.suspensionRun = run;
					w.suspensionForce = m * 9.81f / (3f * 10f * rest);
					w.damp = 0.25f * m;
					w.brakeForce = 0.1f * m;
					w.wheelMass = 0.01f * m;
					w.tireGrip = m * 9.81f / 3f;
					w.frictionCurve = Parts.Curve(-90f, -0.8f, -10f, -1f, 0f, 0f, 10f, 1f, 90f, 0.8f);
					w.tractionCurve = Parts.Curve(0f, 0f, 10f, 1f, 90f, 0.8f);
					return w;
				}).ToArray();
				wheels.wheels = contacts;
				wheels.compressionCurve = Parts.Curve(0f, 0f, 1f, 1f);
				wheels.collisionLayers = 1 | (1 << LayerMask.NameToLayer("Runway"));

				// Lift and drag: the curves and the four surfaces, inner wing points with flaps.
				var curveLift = Parts.Obj("CurveLift", t).AddComponent<TGCurves>();
				curveLift.Curve = Parts.Curve(-90f, 0f, -20f, -0.8f, -14f, -1.15f, 14f, 1.65f, 20f, 1f, 40f, 0.8f, 90f, 0f);
				var curveDrag = Parts.Obj("CurveDrag", t).AddComponent<TGCurves>();
				curveDrag.Curve = Parts.Curve(-90f, 1.2f, -20f, 0.3f, -10f, 0.05f, 0f, 0.02f, 10f, 0.05f, 15f, 0.1f, 20f, 0.3f, 90f, 1.2f);
				curves.curves = new[] { curveLift, curveDrag };
				var slatted = Parts.Curve(-90f, 0f, -20f, -0.8f, -14f, -1.15f, 18f, 2f, 24f, 1.2f, 40f, 0.8f, 90f, 0f);
				var aerodynamics = Parts.Obj("_aerodynamics", t).transform;
				var wingR = Surface("rightWingAerodynamics", aerodynamics, 1f, 1.8f, 0f, new[] { 0.3f, 0.7f, 1f }, f.wingIncidence, f.wingArea, f.aspect, f.efficiency, s, slatted);
				Surface("leftWingAerodynamics", aerodynamics, -1f, 1.8f, 0f, new[] { 0.3f, 0.7f, 1f }, f.wingIncidence, f.wingArea, f.aspect, f.efficiency, s, slatted);
				Surface("horizontalStabFixed_right", t, 1f, 1.6f, -4.4f, new[] { 0.4f, 1f }, f.stabIncidence, f.stabArea, stabAspect, f.efficiency, s, null);
				Surface("horizontalStabFixed_left", t, -1f, 1.6f, -4.4f, new[] { 0.4f, 1f }, f.stabIncidence, f.stabArea, stabAspect, f.efficiency, s, null);

				// Sounds: the airframe's loops (the passengers' screaming silent until TGPlaneSoundControl raises it) and the parts' one-shots, filled by install.
				var sounds = Parts.Obj("Sounds", t).transform;
				creator.soundWindSounds = Parts.Sound("WindSounds", sounds, true).gameObject;
				creator.soundRoll = Parts.Sound("PlaneRoll", sounds, true).gameObject;
				creator.soundStall = Parts.Sound("Stall", sounds, true).gameObject;
				creator.soundAirframestress = Parts.Sound("AirframeStress", sounds, true).gameObject;
				creator.soundPeopleTalking = Parts.Sound("PeopleTalking", sounds, true).gameObject;
				var screaming = Parts.Sound("PeopleScreaming", sounds, true);
				screaming.volume = 0f;
				creator.soundPeopleScreaming = screaming.gameObject;
				creator.soundExplosion = Parts.Sound("Explosion", sounds).gameObject;
				creator.soundSeatBelt = Parts.Sound("SeatBelt", sounds).gameObject;
				sound.Wind = creator.soundWindSounds.GetComponent<AudioSource>();
				sound.Roll = creator.soundRoll.GetComponent<AudioSource>();
				sound.Stall = creator.soundStall.GetComponent<AudioSource>();
				sound.Passanger = creator.soundPeopleTalking.GetComponent<AudioSource>();
				sound.PassangerScreaming = creator.soundPeopleScreaming.GetComponent<AudioSource>();
				sound.Explosion = creator.soundExplosion.GetComponent<AudioSource>();
				sound.SeatBelt = creator.soundSeatBelt.GetComponent<AudioSource>();
				sound.StressSoure = wingR;
				sound.stallAngle = 15f;
				flaps.flapSound = Parts.Sound("FlapSound", sounds);
				flaps.dingSound = Parts.Sound("DingSound", sounds);
				gear.gearSound = Parts.Sound("GearSound", sounds);
				reverse.reverseSound = Parts.Sound("ReverseSound", sounds);

				// The components' inspector values.
				info.aircraftName = definition.displayName;
				info.aircraftType = type;
				info.cockpitType = f.cockpit;
				info.haveGear = f.gear;
				info.haveSpoiler = f.spoiler;
				info.aircraftSize = f.size;
				info.posWheelFront = rotating[0].transform;
				info.posWheelLeft = rotating[1].transform;
				info.posWheelRight = rotating[2].transform;

				creator.Sound_far = Config(config, "Sound_far");
				creator.Sound_stage1 = Config(config, "Sound_stage1");
				creator.Sound_stage2 = Config(config, "Sound_stage2");
				creator.Sound_engineOff = Config(config, "Sound_engineOff");
				creator.Sound_starter = Config(config, "Sound_starter");
				creator.soundStage1 = engines[0].transform.Find("SOUND_stage1").gameObject;
				creator.soundStage2 = engines[0].transform.Find("SOUND_stage2").gameObject;
				creator.soundFar = engines[0].transform.Find("SOUND_far").gameObject;
				creator.eixoDistancia = f.eixo;
				creator.dist = f.size;
				creator.engineTypeSelected = f.engine;
				creator.lstEnginesVetor = engines.Select(e => e.gameObject).ToArray();
				creator.lstLightsVetor = lights;
				creator.lstTurbinesVetor = new GameObject[0];
				creator.lstCockpitPanelVetor = panels;
				creator.lstRotatingWheelsVetor = rotating;
				creator.lstGlassVetor = new[] { glass };
				creator.lstCromoVetor = new GameObject[0];
				creator.lstMeshsAvioesVetor = meshes.ToArray();
				creator.cockpitLights = new[] { Parts.Mat("CockpitLightOn"), Parts.Mat("CockpitLightOff") };
				creator.cockpitTextureName = definition.cockpitTexture;
				creator.materialCabine = cabin;
				creator.materialAirplane = skin;
				creator.pilotTextureName = "Pilot";
				creator.materialPilot = Parts.Mat("Pilot");
				creator.cabineLow = cabineLow;
				creator.materialExtra = cabineLow.GetComponent<MeshRenderer>().sharedMaterial;

				// The engine gives the tensor of the colliders' box (height and length here); yaw and roll take the lifting span, the family's share of it (the mass sits in the fuselage).
				float span = 2f * HalfSpan(f.wingArea, f.aspect), height = 1.2f * s, length = 8f * s;
				plane.inertiaTensors = new Vector3(1f, f.yawInertia * (span * span + length * length) / (height * height + length * length), f.rollInertia * (span * span + height * height) / (height * height + length * length));
				plane.aileronForce = f.roll * m;
				plane.elevatorThreshold = 10;
				plane.elevatorForce = f.pitch * m;
				plane.rudderForce = f.yaw * m;
				plane.vertStabForce = f.fin * m;
				plane.aileronDamp = f.rollDamp * m;
				plane.forwardStab = f.steady * m;
				plane.parasitDrag = 0.5f * m * 9.81f;
				plane.CurveDrag = Parts.Curve(0f, 0f, 100f, 0.05f, 200f, 0.2f, 300f, 0.5f, 500f, 1.5f, 800f, 4f);
				plane.aeroBrake = f.brake * m;
				plane.maxSteerAngle = 30f;
				plane.steerWheel = contacts[2].transform;
				plane.isTailWheel = f.tailWheel;

				controller.aileronsLeft = new[] { aileronL };
				controller.aileronsRight = new[] { aileronR };
				controller.elevatorsLeft = new[] { elevatorL };
				controller.elevatorsRight = new[] { elevatorR };
				controller.rudders = rudders;
				controller.spoilersLeft = spoilersL;
				controller.spoilersRight = spoilersR;
				controller.animationNames = new[] { "Flaps", "Gear", "Reverse", "Wing" };
				controller.animationTimes = new[] { 1f, 1f, 1f, 1f };
				controller.aileronAxis = Vector3.right;
				controller.elevatorAxis = Vector3.right;
				controller.rudderAxis = Vector3.down;
				controller.spoilersAxis = Vector3.right;
				controller.surfaceMaxAngle = 20f;
				controller.rudderMaxAngle = 25f;
				controller.spoilerMaxAngle = 45f;

				enginesManager.engines = engines;
				enginesManager.volumeDivisorMotorLigado = 1f;
				inputs.occupied = true;
				inputs.player = true;
				inputs.trimCurve = Parts.Curve(0f, 0f, 300f, 0f);
				animator.slats = animator.sweptWings = new TGControlSurface[0];
				animator.flaps = new[] { flapL.transform, flapR.transform };
				animator.flapangles = f.flaps;
				flaps.flaps = f.flaps.Select(a => a == 0f ? 1f : a).ToArray();
				flaps.animationName = "Flaps";
				gear.animationName = "Gear";
				reverse.animationName = "Reverse";

				// The airplanes' own scripts, with the parts they look up; the extras (TGExtra) get a button from HUDExtra.
				if (type == Padrao.Fighter) root.AddComponent(name == "fighter_117" ? typeof(TGRudderWithAileronAndElevator) : typeof(TGElevatorWithAileron));
				switch (name)
				{
					case "fighter_15": root.AddComponent<TGF15Break>(); break;
					case "fighter_14": root.AddComponent<TGWingAnimated>(); break;
					case "corair_fu41_world_war_2": root.AddComponent<TGCorsairWing>(); break;
					case "richtofe_red_baron_war_1": root.AddComponent<TGRedBaron>(); break;
					case "boing_747_sofia": root.AddComponent<TGBoeingSophia>(); break;
					case "space_shutler_atantis": root.AddComponent<TGSpaceShuttle>(); break;
					case "supersonic_concord": root.AddComponent<TGConcorde>(); root.AddComponent<TGConcordeExtra>(); break;
					case "me_109":
						// The propeller mesh that TGME109 moves onto the installed engine.
						Parts.Mesh("Object011", pivot.transform, f.engines[0] * s, Parts.Box(new Vector3(2f, 0.2f, 0.05f) * s), Parts.Mat("Object011"));
						root.AddComponent<TGME109>();
						break;
					case "boing_747_sac":
						// The shuttle it carries, re-skinned by TG747SCATexture.
						Parts.Mesh("SPACE01", pivot.transform, new Vector3(0f, 3.2f, -1f) * s, Parts.Box(new Vector3(2f, 1f, 4f) * s), Parts.Mat("SPACE01"));
						root.AddComponent<TG747SCATexture>();
						break;
				}
				enginesManager.cameras = Cameras.Rig(t, root, cabine, cabineLow, info, s);
				if (f.tailWheel)
				{
					// TGPlaneControl starts a tail-wheel airplane 15° nose up and 0.75 lower: the parts stand that much higher, so that the
					// mains then rest as a nose wheel's do, and the solid parts are turned to lie level in that attitude.
					float h = (1f - rest) * (radius + run), pitch = 15f * Mathf.Deg2Rad;
					float lift = h / Mathf.Cos(pitch) - h - mainZ * s * Mathf.Tan(pitch) + 0.75f;
					for (int i = 0; i < t.childCount; i++) t.GetChild(i).localPosition += Vector3.up * lift;
					colliders.transform.localRotation = Quaternion.Euler(15f, 0f, 0f);
				}
				foreach (var tr in root.GetComponentsInChildren<Transform>(true)) tr.gameObject.layer = root.layer;
				return root;
			}
		}

		const float stabAspect = 4f;

		static float HalfSpan(float area, float aspect) { return Mathf.Sqrt(2f * area * aspect) / 2f; }

		static void Lever<T>(string name, Transform cabin, GameObject aircraft, int cockpit, int index) where T : LeverCockpit
		{
			var lever = Parts.Obj(name, cabin, new Vector3(0.15f + 0.05f * index, -0.2f, 0.4f)).AddComponent<T>();
			lever.aircraft = aircraft;
			lever.cockpitType = cockpit;
			lever.maxLever = cockpit == JoystickCockpit.JOYSTICK_CESSNA ? 0.1f : 30f;
			lever.axisTranslate = Vector3.forward;
		}

		// One lifting surface: action points along its half span (side gives the sign), the inner one with a flap. The
		// half span gives the pair of halves that aspect ratio.
		static TGAerodynamicElement Surface(string name, Transform root, float side, float y, float z, float[] span, float incidence, float area, float aspect, float efficiency, float s, AnimationCurve slatted)
		{
			float halfSpan = HalfSpan(area, aspect);
			var surface = Parts.Obj(name, root, new Vector3(0f, y, z) * s).AddComponent<TGAerodynamicElement>();
			surface.WingArea = area;
			surface.EfficencyFactor = efficiency;
			surface.isWing = slatted != null;
			for (int i = 0; i < span.Length; i++)
			{
				var point = Parts.Obj("ActionPoint" + i, surface.transform, new Vector3(side * span[i] * halfSpan, 0f, 0f)).AddComponent<TGActionPoint>();
				point.Incidence = incidence;
				if (slatted != null && i == 0)
				{
					point.VariableShape = true;
					point.ShapeModiffier = point.gameObject.AddComponent<TGHighliftDevice>();
					point.slatedWingCurve = slatted;
				}
			}
			return surface;
		}
	}
}
