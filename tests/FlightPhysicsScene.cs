// Base of the flight-model tests (J15–J19): an airplane handed to TGGameManager as ButtonPlay does, then the Player's GameScene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;

namespace Tests
{
	public abstract class FlightPhysicsScene : MenuScene
	{
		protected TGPlaneControl Plane;
		protected Rigidbody Body;

		static T Definition<T>(string file, System.Func<T, bool> match) where T : ObjectDefinition, new()
		{
			var list = new List<T>();
			ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>(file).text, list);
			return list.First(match);
		}

		/// <summary>Loads GameScene with that airplane on New York's first mission and lets it settle on the runway.</summary>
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
			Loop.Run(2f);
			Plane = Object.FindObjectOfType<TGPlaneControl>();
			Body = Plane.GetComponent<Rigidbody>();
		}

		protected static T Hud<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	}
}
