// Stand-in engine part (not a Unity type): the scene table handed in by the host, loaded scenes, and pending scene loads.
// A scene is built as one root GameObject per registered component type, named after the type.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal string Name;
		internal int BuildIndex;
		internal bool Loaded;
	}

	internal static class Scenes
	{
		private sealed class Pending
		{
			public string Name;
			public LoadSceneMode Mode;
			public AsyncOperation Operation;   // null for LoadScene
		}

		private static readonly List<(string name, Type[] components)> s_Table = new List<(string, Type[])>();
		private static readonly List<SceneData> s_Loaded = new List<SceneData>();
		private static readonly List<Pending> s_Pending = new List<Pending>();
		private static SceneData s_Active;
		private static SceneData s_Building;
		internal static SceneData DontDestroy = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };

		static Scenes() { Clear(); }

		// The table survives Reset (the host registers it once); loaded scenes do not.
		internal static void Clear()
		{
			s_Loaded.Clear();
			s_Pending.Clear();
			s_Active = new SceneData { Name = "", BuildIndex = -1, Loaded = true };
			s_Loaded.Add(s_Active);
			s_Building = null;
			DontDestroy = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
		}

		internal static void Register(string name, Type[] components)
		{
			s_Table.RemoveAll(e => e.name == name);
			s_Table.Add((name, components ?? Type.EmptyTypes));
		}

		internal static bool Has(string name) { return s_Table.Exists(e => e.name == name); }

		private static int IndexOf(string name) { return s_Table.FindIndex(e => e.name == name); }

		internal static SceneData ForNewObject { get { return s_Building ?? s_Active; } }

		internal static SceneData Active { get { return s_Active; } set { if (value != null && value.Loaded) s_Active = value; } }

		internal static IList<SceneData> Loaded { get { return s_Loaded; } }

		internal static SceneData Find(string name)
		{
			foreach (var s in s_Loaded) if (s.Name == name) return s;
			return null;
		}

		internal static SceneData At(int index) { return s_Loaded[index]; }

		internal static AsyncOperation Request(string name, LoadSceneMode mode, bool async)
		{
			var p = new Pending { Name = name, Mode = mode };
			if (async)
			{
				p.Operation = new AsyncOperation();
				p.Operation.m_Step = op =>
				{
					if (!op.allowSceneActivation) { op.m_Progress = 0.9f; return false; }
					if (s_Pending.Contains(p)) { s_Pending.Remove(p); Load(p.Name, p.Mode); }
					return true;
				};
			}
			s_Pending.Add(p);
			return p.Operation;
		}

		// At the end of a frame: LoadScene requests (async ones finish through their operation).
		internal static void RunPending()
		{
			foreach (var p in s_Pending.ToArray())
			{
				if (p.Operation != null) continue;
				s_Pending.Remove(p);
				Load(p.Name, p.Mode);
			}
		}

		internal static void Load(string name, LoadSceneMode mode)
		{
			int index = IndexOf(name);
			// An unknown name only logs an error here, and the load still goes on: a Single load
			// unloads every scene, and an empty scene with build index -1 is added and, in Single
			// mode, made active. Unity logs this error and loads nothing.
			if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			if (mode == LoadSceneMode.Single)
			{
				foreach (var s in s_Loaded.ToArray()) Unload(s);
				s_Loaded.Clear();
			}
			var scene = new SceneData { Name = name, BuildIndex = index, Loaded = true };
			s_Loaded.Add(scene);
			if (mode == LoadSceneMode.Single) s_Active = scene;
			Lifecycle.Suspend();
			s_Building = scene;
			try
			{
				if (index >= 0)
					foreach (var type in s_Table[index].components)
						new GameObject(EngineHost.RootNames.TryGetValue(type, out var rootName) ? rootName : type.Name, type);
				EngineHost.RaiseSceneBuilt(name);
			}
			finally
			{
				s_Building = null;
				Lifecycle.Resume();
			}
			EngineHost.RaiseSceneChanged("loaded", name);
			foreach (var mb in EngineHost.s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken) Messages.Send(mb, "OnLevelWasLoaded", index);
		}

		// Destroys the scene's roots at once.
		internal static bool Unload(SceneData scene)
		{
			if (scene == null || !scene.Loaded) return false;
			foreach (var go in new List<GameObject>(EngineHost.RootObjects()))
				if (go.m_Scene == scene) Lifecycle.DestroyNow(go);
			scene.Loaded = false;
			s_Loaded.Remove(scene);
			if (s_Active == scene) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : new SceneData { Name = "", BuildIndex = -1, Loaded = true };
			if (s_Loaded.Count == 0) s_Loaded.Add(s_Active);
			if (scene.Name.Length > 0) EngineHost.RaiseSceneChanged("unloaded", scene.Name);
			return true;
		}
	}
}
