// The prefabs and art of AircraftCreator in Resources (engines, lights, shadow, reflection probe, instruments, sounds,
// materials, effects, the mission target) and the flight scene's own prefab references (rings, runway light, clouds, rain).
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Player.Prefabs
{
	static class CommonItems
	{
		static readonly string[] materials = { "Aircraft-Metallic-Material", "Cromo", "Glass", "WheelPilotMat", "WhiteTrail" };

		/// <summary>An AircraftCreator asset by its Resources path, or null.</summary>
		public static Object Provide(string path)
		{
			const string common = "AircraftCreator/CommonItens/";
			// Sounds are matched by prefix, and Substring(23) cuts off the 23 characters of
			// "AircraftCreator/Sounds/", so "AircraftCreator/Sounds/Flap" becomes the clip name
			// "Flap".
			if (path.StartsWith("AircraftCreator/Sounds/")) return Parts.Clip(path.Substring(23));
			if (path == "AircraftCreator/Lights/AIRCRAFT_LIGHT") return Light();
			if (path == "AircraftCreator/TargetMission/TargetMission") return Target();
			// These two exact paths lie outside CommonItens/, so they must be tested before this
			// check. Any other path outside that folder yields null.
			if (!path.StartsWith(common)) return null;
			// The name is the path relative to the folder, e.g.
			// "AircraftCreator/CommonItens/Glass" gives "Glass".
			var name = path.Substring(common.Length);
			// Substring(6) drops "Pilot/", so "Pilot/Face" gives an 8×8 texture named "Face".
			if (name.StartsWith("Pilot/")) return new Texture2D(8, 8, TextureFormat.RGB24, false) { name = name.Substring(6) };
			// Of the five material names, only the metallic one gets the
			// JaldeRex/Aircraft-Metallic shader; the other four use Standard.
			if (materials.Contains(name)) return Parts.Mat(name, name == "Aircraft-Metallic-Material" ? "JaldeRex/Aircraft-Metallic" : "Standard");
			switch (name)
			{
				case "Cubemap": return new Cubemap { name = name };
				// The two flags pick the engine parts. ENGINE_TURBINE gets only the fan,
				// ENGINE_JET the fan plus the flame, and both HELICE names the propeller.
				case "ENGINE_TURBINE": return Engine(name, false, false);
				case "ENGINE_JET": return Engine(name, false, true);
				case "ENGINE_HELICE2":
				case "ENGINE_HELICE3": return Engine(name, true, false);
				case "AircraftShadow": return Shadow();
				case "AircraftReflectionProbe": return Probe();
				case "ATCFakeAudios": return FakeAudios();
				case "Detonator-Insanity": return Prefab(name).AddComponent<Detonator>().gameObject;
				case "PARTICLE_ROAD_BIG":
				case "PARTICLE_ROAD_SMALL": return Smoke(name);
			}
			// Any CommonItens name not matched above reaches Instruments.Prefab, so adding a case
			// here takes that name away from it.
			return Instruments.Prefab(name);
		}

		static GameObject Prefab(string name)
		{
			using (Loop.Assets()) return new GameObject(name);
		}

		/// <summary>
		/// Both sounds are added to every engine. The propeller flag adds the blade, spin disc and
		/// blur in place of the fan box, and the jet flag adds the flame on top of either.
		/// </summary>
		static GameObject Engine(string name, bool propeller, bool jet)
		{
			using (Loop.Assets())
			{
				var root = new GameObject(name);
				var turbine = root.AddComponent<TurbineManager>();
				turbine.turningOff = Parts.Sound("SOUND_turningOff", root.transform);
				turbine.starter = Parts.Sound("SOUND_starter", root.transform);
				if (propeller)
				{
					var fade = root.AddComponent<HeliceChangeFade>();
					fade.renderHelice = Parts.Mesh("Helice", root.transform, Vector3.zero, Parts.Box(new Vector3(2f, 0.2f, 0.05f)), Parts.Mat("Helice")).GetComponent<MeshRenderer>();
					fade.renderSpin = new[] { Parts.Mesh("Spin", root.transform, Vector3.zero, Parts.Quad(1f, 1f), Parts.Mat("Spin")).GetComponent<MeshRenderer>() };
					var blur = Parts.Obj("Blur", root.transform);
					Parts.Mesh("graph", blur.transform, Vector3.zero, Parts.Quad(1f, 1f), Parts.Mat("Blur"));
					// TGPropBlur is given the Blur holder's transform, not the "graph" mesh under
					// it.
					root.AddComponent<TGPropBlur>().blurProp = blur.transform;
				}
				else Parts.Mesh("Fan", root.transform, Vector3.zero, Parts.Box(new Vector3(1.8f, 1.8f, 0.1f)), Parts.Mat("Fan"));
				if (jet)
				{
					// The flame sits one unit behind the engine's origin on local z.
					var flame = Parts.Obj("Flame", root.transform, new Vector3(0f, 0f, -1f));
					var manager = flame.AddComponent<JetEngineManager>();
					manager.emitterFire = Parts.Obj("Fire", flame.transform).AddComponent<ParticleEmitter>();
					manager.emitterCircle = Parts.Obj("Circle", flame.transform).AddComponent<ParticleEmitter>();
					// Setting min and max energy equal gives each emitter a fixed particle
					// lifetime: 0.5 s for the fire, 0.1 s for the circle.
					manager.emitterFire.minEnergy = manager.emitterFire.maxEnergy = 0.5f;
					manager.emitterCircle.minEnergy = manager.emitterCircle.maxEnergy = 0.1f;
					var flames = flame.AddComponent<TGjetFlames>();
					flames.particle = flame.AddComponent<ParticleSystem>();
					flames.emitCurve = Parts.Curve(0f, 0f, 1f, 0.3f);
				}
				return root;
			}
		}

		static GameObject Light()
		{
			using (Loop.Assets())
			{
				var root = Parts.Mesh("AIRCRAFT_LIGHT", null, Vector3.zero, Parts.Box(new Vector3(0.1f, 0.1f, 0.1f)), Parts.Mat("Light"));
				var blinking = root.AddComponent<LightBlinking>();
				blinking.quadLight = Parts.Mesh("Quad", root.transform, Vector3.zero, Parts.Quad(0.5f, 0.5f), Parts.Mat("Flare")).transform;
				blinking.floorLight = Parts.Mesh("Floor", root.transform, Vector3.zero, Parts.Quad(1f, 1f), Parts.Mat("FloorLight")).transform;
				return root;
			}
		}

		static GameObject Shadow()
		{
			using (Loop.Assets())
			{
				var root = new GameObject("AircraftShadow");
				root.AddComponent<TGShadow>();
				var camera = Parts.Obj("ShadowCamera", root.transform, new Vector3(0f, 50f, 0f)).AddComponent<Camera>();
				// A 90° turn about x points the camera straight down from 50 units above the
				// shadow's root.
				camera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
				// Bit 0 is Unity's Default layer, so the mask holds exactly two layers: Default
				// and Runway.
				Parts.Mesh("Shadow", root.transform, Vector3.zero, Parts.Quad(0.5f, 0.5f), Parts.Mat("Shadow")).AddComponent<ShadowManager>().collisionLayers = 1 | (1 << LayerMask.NameToLayer("Runway"));
				return root;
			}
		}

		static GameObject Probe()
		{
			using (Loop.Assets())
			{
				var probe = new GameObject("AircraftReflectionProbe").AddComponent<ReflectionProbeUpdate>();
				probe.rendercam = Parts.Obj("ProbeCamera", probe.transform).AddComponent<Camera>();
				probe.cubemap = new Cubemap { name = "AircraftCubemap" };
				return probe.gameObject;
			}
		}

		static GameObject FakeAudios()
		{
			using (Loop.Assets())
			{
				var root = new GameObject("ATCFakeAudios");
				root.AddComponent<AudioSource>();
				// Parts.Many counts its index from 0, as the HUD's four-engine arrays rely on, so
				// the list holds clips ATC_0, ATC_1 and ATC_2.
				root.AddComponent<ATCManager>().lstClip = Parts.Many(3, i => Parts.Clip("ATC_" + i));
				return root;
			}
		}

		static GameObject Smoke(string name)
		{
			using (Loop.Assets())
			{
				var root = new GameObject(name);
				root.AddComponent<ParticleSystem>();
				root.AddComponent<RoadSmokeManager>();
				return root;
			}
		}

		static GameObject Target()
		{
			using (Loop.Assets())
			{
				// A 4×4 column 16 units tall, turned about the world up axis at speed 2.
				var root = Parts.Mesh("TargetMission", null, Vector3.zero, Parts.Box(new Vector3(4f, 16f, 4f)), Parts.Mat("TargetMission"));
				var spin = root.AddComponent<RotateGameObject>();
				spin.axis = Vector3.up;
				spin.speed = 2f;
				return root;
			}
		}

		/// <summary>The guide ring, its distance labels under it.</summary>
		public static GameObject Ring()
		{
			using (Loop.Assets())
			{
				var root = Parts.Mesh("Ring", null, Vector3.zero, Parts.Box(new Vector3(60f, 60f, 2f)), Parts.Mat("Ring"));
				root.AddComponent<Ring>();
				var description = root.AddComponent<RingDescription>();
				// The title label sits 40 units above the ring's centre and the value 6 units
				// below it, both inside the 60-unit face.
				description.textMeshTitulo = Parts.Obj("Titulo", root.transform, new Vector3(0f, 40f, 0f)).AddComponent<TextMesh>();
				description.textMeshValor = Parts.Obj("Valor", root.transform, new Vector3(0f, 34f, 0f)).AddComponent<TextMesh>();
				return root;
			}
		}

		/// <summary>The last ring of a leg toward another city, whose box ends the leg.</summary>
		public static GameObject FinalRing()
		{
			using (Loop.Assets())
			{
				var root = Parts.Mesh("FinalRing", null, Vector3.zero, Parts.Box(new Vector3(60f, 60f, 2f)), Parts.Mat("FinalRing"));
				// Unlike Ring, this has no ring script. Its collider is ten times the mesh's 60×60
				// face and 30 times its depth, so the leg ends well before the aircraft reaches
				// the visible ring.
				root.AddComponent<BoxCollider>().size = new Vector3(600f, 600f, 60f);
				return root;
			}
		}

		public static GameObject RunwayLight()
		{
			using (Loop.Assets()) return Parts.Mesh("RunwayLight", null, Vector3.zero, Parts.Box(new Vector3(0.3f, 0.3f, 0.3f)), Parts.Mat("RunwayLight"));
		}

		/// <summary>A cloud, flat in its local x and y: TGCloudSystem lays it level, turned 90° about x.</summary>
		public static GameObject Cloud()
		{
			using (Loop.Assets())
			{
				var root = Parts.Mesh("Cloud", null, Vector3.zero, Parts.Box(new Vector3(1f, 1f, 0.02f)), Parts.Mat("Cloud"));
				root.AddComponent<TGCloud>();
				var box = root.AddComponent<BoxCollider>();
				box.isTrigger = true;
				// The trigger box matches the mesh's 1×1×0.02 size, so it lies as flat as the
				// cloud.
				box.size = new Vector3(1f, 1f, 0.02f);
				return root;
			}
		}

		public static GameObject CloudEffect()
		{
			using (Loop.Assets())
			{
				var root = Parts.Mesh("CloudEffectOnCamera", null, Vector3.zero, Parts.Quad(1f, 1f), Parts.Mat("CloudEffect"));
				root.AddComponent<TGEffectCloudOnCamera>();
				return root;
			}
		}

		public static GameObject Rain()
		{
			using (Loop.Assets())
			{
				var root = new GameObject("Rain");
				Parts.Obj("Drops", root.transform).AddComponent<ParticleSystem>();
				return root;
			}
		}
	}
}
