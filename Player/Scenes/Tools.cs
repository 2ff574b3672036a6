// The image tools' scene: the main camera named as ScreenShotGenerator frames menu buttons ("AirplaneButtons"), with
// the layer cameras under it that SaveScreenShotAvioes composites, a light, the sky, the two screenshot buttons and the
// generator with every airplane of the menu's data, installed as in a flight, as its prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;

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
			// The sky and its sun, whose shadows the installed airplanes' shadow (TGShadow) sets.
			Scenes.Build.Add<Light>("Sun", Scenes.Build.Add<TOD_Sky>("Sky Dome").transform);

			Scenes.Build.Add<SaveScreenShot>("SaveScreenShot");
			Scenes.Build.Add<SaveScreenShotAvioes>("SaveScreenShotAvioes");
			Scenes.Build.Add<ScreenShotGenerator>("ScreenShotGenerator").airplanes = Flight.Airplanes().Select(Installed).ToArray();
		}

		// An airplane as a flight has it: its bundle's prefab put in the scene and installed by its TGAircraftCreator (with a
		// blank cockpit texture), then kept as a prefab in its place.
		static GameObject Installed(DefinitionAirplane airplane)
		{
			var bundled = (GameObject)Assets.Provide(airplane.name.Trim(), typeof(GameObject));
			var flight = Object.Instantiate(bundled);
			flight.GetComponent<TGAircraftCreator>().install(Prefabs.Parts.Blank<Texture2D>(airplane.cockpitTexture));
			GameObject prefab;
			using (Loop.Assets()) prefab = Object.Instantiate(flight);
			Object.DestroyImmediate(flight);
			prefab.name = bundled.name;
			return prefab;
		}
	}
}
