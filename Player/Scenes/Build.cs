// Helpers for the scene builders: objects, children and components as a scene file would hold them.
using System.Collections.Generic;
using UnityEngine;

namespace Player.Scenes
{
	public static class Build
	{
		/// <summary>The definitions of a data file under Resources (none if it is missing), as ObjectDefinition reads them.</summary>
		public static List<T> Data<T>(string path) where T : ObjectDefinition, new()
		{
			var list = new List<T>();
			var text = Resources.Load<TextAsset>(path);
			if (text != null) ObjectDefinition.LoadXmlIntoList(text.text, list);
			return list;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Prefabs.Parts.Obj(name, parent).AddComponent<T>();
		}
	}
}
