using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class J15FlightPhysicsTests : FlightPhysicsScene
	{
		readonly ITestOutputHelper output;
		public J15FlightPhysicsTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void Explore()
		{
			Fly();
			var wings = Plane.GetComponentsInChildren<TGAerodynamicElement>();
			output.WriteLine("elements " + wings.Length + " mass " + Body.mass + " y " + Plane.transform.position.y + " grounded " + Plane.grounded + " thr " + Plane.throttle);
			Hud<HUDThrottle>().slider.value = 1f;
			for (int i = 0; i < 40; i++)
			{
				Loop.Run(1f);
				float lift = Plane.GetComponentsInChildren<TGActionPoint>().Sum(p => p.SectionLift);
				output.WriteLine(i + " IAS " + Plane.IAS + " alt " + Plane.altimeterAltitude.ToString("F1") + " vs " + Plane.VerticalSpeed.ToString("F1") + " pitch " + Plane.transform.eulerAngles.x.ToString("F1") + " grounded " + Plane.grounded + " lift/w " + (lift / (Body.mass * 9.81f)).ToString("F2") + " thr " + Plane.throttle);
			}
			Assert.Empty(Loop.Exceptions);
		}
	}
}
