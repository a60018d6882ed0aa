/*
 * Builds a test screen with one button per scenario entry. The entries come from the normal
 * config, the interrupt config, and each area setting's start, clear and per-entry scenarios.
 * Pressing a button creates the scenario data and loads "ScenarioModeScene" additively. It then
 * runs that scene's ExecuteScenario coroutine to completion, re-enables the canvas and unloads the
 * scene.
 */
using game.common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// シナリオシーンテスト
/// </summary>
public class ScenarioModeTest : MonoBehaviour
{
    /// <summary>
    /// ボタンのプレハブ
    /// </summary>
    [SerializeField]
    GameObject scenarioPlayButton;

    /// <summary>
    /// シナリオ起動ボタンのコンテナ
    /// </summary>
    [SerializeField]
    GameObject buttonContainer;

    /// <summary>
    /// このシーンで使用するキャンバス
    /// </summary>
    [SerializeField]
    GameObject canvas;

    /// <summary>
    /// シナリオモードの設定
    /// </summary>
    [SerializeField]
    [Tooltip("シナリオモードの設定")]
    ScenarioConfig scenarioConfig;

    /// <summary>
    /// シナリオモード（割り込み）の設定
    /// </summary>
    [SerializeField]
    [Tooltip("シナリオモード（割り込み）の設定")]
    ScenarioConfig interScenarioConfig;

    /// <summary>
    /// エリアシナリオの設定
    /// </summary>
    [SerializeField]
    [Tooltip("エリア用シナリオ")]
    AreaScenarioSetting[] areaScenarioSettings;

    // Use this for initialization
    void Start()
    {
        // Set once before any button exists, so every scenario started here runs in first-tutorial
        // mode.
        MonoSingleton<SharedScene>.instance().setFirstTutorialMode(true);

        // Order is normal entries, then interrupt entries, then area scenarios. Repeated entries
        // are not merged and get one button each.
        List<ScenarioConfigEntry> scenarios = scenarioConfig.entries.Concat(interScenarioConfig.entries).ToList();

        //エリアシナリオの方も全て追加
        foreach(var a in areaScenarioSettings)
        {
            scenarios.Add(a.areaStartScenario);
            scenarios.Add(a.areaClearScenario);

            foreach(var e in a.entries)
            {
                scenarios.Add(e.scenarioData);
            }
        }

        foreach (ScenarioConfigEntry scenario in scenarios)
        {
            GameObject playButton;
            {
                playButton = GameObject.Instantiate(scenarioPlayButton);
                // The button label is the name of the entry's scenarioDataSource.
                playButton.GetComponentInChildren<Text>().text = scenario.scenarioDataSource.name;

                // Copied to a local so each button's listener stays bound to its own entry.
                ScenarioConfigEntry entry = scenario;
                playButton.GetComponent<Button>().onClick.AddListener(() =>
                {
                    StartScenario(entry);
                });
            }

            // Each copy is activated explicitly and parented with worldPositionStays false, so the
            // container lays it out.
            playButton.SetActive(true);
            playButton.transform.SetParent(buttonContainer.transform, false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// シナリオを再生する
    /// </summary>
    /// <param name="scenario">シナリオ</param>
    void StartScenario(ScenarioConfigEntry scenario)
    {
        var scenarioData = scenario.createScenarioData();
        // When no scenario data can be created, the button press does nothing.
        if(scenarioData!=null)
        {
            StartCoroutine(StartScenario(scenarioData));
        }
    }

    /// <summary>
    /// シナリオを開始する
    /// </summary>
    /// <param name="scenarioData">開始するシナリオデータ</param>
    /// <returns></returns>
    IEnumerator StartScenario(ScenarioData scenarioData)
    {
        //シナリオモードシーンを読み込み
        yield return SceneManager.LoadSceneAsync("ScenarioModeScene", LoadSceneMode.Additive);

        //読み込んだシーン内のオブジェクトを取得
        GameObject scenarioSceneObject = GameObject.Find("ScenarioModeScene");
        // Find must locate an active object named "ScenarioModeScene" in the loaded scene, and
        // GetComponent below expects a ScenarioModeScene on it.
        DontDestroyOnLoad(scenarioSceneObject);
        ScenarioModeScene scenarioScene = scenarioSceneObject.GetComponent<ScenarioModeScene>();

        //シナリオの再生が終了するまで待機
        yield return scenarioScene.StartCoroutine(scenarioScene.ExecuteScenario(scenarioData));

        //キャンバスを有効化
        canvas.SetActive(true);

        //シナリオモードを閉じる（最初に閉じたいが、閉じるとDontDestroyするコードも動作しなくなる）
        SceneManager.UnloadScene("ScenarioModeScene");
        // Destroyed explicitly because DontDestroyOnLoad moved the object out of the scene, so
        // unloading the scene does not remove it.
        Destroy(scenarioSceneObject);
    }

    /// <summary>
    /// Runs the same closing steps as StartScenario for a scene object that has already been found.
    /// </summary>
    IEnumerator executeScenario(ScenarioData data, ScenarioModeScene scene, GameObject obj)
    {
        yield return scene.StartCoroutine(scene.ExecuteScenario(data));

        //キャンバスを有効化
        canvas.SetActive(true);

        //シナリオモードを閉じる（最初に閉じたいが、閉じるとDontDestroyするコードも動作しなくなる）
        SceneManager.UnloadScene("ScenarioModeScene");
        Destroy(obj);
    }
}
