using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class FlightStartTests : MenuScene
	{
		readonly ITestOutputHelper output;
		public FlightStartTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Scratch()
		{
			OpenMenu(() => Cache("cezna_172", "cockpit_cessna", "newyork"));
			Send("ButtonPlay Play");
			var sw = System.Diagnostics.Stopwatch.StartNew();
			bool ok = RunUntil(() => Loop.LoadedScene == "GameScene", 5f);
			output.WriteLine("loaded " + ok + " " + sw.ElapsedMilliseconds);
			Loop.Run(60f);
			output.WriteLine("ran " + sw.ElapsedMilliseconds);
			foreach (var l in Log.Where(l => !l.StartsWith("Runway")).Take(80)) output.WriteLine(l);
			var plane = Object.FindObjectOfType<TGPlaneControl>();
			if (plane != null) output.WriteLine("plane " + plane.transform.position.y.ToString("F4") + " " + plane.transform.eulerAngles + " grounded " + plane.grounded + " IAS " + plane.IAS);
			var gm = Object.FindObjectOfType<TGGameManager>();
			output.WriteLine("terrain " + gm.terrain.transform.position + " rings " + gm.waypointsGenerator.ringsPositions.Count + " first " + gm.waypointsGenerator.ringsPositions[0].position + " last " + gm.waypointsGenerator.ringsPositions.Last().position);
			output.WriteLine("ring objects " + Object.FindObjectsOfType<Ring>().Length + " lights " + GameObject.Find("RunwayLights").transform.childCount);
			foreach (var n in new[]{"HUD(Clone)", "AircraftShadow(Clone)", "TargetMission(Clone)", "Joystick", "ATCFakeAudios(Clone)"}) output.WriteLine(n + " " + (GameObject.Find(n) != null));
			output.WriteLine("turbines " + plane.GetComponentsInChildren<TurbineManager>().Length + " blink " + plane.GetComponentsInChildren<LightBlinking>(true).Length + " panels " + plane.GetComponentsInChildren<PainelCockpit>(true).Length + " autopilot " + (plane.GetComponent<TGAutoPilot>() != null) + " lightmgr " + (plane.GetComponent<TGLightManager>() != null));
			output.WriteLine("objects " + Object.FindObjectsOfType<Transform>().Length + " frames");
			Assert.Empty(Loop.Exceptions);
		}
	}
}
