// Each test starts the engine afresh, with its saved data in a new temporary folder, and the Player's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class Scene : IDisposable
	{
		protected readonly List<string> Log = new List<string>();
		readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		protected Scene()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
			Loop.Reset();
			Loop.Log = Log.Add;
			Player.Game.Setup();
			// Static state that outlives the engine's reset, fresh in each run of the game: event subscribers, the started ad network.
			const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
			typeof(TGMediation).GetField("onRewardedFinish", hidden).SetValue(null, null);
			typeof(Unibiller).GetField("onPurchaseCompleteEvent", hidden).SetValue(null, null);
			TGHeyZap.initialized = false;
			LocalNotification.scheduled.Clear();
		}

		/// <summary>Runs frames of 1/60 s until the condition holds, at most that much game time.</summary>
		protected static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (int i = 0; i < seconds * 60f && !condition(); i++) Loop.Frame(1f / 60f);
			return condition();
		}

		/// <summary>The lines that the Player's show command prints for that object.</summary>
		protected static List<string> Show(string name)
		{
			var lines = new List<string>();
			new Player.Commands(lines.Add).Run("show " + name);
			return lines;
		}

		/// <summary>The line that the Player's where command prints for that object.</summary>
		protected static string Where(string name)
		{
			var lines = new List<string>();
			new Player.Commands(lines.Add).Run("where " + name);
			return lines.Single();
		}

		public void Dispose()
		{
			Loop.Reset();
			Directory.Delete(folder, true);
		}
	}
}
