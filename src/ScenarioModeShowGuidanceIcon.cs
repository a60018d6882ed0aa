using game.scenario.commands;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioModeShowGuidanceIcon : MonoBehaviour
{
    /// <summary>
    /// ガイド用の矢印アイコン
    /// </summary>
    [SerializeField]
    GameObject guidanceIconPrefab;

    /// <summary>
    /// 左上固定のパネル
    /// </summary>
    [SerializeField]
    GameObject panelTopLeft;

    /// <summary>
    /// パネル
    /// </summary>
    [SerializeField]
    GameObject[] panels;

    /// <summary>
    /// ガイド用の矢印アイコン
    /// </summary>
    List<GameObject> guidanceIcons;

    /// <summary>
    /// 背景画像
    /// </summary>
    [SerializeField]
    Image backgroundImage;

    /// <summary>
    /// シナリオから退席可能かどうか
    /// </summary>
    bool canExitScenario = false;

    ScenarioModeScene scenarioModeSceneRef = null;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Icons are only created, never removed here; they stay under the panels after this object is
    /// hidden.
    /// </summary>
    public IEnumerator ShowGuidanceIcon(ScenarioModeScene scenarioModeScene, ShowGuidanceIconCommand command)
    {
        scenarioModeSceneRef = scenarioModeScene;
        this.gameObject.SetActive(true);

        this.backgroundImage.enabled = command.showBackground;
        if (command.guidanceIcons != null)
        {
            if (command.hideOnTap)
            {
                // The exit handler is registered only when tapping should close the guidance, and
                // waits for a tap on this guidance.
                this.canExitScenario = false;
                scenarioModeScene.addQuieyExitScenarioHandler(this.queryCanExitScenario);
            }

            guidanceIcons = new List<GameObject>();
            foreach (ShowGuidanceIconCommand.GuidanceIcon g in command.guidanceIcons)
            {
                //ガイドアイコンのプレハブをインスタンス化
                GameObject guidanceIconObject = Instantiate(this.guidanceIconPrefab);
                RectTransform guidanceIconRectTransform = guidanceIconObject.GetComponent<RectTransform>();

                //座標を設定
                guidanceIconRectTransform.anchoredPosition = g.position;

                //表示するパネル
                GameObject panelObject = panels[(int)g.alignType];
                guidanceIconObject.transform.SetParent(panelObject.transform, false);
            }
        }

        yield return null;
    }

    /// <summary>
    /// 退出処理可能かどうか
    /// </summary>
    /// <returns></returns>
    bool queryCanExitScenario()
    {
        // The handler unregisters itself the first time it allows exit, which happens after onTap.
        if(this.canExitScenario == true)
        {
            this.scenarioModeSceneRef.removeQuieyExitScenarioHandler(this.queryCanExitScenario);
        }
        return this.canExitScenario;
    }

    /// <summary>
    /// タッチされた時の処理
    /// </summary>
    public void onTap()
    {
        this.canExitScenario = true;
        this.gameObject.SetActive(false);
    }
}
