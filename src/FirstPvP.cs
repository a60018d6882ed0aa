/*
 * Shows or hides the single attack guidance object as a scenario command coroutine, with the same
 * signature as the other guidance commands; the scene and command arguments are unused and each
 * coroutine ends after one frame.
 */
using System.Collections;
using UnityEngine;

public class FirstPvP : MonoBehaviour
{
    [SerializeField]
    GameObject guidance;    //アタック説明テキスト


    /// <summary>
    /// アタック説明のガイダンスを表示する
    /// </summary>
    public IEnumerator ShowFirstPvPGuidance(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// アタック説明のガイダンスを非表示にする
    /// </summary>
    public IEnumerator HideFirstPvPGuidance(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance.SetActive(false);
        yield return null;
    }
}
