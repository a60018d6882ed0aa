// The start's set-up, shared by play and the tests: the data folder, a fresh engine, the scene table, the player
// settings that point Constants.Urls at the server stand-in, and the persistent objects the first scene holds.
using System;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Boot
{
	// server must be started. dataPath holds PlayerPrefs and the caches (Application paths).
	public static void Setup(Server server, string dataPath)
	{
		System.IO.Directory.CreateDirectory(dataPath);
		EngineHost.DataPath = dataPath;
		EngineHost.Reset();
		Scenes.Register();

		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.APIUrlDebugKey, server.ApiUrl);
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.CDNUrlDebugKey, server.CdnUrl);
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.ImgSvrDebugKey, server.ImgUrl);
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.WebUrlDebugKey, server.WebUrl);
		// This data folder's device: its id is made once and kept with the other settings.
		if (PlayerPrefs.GetString(Constants.PlayerPrefsKeys.DeviceIDDebugKey, "") == "")
			PlayerPrefs.SetString(Constants.PlayerPrefsKeys.DeviceIDDebugKey, Guid.NewGuid().ToString("N"));
		PlayerPrefs.Save();
		// As at a process start: no addresses typed into the Debug panel yet, debug mode off.
		Constants.Urls.APIUrl = null;
		Constants.Urls.CDNUrl = null;
		Constants.Urls.UsrImgSvr = null;
		Constants.Urls.WebUrl = null;
		Constants.isDebug = false;

		CreatePersistentObjects();
		ScenarioAssets.Wire();
	}

	// The first scene: Splash is opened from splashLogo (which Splash.Start unloads); another scene is loaded alone.
	public static void LoadFirstScene(string scene)
	{
		if (string.IsNullOrEmpty(scene) || scene == "Splash")
		{
			SceneManager.LoadScene("splashLogo");
			SceneManager.LoadScene("Splash", LoadSceneMode.Additive);
		}
		else
		{
			SceneManager.LoadScene(scene);
		}
	}

	// PersistentObjects (UICanvas with SharedScene, ...), which Unity's first scene holds: built by the game's
	// static CreatePersistentObjects() once that exists.
	public static void CreatePersistentObjects()
	{
		foreach (Type t in typeof(Splash).Assembly.GetTypes())
		{
			MethodInfo build = t.GetMethod("CreatePersistentObjects", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (build != null)
			{
				build.Invoke(null, null);
				return;
			}
		}
		Debug.LogWarning("Boot: no CreatePersistentObjects() in the game yet; the persistent objects are missing");
	}
}
