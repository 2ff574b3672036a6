// Base of the flight tests: an airplane handed to TGGameManager as ButtonPlay does, then the Player's GameScene; the HUD is
// driven by the Player's commands, as a user presses its tabs and moves its sliders; the airplane moved as a test setup.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Tests
{
	public abstract class FlightPhysicsScene : MenuScene
	{
		protected TGPlaneControl Plane;
		protected Rigidbody Body;

		protected static TGGameManager Game { get { return Object.FindObjectOfType<TGGameManager>(); } }
		protected static Transform Terrain { get { return Game.terrain.transform; } }
		protected static Vector3 Middle(string quad) { return Util.GetQuadMiddle(GameObject.Find(quad)); }

		/// <summary>Loads GameScene with that airplane on its first New York mission and lets it settle on the runway; given a
		/// mission of its New York list (or a free flight, as ButtonPlay names it), through the menu, with that destination's city cached.</summary>
		protected void Fly(string airplane = "cezna_172", string group = "private", string mission = null, string toCity = "newyork")
		{
			var definition = Data<DefinitionAirplane>("Airplanes/" + group + "_airplanes").First(a => a.name == airplane);
			System.Action cache = () => Cache(airplane, definition.cockpitTexture, "newyork", toCity);
			if (mission == null)
			{
				Loop.LoadScene("Splash");
				cache();
			}
			else OpenMenu(cache);
			HUDAutoPilot.autoPilotOn = false;
			TGGameManager.goToDestinationCity = false;
			TGGameManager.currentAirplane = definition;
			TGGameManager.currentMission = Data<DefinitionMission>("Missions/" + airplane + "_newyork_missions").FirstOrDefault(m => m.name == (mission ?? "Mission_01_newyork")) ?? new DefinitionMission
			{
				name = mission, displayName = "Free Flight", menuOrder = -1, originRunway = "KJFK 04L", destCity = "newyork", destRunway = "KLGA 04"
			};
			Loop.LoadScene("GameScene");
			Loop.Run(3f);
			Plane = Object.FindObjectOfType<TGPlaneControl>();
			Body = Plane.GetComponent<Rigidbody>();
		}

		/// <summary>Full throttle from the runway until that altitude.</summary>
		protected void Climb(float altitude)
		{
			Throttle(1f);
			RunUntil(() => Plane.altimeterAltitude > altitude, 90f);
		}

		/// <summary>Full throttle down the runway until airborne, then that much time in the air.</summary>
		protected void TakeOff(float airborne)
		{
			Throttle(1f);
			RunUntil(() => !Plane.grounded && Plane.altimeterAltitude > 10f, 40f);
			Loop.Run(airborne);
		}

		/// <summary>Puts the airplane at that point of the terrain, heading yaw and pitched (nose up positive), at that speed.</summary>
		protected void Place(Vector3 point, float yaw, float speed, float pitch = 0f, float roll = 0f)
		{
			var t = Plane.transform;
			t.position = Terrain.position + point;
			t.rotation = Quaternion.Euler(-pitch, yaw, -roll);
			Body.velocity = t.forward * speed;
			Body.angularVelocity = Vector3.zero;
		}

		/// <summary>The airplane's position on the terrain (it stays over the world origin while the terrain moves).</summary>
		protected Vector3 OnTerrain { get { return Plane.transform.position - Terrain.position; } }

		protected static T Hud<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		protected void Throttle(float value) { Send(System.FormattableString.Invariant($"Throttle/Slider Slide {value}")); }

		/// <summary>A finger on the on-screen stick, that far from its centre in its radii; none lifts it.</summary>
		protected void Stick(float x, float y)
		{
			Vector2 at = GameObject.Find("Manche").transform.position + new Vector3(x, y) * 100f;
			Send(x == 0f && y == 0f ? "touch" : System.FormattableString.Invariant($"touch {at.x} {at.y}"));
		}

		/// <summary>Opens a HUD panel by pressing its tab (camera, light, autopilot, comms, engine, controls), unless it is open.</summary>
		protected void Open(string panel)
		{
			if (!GameObject.Find("Botoes/" + panel).GetComponent<Toggle>().isOn) Send("Botoes/" + panel + " Click");
		}

		/// <summary>Bank (right positive) and pitch (nose up positive) in degrees.</summary>
		protected float Bank { get { return -Signed(Plane.transform.eulerAngles.z); } }
		protected float Pitch { get { return -Signed(Plane.transform.eulerAngles.x); } }
		protected static float Signed(float angle) { return angle > 180f ? angle - 360f : angle; }

		/// <summary>The lift of all the lifting surfaces' points.</summary>
		protected float Lift() { return Plane.GetComponentsInChildren<TGActionPoint>().Sum(p => p.SectionLift); }
	}
}
