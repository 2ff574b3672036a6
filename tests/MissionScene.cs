// Base of the mission-flow tests (J25–J28): GameScene on a chosen mission, and the airplane moved as a test setup.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;

namespace Tests
{
	public abstract class MissionScene : FlightPhysicsScene
	{
		protected static TGGameManager Game { get { return Object.FindObjectOfType<TGGameManager>(); } }
		protected static Transform Terrain { get { return Game.terrain.transform; } }
		protected static Vector3 Middle(string quad) { return Util.GetQuadMiddle(GameObject.Find(quad)); }

		static List<T> Data<T>(string file) where T : ObjectDefinition, new() { return FlightStartTests.Data<T>(file); }

		/// <summary>The menu, then GameScene with the Cessna on that mission of its New York list, or on a free flight as ButtonPlay names it.</summary>
		protected void Start(string mission, string toCity = "newyork")
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork", toCity));
			HUDAutoPilot.autoPilotOn = false;
			TGGameManager.goToDestinationCity = false;
			TGGameManager.currentAirplane = Data<DefinitionAirplane>("Airplanes/private_airplanes").First(a => a.name == "cezna_172");
			TGGameManager.currentMission = Data<DefinitionMission>("Missions/cezna_172_newyork_missions").FirstOrDefault(m => m.name == mission) ?? new DefinitionMission
			{
				name = mission, displayName = "Free Flight", menuOrder = -1, originRunway = "KJFK 04L", destCity = "newyork", destRunway = "KLGA 04"
			};
			Loop.LoadScene("GameScene");
			Loop.Run(3f);
			Plane = Object.FindObjectOfType<TGPlaneControl>();
			Body = Plane.GetComponent<Rigidbody>();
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

		/// <summary>Full throttle down the runway until airborne, then that much time in the air.</summary>
		protected void TakeOff(float airborne)
		{
			Throttle(1f);
			RunUntil(() => !Plane.grounded && Plane.altimeterAltitude > 10f, 40f);
			Loop.Run(airborne);
		}
	}
}
