// Stand-in for the Unity engine: WWW, WWWForm, AssetBundle and Caching. Downloads are not served yet:
// a request ends at once with an error, and nothing is cached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	public class WWW : IDisposable, Host.IWaitable
	{
		public readonly string url;
		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) : this(url) { }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return true; } }
		bool Host.IWaitable.Done { get { return isDone; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Downloads are not available: " + url; } }
		public byte[] bytes { get { return new byte[0]; } }
		public string text { get { return ""; } }
		public int size { get { return 0; } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		public Object LoadAsset(string name) { return Host.Loop.Asset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)Host.Loop.Asset(name, typeof(T)); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool enabled = true;
		public static bool IsVersionCached(string url, int version) { return false; }
		public static bool CleanCache() { return true; }
	}
}
