// Base of the menu tests: the game's kept objects from the Splash scene, then the Player's MenuScene, driven by typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Tests
{
	public abstract class MenuScene : Scene
	{
		readonly Player.Commands commands = new Player.Commands(line => { });

		protected static MenuController Menu { get { return UnityEngine.Object.FindObjectOfType<MenuController>(); } }
		protected static ButtonPlay Play { get { return UnityEngine.Object.FindObjectOfType<ButtonPlay>(); } }

		/// <summary>Loads Splash (publishing settings and ads, kept across scenes), runs setUp, then opens the menu and lets its rows settle.</summary>
		protected void OpenMenu(Action setUp = null)
		{
			Loop.LoadScene("Splash");
			if (setUp != null) setUp();
			Loop.LoadScene("MenuScene");
			Loop.Run(4f);
		}

		/// <summary>The definitions of a menu data file, as the menu reads them.</summary>
		protected static List<T> Data<T>(string file) where T : ObjectDefinition, new()
		{
			return Player.Scenes.Build.Data<T>("Menu/Data/" + file);
		}

		/// <summary>Puts bundles in the cache, as a finished download leaves them.</summary>
		protected static void Cache(params string[] files)
		{
			var folder = Path.Combine(Application.persistentDataPath, "Cache", "1");
			Directory.CreateDirectory(folder);
			foreach (var f in files) File.WriteAllText(Path.Combine(folder, f + ".bytes"), "");
		}

		protected void Send(params string[] lines)
		{
			foreach (var line in lines) commands.Run(line);
		}

		/// <summary>The text of the named active object, or of its child at that path.</summary>
		protected static string TextOf(string name, string child = null)
		{
			var t = GameObject.Find(name).transform;
			return (child == null ? t : t.Find(child)).GetComponent<Text>().text;
		}
	}
}
