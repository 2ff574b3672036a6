// Joins the game's scripts to the engine stand-in: the scenes the scripts load and the assets they ask for.
using UnityEngine;
using UnityEngine.Host;

namespace Player
{
	public static class Game
	{
		/// <summary>Registers the scenes and the asset provider.</summary>
		public static void Setup()
		{
			Loop.RegisterScene("Splash", Scenes.Splash.Build);
			Loop.RegisterScene("Loading", Scenes.Loading.Build);
			Loop.RegisterScene("MenuScene", Scenes.Menu.Build);
			Loop.RegisterScene("GameScene", Scenes.Flight.Build);
			Loop.RegisterScene("Tools", Scenes.Tools.Build);
			Loop.RegisterScene("Tests", Scenes.Tests.Build);
			Loop.AssetProvider = Assets.Provide;
		}

		/// <summary>The debug tools: the game's flights are the debug scene's (Scenes.DebugTools).</summary>
		public static void SetupDebug() { Loop.RegisterScene("GameScene", Scenes.DebugTools.Build); }

		/// <summary>Sets up, starts the download link service stand-in and loads the first scene (Splash as the game starts, or the tools' or the test scripts'; Debug starts at Splash with the debug tools' flights).</summary>
		public static void Start(string scene)
		{
			Setup();
			if (scene == "Debug") SetupDebug();
			// A phone, unless GAME_PLATFORM names another platform (WindowsPlayer: a desktop build, flown by the keys and axes).
			RuntimePlatform platform;
			if (System.Enum.TryParse(System.Environment.GetEnvironmentVariable("GAME_PLATFORM"), out platform)) Application.platform = platform;
			DownloadService.Server.Serve();
			Loop.LoadScene(scene == "Debug" ? "Splash" : scene);
		}
	}
}
