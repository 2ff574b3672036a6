// The start: the Player does the host's part for the game's scripts. It registers the scene builders,
// loads the Splash scene (or the scene its argument names), then reads typed commands from standard input, one a line.
using System;
using UnityEngine.Host;

namespace Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Game.Start(args.Length > 0 ? args[0] : "Splash");
			var commands = new Commands(Console.WriteLine);
			string line;
			while (!Loop.QuitRequested && (line = Console.ReadLine()) != null)
				if (!commands.Run(line)) break;
		}
	}
}
