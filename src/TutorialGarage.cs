/*
 * Runs the garage step of the tutorial as coroutines called by the scenario scene. ShowGarage
 * shows the scene and requests the user's truck asynchronously, and ShowTruck sets
 * tutorialTruckAvailable when the truck arrives. EquipParts waits first for OnClickEquipButton to
 * clear waitForButtonClick, then for that flag, before revealing the parts and playing the
 * shutter. HideGarage fades to black and needs truckObjectRef, so the truck callback must already
 * have run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialGarage : MonoBehaviour
{
	[SerializeField]
	private GameObject garageScene;

	[SerializeField]
	private Animator shutterAnimator;

	[SerializeField]
	private GameObject guidanceArrow;

	[SerializeField]
	private GameObject[] equipParts;

	[SerializeField]
	private Button equipButton;

	private GameObject truckObjectRef;

	private bool tutorialTruckAvailable;

	private bool waitForButtonClick;

	private void Start()
	{
	}

	public void OnClickEquipButton()
	{
		waitForButtonClick = false;
	}

	public IEnumerator ShowGarage(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		garageScene.SetActive(value: true);
		InitTruck();
		yield return null;
	}

	private void InitTruck()
	{
		PartsInfoList userTruckPartsInfo = FirstTutorialData.GetUserTruckPartsInfo();
		// The truck is delivered by callback, possibly after this component is destroyed. Unity's
		// overloaded equality makes this == null true then, so a late callback does nothing.
		TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, userTruckPartsInfo, delegate(GameObject truckObject)
		{
			if (!(this == null))
			{
				ShowTruck(truckObject);
			}
		});
	}

	private void ShowTruck(GameObject truckObject)
	{
		truckObjectRef = truckObject;
		truckObject.SetActive(value: true);
		// Not keeping world position puts the truck at the local origin of the object named 3D,
		// and the fixed rotation below is relative to it.
		truckObject.transform.SetParent(GameObject.Find("3D").transform, worldPositionStays: false);
		truckObject.transform.localRotation = Quaternion.Euler(270f, 180f, 0f);
		TruckManager.RestoreStandardShaders(truckObject);
		// The flag is set last, so EquipParts only proceeds once the truck is fully placed.
		tutorialTruckAvailable = true;
	}

	public IEnumerator HideGarage(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		yield return scenarioModeScene.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(0.2f, null));
		// Hands the truck back under TruckManager and hides it.
		truckObjectRef.transform.SetParent(TruckManager.Instance.transform, worldPositionStays: false);
		truckObjectRef.SetActive(value: false);
		garageScene.SetActive(value: false);
	}

	public IEnumerator EquipParts(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command)
	{
		equipButton.enabled = true;
		waitForButtonClick = true;
		while (waitForButtonClick)
		{
			yield return null;
		}
		equipButton.enabled = false;
		equipButton.gameObject.SetActive(value: false);
		guidanceArrow.gameObject.SetActive(value: false);
		while (!tutorialTruckAvailable)
		{
			yield return null;
		}
		GameObject[] array = equipParts;
		foreach (GameObject gameObject in array)
		{
			gameObject.SetActive(value: true);
		}
		shutterAnimator.enabled = true;
		AnimatorStateInfo animStateInfo = shutterAnimator.GetCurrentAnimatorStateInfo(0);
		// Waits until layer 0's current state reports normalizedTime of at least 1, meaning it has
		// played through once.
		while (true)
		{
			animStateInfo = shutterAnimator.GetCurrentAnimatorStateInfo(0);
			if (animStateInfo.normalizedTime >= 1f)
			{
				break;
			}
			yield return null;
		}
	}
}
