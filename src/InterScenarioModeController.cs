/*
 * Runs scripted scenarios on top of the current scene and tracks which named scenarios the server
 * reports as completed. The server's per-name states are loaded once by GetSubTutorialStates and
 * are needed before any completion check or name lookup gives a real answer. Each run loads
 * "ScenarioModeScene" additively, hands it the parsed data, then unloads and destroys it. A shared
 * executing flag on ScenarioModeController keeps only one run active at a time. The static helpers
 * find the live controller by its GameObject name, so the object must be named
 * "InterScenarioModeController".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

using game.scenario.commands;








/// <summary>
/// Scene component that owns the per-scenario completion states and starts scenario runs as
/// coroutines.
/// </summary>
public class InterScenarioModeController : MonoBehaviour
{
    /// <summary>
    /// Callback invoked once a scenario run has fully torn down, or at once when a run is skipped
    /// as already completed.
    /// </summary>
    public delegate void OnInterScenarioCompleted();


    #region Field
    [SerializeField, Tooltip("シナリオモードの設定")]
    private ScenarioConfig scenarioConfig;
    #endregion


    #region Field エリア
    [SerializeField, Tooltip("エリア用シナリオ")]
    private ScenarioConfigEntry[] areaBossAttackScenario;
    #endregion

    /// <summary>
    /// Keyed by sub tutorial name. Stays null until the first successful state load, which makes
    /// every completion query return true.
    /// </summary>
    private Dictionary<string, tutorialApi.SubTutorialState> subTutorialStates;


    #region Method
    #region Method 静的関数
    public static InterScenarioModeController GetScenarioModeController()
    {
        // Lookup is by object name, so a rename breaks every static helper.
        GameObject go = GameObject.Find("InterScenarioModeController");
        if (go)
        {
            return go.GetComponent<InterScenarioModeController>();
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Rebuilds the state table from the server response only when a body is present; otherwise any
    /// table from an earlier load is kept. Dictionary.Add throws if two states share a name.
    /// </summary>
    public IEnumerator GetSubTutorialStates()
    {
        yield return StartCoroutine(tutorialApi.getSubTutorialStateCoroutine(this,
            delegate (decopriBaseApi.responseBaseStruct<tutorialApi._getSubTutorialStateResponseBody> result)
            {
                if (result.result.body != null)
                {
                    subTutorialStates = new Dictionary<string, tutorialApi.SubTutorialState>();
                    if (result.result.body.subTutorialStates != null)
                    {
                        foreach (tutorialApi.SubTutorialState item in result.result.body.subTutorialStates)
                        {
                            subTutorialStates.Add(item.subTutorialName, item);
                        }
                    }
                }
            })
        );
    }

    private void Start()
    {
        // Registers the sweep so that leaving a scene clears any scenario scene still loaded and
        // resets the executing flag.
        SceneUtils.Instance.AddExitSceneEventLlistener(delegate ()
        {
            SweepScenarioModeScene();
        });
    }


    /// <summary>
    /// Registers the same sweep again after each later level load.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        SceneUtils.Instance.AddExitSceneEventLlistener(delegate ()
        {
            SweepScenarioModeScene();
        });
    }




    #region Method シナリオデータ
    private ScenarioData GetScenarioData(string scenarioName)
    {
        ScenarioData scenarioData = scenarioConfig.GetScenarioData(scenarioName);
        if (scenarioData != null)
        {
            return scenarioData;
        }

        // A name missing from the config trips this in development builds; the null return makes
        // StartScenarioMode log a warning and stop.
        Debug.Assert(false);
        return null;
    }
    #endregion


    #region Method エリアシナリオ
    /// <summary>
    /// Area ids are 1-based: areaId 1 reads element 0, areaId 3 reads element 2.
    /// </summary>
    private ScenarioData GetAreaBossAttackScenarioData(int areaId)
    {
        return areaBossAttackScenario[areaId - 1].createScenarioData();
    }

    public IEnumerator ExecuteAreaBossAttackScenario(int areaId)
    {
        // Area scenarios pass true, so they clear any scenario scene that is already running
        // instead of waiting for it.
        yield return StartScenarioMode(() => GetAreaBossAttackScenarioData(areaId), true, null);
    }
    #endregion


    #region Method シナリオ完了状態
    /// <summary>
    /// Only an entry whose name matches and whose evaluate flag is true reports its stored value.
    /// An unknown name, an entry with evaluate false, or an unloaded table all give true, so
    /// StartScenarioIfNotCompleted skips the scenario.
    /// </summary>
    private bool GetScenarioCompleted_(string scenarioName)
    {
        if (subTutorialStates != null)
        {
            foreach (var keyValue in subTutorialStates.Keys)
            {
                if (keyValue.Equals(scenarioName) && subTutorialStates[keyValue].evaluate == true)
                {
                    return subTutorialStates[keyValue].completed;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Updates the local flag and sends it to the server by sub tutorial id; names absent from the
    /// table are ignored and nothing is sent.
    /// </summary>
    public void SetScenarioCompleted_(string scenarioName, bool completed)
    {
        if (subTutorialStates != null)
        {
            foreach (var keyValue in subTutorialStates.Keys)
            {
                if (keyValue.Equals(scenarioName) )
                {
                    subTutorialStates[keyValue].completed = completed;

                    StartCoroutine(tutorialApi.setSubTutorialStateCoroutine(this,
                        subTutorialStates[keyValue].subTutorialId,
                        delegate (decopriBaseApi.responseBaseStruct<tutorialApi._setSubTutorialStateResponseBody> result)
                        {
                            if (result.result.body != null)
                            {
                                if (result.result.body.state == true)
                                {
                                    
                                }
                            }
                        })
                    );

                }
            }
        }
    }

    public static bool GetScenarioCompleted(string scenarioName)
    {
        InterScenarioModeController controller = GetScenarioModeController();
        return controller.GetScenarioCompleted_(scenarioName);
    }

    public static void SetScenarioCompleted(string scenarioName, bool completed)
    {
        InterScenarioModeController controller = GetScenarioModeController();
        controller.SetScenarioCompleted_(scenarioName, completed);
    }
    #endregion

    /// <summary>
    /// Linear search by id over the loaded states; returns an empty string when the id is unknown
    /// or the table is not loaded.
    /// </summary>
    private string GetScenarioName_(int scenarioId)
    {
        if (subTutorialStates != null)
        {
            foreach (var keyValue in subTutorialStates.Values)
            {
                if (keyValue.subTutorialId.Equals( scenarioId ))
                {
                    return keyValue.subTutorialName;
                }
            }
        }
        return string.Empty;
    }

    public static string GetScenarioName(int scenarioId)
    {
        InterScenarioModeController controller = GetScenarioModeController();
        return controller.GetScenarioName_(scenarioId);
    }


    public IEnumerator StartScenarioMode(string scenarioName, OnInterScenarioCompleted onScenarioCompleted = null)
    {
        Debug.Log("starting scenario " + scenarioName + "...");

        yield return StartScenarioMode(() => GetScenarioData(scenarioName), false, onScenarioCompleted);
        // This runs whenever the inner run ends, including the early exit when no data was found.
        SetScenarioCompleted(scenarioName, true);
    }

    /// <summary>
    /// With forceStartScenario false, a new run waits for any active one to finish. With true, it
    /// first unloads and destroys any scenario scene and clears the executing flag.
    /// </summary>
    public IEnumerator StartScenarioMode(Func<ScenarioData> createScenarioData, bool forceStartScenario, OnInterScenarioCompleted onScenarioCompleted = null)
    {
        ScenarioData scenarioData = createScenarioData();
        Debug.Log(scenarioData);
        if (scenarioData == null)
        {
            Debug.LogWarning("no scenario data");
            yield break;
        }

        Debug.Log("starting scenario " + scenarioData.scenarioName + "...");

        string scenarioSceneName = "ScenarioModeScene";


        //強制終了シナリオ
        if (forceStartScenario)
        {
            Scene scenarioScene = SceneManager.GetSceneByName(scenarioSceneName);
            while (!string.IsNullOrEmpty(scenarioScene.name))
            {
                SceneManager.UnloadScene(scenarioSceneName);
                yield return null;
            }

            // Destroys one object with the scene's name per frame until none remain.
            while (true)
            {
                GameObject scenarioModeSceneObject = GameObject.Find(scenarioSceneName);
                if (scenarioModeSceneObject == null)
                {
                    break;
                }
                Destroy(scenarioModeSceneObject);
                yield return null;
            }

            ScenarioModeController.setScenarioExecuting(false);
        }

        //今後は強制終了しなくなるので、これは入らないはず。
        while(ScenarioModeController.getScenarioExecuting())
        {
            yield return null;
        }
        ScenarioModeController.setScenarioExecuting(true);


        //シナリオシーンをさらに重ねる
        yield return SceneManager.LoadSceneAsync(scenarioSceneName, LoadSceneMode.Additive);


        GameObject scenarioModeSceneObject2 = GameObject.Find(scenarioSceneName);
        // Keeps the scenario object alive through non-additive scene loads while the scenario
        // runs.
        DontDestroyOnLoad(scenarioModeSceneObject2);
        // Resolves the component by its type name, which must match the scene name.
        var scenarioModeScene = scenarioModeSceneObject2.GetComponent(scenarioSceneName) as ScenarioModeScene;
        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.ExecuteScenario(scenarioData));

        //シナリオシーンを、ScenarioModeSceneシーンから明示的に削除
        SceneManager.UnloadScene(scenarioSceneName);

        //シナリオシーンを、ゲームオブジェクトから明示的に削除
        Destroy(scenarioModeSceneObject2);


        //シナリオシーンは完全にアンロードされたことが確定するまでループする
        while (GameObject.Find(scenarioSceneName) != null)
        {
            yield return null;
        }


        ScenarioModeController.setScenarioExecuting(false);


        // The callback fires only after the scene is gone and the flag is cleared.
        if (onScenarioCompleted != null)
        {
            onScenarioCompleted();
        }
    }

    /// <summary>
    /// Returns true when a run was started and false when the scenario was skipped; a skip still
    /// calls the callback at once.
    /// </summary>
    public static bool StartScenarioIfNotCompleted(string scenarioName, OnInterScenarioCompleted onScenarioCompleted = null)
    {
        InterScenarioModeController controller = GetScenarioModeController();

        //まだ起動したことがない場合のみ
        if (!controller.GetScenarioCompleted_(scenarioName))
        {
            controller.StartCoroutine(controller.StartScenarioMode(scenarioName, onScenarioCompleted));
            return true;
        }
        //すでに起動したことがある場合は、完了コールバック呼び出しで終了
        else
        {
            Debug.Log(scenarioName + " is already completed");
            if (onScenarioCompleted != null)
            {
                onScenarioCompleted();
            }
            return false;
        }
    }

    /// <summary>
    /// Skips the completion check, but the run still waits for any active scenario, because it
    /// passes false for forceStartScenario.
    /// </summary>
    public static void ForceStartScenario(string scenarioName, OnInterScenarioCompleted onScenarioCompleted = null)
    {
        InterScenarioModeController controller = GetScenarioModeController();
        controller.StartCoroutine(controller.StartScenarioMode(scenarioName, onScenarioCompleted));
    }

    /// <summary>
    /// Unloads and destroys at most once each, without waiting, then clears the executing flag
    /// whatever state it was in.
    /// </summary>
    private void SweepScenarioModeScene()
    {
        string scenarioSceneName = "ScenarioModeScene";


        //強制終了シナリオ
        {
            Scene scenarioScene = SceneManager.GetSceneByName(scenarioSceneName);
            if (!string.IsNullOrEmpty(scenarioScene.name))
            {
                SceneManager.UnloadScene(scenarioSceneName);
            }

            GameObject scenarioModeSceneObject = GameObject.Find(scenarioSceneName);
            if (scenarioModeSceneObject != null)
            {
                Destroy(scenarioModeSceneObject);
            }
        }
        ScenarioModeController.setScenarioExecuting(false);
    }
    #endregion
}
