/*
 * Tests of the flight controls, each starting a flight with Fly, opening a HUD panel with Open,
 * driving it through typed commands, stepping the game loop with Loop.Run or RunUntil and then
 * reading the airplane's components. Flaps, gear, speed brake, reverse throttle, trims and pedals
 * are checked against lift, state fields, surface angles and rolling distance, and every test ends
 * by asserting that the loop logged no exceptions.
 */
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class J17ThrottleFlapsGearTests : FlightPhysicsScene
	{
		[Fact]
		public void FlapsStepThroughTheirDetentsAndRaiseLiftAtTheSameSpeed()
		{
			Fly();
			Open("controls");
			var animator = Plane.GetComponent<TGControlAnimator>();
			// A kinematic body held at 30 forward keeps the speed fixed, so the clean and flapped
			// lift readings are compared at the same speed.
			Body.isKinematic = true;
			Body.velocity = Plane.transform.forward * 30f;
			Loop.Run(0.5f);
			float clean = Lift();

			Send("PainelControls/Flaps Slide 0.6");
			// A slider value of 0.6 is reached through detent 1 and then detent 2, each within a
			// second, so each intermediate detent is seen in turn.
			Assert.True(RunUntil(() => animator.flapsIndex == 1, 1f));
			Assert.True(RunUntil(() => animator.flapsIndex == 2, 1f));
			Loop.Run(0.5f);
			Assert.Equal(20f, animator.flapangle);
			// With the speed unchanged, flaps at 20 degrees must give more than 1.3 times the
			// clean lift.
			Assert.True(Lift() > 1.3f * clean);

			// The slider's top end asks for the last detent, not one past it.
			Send("PainelControls/Flaps Slide 1");
			Assert.True(RunUntil(() => animator.flapangle == 30f, 1f));
			Assert.Equal(animator.flapangles.Length - 1, animator.flapToBe);

			Send("PainelControls/Flaps Slide 0");
			Loop.Run(1f);
			Assert.Equal(0, animator.flapsIndex);
			// Precision 0 compares the two lifts rounded to whole units, so retracted flaps must
			// restore the clean lift.
			Assert.Equal(clean, Lift(), 0);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void GearStaysDownOnTheGroundAndCyclesUpAndDownInTheAir()
		{
			// Control mode 1 is saved before the flight starts, which the Stick calls near the end
			// use.
			PlayerPrefs.SetInt("Control", 1);
			Fly("fighter_15", "military");
			Open("controls");
			var gear = Plane.GetComponent<GearManager>();
			var wheels = Plane.GetComponent<TGWheelsManager>().wheels;
			// On the ground a gear-up request is refused: the state stays GEAR_DOWN and the HUD
			// slider is put back to 0.
			Send("PainelControls/Gear/GearSlider Slide 1");
			Loop.Run(1f);
			Assert.Equal((GearManager.GEAR_DOWN, 0f), (gear.GEAR_STATE, Hud<HUDControl>().gearSlider.value));

			Climb(40f);
			Send("PainelControls/Gear/GearSlider Slide 1");
			// In the air the request switches to the transition state at once, and GearDwn is
			// already false before the animation ends.
			Assert.Equal(GearManager.GEAR_DOWN_TO_UP, gear.GEAR_STATE);
			Assert.False(Plane.GearDwn);
			Assert.True(RunUntil(() => gear.GEAR_STATE == GearManager.GEAR_UP, 15f));
			Assert.False(wheels[0].gameObject.activeSelf);
			Loop.Run(0.5f);
			// The HUD slider follows the finished retraction only after a further half second.
			Assert.Equal(1f, Hud<HUDControl>().gearSlider.value);

			Send("PainelControls/Gear/GearSlider Slide 0");
			Assert.Equal(GearManager.GEAR_UP_TO_DOWN, gear.GEAR_STATE);
			Assert.True(RunUntil(() => gear.GEAR_STATE == GearManager.GEAR_DOWN, 15f));
			Assert.True(wheels[0].gameObject.activeSelf && Plane.GearDwn);

			// Above 100 knots the stick held back steps the wings along their clip (WingManager).
			Assert.True(Plane.IAS > 100);
			Stick(0f, 1f);
			Loop.Run(1.5f);
			Stick(0f, 0f);
			Assert.True(Plane.GetComponentInChildren<Animation>()["Wing"].normalizedTime > 0f);
			Assert.Empty(Loop.Exceptions);
		}

		// From 50 knots with the throttle cut: the roll to 45 knots, plain, with the HUD brake, and in reverse.
		[Fact]
		public void SpeedBrakeAndReverseShortenTheRoll()
		{
			Fly();
			Open("controls");
			// Accelerates at full throttle to 50 knots, then sets the test throttle and the brake
			// slider (0 means brake on, 1 off) and adds up Speed / 60 for each 1/60 s frame until
			// the speed falls to 45 knots. The 3000 cap keeps a roll that never slows from looping
			// forever.
			System.Func<float, bool, float> roll = (throttle, brake) =>
			{
				Throttle(1f);
				RunUntil(() => Plane.IAS >= 50, 30f);
				Throttle(throttle);
				Send("BreakSlider Slide " + (brake ? 0 : 1));
				float distance = 0f;
				while (Plane.IAS > 45 && distance < 3000f) { Loop.Frame(1f / 60f); distance += Plane.Speed / 60f; }
				return distance;
			};
			// The three rolls run one after another on the same runway, each starting again from
			// its own climb to 50 knots.
			float plain = roll(0f, false), braked = roll(0f, true), reversed = roll(-0.2f, false);
			Assert.True(Plane.grounded);
			// Braking and a throttle of -0.2 must each cut the plain distance by more than a
			// tenth.
			Assert.True(braked < 0.9f * plain);
			Assert.True(reversed < 0.9f * plain);
			Assert.Empty(Loop.Exceptions);
		}

		[Fact]
		public void TrimsAndPedalsOffsetTheSurfacesWithoutTheStick()
		{
			Fly();
			Open("controls");
			var controller = Plane.airplaneController;
			// Two trim clicks of 3 give an elevator trim of 0.4, which with the stick centred is
			// the whole elevator axis.
			Send("PainelControls trimClick 3", "PainelControls trimClick 3");
			Send("PainelControls rudderRightPressed true");
			Loop.Run(2f);
			Assert.Equal(0.4f, controller.hudElevatorTrim, 3);
			Assert.Equal(0.4f, controller.axisElevator, 2);
			Assert.True(Signed(controller.elevatorsRight[0].transform.localEulerAngles.x) > 7f);
			Assert.True(controller.axisRudder > 0.5f);
			Assert.True(Signed(controller.rudders[0].transform.localEulerAngles.y) < -10f);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
