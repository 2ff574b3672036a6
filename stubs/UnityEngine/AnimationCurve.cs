// Stand-in for the Unity engine: AnimationCurve, Keyframe and WrapMode.
using System;

namespace UnityEngine {
	/// <summary>
	/// Only Once and Loop exist here; Unity's enum also has Default, Clamp, PingPong and
	/// ClampForever.
	/// </summary>
	public enum WrapMode {
		Once = 1,
		Loop = 2
	}

	public struct Keyframe {
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) {}
		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve {
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		// Clamped outside the keys; cubic Hermite between two keys using the out and in tangents.
		public float Evaluate(float time) {
			int n = keys.Length;
			if (n == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[n - 1].time) return keys[n - 1].value;
			int i = 0;
			while (time > keys[i + 1].time) i++;
			Keyframe k0 = keys[i], k1 = keys[i + 1];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
				+ (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
		}
	}
}
