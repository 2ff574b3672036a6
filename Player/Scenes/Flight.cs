// The GameScene: the flight's manager, sky, cameras and the scene objects that the flight scripts look up.
using System;
using UnityEngine;

namespace Player.Scenes
{
	public static class Flight
	{
		public static void Build()
		{
		}

		/// <summary>The flight's prefabs and art (bundles, Resources), or null for a path that is not the flight's.</summary>
		public static UnityEngine.Object Provide(string path, Type type)
		{
			return null;
		}
	}
}
