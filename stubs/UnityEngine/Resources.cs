// Stand-in for the Unity engine: Resources and TextAsset. Text comes from the files under the output's Resources
// folder; other assets from the host's asset provider, else a blank placeholder of the asked type.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				var file = FindFile(path);
				if (file != null) return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				if (type == typeof(TextAsset)) return null;
			}
			return Host.Loop.Asset(path, type);
		}

		static string FindFile(string path)
		{
			var full = Path.Combine(Folder, path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			var name = Path.GetFileName(full);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
		}
	}
}
