using System.Collections;
using UnityEngine;
using game.common;

/// <summary>
/// Decides whether the first tutorial runs and plays the story scenarios of the work areas; the
/// scenarios play through InterScenarioModeController in the ScenarioModeScene overlay, and the
/// executing flag lets only one run at a time.
/// </summary>
public class ScenarioModeController : MonoBehaviour
{
	const string FirstTutorialScenarioName = "FirstTutorial";
	const string PlayedAreaScenarioKeyPrefix = "PlayedAreaScenario_";

	[SerializeField, Tooltip("シナリオモードの設定")]
	private ScenarioConfig scenarioConfig;

	[SerializeField, Tooltip("エリア用シナリオ")]
	private AreaScenarioSetting[] areaScenarioSettings;

	/// <summary>
	/// True while a scenario plays in the overlay scene.
	/// </summary>
	static bool scenarioExecuting = false;

	bool executeTutorial = false;
	bool firstTutorialMode = false;
	Coroutine firstTutorialCoroutine;

	public static void setScenarioExecuting(bool executing)
	{
		scenarioExecuting = executing;
	}

	public static bool getScenarioExecuting()
	{
		return scenarioExecuting;
	}

	/// <summary>
	/// Looks the controller up by GameObject name; without one it is made on a new object kept
	/// across scenes.
	/// </summary>
	public static ScenarioModeController GetScenarioModeController()
	{
		GameObject go = GameObject.Find("ScenarioModeController");
		if (go)
		{
			var controller = go.GetComponent<ScenarioModeController>();
			if (controller != null)
			{
				return controller;
			}
		}
		go = new GameObject("ScenarioModeController");
		DontDestroyOnLoad(go);
		return go.AddComponent<ScenarioModeController>();
	}

	/// <summary>
	/// Set by Splash after asking whether the user exists: true for a new user, whose first
	/// tutorial Splash then plays over the title (ExecuteFirstTutorial) once its tap has fetched the
	/// asset bundle list the tutorial's downloads need. A run left behind when the title comes back
	/// (its agreement closed, another device's data restored) ends here, so it starts over.
	/// </summary>
	public void SetExecuteTutorial(bool execute)
	{
		executeTutorial = execute;
		if (firstTutorialCoroutine != null)
		{
			StopCoroutine(firstTutorialCoroutine);
			firstTutorialCoroutine = null;
			setScenarioExecuting(false);
		}
		SetFirstTutorialMode(false);
	}

	/// <summary>
	/// Run by Splash before it opens MyPage: a new user's first tutorial, played over the title. It
	/// ends once the scenario has run through; an aborted one (its agreement closed) does not count
	/// as completed and never ends, as the title is opened again.
	/// </summary>
	public IEnumerator ExecuteFirstTutorial()
	{
		if (!executeTutorial)
		{
			yield break;
		}
		var interScenarioModeController = InterScenarioModeController.GetScenarioModeController();
		ScenarioData scenarioData = GetScenarioData(FirstTutorialScenarioName);
		if (interScenarioModeController == null || scenarioData == null)
		{
			Debug.LogError("no InterScenarioModeController or scenario to play " + FirstTutorialScenarioName);
			yield break;
		}

		SetFirstTutorialMode(true);
		bool ended = false;
		ScenarioModeScene scenarioScene = null;
		firstTutorialCoroutine = StartCoroutine(interScenarioModeController.StartScenarioMode(() => scenarioData, false, () => {
			ended = true;
		}));
		while (!ended)
		{
			// The scenario's scene, kept to ask at the end whether it was aborted.
			if ((object)scenarioScene == null)
			{
				scenarioScene = FindObjectOfType<ScenarioModeScene>();
			}
			yield return null;
		}
		firstTutorialCoroutine = null;
		while ((object)scenarioScene != null && scenarioScene.ScenarioAborted)
		{
			yield return null;
		}
		SetFirstTutorialMode(false);
		executeTutorial = false;
	}

	void SetFirstTutorialMode(bool mode)
	{
		if (firstTutorialMode == mode)
		{
			return;
		}
		firstTutorialMode = mode;
		MonoSingleton<SharedScene>.instance().setFirstTutorialMode(mode);
	}

	ScenarioData GetScenarioData(string scenarioName)
	{
		ScenarioData scenarioData = scenarioConfig != null ? scenarioConfig.GetScenarioData(scenarioName) : null;
		if (scenarioData == null)
		{
			Debug.LogWarning("no scenario " + scenarioName + " in the scenario config");
		}
		return scenarioData;
	}

	AreaScenarioSetting FindAreaScenarioSetting(int areaId)
	{
		if (areaScenarioSettings != null)
		{
			foreach (var setting in areaScenarioSettings)
			{
				if (setting != null && setting.areaId == areaId)
				{
					return setting;
				}
			}
		}
		return null;
	}

	static bool HasScenario(ScenarioConfigEntry entry)
	{
		return entry != null && entry.scenarioDataSource != null;
	}

	/// <summary>
	/// Area and route scenarios play once per user; what has played is kept in the player settings.
	/// </summary>
	static string PlayedKey(ScenarioConfigEntry entry)
	{
		return PlayedAreaScenarioKeyPrefix + decopriBaseApi.getUserId() + "_" + entry.Name;
	}

	static bool IsPlayed(ScenarioConfigEntry entry)
	{
		return PlayerPrefs.GetInt(PlayedKey(entry), 0) == 1;
	}

	static void SetPlayed(ScenarioConfigEntry entry)
	{
		PlayerPrefs.SetInt(PlayedKey(entry), 1);
		PlayerPrefs.Save();
	}

	bool PlayScenario(ScenarioConfigEntry entry, InterScenarioModeController.OnInterScenarioCompleted onScenarioCompleted)
	{
		var interScenarioModeController = InterScenarioModeController.GetScenarioModeController();
		if (interScenarioModeController == null)
		{
			return false;
		}
		StartCoroutine(interScenarioModeController.StartScenarioMode(() => entry.createScenarioData(), false, onScenarioCompleted));
		return true;
	}

	/// <summary>
	/// Plays the area's start scenario the first time the player works in the area, else the
	/// first unplayed scenario of this route whose work count has been reached. Returns true when
	/// one plays; the work screen is then fetched again when it ends.
	/// </summary>
	public bool ProccessRouteScenario(int areaId, int routeId, int totalSuccessWorkCountInRoute)
	{
		AreaScenarioSetting setting = FindAreaScenarioSetting(areaId);
		if (setting == null)
		{
			return false;
		}

		ScenarioConfigEntry entry = null;
		if (HasScenario(setting.areaStartScenario) && !IsPlayed(setting.areaStartScenario))
		{
			entry = setting.areaStartScenario;
		}
		else if (setting.entries != null)
		{
			foreach (var routeEntry in setting.entries)
			{
				if (routeEntry != null && routeEntry.routeId == routeId
					&& routeEntry.workCount <= totalSuccessWorkCountInRoute
					&& HasScenario(routeEntry.scenarioData) && !IsPlayed(routeEntry.scenarioData))
				{
					entry = routeEntry.scenarioData;
					break;
				}
			}
		}
		if (entry == null)
		{
			return false;
		}

		// Marked before it plays, so the refresh at its end does not start it again.
		SetPlayed(entry);
		return PlayScenario(entry, () => {
			Work work = FindObjectOfType<Work>();
			if (work != null)
			{
				work.ForceUpdateWorkScene();
			}
		});
	}

	/// <summary>
	/// After an area is cleared: plays the area's clear scenario, if it has one, then opens the
	/// route selection of the next area with the area-clear effect. Returns true once that is
	/// under way.
	/// </summary>
	public bool ProccessAreaClearScenario(int areaId, int nextAreaId, int nextRouteId)
	{
		Debug.Log("area " + areaId + " cleared, next area " + nextAreaId + " route " + nextRouteId);
		SelectRouteController.setSelectRouteDirect(nextAreaId);
		SelectRouteController.setAreaCleared();

		InterScenarioModeController.OnInterScenarioCompleted gotoRouteSelect = () => {
			SceneUtils.Instance.LoadScene("AreaRouteSelect", SceneUtils.SceneEffectType.fade);
		};

		AreaScenarioSetting setting = FindAreaScenarioSetting(areaId);
		if (setting != null && HasScenario(setting.areaClearScenario))
		{
			return PlayScenario(setting.areaClearScenario, gotoRouteSelect);
		}
		gotoRouteSelect();
		return true;
	}
}
