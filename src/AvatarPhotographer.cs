/*
 * Renders the truck camera off screen into image bytes, then either hands them to a caller or
 * sends them to ScreenshotManager under the assistant's angle. Both paths wait on
 * OffScreenRenderer.TakeOffScreenShotCoroutine, using the camera, size and clip rectangle of a
 * TruckPhotographerAssistant.
 */
using UnityEngine;
using CysaVelExtensions;
using System.Collections;

public class AvatarPhotographer : MonoBehaviour {
	[SerializeField]
	private TruckPhotographerAssistant assistantTruckAngle1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AttachTruck(GameObject avatarObject){
		avatarObject.SetActive (true);
		// With worldPositionStays false, the avatar keeps its local position, rotation and scale
		// relative to avatarRoot.
		avatarObject.transform.SetParent (CysaVelGameObjectExtensions.findObject (gameObject, "avatarRoot",true).transform, false);
	}
	

	//蓮携アバターの全身テクスチャを撮影して連携に送信する
	public void TakePhotoAndSendPhoto(){
		StartCoroutine(TakePhotoAndSendPhotoCoroutine());
	}

	public IEnumerator TakePhotoCoroutine(System.Action<byte[]> callback)
	{
		yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(assistantTruckAngle1.truckCamera, assistantTruckAngle1.imageWidth, assistantTruckAngle1.imageHeight, assistantTruckAngle1.clipRect, (byte[] bytes) => {
			// A null callback is allowed; the photo is still taken, and the bytes are dropped.
			if(callback!=null){
				callback(bytes);
			}
		}));
	}

	public IEnumerator TakePhotoAndSendPhotoCoroutine()
	{
		yield return StartCoroutine(TakePhotoAndSend(assistantTruckAngle1));
	}

	public IEnumerator TakePhotoAndSend(TruckPhotographerAssistant assistant)
	{
		yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(assistant.truckCamera, assistant.imageWidth, assistant.imageHeight, assistant.clipRect, (byte[] bytes) => {
			// The send state for this angle is set to false before the upload starts, and the
			// completion callback does nothing.
			ScreenshotManager.SetAvatarScreenshotSendState(assistant.angle, false);
			ScreenshotManager.SendAvatarScreenshot(assistant.angle, bytes, () => {
			});
		}));
	}

}
