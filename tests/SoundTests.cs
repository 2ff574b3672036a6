// J30: the airplane's wind, roll, passenger and engine volumes follow the flight and the camera view.
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
	public class SoundTests : FlightPhysicsScene
	{
		[Fact]
		public void TheWindRollPassengerAndEngineMixFollowTheCameraView()
		{
			// The C172's wind is heard only in the cockpit, at a quarter.
			Fly();
			Throttle(1f);
			Loop.Run(4f);
			Assert.Equal(0f, Plane.GetComponent<TGPlaneSoundControl>().Wind.volume);
			Send("key Alpha1");
			Loop.Run(0.2f);
			Assert.Equal(Plane.Speed / 400f, Plane.GetComponent<TGPlaneSoundControl>().Wind.volume, 0.01f);

			Fly("bart_g58", "private");
			var sound = Plane.GetComponent<TGPlaneSoundControl>();
			var engine = Plane.GetComponent<TGEnginesManager>().engines[0];
			Throttle(1f);
			Loop.Run(4f);
			// Orbit view, behind: the wind at the speed's hundredth, the roll at its cap, the engines' combustion at full rate.
			Assert.Equal(Plane.Speed / 100f, sound.Wind.volume, 0.01f);
			Assert.True(sound.Wind.volume > 0.05f);
			Assert.Equal((0.8f, 1f, 0f), (sound.Roll.volume, sound.Roll.pitch, sound.Passanger.volume));
			Assert.Equal((1f, 0.4f, 0f), (Mathf.Round(engine.Stage1.volume * 100f) / 100f, Mathf.Round(engine.Stage2.volume * 100f) / 100f, engine.Far.volume));

			// Cockpit: no wind for this airplane, the roll and engines pitched down, the combustion at its floor.
			Send("key Alpha1");
			Loop.Run(0.2f);
			Assert.Equal((0f, 0.8f), (sound.Wind.volume, sound.Roll.pitch));
			Assert.Equal((0.1f, 0.04f), (engine.Stage1.volume, engine.Stage2.volume));
			Assert.Equal(0.8f, engine.Stage1.pitch, 2);

			// The wing is a passenger's view: the cabin talks, and screams once the airplane rolls past 90°.
			Send("key Alpha2");
			Loop.Run(0.2f);
			Assert.Equal(1f, sound.Passanger.volume);
			Body.isKinematic = true;
			Plane.transform.position += 300f * Vector3.up;
			Plane.transform.rotation = Quaternion.Euler(0f, 40f, 120f);
			Loop.Run(0.35f);
			Assert.InRange(sound.PassangerScreaming.volume, 0.2f, 0.4f);
			Assert.Equal(1f - sound.PassangerScreaming.volume, sound.Passanger.volume, 3);

			// The gear view, ahead of the engine: the far sound at full rate, the combustion at its least.
			Send("key Alpha6");
			Loop.Run(0.2f);
			Assert.Equal((1f, 0.05f), (Mathf.Round(engine.Far.volume * 100f) / 100f, Mathf.Round(engine.Stage1.volume * 100f) / 100f));
			Assert.Equal(0f, sound.Passanger.volume);

			new GameObject("Listener").AddComponent<RemoveAudioListerFromScene>();
			Loop.Frame(1f / 60f);
			Assert.False(Object.FindObjectOfType<GameCamera>().GetComponent<AudioListener>().enabled);
			Assert.Empty(Loop.Exceptions);
		}
	}
}
