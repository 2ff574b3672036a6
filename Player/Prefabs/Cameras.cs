// The airplane's camera rig: CameraManager with its views in order (cockpit, wing, orbit, fly-by, tower, gear, turbine
// for jets or clear, rudder), and the main camera (GameCamera) under the orbit view, with the layer cameras
// "Main Camera (1)" to "(3)" under it.
using UnityEngine;

namespace Player.Prefabs
{
	static class Cameras
	{
		public static GameObject Rig(Transform parent, GameObject aircraft, GameObject cabine, GameObject cabineLow, AircraftInfo info, float s)
		{
			var rig = Parts.Obj("Cameras", parent);
			var manager = rig.AddComponent<CameraManager>();
			var cockpit = Parts.Obj("Cockpit", rig.transform, new Vector3(0f, 1.9f, 0.8f) * s);
			var view = cockpit.AddComponent<CameraCockpit>();
			view.info = info;
			view.cabine = cabine;
			view.cabineLow = cabineLow;
			cockpit.AddComponent<MouseLook>();
			var wing = Parts.Obj("Wing", rig.transform, new Vector3(-1.5f, 1.9f, -0.5f) * s);
			wing.AddComponent<CameraWing>();
			wing.AddComponent<MouseLook>();
			var orbit = Parts.Obj("Orbit", rig.transform, new Vector3(0f, 3f, -12f) * s);
			orbit.AddComponent<CameraOrbit>();
			orbit.AddComponent<TGSmoothLookAt>().target = aircraft.transform;
			var mouse = orbit.AddComponent<TGMouseOrbit>();
			mouse.target = aircraft.transform;
			mouse.distance = 12f * s;
			var flyBy = Parts.Obj("FlyBy", rig.transform, new Vector3(12f, 1f, 10f) * s).AddComponent<CameraFlyBy>();
			flyBy.aircraft = aircraft;
			flyBy.aircraftSize = info.aircraftSize;
			var tower = Parts.Obj("Tower", rig.transform);
			tower.AddComponent<CameraTower>();
			tower.AddComponent<TGSmoothLookAt>().target = aircraft.transform;
			var gear = Parts.Obj("Gear", rig.transform, new Vector3(0f, 0.6f, 1.8f) * s);
			gear.AddComponent<CameraGear>();
			// Jets add a passenger's view of the engine, the others a clear view from the cockpit; all add the tail.
			var jet = info.aircraftType == AircraftBuilder.AircraftPadrao.Jato || info.aircraftType == AircraftBuilder.AircraftPadrao.Comercial;
			var seventh = Parts.Obj(jet ? "Turbine" : "Clear", rig.transform, (jet ? new Vector3(-1.2f, 1.9f, -1f) : new Vector3(0f, 1.9f, 0.8f)) * s);
			if (jet) seventh.AddComponent<CameraTurbine>(); else seventh.AddComponent<CameraClear>();
			seventh.AddComponent<MouseLook>();
			var rudder = Parts.Obj("Rudder", rig.transform, new Vector3(0f, 3.4f, -4.6f) * s);
			rudder.AddComponent<CameraRudder>();
			manager.order = new[] { cockpit, wing, orbit, flyBy.gameObject, tower, gear, seventh, rudder };

			var main = Parts.Obj("Main Camera", orbit.transform);
			main.tag = "MainCamera";
			manager.mainCamera = main.AddComponent<Camera>();
			main.AddComponent<GameCamera>();
			main.AddComponent<AudioListener>();
			for (int i = 1; i <= 3; i++)
			{
				var layer = Parts.Obj("Main Camera (" + i + ")", main.transform);
				layer.AddComponent<Camera>();
				var copy = layer.AddComponent<CameraCopyFromParent>();
				copy.copyNear = i == 1;
				copy.percent = i == 2 ? 0.5f : 1f;
			}
			return rig;
		}
	}
}
