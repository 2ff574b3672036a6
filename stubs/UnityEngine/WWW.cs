// Stand-in for the Unity engine: WWW, WWWForm, AssetBundle and Caching. A file:// read ends at once; HTTP runs in the
// background (System.Net.Http) while the scripts poll isDone. The environment variable GAME_HOSTS
// ("name=127.0.0.1:port/path,...") maps the host names the scripts use onto this machine; any other host ends with an error.
// The cache is the folder Cache under Application.persistentDataPath, keyed by file name and version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
	}

	public class WWW : IDisposable, Host.IWaitable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile float progressField;
		string errorField;
		byte[] data = new byte[0];
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form, null) { }

		WWW(string url, WWWForm form, string cacheFile)
		{
			if (url.StartsWith("file://"))
			{
				try { End(File.ReadAllBytes(new Uri(url).LocalPath), null, cacheFile); }
				catch (IOException e) { End(null, e.Message, null); }
				return;
			}
			var address = Map(new Uri(url));
			if (address == null) End(null, "Cannot resolve destination host: " + url, null);
			else Task.Run(() => Fetch(address, form, cacheFile));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var file = Caching.PathOf(url, version);
			return File.Exists(file) ? new WWW("file://" + file) : new WWW(url, null, file);
		}

		// The address on this machine that GAME_HOSTS gives for the url's host, or null.
		static string Map(Uri uri)
		{
			foreach (var entry in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(','))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0 || entry.Substring(0, eq).Trim() != uri.Host) continue;
				var target = new Uri("http://" + entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery);
				return target.IsLoopback ? target.ToString() : null;
			}
			return null;
		}

		async Task Fetch(string address, WWWForm form, string cacheFile)
		{
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
				{
					if (!response.IsSuccessStatusCode) { End(null, (int)response.StatusCode + " " + response.ReasonPhrase, null); return; }
					long length = response.Content.Headers.ContentLength ?? 0;
					var stream = await response.Content.ReadAsStreamAsync(cancel.Token);
					var received = new MemoryStream();
					var chunk = new byte[16384];
					int n;
					while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
					{
						received.Write(chunk, 0, n);
						if (length > 0) progressField = (float)received.Length / length;
					}
					End(received.ToArray(), null, cacheFile);
				}
			}
			catch (Exception e) { End(null, e.Message, null); }
		}

		void End(byte[] bytes, string error, string cacheFile)
		{
			if (error == null && cacheFile != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
				File.WriteAllBytes(cacheFile, bytes);
			}
			data = bytes ?? new byte[0];
			errorField = error;
			progressField = 1f;
			done = true;
		}

		public bool isDone { get { return done; } }
		bool Host.IWaitable.Done { get { return isDone; } }
		public float progress { get { return progressField; } }
		public string error { get { return done ? errorField : null; } }
		public byte[] bytes { get { return data; } }
		public int size { get { return data.Length; } }
		/// <summary>
		/// Any successful download yields a bundle here, whatever its bytes; Unity parses the data
		/// and gives null for bytes that are no asset bundle.
		/// </summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || errorField != null) return null;
				return bundle ?? (bundle = new AssetBundle());
			}
		}
		public void Dispose() { cancel.Cancel(); }
	}

	public sealed class AssetBundle : Object
	{
		internal AssetBundle() { }
		/// <summary>
		/// Names are looked up through the host's asset provider, not in the downloaded data as in
		/// Unity.
		/// </summary>
		public Object LoadAsset(string name) { return Host.Loop.Asset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)Host.Loop.Asset(name, typeof(T)); }
		/// <summary>
		/// Does nothing; Unity frees the bundle here, and with true also the objects loaded from
		/// it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool enabled = true;
		static string Folder { get { return Path.Combine(Application.persistentDataPath, "Cache"); } }

		// The cache file of a url or file name: Cache/<version>/<file name>.
		internal static string PathOf(string url, int version)
		{
			int query = url.IndexOf('?');
			if (query >= 0) url = url.Substring(0, query);
			return Path.Combine(Folder, version.ToString(), url.Substring(url.LastIndexOf('/') + 1));
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(PathOf(url, version)); }

		public static bool CleanCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}
}
