// The player: starts the server stand-in, loads the scene, then reads commands from standard input,
// one a line, until its end (see the README).
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = SceneBuilder.FindDataFolder();
			CytaToServer server = new CytaToServer(System.IO.Path.Combine(data, "..", "..", "stubs", "CytaToServer", "settings.json"));
			server.Start();
			System.Environment.SetEnvironmentVariable("CYTATO_SERVER_URL", server.Url);

			SceneBuilder.Load(data);
			Player player = new Player(Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				player.Execute(line);
			}

			// Closing the app sends it to the background first.
			EngineHost.ApplicationPause(true);
			server.Stop();
			return 0;
		}
	}
}
