// The start: does Unity's part for the game's scripts. It builds the splash scene's one object
// (LoadIntroScene), points the game at the web back end stand-in on 127.0.0.1, and runs the player
// loop in real time, printing the log and each scene load.
// dotnet run --project host [seconds to run; default: until the game quits]
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		double seconds = args.Length > 0 ? double.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : double.MaxValue;
		var server = GameServer.Server.Start(0);
		VelnodexCloudAPI.URL = server.Url;
		Engine.SceneLoaded += scene => Console.WriteLine("[scene loaded] " + scene);
		new GameObject("LoadIntroScene").AddComponent<LoadIntroScene>();
		var clock = Stopwatch.StartNew();
		double last = 0;
		while (clock.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested)
		{
			Thread.Sleep(16);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Step((float)(now - last));
			last = now;
		}
		server.Stop();
	}
}
