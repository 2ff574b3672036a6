// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; the box texts are kept for the host with the behaviour that drew each,
// and a button answers true on the frame that the host presses the button with its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>The texts that the OnGUI boxes showed this frame, each with the behaviour that drew it, for the host to print.</summary>
		public static readonly List<KeyValuePair<MonoBehaviour, string>> Shown = new List<KeyValuePair<MonoBehaviour, string>>();
		internal static MonoBehaviour drawing;

		public static void Box(Rect position, string text) { Shown.Add(new KeyValuePair<MonoBehaviour, string>(drawing, text)); }
		public static bool Button(Rect position, string text) { return Host.Loop.PressedGuiLabel == text; }
	}
}
