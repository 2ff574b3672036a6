// J13, the mission start: Play in the menu loads GameScene, which builds the city, places the airplane and lays the rings.
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class FlightStartTests : FlightPhysicsScene
	{
		[Fact]
		public void PlayStartsTheMissionOnTheOriginThresholdWithTheCityRetexturedAndRingsToTheDestinationRunway()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork"));
			Send("ButtonPlay Play");
			Assert.True(RunUntil(() => Loop.LoadedScene == "GameScene", 5f));

			// The city is the third part of "Mission_01_newyork"; its terrain takes the textures and materials of its table.
			Assert.Equal(("newyork", "NewYork(Clone)"), (TGGameManager.currentCityDefinition.name, Game.terrain.name));
			Assert.Equal("Geotypic-Farm", GameObject.Find("newyork_terrain_0").GetComponent<Renderer>().sharedMaterial.GetTexture("_Farm").name);
			Assert.Equal("Geotypic-Water", GameObject.Find("newyork_water").GetComponent<Renderer>().sharedMaterial.GetTexture("_WaterTexture").name);
			Assert.Equal("asphalt_01", GameObject.Find("Runway_KJFK_04L_22R").GetComponent<Renderer>().sharedMaterial.name);
			Assert.Equal("newyork_MiniMap", GameObject.Find("HUD(Clone)/InfoMinimap/Compass/Minimap").GetComponent<RawImage>().texture.name);

			// The airplane stands half a unit under the middle of the origin threshold (KJFK 04L), heading down runway 04.
			var airplane = TGGameManager.airplane.transform;
			Assert.Equal(Vector3.zero, Middle("Runway_KJFK_04L_Threshold") - 0.5f * Vector3.up - airplane.position);
			Assert.Equal(40f, airplane.eulerAngles.y, 1);
			Assert.Equal((GameObject.Find("Runway_KJFK_04L_Threshold").transform.eulerAngles.y + 90f) % 360f, airplane.eulerAngles.y, 3);

			// Rings: the first down the take-off run, then on through the destination's touchdown marker; five are shown.
			var rings = Game.waypointsGenerator.ringsPositions;
			Assert.Equal(Vector3.MoveTowards(airplane.position, Middle("Runway_KJFK_22R_Threshold"), 400f), rings[0].position);
			Assert.Contains(rings, r => r.position == Middle("Runway_KLGA_04_FDMK"));
			Assert.Equal(5, Object.FindObjectsOfType<Ring>().Count(r => r.transform.parent == Game.terrain.transform));
			Assert.True(GameObject.Find("KLGA").GetComponent<FinishMissionCollider>().airport);

			Loop.Run(60f);
			Assert.Empty(Loop.Exceptions);
			Assert.True(TGGameManager.airplane.GetComponent<TGPlaneControl>().grounded);
			Assert.Equal(0f, airplane.position.y, 1);
			// The edge lights line the runway, the first pair beside the origin threshold's middle, wherever the terrain has moved.
			var lights = GameObject.Find("Runway_KJFK_04L_22R").GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("RunwayLight")).ToList();
			Assert.True(lights.Count > 100);
			Assert.Equal(22.5f, Vector3.Distance(lights[0].position, Middle("Runway_KJFK_04L_Threshold")), 1);
		}
	}
}
