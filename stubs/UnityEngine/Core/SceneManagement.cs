// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode): scenes come from the host's scene table.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	// A handle on a loaded scene; once the scene is unloaded the handle is no longer valid (name null).
	public struct Scene
	{
		internal readonly SceneData m_Data;

		internal Scene(SceneData data) { m_Data = data; }

		public string name { get { return m_Data != null && m_Data.Loaded ? m_Data.Name : null; } }

		public int buildIndex { get { return m_Data != null ? m_Data.BuildIndex : -1; } }

		public bool isLoaded { get { return m_Data != null && m_Data.Loaded; } }

		public bool IsValid() { return isLoaded; }

		public GameObject[] GetRootGameObjects()
		{
			var list = new List<GameObject>();
			if (m_Data != null)
				foreach (var go in EngineHost.RootObjects()) if (go.m_Scene == m_Data) list.Add(go);
			return list.ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return ReferenceEquals(a.m_Data, b.m_Data); }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object other) { return other is Scene s && s == this; }
		public override int GetHashCode() { return m_Data == null ? 0 : m_Data.GetHashCode(); }
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return Scenes.Loaded.Count; } }

		public static Scene GetActiveScene() { return new Scene(Scenes.Active); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			Scenes.Active = scene.m_Data;
			return true;
		}

		public static Scene GetSceneAt(int index) { return new Scene(Scenes.At(index)); }

		// An invalid Scene (name null) when no scene of that name is loaded.
		public static Scene GetSceneByName(string name) { return new Scene(Scenes.Find(name)); }

		// Loads at the end of the current frame.
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Request(sceneName, mode, false); }

		// Loads at the end of the next frame (held at progress 0.9 while allowSceneActivation is false).
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Scenes.Request(sceneName, mode, true); }

		// Destroys the scene's objects at once; false when no scene of that name is loaded.
		public static bool UnloadScene(string sceneName) { return Scenes.Unload(Scenes.Find(sceneName)); }

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			var scene = Scenes.Find(sceneName);
			if (scene == null) return null;
			var op = new AsyncOperation();
			op.m_Step = o => { Scenes.Unload(scene); return true; };
			return op;
		}
	}
}
