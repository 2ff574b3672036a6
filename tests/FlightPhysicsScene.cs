// Base of the flight-model tests (J15–J19): an airplane handed to TGGameManager as ButtonPlay does, then the Player's
// GameScene; the HUD is driven by the Player's commands, as a user presses its tabs and moves its sliders.
using System.Collections.Generic;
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

		static T Definition<T>(string file, System.Func<T, bool> match) where T : ObjectDefinition, new()
		{
			return Player.Scenes.Build.Data<T>(file).First(match);
		}

		/// <summary>Loads GameScene with that airplane on its first New York mission and lets it settle on the runway.</summary>
		protected void Fly(string airplane = "cezna_172", string group = "private")
		{
			Loop.LoadScene("Splash");
			var definition = Definition<DefinitionAirplane>("Menu/Data/Airplanes/" + group + "_airplanes", a => a.name == airplane);
			Cache(airplane, definition.cockpitTexture, "newyork");
			HUDAutoPilot.autoPilotOn = false;
			TGGameManager.goToDestinationCity = false;
			TGGameManager.currentAirplane = definition;
			TGGameManager.currentMission = Definition<DefinitionMission>("Menu/Data/Missions/" + airplane + "_newyork_missions", m => m.name == "Mission_01_newyork");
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

		protected static T Hud<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		protected void Throttle(float value) { Send(System.FormattableString.Invariant($"Throttle/Slider Slide {value}")); }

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
