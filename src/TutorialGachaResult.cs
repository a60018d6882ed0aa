/*
 * Shows and hides the tutorial gacha result screen as two scenario steps: ShowGachaResult
 * activates it and yields one frame, while HideGachaResult fades to black over 0.2 seconds and
 * then deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.common;

/// <summary>
/// Tutorialガチャ結果を定義
/// </summary>
public class TutorialGachaResult : MonoBehaviour
{
    // Tutorialガチャ結果
    [SerializeField]
    private GameObject gachaResultScene;

    // Tutorialガチャ結果表示
    public IEnumerator ShowGachaResult(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        // Tutorialガチャ結果表示
        this.gachaResultScene.SetActive(true);

        yield return null;
    }

    // Tutorialガチャ結果非表示
    public IEnumerator HideGachaResult(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        yield return scenarioModeScene.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(0.2f));

        this.gachaResultScene.SetActive(false);
    }
}
