// J21: CameraManager puts the main camera under each view by key and by the HUD's camera panel; each view applies its settings.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class CameraTests : FlightPhysicsScene
	{
		static Camera Main { get { return Object.FindObjectOfType<GameCamera>().GetComponent<Camera>(); } }
		static string View { get { return Main.transform.parent.name; } }

		[Fact]
		public void KeysAndTheCameraPanelSwitchTheViewAndItsSettingsAndTheClearViewHidesTheAirplane()
		{
			Fly("boing_757_200f_dlh", "cargo");
			var views = Object.FindObjectOfType<CameraManager>().order;
			Assert.Equal(("Orbit", 60f, 0.3f), (View, Main.fieldOfView, Main.nearClipPlane));

			// The cockpit shows the cabin and brings the near plane in; the tower stands by the runway, on the terrain, zoomed in.
			Send("key Alpha1");
			Loop.Run(0.2f);
			Assert.Equal(("Cockpit", 0.1f, true, true), (View, Main.nearClipPlane, GameCamera.isCameraCockpit, Plane.GetComponent<TGAircraftCreator>().lstCockpitPanelVetor[0].activeInHierarchy));
			Send("key Alpha5");
			Loop.Run(0.2f);
			Assert.Equal(("Tower", true, 10f, 10f, 0.3f, false), (View, views[4].transform.parent == Object.FindObjectOfType<TerrainScript>().transform, Main.fieldOfView, GameObject.Find("Main Camera (3)").GetComponent<Camera>().fieldOfView, Main.nearClipPlane, GameCamera.isCameraCockpit));
			Assert.Equal(TGPlaneControl.altimeterCorrection + 50f, views[4].transform.position.y, 1);

			// The panel lists the views by name and number; picking the turbine puts a passenger at the window, at the normal zoom.
			Open("camera");
			Loop.Run(0.5f);
			var panel = Hud<HUDCamera>();
			Assert.Equal(views.Select((v, i) => (v.name.ToUpper(), "" + (i + 1))), panel.lstCameras.Select(c => (c.Find("Text").GetComponent<Text>().text, c.Find("Number").GetComponent<Text>().text)));
			Send("PainelCameras/Turbine Click");
			Loop.Run(0.2f);
			Assert.Equal(("Turbine", 60f, true, true), (View, Main.fieldOfView, GameCamera.isCameraPassanger, panel.windowLeft.gameObject.activeSelf));

			// The orbit turns with a drag that starts behind the HUD, a degree a second for each pixel dragged (200 px held for the
			// move's frame and 0.5 s), not with one that starts on the map; it closes in with a pinch (two moves of the fingers 10 px apart).
			Send("key Alpha3");
			Loop.Run(0.2f);
			var orbit = views[2].GetComponent<TGMouseOrbit>();
			float yaw = orbit.transform.eulerAngles.y, distance = orbit.distance;
			Send("mouse 300 300 down", "mouse 500 300");
			Loop.Run(0.5f);
			Send("mouse 500 300 up");
			Assert.Equal(yaw + 200f * (0.5f + 1f / 60f), orbit.transform.eulerAngles.y, 0);
			yaw = orbit.transform.eulerAngles.y;
			Send("mouse 100 100 down", "mouse 300 100");
			Loop.Run(0.5f);
			Send("mouse 300 100 up");
			Assert.Equal(yaw, orbit.transform.eulerAngles.y, 0);
			float far = (Main.transform.position - Plane.transform.position).magnitude;
			Send("touch 100 100 300 100", "touch 95 100 305 100", "touch 90 100 310 100", "touch");
			Loop.Run(0.1f);
			Assert.Equal(distance - 2f * 2f, orbit.distance, 1);
			Assert.Equal(orbit.distance / distance, (Main.transform.position - Plane.transform.position).magnitude / far, 2);
			// Picked again, the orbit comes back behind the airplane, also from a drag that turned it left and up.
			Send("key Alpha1", "key Alpha3");
			Loop.Run(2f);
			Send("mouse 300 300 down", "mouse 280 320");
			Loop.Run(0.5f);
			Send("mouse 280 320 up", "key Alpha1", "key Alpha3");
			Loop.Run(1f);
			Assert.InRange((orbit.transform.localPosition - new Vector3(0f, 0.35f, -1f) * orbit.distance).magnitude, 0f, 0.03f * orbit.distance);

			// A propeller airplane's clear view (a jet's seventh is the turbine) hides it until another view is picked.
			Fly();
			var renderers = Plane.GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled).ToList();
			Send("key Alpha7");
			Loop.Run(0.2f);
			Assert.Equal(("Clear", true), (View, GameCamera.isCameraCockpit));
			Assert.All(renderers, r => Assert.False(r.enabled));
			Send("key Alpha8");
			Loop.Run(0.2f);
			Assert.Equal(("Rudder", false), (View, GameCamera.isCameraCockpit));
			Assert.All(renderers, r => Assert.True(r.enabled));
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheMenuCamerasHeadMovesOnToItsNextTurnEveryFewSeconds()
		{
			// The menu camera's head (HeadMovement) moves on to its next random turn every 3 to 5 s, so its drift changes.
			OpenMenu();
			var head = GameObject.Find("Main Camera").transform;
			System.Func<Vector3> turn = () =>
			{
				var a = head.localEulerAngles;
				Loop.Run(2f);
				var b = head.localEulerAngles;
				return new Vector3((b.x - a.x + 540f) % 360f, (b.y - a.y + 540f) % 360f, (b.z - a.z + 540f) % 360f);
			};
			var first = turn();
			Loop.Run(8f);
			Assert.True((turn() - first).magnitude > 0.005f);
		}
	}
}
