/*
 * Runs the assigned scenario when this object starts. In first-tutorial mode it first switches on
 * the shared tutorial and debug flags and waits for the sound manager to load. It then loads
 * ScenarioModeScene additively, keeps that scene's root object across scene loads and waits for
 * its ExecuteScenario coroutine to finish. Only after that are the tutorial flags switched off
 * again.
 */
using UnityEngine;
using System.Collections;
using game;
using game.common;
using game.scenario.commands;

//*********************************************************
// シナリオモードの進行監督クラス
//*********************************************************
public class ScenarioModeDriver : MonoBehaviour {

	//---------------------------------------------
	// Inspector
	//---------------------------------------------
	
	// シナリオの実データ
	[SerializeField]
	private ScenarioConfigEntry scenario;
	
	// 初回起動時のチュートリアル指定
	[SerializeField]
	private bool firstTutorial = false;



	//---------------------------------------------
	// メソッド
	//---------------------------------------------
	//**********************************	
	
	void Start()
	{
		// Nothing starts when no scenario entry is assigned; createScenarioData is called once,
		// when the object starts.
		if (scenario != null)
			StartCoroutine(StartScenario(scenario.createScenarioData()));
	}

	//**********************************	
	
	void Update()
	{

	}
	
	//**********************************	
	
	private IEnumerator StartScenario(ScenarioData scenarioData)
	{
		//*****
		// 初回起動時のチュートリアル特別処理
		
		if (firstTutorial)
		{
			SharedScene sharedScene = MonoSingleton<SharedScene>.instance();
			sharedScene.setFirstTutorialMode(true);
			FirstTutorial.setDebugMode(true);
			
			GameObject soundPlayerObj = GameObject.Find("BgmSystem");
			DecopriSoundManager manager = soundPlayerObj.GetComponent<DecopriSoundManager>();
			// The sound manager on the BgmSystem object is loaded and awaited before the scenario
			// scene is requested.
			yield return StartCoroutine(manager.load(delegate{ }, null, true, null, false, false));
		}

		//*****  
		
		yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("ScenarioModeScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		// The root object is found by name, so the object in the loaded scene must be named
		// exactly ScenarioModeScene.
		GameObject scenarioSceneObject = GameObject.Find("ScenarioModeScene");
		// DontDestroyOnLoad keeps the root object alive through later scene loads while the
		// scenario coroutine runs on it.
		DontDestroyOnLoad(scenarioSceneObject);
		ScenarioModeScene scenarioScene = scenarioSceneObject.GetComponent<ScenarioModeScene>();

		yield return scenarioScene.StartCoroutine(scenarioScene.ExecuteScenario(scenarioData));

		//*****
		// 初回起動時のチュートリアル特別処理

		if (firstTutorial)
		{
			SharedScene sharedScene = MonoSingleton<SharedScene>.instance();
			sharedScene.setFirstTutorialMode(false);
			FirstTutorial.setDebugMode(false);
		}
	}
		
	//**********************************	
	
	private IEnumerator executeScenario(
		ScenarioData scenarioData,
		ScenarioModeScene scenarioScene,
		GameObject scenarioSceneObject
		)
	{
		// Unlike StartScenario, this routine clears only the tutorial mode flag afterwards and
		// leaves the debug flag unchanged.
		yield return scenarioScene.StartCoroutine(scenarioScene.ExecuteScenario(scenarioData));
		
		if (firstTutorial)
		{
			SharedScene sharedScene = MonoSingleton<SharedScene>.instance();
			sharedScene.setFirstTutorialMode(false);
		}
	}
}
