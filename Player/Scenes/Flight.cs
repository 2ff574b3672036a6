// The GameScene: the flight's manager (TGGameManager with AirplanesConfigs and WaypointsGenerator), the runway lights,
// the sky, the cloud and wind systems. The rest comes from the flight's asset provider: the city terrain and airplane
// bundles, the HUD, rings and AircraftCreator's Resources (Player/Prefabs).
using System;
using System.Collections.Generic;
using System.Linq;
using Player.Prefabs;
using UnityEngine;
using UnityEngine.Host;

namespace Player.Scenes
{
	public static class Flight
	{
		static readonly Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();
		static GameObject sentinel;

		public static void Build()
		{
			var game = new GameObject("GameManager");
			var manager = game.AddComponent<TGGameManager>();
			manager.ringPrefab = (GameObject)Cached("Ring", CommonItems.Ring);
			manager.hudPrefab = (GameObject)Cached("HUD", Hud.Prefab);
			manager.finalRingPrefab = (GameObject)Cached("FinalRing", CommonItems.FinalRing);
			var configs = game.AddComponent<AirplanesConfigs>();
			configs.cessnaClimbRate = 8f;
			configs.cessnaDistanceToTakeoff = 400f;
			configs.cessnaFlyingAltitude = 600f;
			configs.cessnaTurnRadius = 600f;
			configs.fighterClimbRate = 15f;
			configs.fighterDistanceToTakeoff = 800f;
			configs.fighterFlyingAltitude = 1500f;
			configs.fighterTurnRadius = 1200f;
			configs.jatoClimbRate = 10f;
			configs.jatoDistanceToTakeoff = 1500f;
			configs.jatoFlyingAltitude = 1500f;
			configs.jatoTurnRadius = 2000f;
			configs.ww2ClimbRate = 10f;
			configs.ww2DistanceToTakeoff = 300f;
			configs.ww2FlyingAltitude = 500f;
			configs.ww2TurnRadius = 500f;
			game.AddComponent<WaypointsGenerator>();

			Scenes.Build.Add<RunwayLights>("RunwayLights").lightPrefab = (GameObject)Cached("RunwayLight", CommonItems.RunwayLight);

			var sky = new GameObject("Sky Dome");
			sky.AddComponent<TOD_Sky>();
			sky.AddComponent<TOD_WeatherManager>();
			sky.AddComponent<TOD_Animation>();
			Scenes.Build.Add<Light>("Sun", sky.transform).transform.localRotation = Quaternion.Euler(50f, -30f, 0f);

			var clouds = Scenes.Build.Add<TGCloudSystem>("CloudSystem");
			clouds.prefCloud = new[] { (GameObject)Cached("Cloud", CommonItems.Cloud) };
			clouds.prefabEffectOnCamera = (GameObject)Cached("CloudEffect", CommonItems.CloudEffect);
			clouds.prefabRain = (GameObject)Cached("Rain", CommonItems.Rain);
			Scenes.Build.Add<TGWindSystem>("WindSystem");
		}

		/// <summary>The flight's prefabs and art (bundles, Resources), or null for a path that is not the flight's.</summary>
		public static UnityEngine.Object Provide(string path, Type type)
		{
			if (path.StartsWith("AircraftCreator/")) return Cached(path, () => CommonItems.Provide(path));
			if (path.Contains("/")) return null;
			string cityName = path.EndsWith("_Materials") ? path.Substring(0, path.Length - 10) : path.EndsWith("_MiniMap") ? path.Substring(0, path.Length - 8) : path;
			var city = CityTerrain.Find(cityName);
			if (city != null)
			{
				var prefab = (GameObject)Cached(city.name, () => CityTerrain.Prefab(city));
				if (path == cityName) return prefab;
				return path.EndsWith("_Materials") ? Cached(path, () => CityTerrain.Materials(city, prefab)) : Cached(path, () => CityTerrain.MiniMap(city));
			}
			var airplane = Airplanes().FirstOrDefault(a => a.name.Trim() == path);
			return airplane == null ? null : Cached(path, () => Airplane.Prefab(airplane));
		}

		static List<DefinitionAirplane> airplanes;

		// Every airplane of the groups' data files, read once.
		public static List<DefinitionAirplane> Airplanes()
		{
			if (airplanes == null)
				airplanes = Scenes.Build.Data<DefinitionAirplaneGroup>("Menu/Data/Airplanes/Airplane_Groups")
					.SelectMany(g => Scenes.Build.Data<DefinitionAirplane>("Menu/Data/Airplanes/" + g.name.ToLower() + "_airplanes")).ToList();
			return airplanes;
		}

		// An asset is made once and kept while the engine's objects live; a reset of the engine makes them afresh.
		static UnityEngine.Object Cached(string key, Func<UnityEngine.Object> make)
		{
			if (sentinel == null)
			{
				cache.Clear();
				using (Loop.Assets()) sentinel = new GameObject("FlightAssets");
			}
			UnityEngine.Object asset;
			if (!cache.TryGetValue(key, out asset)) cache[key] = asset = make();
			return asset;
		}

		/// <summary>A text asset with that content, as a bundle's text entry.</summary>
		internal static TextAsset Text(string name, string text)
		{
			return new TextAsset(text) { name = name };
		}
	}
}
