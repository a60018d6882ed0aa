// The start's set-up, shared by play and the tests: the data folder, a fresh engine, the scene table, the player
// settings that point Constants.Urls at the server stand-in, and the persistent objects the first scene holds.
using System;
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

	// The persistent objects Unity's first scene holds: PersistentObjects (UICamera, UICanvas with SharedScene,
	// SceneUtils) and the objects the game finds by name: the sound systems, the avatar builder and the scenario
	// controllers, and the store purchase manager the item shop finds by type (TruckManager makes itself).
	public static void CreatePersistentObjects()
	{
		SharedScene shared = SharedScene.CreatePersistentObjects();
		Transform root = shared.transform.parent;
		AddPersistent<BgmSystem>(root, "BgmSystem");
		AddPersistent<SESystem>(root, "SESystem");
		AddPersistent<VoiceSystem>(root, "VoiceSystem");
		AddPersistent<AvatarManager>(root, "AvatarManager");
		AddPersistent<InterScenarioModeController>(root, "InterScenarioModeController");
		AddPersistent<ScenarioModeController>(root, "ScenarioModeController");
		AddPersistent<PurchaseManager>(root, "PurchaseManager");
	}

	static void AddPersistent<T>(Transform root, string name) where T : Component
	{
		if (GameObject.Find(name) != null)
			return;
		var go = new GameObject(name);
		go.transform.SetParent(root, false);
		go.AddComponent<T>();
	}
}
