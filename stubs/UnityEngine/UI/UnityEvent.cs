// Stand-in for the Unity engine: UnityEvent, the listener list behind a button's onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}
