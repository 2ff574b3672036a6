// J25: the guide rings from the runway to the destination, moved on as they are passed, with their distance labels, the
// mission's target marker and the HUD map; and the steering agent that shapes the turn.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MissionRingsTests : FlightPhysicsScene
	{
		static float Delta(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }
		static void Near(Vector3 expected, Vector3 actual, float within = 0.1f) { Assert.InRange(Vector3.Distance(expected, actual), 0f, within); }

		// The five ring objects stand on the terrain at the rings from that index on; the second one's label tells the
		// distance left after the next ring, in whole km.
		static void RingsFrom(int first)
		{
			var path = Game.waypointsGenerator.ringsPositions;
			var rings = UnityEngine.Object.FindObjectsOfType<Ring>().OrderBy(r => r.GetInstanceID()).ToArray();
			Assert.Equal(5, rings.Length);
			for (int i = 0; i < 5; i++) Near(path[first + i].position, rings[i].transform.localPosition);
			var label = rings[1].GetComponent<RingDescription>();
			Assert.Equal(("Distance to Airport", (int)(path[first + 2].distance / 1000f) + " km"), (label.textMeshTitulo.text, label.textMeshValor.text));
			Assert.Equal("", rings[2].GetComponent<RingDescription>().textMeshValor.text);
		}

		[Fact]
		public void RingsRunEvery600To800MetresFromTheRunwayToTheDestinationAndMoveOnAsTheAirplanePassesThem()
		{
			Fly(mission: "Mission_01_newyork");
			var path = Game.waypointsGenerator.ringsPositions;
			var steps = path.Zip(path.Skip(1), (a, b) => Vector3.Distance(a.position, b.position)).ToList();
			Assert.All(steps, s => Assert.InRange(s, 600f, 800.01f));
			Assert.InRange(path.Count, path[0].distance / 800f + 1f, path[0].distance / 600f + 1f);
			// Each ring's distance is the path left to the last; the chain climbs to 600 above the runways, comes down to
			// the destination's touchdown marker and ends 800 further down that runway.
			Assert.InRange(path[0].distance - steps.Sum(), -1f, 1f);
			Assert.All(steps.Select((s, i) => path[i].distance - path[i + 1].distance - s), d => Assert.InRange(d, -0.1f, 0.1f));
			Assert.Equal(600.5f, path.Max(r => r.position.y), 1);
			Near(Middle("Runway_KLGA_04_FDMK") - Terrain.position, path[path.Count - 2].position);
			var runway = (Middle("Runway_KLGA_22_Threshold") - Middle("Runway_KLGA_04_Threshold")).normalized;
			Near(path[path.Count - 2].position + runway * 800f, path.Last().position, 0.5f);
			// The mission's target stands on the second last ring, spinning, hidden on the ground and shown in flight.
			var target = UnityEngine.Object.FindObjectOfType<RotateGameObject>().transform;
			Near(path[path.Count - 2].position, target.localPosition);
			Loop.Run(1f);
			Assert.False(target.gameObject.activeSelf);
			RingsFrom(0);

			TakeOff(5f);
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<Ring>().All(r => Vector3.Distance(r.transform.localPosition, path[0].position) > 1f), 20f));
			RingsFrom(1);
			Assert.True(RunUntil(() => target.gameObject.activeSelf, 6f));
			float spin = target.eulerAngles.y;
			Loop.Frame(1f / 60f);
			Assert.Equal(2f, Delta(spin, target.eulerAngles.y), 2);

			// The HUD map: the city's minimap window centred on the airplane, its icon turned to the heading, and the
			// indication on the compass ring toward the finish.
			var map = UnityEngine.Object.FindObjectOfType<HUDInfoMinimap>();
			Loop.Run(0.2f);
			var uv = map.minimap.GetComponent<RawImage>().uvRect;
			Assert.Equal((OnTerrain.x + 20000f) / 40000f, uv.x + 0.05f, 0.001);
			Assert.Equal((OnTerrain.z + 20000f) / 40000f, uv.y + 0.05f, 0.001);
			Assert.InRange(Delta(-Plane.transform.eulerAngles.y, map.mapAircraft.transform.eulerAngles.z), -1f, 1f);
			var indication = map.mapIndication.GetComponent<RectTransform>().anchoredPosition;
			var finish = GameObject.Find("KLGA").transform.position - Plane.transform.position;
			Assert.Equal(200f, indication.magnitude, 1);
			Assert.True(Vector3.Dot(new Vector3(indication.x, 0f, indication.y) / 200f, new Vector3(finish.x, 0f, finish.z).normalized) > 0.999f);

			// Flying on past the turn toward LaGuardia until 3 km from the ring ahead, the rings are laid again toward the
			// touchdown marker in the world as it stood then (the terrain moves, not the airplane); the label tells the longer way.
			var label = Show("Ring(Clone)")[1];
			Assert.True(RunUntil(() => Game.waypointsGenerator.ringsPositions != path, 300f));
			var again = Game.waypointsGenerator.ringsPositions;
			var first = UnityEngine.Object.FindObjectsOfType<Ring>().OrderBy(r => r.GetInstanceID()).First().transform.position - Terrain.position;
			Near(Middle("Runway_KLGA_04_FDMK") - Terrain.position, first + again[again.Count - 2].position - again[0].position);
			var shown = Show("Ring(Clone)");
			Assert.Equal(new[] { "Titulo: Distance to Airport", "Valor: " + (int)(again[1].distance / 1000f) + " km" }, shown);
			Assert.True(int.Parse(shown[1].Split(' ')[1]) > int.Parse(label.Split(' ')[1]) + 10);

			Assert.Empty(Loop.Exceptions);
		}

		static double Turn(double a) { return Math.IEEERemainder(a, 2 * Math.PI); }

		[Fact]
		public void TheSteeringAgentEndsOnItsGoalPoseTurningNoTighterThanItsRadius()
		{
			// Goals ahead, behind, aside and close by; a radius under speed / turn rate gives way to that.
			foreach (var (x, y, theta, radius) in new[] { (3000.0, 0.0, 0.0, 600.0), (0.0, -500.0, Math.PI, 600.0), (-2000.0, 900.0, Math.PI / 2, 2000.0), (150.0, 100.0, -Math.PI / 2, 50.0) })
			{
				double r = Math.Max(radius, 300 / 2.665), length = 0;
				var agent = new AgentController(300, 2.665, radius);
				agent.SetState(new AgentState { pos = new Point2d(0, 0), theta = Math.PI / 2 });
				agent.SetGoal(new AgentState { pos = new Point2d(x, y), theta = theta });
				var previous = agent.GetState();
				bool moving;
				do
				{
					moving = agent.Update(0.05);
					var s = agent.GetState();
					double step = Math.Sqrt(Math.Pow(s.pos.first - previous.pos.first, 2) + Math.Pow(s.pos.second - previous.pos.second, 2));
					Assert.InRange(step, 0, 15 + 1e-9);
					Assert.InRange(Math.Abs(Turn(s.theta - previous.theta)), 0, 15 / r + 1e-9);
					length += step;
					previous = s;
				}
				while (moving);
				Assert.Equal(x, previous.pos.first, 6);
				Assert.Equal(y, previous.pos.second, 6);
				Assert.Equal(0, Turn(previous.theta - theta), 9);
				Assert.InRange(length, Math.Sqrt(x * x + y * y), Math.Sqrt(x * x + y * y) + 4 * Math.PI * r);
			}
		}
	}
}
