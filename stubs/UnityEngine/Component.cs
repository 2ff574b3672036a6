// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[Host.NotCopied] internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				// Only MonoBehaviours tell the host, so disabling an AudioSource only flips this
				// flag and it goes on playing, where Unity stops it.
				if (this is MonoBehaviour mb) Host.Loop.EnabledChanged(mb, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && gameObjectField.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[Host.NotCopied] internal bool awoken, started, enabledCalled;
		[Host.NotCopied] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		[Host.NotCopied] internal readonly List<Host.Invocation> invocations = new List<Host.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(routine);
			coroutines.Add(co);
			try { co.Step(); }
			catch (Exception e) { co.done = true; Host.Loop.Report(e); }
			return co;
		}
		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Host.Invocation { methodName = methodName, at = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.methodName == methodName); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressField;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : progressField; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator routine;
		internal bool done;
		internal int steppedFrame;
		object waitingFor;
		float waitUntil;
		readonly Stack<IEnumerator> nested = new Stack<IEnumerator>();

		internal Coroutine(IEnumerator routine)
		{
			this.routine = routine;
		}

		internal bool Waiting()
		{
			var w = waitingFor;
			if (steppedFrame == Time.frameCount) return true;
			if (w == null) return false;
			if (w is WaitForSeconds) return Time.time < waitUntil;
			if (w is Coroutine c) return !c.done;
			if (w is AsyncOperation a) return !a.isDone;
			if (w is Host.IWaitable h) return !h.Done;
			return false;
		}

		internal void Step()
		{
			if (done) return;
			steppedFrame = Time.frameCount;
			waitingFor = null;
			while (true)
			{
				var current = nested.Count > 0 ? nested.Peek() : routine;
				bool more;
				more = current.MoveNext();
				if (!more)
				{
					if (nested.Count > 0) { nested.Pop(); continue; }
					done = true;
					return;
				}
				var y = current.Current;
				if (y is IEnumerator inner) { nested.Push(inner); continue; }
				waitingFor = y;
				if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
				return;
			}
		}
	}
}
