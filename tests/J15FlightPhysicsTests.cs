/*
 * Checks the flight model on the default Cessna that Fly loads. One test idles it, then runs full
 * throttle until it lifts off, comparing the summed section lift with its weight, and climbs; the
 * other freezes the body and calls the right wing's FixedUpdate directly with set airflows to read
 * its lift.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class J15FlightPhysicsTests : FlightPhysicsScene
	{
		[Fact]
		public void IdleStaysOnTheRunwayFullThrottleRollsLiftsOffOnceTheWingsCarryTheWeightAndClimbs()
		{
			Fly();
			Loop.Run(10f);
			Assert.True(Plane.grounded);
			Assert.InRange(Plane.IAS, 0, 3);

			Throttle(1f);
			Assert.True(RunUntil(() => Plane.IAS > 20, 10f));
			Assert.True(Plane.grounded);
			Assert.True(RunUntil(() => !Plane.grounded, 40f));
			// At lift-off the wings already carry at least 90% of the weight, mass times 9.81.
			Assert.True(Lift() > 0.9f * Body.mass * 9.81f);
			float liftOff = Plane.IAS;
			Assert.True(liftOff > 50);

			Loop.Run(15f);
			Assert.True(Plane.altimeterAltitude > 40f);
			// The propeller's engine has run up to its 2400 rpm, the hub turning with it.
			var hub = Plane.GetComponentInChildren<TGHidroProp>();
			Assert.InRange(hub.connectedEngine.rpm, 2390f, 2400f);
			Assert.NotEqual(0f, hub.transform.localEulerAngles.z);
			Assert.False(Object.FindObjectOfType<TGDestroyAircraft>().isDestroyed);
			Assert.Empty(Loop.Exceptions);
		}

		// The wing's own rules, on the airplane's right wing held still in a set airflow (its points sit at 3° incidence).
		[Fact]
		public void WingLiftNeedsAirflowGrowsWithSpeedSquaredAndWithAngleUntilTheStall()
		{
			Fly();
			var wing = Plane.GetComponentsInChildren<TGAerodynamicElement>().First(e => e.name == "rightWingAerodynamics");
			var points = wing.GetComponentsInChildren<TGActionPoint>();
			// Kinematic, the body is not moved by the physics step, so each reading comes only
			// from the velocity the lambda sets.
			Body.isKinematic = true;
			System.Func<float, float, float> lift = (speed, angle) =>
			{
				Body.velocity = Plane.transform.TransformDirection(Quaternion.Euler(angle, 0f, 0f) * Vector3.forward) * speed;
				Body.angularVelocity = Vector3.zero;
				Loop.Call(wing, "FixedUpdate", null);
				return points.Sum(p => p.SectionLift);
			};

			Assert.Equal(0f, lift(0f, 0f));
			Assert.True(points.All(p => p.SectionDrag == 0f));
			// Twice the speed gives four times the lift.
			Assert.Equal(4f, lift(60f, 0f) / lift(30f, 0f), 2);
			// With the 3° incidence, angles of 2, 7, 11 and 25 give the 5°, 10°, 14° and 28° the
			// names stand for.
			float at5 = lift(40f, 2f), at10 = lift(40f, 7f), at14 = lift(40f, 11f), at28 = lift(40f, 25f);
			Assert.True(at5 > 0f && at10 > at5 && at14 > at10);
			Assert.True(at28 < at14);
		}
	}
}
