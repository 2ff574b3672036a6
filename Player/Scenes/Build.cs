// Helpers for the scene builders: objects, children and components as a scene file would hold them.
using UnityEngine;

namespace Player.Scenes
{
	static class Build
	{
		public static GameObject Obj(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}
	}
}
