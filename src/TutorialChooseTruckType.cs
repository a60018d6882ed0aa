/*
 * Shows the player's preferred truck type and holds a scenario coroutine until one of the three
 * type buttons is pressed. ChooseTruckType reads the preference from FirstTutorialData, reveals
 * the matching label and polls waitForChoose every frame. OnChooseSpeed, OnChooseSmart and
 * OnChooseBalance all go through ConfirmTruckType, which stores the type and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using game.common.delivery;
using game.common;
using static decopriBaseApi;
using Live2D;
using game.scenario.commands;

/// <summary>
/// Tutorial用トラックタイプ選択クラス
/// </summary>
public class TutorialChooseTruckType : MonoBehaviour
{
    // メッセージボックス
    [SerializeField]
    private GameObject messageBoxPrefab;

    // 希望のトラックタイプ欄
    [SerializeField]
    private Text prefferType1;
    [SerializeField]
    private Text prefferType2;
    [SerializeField]
    private Text prefferType3;

    // タイプボタンリスト
    [SerializeField]
    private Button[] typeButtons;

    // 選択待ちフラグ
    private bool waitForChoose;
    

    public IEnumerator ChooseTruckType(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        FirstTutorialData.TruckType prefferType = FirstTutorialData.GetPrefferedTruckType();
        // Only the label for the preferred type is activated. The other two keep the active state
        // the scene gave them.
        switch (prefferType)
        {
            case FirstTutorialData.TruckType.Speed:
                prefferType1.gameObject.SetActive(true);
                break;
            case FirstTutorialData.TruckType.Smart:
                prefferType2.gameObject.SetActive(true);
                break;
            case FirstTutorialData.TruckType.Balance:
                prefferType3.gameObject.SetActive(true);
                break;
            default:
                Debug.Assert(false, "invalid preffered truck type.");
                break;
        }

        // Only ConfirmTruckType clears this flag, so the loop yields one frame at a time until a
        // button handler runs.
        waitForChoose = true;
        while (waitForChoose)
        {
            yield return null;
        }

        // Buttons are disabled before the fade so a later tap cannot overwrite the stored type.
        foreach (Button button in typeButtons)
        {
            button.enabled = false;
        }
        yield return scenarioScene.StartCoroutine(scenarioScene.scenarioMode.ExecFadeOutBlack(0.2f));
        gameObject.SetActive(false);
    }

    public void OnChooseSpeed()
    {
        this.ConfirmTruckType(FirstTutorialData.TruckType.Speed);
    }

    public void OnChooseSmart()
    {
        this.ConfirmTruckType(FirstTutorialData.TruckType.Smart);
    }

    public void OnChooseBalance()
    {
        this.ConfirmTruckType(FirstTutorialData.TruckType.Balance);
    }

    private void ConfirmTruckType(FirstTutorialData.TruckType truckType)
    {
        FirstTutorialData.SetTruckType(truckType);
        waitForChoose = false;
    }
}
