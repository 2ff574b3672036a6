// Stand-in for the Unity engine: the event system's pointer side. EventTrigger holds the press and release listeners that a
// scene or prefab binds; each frame a new press (the mouse button or a finger) goes to the topmost UI element under it and
// its release to the same element, each to the first trigger at or above that element.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		internal static void Send(GameObject go, EventTriggerType id)
		{
			var trigger = go == null ? null : go.GetComponentInParent<EventTrigger>();
			if (trigger == null || !trigger.isActiveAndEnabled) return;
			foreach (var entry in trigger.triggers.ToArray())
				if (entry.eventID == id) entry.callback.Invoke(new BaseEventData());
		}
	}

	// The host's side: the pressed element of each pointer, the mouse (-1) and each finger.
	static class Pointers
	{
		static readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

		internal static void Reset() { pressed.Clear(); }

		internal static void Dispatch()
		{
			Press(-1, Input.GetMouseButton(0), Input.mousePosition);
			foreach (var t in Input.touches) Press(t.fingerId, t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled, t.position);
		}

		static void Press(int pointer, bool down, Vector2 at)
		{
			GameObject go;
			if (down == pressed.TryGetValue(pointer, out go)) return;
			if (down)
			{
				foreach (var root in GameObject.all.Where(o => o.inScene && o.transform.parent == null).ToArray()) Hit(root.transform, at, ref go);
				pressed[pointer] = go;
				EventTrigger.Send(go, EventTriggerType.PointerDown);
			}
			else
			{
				pressed.Remove(pointer);
				EventTrigger.Send(go, EventTriggerType.PointerUp);
			}
		}

		// An element is hit where its rect holds the point and it shows or takes something: a graphic, a control or a trigger.
		// Children draw over their parent and later siblings over earlier ones, so the last hit is on top.
		static void Hit(Transform t, Vector2 at, ref GameObject top)
		{
			if (!t.gameObject.activeSelf) return;
			var rect = t as RectTransform;
			if (rect != null)
			{
				Vector2 p = rect.InverseTransformPoint(at);
				var r = rect.rect;
				if (p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax
					&& t.GetComponents<Behaviour>().Any(b => b.enabled && (b is UI.Graphic || b is UI.Selectable || b is EventTrigger)))
					top = t.gameObject;
			}
			foreach (Transform child in t) Hit(child, at, ref top);
		}
	}
}
