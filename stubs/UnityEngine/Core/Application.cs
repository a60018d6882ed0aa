// Stand-in for Unity's Application: level loading by name and the data folders (all under EngineHost.DataPath).
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		private static string Dir(string sub)
		{
			var path = sub == null ? EngineHost.DataPath : Path.Combine(EngineHost.DataPath, sub);
			Directory.CreateDirectory(path);
			return path;
		}

		public static string persistentDataPath { get { return Dir(null); } }

		public static string temporaryCachePath { get { return Dir("Cache"); } }

		public static string dataPath { get { return Dir("Data"); } }

		public static string streamingAssetsPath { get { return Dir("StreamingAssets"); } }

		public static bool isPlaying { get { return true; } }

		// Unity's default on mobile platforms.
		public static int targetFrameRate { get; set; } = 30;

		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

		public static void LoadLevel(string name) { SceneManager.LoadScene(name, LoadSceneMode.Single); }
	}
}
