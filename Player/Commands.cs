// The Player's typed commands: wait, key, gui, show, quit, or "<object name> <method> [argument]".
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
				case "gui":
					Loop.PressGui(line.Trim().Substring(3).Trim());
					Loop.Frame(1f / 60f);
					return true;
				case "show":
					Show(line.Trim().Substring(4).Trim());
					return true;
			}
			return Send(parts);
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
			foreach (var t in go.GetComponentsInChildren<TextMesh>()) print(t.name + ": " + t.text);
			foreach (var t in go.GetComponentsInChildren<UnityEngine.UI.Text>()) print(t.name + ": " + t.text);
		}
	}
}
