// The MenuScene: the menu's canvas, dialogs, rows and the objects kept for the rest of the game.
using System;
using UnityEngine;

namespace Player.Scenes
{
	public static class Menu
	{
		public static void Build()
		{
		}

		/// <summary>The menu's prefabs and art, or null for a path that is not the menu's.</summary>
		public static UnityEngine.Object Provide(string path, Type type)
		{
			return null;
		}
	}
}
