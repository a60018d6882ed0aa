/*
 * Enables the garage button and holds the scenario in GotoGarage until OnClickGarageButton, wired
 * to that button, clears waitForButtonClick.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMyPage : MonoBehaviour
{
	[SerializeField]
	private Button garageButton;

	private bool waitForButtonClick;

	public void OnClickGarageButton()
	{
		waitForButtonClick = false;
	}

	public IEnumerator GotoGarage(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		garageButton.enabled = true;
		waitForButtonClick = true;
		while (waitForButtonClick)
		{
			yield return null;
		}
	}
}
