// The Player's typed commands: wait, key, button, tilt, axis, touch, mouse, gui, show, where, quit, or "<object name> <method> [argument]".
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;

namespace Player
{
	public class Commands
	{
		readonly Action<string> print;

		public Commands(Action<string> print) { this.print = print; }

		/// <summary>Runs one command line; false when it asks to quit.</summary>
		public bool Run(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			switch (parts[0])
			{
				case "quit": return false;
				case "wait":
					float seconds;
					if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) print("usage: wait <seconds>");
					else Loop.Run(seconds);
					return true;
				case "key":
					KeyCode key;
					if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out key)) print("unknown key");
					else { Input.PressKey(key); Loop.Frame(1f / 60f); }
					return true;
				case "button":
					if (parts.Length < 2) print("usage: button <name>");
					else { Input.PressButton(parts[1]); Loop.Frame(1f / 60f); }
					return true;
				case "tilt":
				case "axis":
				case "touch":
				case "mouse":
					if (!Hold(parts)) print("usage: tilt <x> <y> <z> | axis <name> <value> | touch [<x> <y> [<x2> <y2>]] | mouse <x> <y> [down|up]");
					else Loop.Frame(1f / 60f);
					return true;
				case "gui":
					Loop.PressGui(line.Trim().Substring(3).Trim());
					Loop.Frame(1f / 60f);
					return true;
				case "show":
					Show(line.Trim().Substring(4).Trim());
					return true;
				case "where":
					Where(line.Trim().Substring(5).Trim());
					return true;
			}
			return Send(parts);
		}

		// The device's input, kept until changed: its tilt, an axis, the fingers on the screen (none lifts them), the mouse and its button.
		static bool Hold(string[] parts)
		{
			var words = parts.Skip(parts[0] == "axis" ? 2 : 1).ToList();
			string button = parts[0] == "mouse" && words.Count == 3 ? words[2] : null;
			if (button != null) words.RemoveAt(2);
			var n = new System.Collections.Generic.List<float>();
			foreach (var w in words)
			{
				float v;
				if (!float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return false;
				n.Add(v);
			}
			switch (parts[0])
			{
				case "tilt":
					if (n.Count != 3) return false;
					Input.acceleration = new Vector3(n[0], n[1], n[2]);
					return true;
				case "axis":
					if (parts.Length != 3 || n.Count != 1) return false;
					Input.SetAxis(parts[1], n[0]);
					return true;
				case "touch":
					if (n.Count != 0 && n.Count != 2 && n.Count != 4) return false;
					Input.SetTouches(Enumerable.Range(0, n.Count / 2).Select(i => new Vector2(n[2 * i], n[2 * i + 1])).ToArray());
					return true;
				default:
					if (n.Count != 2 || (button != null && button != "down" && button != "up")) return false;
					Input.mousePosition = new Vector3(n[0], n[1], 0f);
					if (button != null) Input.SetMouseButton(0, button == "down");
					return true;
			}
		}

		bool Send(string[] parts)
		{
			// Object names may hold spaces: the longest leading run of words that names an active object wins.
			for (int n = parts.Length - 1; n >= 1; n--)
			{
				var go = GameObject.Find(string.Join(" ", parts.Take(n)));
				if (go == null) continue;
				var arg = parts.Length > n + 1 ? string.Join(" ", parts.Skip(n + 1)) : null;
				go.SendMessage(parts[n], arg, SendMessageOptions.DontRequireReceiver);
				Loop.Frame(1f / 60f);
				return true;
			}
			print("no such object: " + string.Join(" ", parts));
			return true;
		}

		void Show(string name)
		{
			var go = GameObject.Find(name);
			if (go == null) { print("no such object: " + name); return; }
			Show(go.transform);
		}

		// Where an active object stands in the world and how it is turned (its Euler angles, in degrees).
		void Where(string name)
		{
			var go = GameObject.Find(name);
			if (go == null) { print("no such object: " + name); return; }
			System.Func<Vector3, string> v = p => "(" + Number(p.x) + ", " + Number(p.y) + ", " + Number(p.z) + ")";
			print(go.name + ": at " + v(go.transform.position) + " turned " + v(go.transform.eulerAngles));
		}

		// What the screen shows of an active object and those under it: texts, images' sprites, HUD numbers,
		// needles' angles and bars' scales, playing sounds and the GUI boxes its behaviours drew in the last frame.
		void Show(Transform t)
		{
			if (!t.gameObject.activeInHierarchy) return;
			var digital = t.GetComponent<HUDDigital>();
			if (digital != null) { print(t.name + ": " + digital.n); return; }
			var mesh = t.GetComponent<TextMesh>();
			if (mesh != null) print(t.name + ": " + mesh.text);
			var text = t.GetComponent<UnityEngine.UI.Text>();
			if (text != null && text.enabled) print(t.name + ": " + text.text);
			var image = t.GetComponent<UnityEngine.UI.Image>();
			if (image != null && image.enabled) print(t.name + ": [" + (image.sprite == null ? "" : image.sprite.name) + "]");
			if (t is RectTransform)
			{
				float angle = t.localEulerAngles.z > 180f ? t.localEulerAngles.z - 360f : t.localEulerAngles.z;
				if (Mathf.Abs(angle) >= 0.5f) print(t.name + ": turned " + Number(angle) + "°");
				if (t.localScale.x != 1f) print(t.name + ": scale " + Number(t.localScale.x));
			}
			foreach (var audio in t.GetComponents<AudioSource>())
				if (audio.enabled && audio.isPlaying) print(t.name + ": playing " + audio.clip.name + " volume " + Number(audio.volume) + " pitch " + Number(audio.pitch));
			foreach (var box in GUI.Shown) if (box.Key != null && box.Key.gameObject == t.gameObject) print(t.name + ": " + box.Value);
			foreach (Transform child in t) Show(child);
		}

		static string Number(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}
