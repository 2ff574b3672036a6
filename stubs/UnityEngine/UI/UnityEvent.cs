// Stand-in for the Unity engine: UnityEvent and UnityEvent<T0>, the listener lists behind a button's onClick and a
// toggle's or slider's onValueChanged, with the listeners an inspector binds.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// A listener bound in the inspector: copied with its object, its target then the copy; a set argument replaces the event's.
		// Not private, so that a copy of a derived event finds the list.
		[Serializable]
		internal class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
		}

		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>The host's side: binds a method of a scene or prefab object, as the inspector does.</summary>
		public void AddPersistentListener(MonoBehaviour target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		protected void InvokePersistent(object value)
		{
			foreach (var call in persistentCalls.ToArray())
				if (call.target != null) Host.Loop.Call((MonoBehaviour)call.target, call.methodName, call.argument ?? value);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke()
		{
			InvokePersistent(null);
			foreach (var l in listeners.ToArray()) l();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (var l in listeners.ToArray()) l(arg0);
		}
	}
}
