// The image tools' scene: the main camera named as ScreenShotGenerator frames menu buttons ("AirplaneButtons"), with
// the layer cameras under it that SaveScreenShotAvioes composites, a light, the two screenshot buttons and the
// generator with every airplane of the menu's data as its prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player.Scenes
{
	public static class Tools
	{
		public static void Build()
		{
			var camera = Scenes.Build.Obj("AirplaneButtons");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			Scenes.Build.Add<Camera>("Camera (1)", camera.transform);
			Scenes.Build.Add<Camera>("Camera (2)", camera.transform);
			Scenes.Build.Add<Light>("Directional Light");

			Scenes.Build.Add<SaveScreenShot>("SaveScreenShot");
			Scenes.Build.Add<SaveScreenShotAvioes>("SaveScreenShotAvioes");
			Scenes.Build.Add<ScreenShotGenerator>("ScreenShotGenerator").airplanes =
				Airplanes().Select(name => (GameObject)Assets.Provide(name, typeof(GameObject))).ToArray();
		}

		static IEnumerable<string> Airplanes()
		{
			var groups = new List<DefinitionAirplaneGroup>();
			ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Airplanes/Airplane_Groups").text, groups);
			foreach (var group in groups)
			{
				var airplanes = new List<DefinitionAirplane>();
				ObjectDefinition.LoadXmlIntoList(Resources.Load<TextAsset>("Menu/Data/Airplanes/" + group.name.ToLower() + "_airplanes").text, airplanes);
				foreach (var airplane in airplanes) yield return airplane.name.Trim();
			}
		}
	}
}
