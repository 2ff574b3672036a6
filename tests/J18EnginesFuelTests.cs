/*
 * Tests of the engine panel: starting and stopping an engine through its starter and engine
 * buttons, and the fuel tanks burning, dumping and transferring. Fuel reads a tank's gauge as the
 * x scale of its bar, where 1 is full, and Switches keeps only the panel's lines that begin with
 * On or Off, one for each engine's switch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class J18EnginesFuelTests : FlightPhysicsScene
	{
		static float Fuel(string side) { return GameObject.Find("PainelEngine/Fuel" + side).transform.localScale.x; }
		static string[] Switches() { return Show("PainelEngine").Where(l => l.StartsWith("On") || l.StartsWith("Off")).ToArray(); }

		[Fact]
		public void AnEngineStartedFromThePanelSpoolsUpAndPushes()
		{
			Fly();
			Open("engine");
			var engine = Plane.GetComponent<TGEnginesManager>().engines[0];
			// A single-engine airplane shows one switch; the starter press turns its label to Off,
			// and after that full throttle leaves the engine off, the throttle at 0 and the plane
			// nearly still.
			Assert.Equal(new[] { "On: []" }, Switches());
			Send("PainelEngine starterPressed 0");
			Assert.Equal(new[] { "Off: []" }, Switches());
			Throttle(1f);
			Loop.Run(3f);
			Assert.False(engine.on);
			Assert.Equal(0f, Plane.throttle);
			Assert.InRange(Plane.IAS, 0, 2);

			Send("PainelEngine starterPressed 0", "PainelEngine enginePressed 0");
			Assert.True(RunUntil(() => engine.on, 3f));
			Send("PainelEngine enginePressed -1");
			// The rate must rise by more than 10 in one second and pass 90 after five more, so the
			// spool-up is gradual rather than instant.
			float rate = engine.rate;
			Loop.Run(1f);
			Assert.True(engine.rate > rate + 10f);
			Loop.Run(4f);
			Assert.True(engine.rate > 90f && engine.thrust > 0f);
			Assert.True(Plane.IAS > 10);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TanksBurnTransferAndDumpAndEmptyTanksStopTheEngines()
		{
			Fly("fighter_15", "military");
			Open("engine");
			Throttle(1f);
			Loop.Run(5f);
			// With both tanks feeding, five seconds at full throttle lower them by the same
			// amount.
			Assert.True(Fuel("Left") < 1f && Fuel("Left") == Fuel("Right"));

			// With the left tank selected, dumping for five seconds leaves it more than 0.1 below
			// the right.
			Send("PainelEngine switchLeft", "PainelEngine outPressed true");
			Loop.Run(5f);
			Send("PainelEngine outPressed false");
			float left = Fuel("Left"), right = Fuel("Right");
			Assert.True(left < right - 0.1f);
			// A transfer of two seconds moves more than 0.05 out of the right tank into the left.
			Send("PainelEngine onPressed true");
			Loop.Run(2f);
			Send("PainelEngine onPressed false");
			Assert.True(Fuel("Left") > left + 0.05f && Fuel("Right") < right - 0.05f);

			var engines = Plane.GetComponent<TGEnginesManager>().engines;
			Send("PainelEngine switchRight", "PainelEngine outPressed true");
			Assert.True(RunUntil(() => Fuel("Left") == 0f && Fuel("Right") == 0f, 40f));
			Loop.Run(1f);
			// Once both tanks are empty, both engines stop, the throttle drops to 0 and both
			// switches read Off.
			Assert.True(!engines[0].on && !engines[1].on);
			Assert.Equal(0f, Plane.throttle);
			Assert.Equal(new[] { "Off: []", "Off: []" }, Switches());
			Send("PainelEngine starterPressed 0");
			// The starter press still turns the first switch's label to On, even with both tanks
			// empty.
			Assert.Equal(new[] { "On: []", "Off: []" }, Switches());
			Assert.Empty(Loop.Exceptions);
		}
	}
}
