/*
 * Scenario-command coroutines that show and hide two guidance objects set in the inspector. Each
 * one takes the scenario scene and command in its signature but does not use them. It sets the
 * object's active state at once, then yields null, so the caller resumes one frame later.
 */
using System.Collections;
using UnityEngine;

public class FirstAvatar : MonoBehaviour
{
    [SerializeField]
    GameObject guidance1;    // 「1st avatar」ガイダンスのオブジェクト

    [SerializeField]
    GameObject guidance2;    // 「走る」ガイダンスのオブジェクト



    /// <summary>
    /// 「1st avatar」のガイダンスを表示する
    /// </summary>
    public IEnumerator ShowFirstAvatarGuidance1(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance1.SetActive(true);
        // Yielding null ends the coroutine after one frame, and the object is already active by
        // then.
        yield return null;
    }

    /// <summary>
    /// 「走る」のガイダンスを表示する
    /// </summary>
    public IEnumerator ShowFirstAvatarGuidance2(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance2.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// 「1st avatar」のガイダンスを非表示にする
    /// </summary>
    public IEnumerator HideFirstAvatarGuidance1(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance1.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// 「走る」のガイダンスを非表示にする
    /// </summary>
    public IEnumerator HideFirstAvatarGuidance2(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        guidance2.SetActive(false);
        yield return null;
    }
}
