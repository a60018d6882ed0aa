// The start: `play [--data <variant>]... [SceneName]` runs the game on the engine and server stand-ins. It starts the
// server (answering from the named variants of its data first, e.g. newuser), points the game at it, loads Splash (or
// the named scene), runs frames at about 60 a second and carries out the player's actions read from standard input,
// one a line (see Runner). Debug.Log lines and scene changes are printed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;

public static class Program
{
	const int FrameMs = 16;

	public static int Main(string[] args)
	{
		string dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
		if (string.IsNullOrEmpty(dataPath))
			dataPath = Path.Combine(Directory.GetCurrentDirectory(), ".data");

		var variants = new List<string>();
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				variants.Add(args[++i]);
			else
				scene = args[i];
		}

		using (var server = new Server(null, 0, variants.ToArray()))
		{
			server.Start();
			Console.WriteLine("[server] " + server.BaseUrl);
			EngineHost.SceneChanged += (what, scene) => Console.WriteLine("[scene] " + what + " " + scene);
			Boot.Setup(server, dataPath);
			Boot.LoadFirstScene(scene);

			var runner = new Runner(Console.Out) { FrameSleepMs = FrameMs };
			var lines = new ConcurrentQueue<string>();
			bool endOfInput = false, stop = false;
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
					lines.Enqueue(line);
				Volatile.Write(ref endOfInput, true);
			}) { IsBackground = true }.Start();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; Volatile.Write(ref stop, true); };

			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!runner.Quit && !Volatile.Read(ref stop))
			{
				bool last = Volatile.Read(ref endOfInput);
				string line;
				while (!runner.Quit && lines.TryDequeue(out line))
					runner.Execute(line);
				if (last && lines.IsEmpty)
					break;
				clock.Restart();
				try
				{
					EngineHost.Frame();
				}
				catch (Exception e)
				{
					Console.WriteLine("[error] frame: " + e);
				}
				int rest = FrameMs - (int)clock.ElapsedMilliseconds;
				if (rest > 0)
					Thread.Sleep(rest);
			}
		}
		return 0;
	}
}
