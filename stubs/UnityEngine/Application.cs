// Stand-in for the Unity engine: Application, Screen, SystemInfo and QualitySettings, with the values the host sets.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isPlaying = true;
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>The folder of the saved data; the environment variable GAME_DATA_PATH points it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FlightGame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Host.Loop.RequestScene(name, null); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Host.Loop.RequestScene(name, op);
			return op;
		}
		public static void Quit() { Host.Loop.QuitRequested = true; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player, BlackBerryPlayer, TizenPlayer, MetroPlayerARM }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// This gives the window size; Unity gives the display's current resolution, which differs
		/// in windowed mode.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// Only width and height are kept; the fullscreen flag and the refresh rate are ignored.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize = 2048;
		public static int graphicsMemorySize = 512;
		public static int processorCount = 4;
		public static int graphicsShaderLevel = 30;
	}

	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
	public enum ShadowProjection { CloseFit, StableFit }

	public static class QualitySettings
	{
		// The project's levels, as the host's settings hold them: the six of Unity and "Free choice", the start, on which
		// SplashController chooses a level from SystemInfo and Screen.
		static int level = 6;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic", "Free choice" };
		public static float shadowDistance = 40f;
		public static int masterTextureLimit;
		public static int antiAliasing;
		public static int shadowCascades = 1;
		public static ShadowProjection shadowProjection = ShadowProjection.StableFit;
		public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored and no setting here follows the level: only the index
		/// is kept, clamped to 0..6, where Unity applies the level's shadow, texture and other
		/// settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
