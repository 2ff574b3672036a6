// The Player's asset provider: the prefabs and art that the scripts load by path or from a bundle.
// Art is blank; a prefab holds just the children and components that the scripts look up.
using System;

namespace Player
{
	public static class Assets
	{
		public static UnityEngine.Object Provide(string path, Type type)
		{
			return Scenes.Menu.Provide(path, type) ?? Scenes.Flight.Provide(path, type);
		}
	}
}
