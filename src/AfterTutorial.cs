/*
 * Shows and enables the work button, then a coroutine polls every frame until OnWorkButtonClick
 * clears the shared flag, so a scenario step waits on that click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AfterTutorial : MonoBehaviour
{
    [SerializeField] private Button workButton;

    private bool waitForWorkButton;

    public IEnumerator AfterTutorialShowGuidanceArrow(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
    {
        workButton.enabled = true;
        workButton.gameObject.SetActive(true);

        waitForWorkButton = true;
        while (waitForWorkButton)
        {
            yield return null;
        }
    }

    public void OnWorkButtonClick()
    {
        waitForWorkButton = false;
    }
}
