// Stand-in for the Unity engine: Input, with the keys, axes, touches and tilt that the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Escape, Space, Return, Slash,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseUp = new bool[3];

		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The host's side: a key or button pressed for one frame, an axis held, the mouse.
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static void PressButton(string name) { buttons.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetMouseButton(int button, bool down) { if (mouse[button] && !down) mouseUp[button] = true; mouse[button] = down; }

		// The fingers on the screen, first to last: a new one begins, a kept one moves by its change, one left out ends.
		// At the frame's end the ended ones go and the rest stay still.
		public static void SetTouches(params Vector2[] positions)
		{
			var next = new Touch[Math.Max(positions.Length, touches.Length)];
			for (int i = 0; i < next.Length; i++)
			{
				next[i] = i < touches.Length ? touches[i] : new Touch { fingerId = i, position = positions[i], phase = TouchPhase.Began };
				if (i >= positions.Length) next[i].phase = TouchPhase.Ended;
				else if (i < touches.Length)
				{
					next[i].deltaPosition = positions[i] - touches[i].position;
					next[i].position = positions[i];
					next[i].phase = next[i].deltaPosition.sqrMagnitude == 0f ? TouchPhase.Stationary : TouchPhase.Moved;
				}
			}
			touches = next;
		}

		internal static void EndFrame()
		{
			pressed.Clear(); buttons.Clear(); Array.Clear(mouseUp, 0, 3);
			touches = touches.Where(t => t.phase != TouchPhase.Ended).Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
		}
		internal static void Reset()
		{
			EndFrame(); axes.Clear(); Array.Clear(mouse, 0, 3);
			acceleration = new Vector3(0f, 0f, -1f); mousePosition = Vector3.zero; touches = new Touch[0];
		}

		static KeyCode Code(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			if (name == "/") return KeyCode.Slash;
			KeyCode code;
			// An unknown key name gives None, and so false, here; Unity throws an
			// ArgumentException.
			return Enum.TryParse(name, true, out code) ? code : KeyCode.None;
		}

		/// <summary>
		/// True only in the frame PressKey was called, because the set is cleared at the frame's
		/// end, unlike Unity, where GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Code(name)); }
		/// <summary>
		/// True in the frame of the press here, unlike Unity, where GetKeyUp is true in the frame
		/// the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return pressed.Contains(key); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Code(name)); }
		public static bool GetButtonDown(string name) { return buttons.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
	}
}
