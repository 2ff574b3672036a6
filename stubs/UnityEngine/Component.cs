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
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
		public bool CompareTag(string t) { return gameObjectField.tag == t; }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObjectField.BroadcastMessage(methodName, options); }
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

		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			try { co.Step(); }
			catch (Exception e) { co.done = true; Host.Loop.Report(e); }
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.Loop.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var co = StartCoroutine(routine);
			co.methodName = methodName;
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines) if (c.routine == routine) c.done = true; }
		public void StopCoroutine(string methodName) { foreach (var c in coroutines) if (c.methodName == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Host.Invocation { methodName = methodName, at = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { invocations.Clear(); }
		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.methodName == methodName); }
		public bool IsInvoking(string methodName) { return invocations.Exists(i => i.methodName == methodName); }
		public bool IsInvoking() { return invocations.Count > 0; }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressField;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : progressField; } }
		public bool allowSceneActivation = true;
		public int priority;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int steppedFrame;
		object waitingFor;
		float waitUntil;
		readonly Stack<IEnumerator> nested = new Stack<IEnumerator>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool WaitsForEndOfFrame { get { return waitingFor is WaitForEndOfFrame; } }

		internal bool Waiting(bool endOfFrame)
		{
			var w = waitingFor;
			if (steppedFrame == Time.frameCount && !(w is WaitForEndOfFrame)) return true;
			if (w == null) return false;
			if (w is WaitForSeconds) return Time.time < waitUntil;
			if (w is WaitForEndOfFrame) return !endOfFrame;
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
				if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { nested.Push(inner); continue; }
				if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { nested.Push(cy); waitingFor = null; } else continue; return; }
				waitingFor = y;
				if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
				return;
			}
		}
	}
}
