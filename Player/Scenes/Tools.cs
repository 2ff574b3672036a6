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
			var camera = Prefabs.Parts.Obj("AirplaneButtons");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			Scenes.Build.Add<Camera>("Camera (1)", camera.transform);
			Scenes.Build.Add<Camera>("Camera (2)", camera.transform);
			Scenes.Build.Add<Light>("Directional Light");

			Scenes.Build.Add<SaveScreenShot>("SaveScreenShot");
			Scenes.Build.Add<SaveScreenShotAvioes>("SaveScreenShotAvioes");
			Scenes.Build.Add<ScreenShotGenerator>("ScreenShotGenerator").airplanes =
				Flight.Airplanes().Select(a => (GameObject)Assets.Provide(a.name.Trim(), typeof(GameObject))).ToArray();
		}
	}
}
