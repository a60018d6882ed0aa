// Test harness (not game code): starts the game as play does (Boot), on a fresh data folder and engine, with its own
// server stand-in, and gives the tests play's commands plus a few look-ups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServer;
using UnityEngine;

public sealed class GameHarness : IDisposable
{
	public Server Server { get; }
	public Runner Runner { get; }
	// Debug.Log lines, scene changes ("[scene] loaded X") and the runner's lines, in order.
	public List<string> Logs { get; } = new List<string>();

	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	// variants: the server's data variants read first (play's --data), e.g. "newuser".
	public GameHarness(string scene = null, params string[] variants)
	{
		// A new run's Depot holds nothing: parcels an earlier test left would steer the scenes.
		typeof(game.common.ISingleton<game.common.delivery.Depot>).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Server = new Server(null, 0, variants);
		Server.Start();
		EngineHost.Quiet = true;
		EngineHost.Log += OnLog;
		EngineHost.SceneChanged += OnSceneChanged;
		Boot.Setup(Server, dataPath);
		Runner = new Runner(new LineWriter(OnLog));
		if (scene != null)
			Boot.LoadFirstScene(scene);
	}

	public void Do(string commandLine)
	{
		Runner.Execute(commandLine);
	}

	public bool Until(Func<bool> done, double seconds = 20)
	{
		return EngineHost.RunUntil(done, 100000, seconds);
	}

	public void Frames(int n)
	{
		EngineHost.Frames(n);
	}

	// The first live component of type T (on an active object if there is one).
	public T Find<T>() where T : Component
	{
		T inactive = null;
		foreach (GameObject go in EngineHost.AllObjects())
		{
			T c = Runner.Has<T>(go);
			if (c == null)
				continue;
			if (go.activeInHierarchy)
				return c;
			inactive = inactive ?? c;
		}
		return inactive;
	}

	// The params JSON of each call of that method the server received, in order.
	public List<string> Sent(string method)
	{
		lock (Server.Calls) return Server.Calls.Where(c => c.method == method).Select(c => c.paramsJson).ToList();
	}

	public bool WaitSent(string method, int count = 1)
	{
		return Until(() => Sent(method).Count >= count);
	}

	// An object by name or path, the active one first; null when there is none.
	public GameObject Obj(string name)
	{
		return Runner.Find(name, false);
	}

	// The game from its start as play runs it (Splash stores the asset bundle list; tap -> MyPage), then scene loaded
	// as the Debug scene's selector does.
	public static GameHarness FromStart(string scene)
	{
		var h = new GameHarness("Splash");
		Xunit.Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
		h.Do("tap tapScreenButton");
		Xunit.Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded MyPage") && h.Logs.Contains("[scene] unloaded Splash")));
		h.Frames(30);
		h.Do("scene " + scene);
		return h;
	}

	// A field of a script (public or private), as a test reads what the scene shows.
	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Public).GetValue(target);
	}

	// The shipped server data's answer to a method (data/<method>.json as the server reads it, "{base}" left as is).
	public static string Shipped(string method)
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", method + ".json"));
	}

	// The name play's commands give this object: "name#n", the n-th active object of its name in the order dump lists them.
	public static string Named(Component c)
	{
		List<GameObject> same = Runner.InTreeOrder(EngineHost.RootObjects()).Where(go => go.name == c.name && go.activeInHierarchy).ToList();
		return c.name + "#" + (same.IndexOf(c.gameObject) + 1);
	}

	public void Dispose()
	{
		EngineHost.Log -= OnLog;
		EngineHost.SceneChanged -= OnSceneChanged;
		EngineHost.Reset();
		Server.Stop();
		// The data folder stays: the game's own worker threads (image cache) may still be writing into it.
	}

	void OnLog(string line)
	{
		lock (Logs) Logs.Add(line);
	}

	void OnSceneChanged(string what, string scene)
	{
		OnLog("[scene] " + what + " " + scene);
	}

	// Hands each written line to a callback.
	sealed class LineWriter : TextWriter
	{
		readonly Action<string> onLine;
		readonly StringBuilder line = new StringBuilder();

		public LineWriter(Action<string> onLine)
		{
			this.onLine = onLine;
		}

		public override Encoding Encoding => Encoding.UTF8;

		public override void Write(char value)
		{
			if (value == '\n')
			{
				onLine(line.ToString());
				line.Clear();
			}
			else if (value != '\r')
			{
				line.Append(value);
			}
		}
	}
}
