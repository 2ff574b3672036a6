/*
 * Checks that each input path reaches the airplane: the on-screen stick banks and pitches the
 * Cessna, the fighters' tails move with it, and tilt and keys move the controller's axes and
 * surfaces. Each test sets the Control preference, and the rest pose for tilt or the platform for
 * keys, before Fly loads GameScene, then sends input commands and reads angles through Signed.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using static System.FormattableString;

namespace Tests
{
	public class J16FlightControlsTests : FlightPhysicsScene
	{
		[Fact]
		public void BankAndPitchFollowTheOnScreenStick()
		{
			// Control 1 is the stick mode, set before the scene loads.
			PlayerPrefs.SetInt("Control", 1);
			Fly();
			// Climbing to 80 m first lets the airplane bank and pitch clear of the runway.
			Climb(80f);
			Stick(1f, 0f);
			Loop.Run(2f);
			float right = Bank;
			Assert.True(right > 10f);
			Stick(-1f, 0f);
			Loop.Run(3f);
			Assert.True(Bank < right - 10f);
			Stick(0f, 0f);
			Loop.Run(1f);

			float pitch = Pitch;
			Stick(0f, 1f);
			Loop.Run(1.5f);
			Assert.True(Pitch > pitch + 5f);
			pitch = Pitch;
			Stick(0f, -1f);
			Loop.Run(1.5f);
			Assert.True(Pitch < pitch - 5f);
			Assert.Empty(Loop.Exceptions);
		}

		// The fighters' tails follow the roll: the F-15's right stabilator with the ailerons (which throw three times as far with
		// its air brake open), back to neutral when the roll turns left, the F-117's V tail as ruddervators.
		[Fact]
		public void TheFightersTailsMoveWithTheStick()
		{
			PlayerPrefs.SetInt("Control", 1);
			Fly("fighter_15", "military");
			var controller = Plane.airplaneController;
			Stick(1f, 0f);
			Loop.Run(1f);
			Assert.True(Signed(controller.elevatorsRight[0].transform.localEulerAngles.x) > 5f);
			Assert.Equal(0f, Signed(controller.elevatorsLeft[0].transform.localEulerAngles.x), 1);
			// Reads the first angle of the turned (…) triple that Where prints for the right
			// aileron's pivot, parsed invariantly.
			System.Func<float> aileron = () => float.Parse(Where("[AILERON_RIGHT_X]").Split("turned (")[1].Split(',')[0], CultureInfo.InvariantCulture);
			float deflection = aileron();
			Assert.True(deflection > 5f);
			Send("Extras/Extra0 Click");
			Loop.Run(0.5f);
			// The F-15's only extra opens the air brake; 2.95 to 3.05 times allows for rounding
			// around the tripled throw.
			Assert.InRange(aileron(), 2.95f * deflection, 3.05f * deflection);
			Stick(-1f, 0f);
			Loop.Run(1f);
			Assert.Equal(0f, Signed(controller.elevatorsRight[0].transform.localEulerAngles.x), 1);
			Assert.True(Signed(controller.elevatorsLeft[0].transform.localEulerAngles.x) > 5f);

			Fly("fighter_117", "military");
			var rudders = Plane.airplaneController.rudders;
			Stick(0f, 1f);
			Loop.Run(1f);
			// Pulling up turns the two V-tail surfaces opposite ways about y, more than 3° each.
			Assert.True(Signed(rudders[0].transform.localEulerAngles.y) < -3f && Signed(rudders[1].transform.localEulerAngles.y) > 3f);
			Stick(0f, 0f);
			Assert.Empty(Loop.Exceptions);
		}

		// Tilt (Control 0, calibrated to the phone's rest pose) and the keys off mobile (the stick is BankAndPitch's).
		[Theory]
		[InlineData("tilt")]
		[InlineData("keys")]
		public void EachControlModeReachesTheSurfaces(string mode)
		{
			// Gravity with the phone at rest: a unit vector, 0.5 and 0.866 being the sine and
			// cosine of 30°.
			var rest = new Vector3(0f, -0.5f, -0.866f);
			PlayerPrefs.SetInt("Control", mode == "tilt" ? 0 : 1);
			if (mode == "tilt") Send(Invariant($"tilt {rest.x} {rest.y} {rest.z}"));
			// Keys are read off mobile, so the platform is switched here and the finally puts
			// Android back for later tests.
			if (mode == "keys") Application.platform = RuntimePlatform.WindowsPlayer;
			try
			{
				Fly();
				var controller = Plane.airplaneController;
				Loop.Run(1f);
				Assert.Equal(0f, controller.axisAileron, 2);
				Assert.Equal(0f, controller.axisElevator, 2);

				// Tips the rest pose 20° about x and adds a sideways 0.3, asking for pitch and
				// roll at once.
				var tilt = Quaternion.Euler(-20f, 0f, 0f) * rest + Vector3.right * 0.3f;
				if (mode == "tilt") Send(Invariant($"tilt {tilt.x} {tilt.y} {tilt.z}"));
				if (mode == "keys") Send("axis aileron 0.7", "axis elevator 0.7");
				Loop.Run(1f);
				Assert.True(controller.axisAileron > 0.3f);
				Assert.True(controller.axisElevator > 0.3f);
				Assert.True(Signed(controller.aileronsRight[0].transform.localEulerAngles.x) > 5f);
				Assert.True(Signed(controller.aileronsLeft[0].transform.localEulerAngles.x) < -5f);
				Assert.True(Signed(controller.elevatorsLeft[0].transform.localEulerAngles.x) > 5f);
				Assert.Empty(Loop.Exceptions);
			}
			finally { Application.platform = RuntimePlatform.Android; }
		}
	}
}
