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
		public void KeysAndTheCameraPanelSwitchTheViewAndItsSettings()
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
			panel.lstCameras[6].GetComponent<Toggle>().isOn = true;
			Send("PainelCameras clicked");
			Loop.Run(0.2f);
			Assert.Equal(("Turbine", 60f, true, true), (View, Main.fieldOfView, GameCamera.isCameraPassanger, panel.windowLeft.gameObject.activeSelf));

			// The orbit turns with a drag that starts off the HUD and closes in with a pinch.
			Send("key Alpha3");
			Loop.Run(0.2f);
			var orbit = views[2].GetComponent<TGMouseOrbit>();
			float yaw = orbit.transform.eulerAngles.y, distance = orbit.distance;
			Send("HUD(Clone) clicked");
			Input.mousePosition = new Vector3(100f, 100f, 0f);
			Input.SetMouseButton(0, true);
			Loop.Frame(1f / 60f);
			Input.mousePosition = new Vector3(300f, 100f, 0f);
			Loop.Run(0.5f);
			Input.SetMouseButton(0, false);
			Assert.Equal(yaw + 100f, orbit.transform.eulerAngles.y, 0);
			float far = (Main.transform.position - Plane.transform.position).magnitude;
			Input.touches = new[] { new Touch { position = new Vector2(100f, 100f), deltaPosition = new Vector2(-5f, 0f) }, new Touch { position = new Vector2(300f, 100f), deltaPosition = new Vector2(5f, 0f) } };
			Loop.Run(0.1f);
			Input.touches = new Touch[0];
			Loop.Run(0.1f);
			Assert.Equal(distance - 6f * 2f, orbit.distance, 1);
			Assert.Equal(orbit.distance / distance, (Main.transform.position - Plane.transform.position).magnitude / far, 2);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TheClearViewHidesTheAirplaneUntilAnotherViewIsPicked()
		{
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
	}
}
