// Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener. They keep what the scripts set and
// read back (clip, volume, pitch, playing); no sound is played. A clip that does not loop ends after its length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float lengthField;
		AudioClip() { }
		public float length { get { return lengthField; } }

		// The host's way to give a clip its length (a blank placeholder has none).
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, lengthField = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float panStereo;
		public bool loop;
		[Host.NotCopied] bool playing;
		[Host.NotCopied] float playedAt;

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || (Time.time - playedAt) * Mathf.Abs(pitch) > clip.length)) playing = false;
				return playing;
			}
		}

		public void Play() { playing = clip != null; playedAt = Time.time; }
		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
