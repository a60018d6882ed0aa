using UnityEngine;
using CysaVelExtensions;
using System.Collections;

/// <summary>
/// Photo studio of the player's truck: the truck is put on the stage (truckRoot) and each
/// assistant's angle is photographed and sent to the image server as the player's truck photo.
/// </summary>
public class TruckPhotographer : MonoBehaviour
{
	[SerializeField]
	private TruckPhotographerAssistant assistantTruckAngle1;

	[SerializeField]
	private TruckPhotographerAssistant assistantTruckAngle2;

	/// <summary>
	/// Key of the must-send flag in the player settings; it stays set until a photo of the
	/// current truck has been taken and sent, also across restarts.
	/// </summary>
	const string TruckPhotoMustBeSendKey = "TruckPhotoMustBeSend";

	public static bool getTruckPhotoMustBeSend()
	{
		return PlayerPrefs.GetInt(TruckPhotoMustBeSendKey, 0) == 1;
	}

	public static void setTruckPhotoMustBeSend(bool mustBeSend)
	{
		PlayerPrefs.SetInt(TruckPhotoMustBeSendKey, mustBeSend ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts the truck on the stage; with worldPositionStays false it keeps its local pose under
	/// truckRoot, which the assistants' cameras are set up around.
	/// </summary>
	public void AttachTruck(GameObject truckObject)
	{
		truckObject.SetActive(true);
		GameObject truckRoot = gameObject.findObject("truckRoot", true);
		if (truckRoot == null)
		{
			truckRoot = gameObject;
		}
		truckObject.transform.SetParent(truckRoot.transform, false);
		truckObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Photographs every angle in turn and hands each photo to ScreenshotManager to send; the
	/// uploads run on their own, so this ends once the photos are taken.
	/// </summary>
	public IEnumerator TakePhotoAndSendPhotoCoroutine()
	{
		yield return StartCoroutine(TakePhotoAndSend(assistantTruckAngle1));
		yield return StartCoroutine(TakePhotoAndSend(assistantTruckAngle2));
	}

	private IEnumerator TakePhotoAndSend(TruckPhotographerAssistant assistant)
	{
		if (assistant == null || assistant.truckCamera == null)
		{
			yield break;
		}
		yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(assistant.truckCamera, assistant.imageWidth, assistant.imageHeight, assistant.clipRect, (byte[] bytes) => {
			ScreenshotManager.SetTruckrScreenshotSendState(assistant.angle, false);
			ScreenshotManager.SendTruckScreenshot(assistant.angle, bytes, () => {
			});
		}));
	}
}
