// J30: the airplane's wind, roll, passenger and engine volumes follow the flight and the camera view.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class SoundTests : FlightPhysicsScene
	{
		/// <summary>The volume and pitch that show prints for that playing sound of the airplane.</summary>
		(float volume, float pitch) Sound(AudioSource source)
		{
			var words = Show(Plane.name).First(l => l.StartsWith(source.name + ": playing ")).Split(' ');
			return (float.Parse(words[4], CultureInfo.InvariantCulture), float.Parse(words[6], CultureInfo.InvariantCulture));
		}

		[Fact]
		public void TheWindRollPassengerAndEngineMixFollowTheCameraView()
		{
			// The C172's wind is heard only in the cockpit, at a quarter; its passengers don't scream.
			Fly();
			Throttle(1f);
			Loop.Run(4f);
			Assert.Equal(0f, Plane.GetComponent<TGPlaneSoundControl>().Wind.volume);
			Send("key Alpha1");
			Loop.Run(0.2f);
			Assert.Equal(Plane.Speed / 400f, Plane.GetComponent<TGPlaneSoundControl>().Wind.volume, 0.01f);
			Assert.Equal(0f, Sound(Plane.GetComponent<TGPlaneSoundControl>().PassangerScreaming).volume);

			Fly("bart_g58", "private");
			var sound = Plane.GetComponent<TGPlaneSoundControl>();
			var engine = Plane.GetComponent<TGEnginesManager>().engines[0];
			Throttle(1f);
			Loop.Run(4f);
			// Orbit view, behind: the wind at the speed's hundredth, the roll at its cap, the engines' combustion at full rate.
			Assert.Equal(Plane.Speed / 100f, Sound(sound.Wind).volume, 0.01f);
			Assert.True(Sound(sound.Wind).volume > 0.05f);
			Assert.Equal(((0.8f, 1f), 0f), (Sound(sound.Roll), Sound(sound.Passanger).volume));
			Assert.Equal((1f, 0.4f, 0f), (Sound(engine.Stage1).volume, Sound(engine.Stage2).volume, Sound(engine.Far).volume));

			// Cockpit: no wind for this airplane, the roll and engines pitched down, the combustion at its floor.
			Send("key Alpha1");
			Loop.Run(0.2f);
			Assert.Equal((0f, 0.8f), (Sound(sound.Wind).volume, Sound(sound.Roll).pitch));
			Assert.Equal(((0.1f, 0.8f), 0.04f), (Sound(engine.Stage1), Sound(engine.Stage2).volume));

			// The wing is a passenger's view: the cabin talks, and screams once the airplane rolls past 90°.
			Send("key Alpha2");
			Loop.Run(0.2f);
			Assert.Equal(1f, Sound(sound.Passanger).volume);
			Body.isKinematic = true;
			Plane.transform.position += 300f * Vector3.up;
			Plane.transform.rotation = Quaternion.Euler(0f, 40f, 120f);
			Loop.Run(0.35f);
			Assert.InRange(Sound(sound.PassangerScreaming).volume, 0.2f, 0.4f);
			Assert.Equal(1f - Sound(sound.PassangerScreaming).volume, Sound(sound.Passanger).volume, 2);

			// The gear view, ahead of the engine: the far sound at full rate, the combustion at its least.
			Send("key Alpha6");
			Loop.Run(0.2f);
			Assert.Equal((1f, 0.05f, 0f), (Sound(engine.Far).volume, Sound(engine.Stage1).volume, Sound(sound.Passanger).volume));

			Assert.Empty(Loop.Exceptions);
		}
	}
}
