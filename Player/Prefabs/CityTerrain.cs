// A city's terrain bundle, built from the city's data files: the root named by the city's display name without spaces
// ("NewYork"), the "<city>_terrain" tiles (land and water) over the city's
// extent, and under each airport object (at the middle of its runway ends, where the maps show the target) its runways,
// every runway holding the threshold and FDMK quads of its two ends,
// named as the runway files and missions name them ("Runway_KJFK_04L_Threshold"). The bundle's "<city>_Materials" table
// and "<city>_MiniMap" texture go with it. Ground and runways are 1 m deep boxes with their top at y 0; a threshold quad
// lies 0.5 above its runway, so that an airplane placed half a unit under its middle stands on the runway.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Host;

namespace Player.Prefabs
{
	static class CityTerrain
	{
		const float runwayWidth = 45f;
		static readonly string[] slots = { "_WaterTexture", "_CityLow", "_CityHigh", "_Barrenlands", "_Wetlands", "_Forest", "_Farm" };

		static List<DefinitionCity> cities;

		public static DefinitionCity Find(string name)
		{
			if (cities == null) cities = Scenes.Build.Data<DefinitionCity>("Menu/Data/Cities/Cities");
			return cities.FirstOrDefault(c => c.name.ToLower().Trim() == name.ToLower().Trim());
		}

		static List<T> Load<T>(string city, string kind) where T : ObjectDefinition, new()
		{
			return Scenes.Build.Data<T>("Menu/Data/Cities/" + city.ToLower().Trim() + "_" + kind);
		}

		public static GameObject Prefab(DefinitionCity city)
		{
			using (Loop.Assets())
			{
				var root = new GameObject(city.displayName.Replace(" ", ""));
				var ground = Parts.Obj(city.name + "_terrain", root.transform);
				float left = city.leftMeters, right = city.rightMeters, bottom = city.bottomMeters, top = city.topMeters;
				float halfX = (right - left) / 4f, halfZ = (top - bottom) / 4f;
				string[] channels = { "RED", "GREEN", "BLUE", "RED" };
				for (int i = 0; i < 4; i++)
				{
					var center = new Vector3(left + halfX * (1 + 2 * (i % 2)), 0f, bottom + halfZ * (1 + 2 * (i / 2)));
					var tile = Parts.Mesh(city.name + "_terrain_" + i, ground.transform, center, Parts.Quad(halfX, halfZ), Parts.Mat(city.name + "_terrain_" + i, "JaldeRex/Geotypic " + channels[i]));
					Ground(tile, 2f * halfX, 2f * halfZ);
				}
				var water = Parts.Mesh(city.name + "_water", ground.transform, new Vector3((left + right) / 2f, -0.5f, (top + bottom) / 2f), Parts.Quad(2f * halfX, 2f * halfZ), Parts.Mat(city.name + "_water", "JaldeRex/Water"));
				water.AddComponent<TGFixedOceanHeight>().oceanHeight = -0.5f;

				var runways = Load<DefinitionRunway>(city.name, "runways");
				foreach (var airport in Load<DefinitionAirport>(city.name, "airports"))
				{
					var ends = runways.Where(r => r.airport.ToLower().Trim() == airport.name.ToLower().Trim()).ToList();
					var airportObject = Parts.Obj(airport.name, root.transform, new Vector3(ends.Average(r => r.positionX), 0f, ends.Average(r => r.positionY)));
					while (ends.Count > 0)
					{
						var a = ends[0];
						ends.RemoveAt(0);
						var b = ends.FirstOrDefault(r => Mathf.Abs(r.number - a.number) == 18 && Opposite(r.side) == a.side.Trim().ToUpper()) ?? ends.FirstOrDefault();
						if (b == null) continue;
						ends.Remove(b);
						Runway(airportObject.transform, a, b);
					}
				}
				return root;
			}
		}

		static string Opposite(string side)
		{
			side = side.Trim().ToUpper();
			return side == "L" ? "R" : side == "R" ? "L" : side;
		}

		// Ground under the wheels: a box whose top is the object's plane.
		static void Ground(GameObject go, float sizeX, float sizeZ)
		{
			var box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(sizeX, 1f, sizeZ);
			box.center = new Vector3(0f, -0.5f, 0f);
		}

		// A runway from end a to end b: its local x runs from a to b, so a threshold's yaw plus 90 is its take-off heading.
		static void Runway(Transform airport, DefinitionRunway a, DefinitionRunway b)
		{
			var from = new Vector3(a.positionX, 0f, a.positionY);
			var to = new Vector3(b.positionX, 0f, b.positionY);
			var along = to - from;
			float length = along.magnitude, yaw = Mathf.Atan2(along.x, along.z) * Mathf.Rad2Deg - 90f;
			var runway = Parts.Mesh("Runway_" + a.airport + "_" + Number(a) + "_" + Number(b), airport, (from + to) / 2f - airport.localPosition, Parts.Quad(length / 2f, runwayWidth / 2f), Parts.Mat(a.type + "_01"));
			runway.layer = LayerMask.NameToLayer("Runway");
			runway.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
			Ground(runway, length, runwayWidth);
			End(runway.transform, a, -1f, length);
			End(runway.transform, b, 1f, length);
		}

		static string Number(DefinitionRunway end) { return end.name.Trim().Split(' ')[1]; }

		static void End(Transform runway, DefinitionRunway end, float side, float length)
		{
			var rotation = Quaternion.Euler(0f, side > 0f ? 180f : 0f, 0f);
			string name = "Runway_" + end.name.Trim().Replace(" ", "_");
			var threshold = Parts.Mesh(name + "_Threshold", runway, new Vector3(side * (length / 2f - 15f), 0.5f, 0f), Parts.Quad(15f, runwayWidth / 2f), Parts.Mat("threshold"));
			threshold.transform.localRotation = rotation;
			var marker = Parts.Mesh(name + "_FDMK", runway, new Vector3(side * (length / 2f - 300f), 0.5f, 0f), Parts.Quad(15f, 5f), Parts.Mat("fdmk"));
			marker.transform.localRotation = rotation;
		}

		/// <summary>The "object/slot/texture" and "object/material" lines that re-texture the terrain and re-skin the runways.</summary>
		public static TextAsset Materials(DefinitionCity city, GameObject prefab)
		{
			var text = new StringBuilder();
			for (int i = 0; i < 4; i++)
				foreach (var slot in slots) text.Append(city.name + "_terrain_" + i + "/" + slot + "/Geotypic" + slot.Replace("_", "-").Replace("-WaterTexture", "-Water") + "\n");
			text.Append(city.name + "_water/_WaterTexture/Geotypic-Water\n");
			var runways = Load<DefinitionRunway>(city.name, "runways");
			foreach (var go in prefab.GetComponentsInChildren<Transform>().Where(t => t.gameObject.layer == LayerMask.NameToLayer("Runway")))
				text.Append(go.name + "/" + runways.First(r => go.name.StartsWith("Runway_" + r.airport + "_")).type + "_01\n");
			return Scenes.Flight.Text(city.name + "_Materials", text.ToString());
		}

		public static Texture2D MiniMap(DefinitionCity city)
		{
			return new Texture2D(64, 64, TextureFormat.RGB24, false) { name = city.name + "_MiniMap" };
		}
	}
}
