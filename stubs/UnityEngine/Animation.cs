// Stand-in for the Unity engine: the legacy Animation component, AnimationState and AnimationClip. Nothing is posed;
// a playing state's time advances with game time by its speed (worked out when read): Once stops at the clip's end, Loop wraps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationBlendMode { Blend, Additive }

	public sealed class AnimationClip : Object
	{
		public float frameRate = 30f;
		internal float lengthField;
		/// <summary>
		/// Only the frame-range AddClip sets a length, so any other clip keeps 0 here, unlike Unity
		/// clips, which have the length of their animation.
		/// </summary>
		public float length { get { return lengthField; } }
	}

	[Serializable]
	public sealed class AnimationState
	{
		AnimationClip clipField;
		string nameField;
		bool playing;
		float timeField, speedField = 1f, readAt;

		public float weight;
		public int layer;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;

		AnimationState() { }
		internal AnimationState(AnimationClip clip, string name) { clipField = clip; nameField = name; }

		public AnimationClip clip { get { return clipField; } }
		public string name { get { return nameField; } }
		public float length { get { return clipField == null ? 0f : clipField.length; } }
		public bool enabled { get { Advance(); return playing; } set { Advance(); playing = value; } }
		public float speed { get { return speedField; } set { Advance(); speedField = value; } }
		public float time { get { Advance(); return timeField; } set { timeField = value; readAt = Time.time; } }
		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		void Advance()
		{
			float t = timeField + (Time.time - readAt) * speedField, l = length;
			readAt = Time.time;
			if (!playing) return;
			if (wrapMode == WrapMode.Loop) timeField = l > 0f ? t - Mathf.Floor(t / l) * l : 0f;
			else if (t >= l && speedField >= 0f) { timeField = l; playing = false; }
			else if (t <= 0f && speedField < 0f) { timeField = 0f; playing = false; }
			else timeField = t;
		}

		internal void Stop() { enabled = false; time = 0f; }
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(clip, newName));
		}
		/// <summary>
		/// Unlike Unity, no frames are cut and addLoopFrame is ignored; the new clip only gets a
		/// length, so frames 0 to 60 at 30 fps give 2 s.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			var cut = new AnimationClip { name = newName, frameRate = clip.frameRate };
			cut.lengthField = (lastFrame - firstFrame) / clip.frameRate;
			AddClip(cut, newName);
		}

		// Playing stops the other states of the same layer; the state goes on from its current time.
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null) return false;
			foreach (var s in states) if (s != state && s.layer == state.layer) s.Stop();
			state.enabled = true;
			return true;
		}

		public void Stop() { foreach (var s in states) s.Stop(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.Stop(); }
	}
}
