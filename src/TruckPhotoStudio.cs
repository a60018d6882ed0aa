/*
 * Studio view for framing a truck photo. Its own camera sits under the photographer and mirrors
 * the assistant's truck camera. Each frame it pushes any edits to pose, field of view, image size
 * or clip rect back into the assistant and retakes the off-screen preview if anything changed.
 * Start loads the player's truck from the mypage API and requests the first shot once the truck is
 * attached. onSaveToLocal writes a capture to the cache folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class TruckPhotoStudio : MonoBehaviour {
	[SerializeField]
	private TruckPhotographer truckPhotographer;

	[SerializeField]
	private TruckPhotographerAssistant assistant;

	[SerializeField]
	private Camera myCamera;

	/// <summary>
	/// The assistant seen on the previous frame; when another one is swapped in, its values are
	/// pulled into the studio instead of being overwritten.
	/// </summary>
	private TruckPhotographerAssistant lastAssistant;

	[SerializeField]
	private Image preview;

	[SerializeField]
	private int imageWidth;

	[SerializeField]
	private int imageHeight;

	[SerializeField]
	private Rect clipRect;

	/// <summary>
	/// Set once the truck is attached, which asks Update for one shot. Because the field is
	/// serialized, turning it on in the inspector also triggers a shot.
	/// </summary>
	[SerializeField]
	private bool takeIt;

	private void Awake() {
		takeIt = false;
		// worldPositionStays false keeps the local values copied next, so the camera pose is taken
		// relative to truckPhotographer.
		myCamera.transform.SetParent (truckPhotographer.transform, false);
		myCamera.transform.localPosition = assistant.truckCamera.transform.localPosition;
		myCamera.transform.localRotation = assistant.truckCamera.transform.localRotation;
		myCamera.cullingMask = assistant.truckCamera.cullingMask;
		myCamera.fieldOfView = assistant.truckCamera.fieldOfView;
	}

	// Use this for initialization
	void Start () {
		imageWidth = assistant.imageWidth;
		imageHeight = assistant.imageHeight;
		clipRect = assistant.clipRect;
		mypageApi.getMypage(this, (error, res) => {
			if(error != null) {
				Debug.LogError(error.message);
			} else if(res != null) {
				var result = res.result;
				var body = result.body;
				TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, body.partsInfoList, (truckObject) => {
					truckPhotographer.AttachTruck(truckObject);
					takeIt = true;
				});
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
		bool needTakePhoto = false;

		// Skipped on the first frame, while lastAssistant is still null. This must run before the
		// push checks below; otherwise the old studio values would overwrite the newly assigned
		// assistant.
		if(lastAssistant && lastAssistant != assistant) {
			imageWidth = assistant.imageWidth;
			imageHeight = assistant.imageHeight;
			clipRect = assistant.clipRect;
			myCamera.fieldOfView = assistant.truckCamera.fieldOfView;
			myCamera.transform.localPosition = assistant.truckCamera.transform.localPosition;
			myCamera.transform.localRotation = assistant.truckCamera.transform.localRotation;
			needTakePhoto = true;
		}
		lastAssistant = assistant;

		// These comparisons are exact, so even a tiny edit counts as a change and retakes the
		// photo.
		if(!myCamera.transform.localPosition.Equals(assistant.truckCamera.transform.localPosition)) {
			assistant.truckCamera.transform.localPosition = myCamera.transform.localPosition;
			needTakePhoto = true;
		}

		if(!myCamera.transform.localRotation.Equals(assistant.truckCamera.transform.localRotation)) {
			assistant.truckCamera.transform.localRotation = myCamera.transform.localRotation;
			needTakePhoto = true;
		}

		if(!myCamera.fieldOfView.Equals(assistant.truckCamera.fieldOfView)) {
			assistant.truckCamera.fieldOfView = myCamera.fieldOfView;
			needTakePhoto = true;
		}

		if(assistant.imageWidth != imageWidth) {
			assistant.imageWidth = imageWidth;
			needTakePhoto = true;
		}

		if(assistant.imageHeight != imageHeight) {
			assistant.imageHeight = imageHeight;
			needTakePhoto = true;
		}

		if(!assistant.clipRect.Equals(clipRect)) {
			assistant.clipRect = clipRect;
			needTakePhoto = true;
		}

		if(takeIt) {
			takeIt = false;
			needTakePhoto = true;
		}

		// Several changes in one frame still start only one capture.
		if(needTakePhoto) {
			StartCoroutine(OnTakePhoto());
		}
	}

	private IEnumerator OnTakePhoto() {
		yield return StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(assistant.truckCamera, assistant.imageWidth, assistant.imageHeight, assistant.clipRect, (bytes) => {
			// LoadImage replaces the size given here with the size of the decoded image.
			var texture = new Texture2D(assistant.imageWidth, assistant.imageHeight, TextureFormat.ARGB32, false);
			texture.LoadImage (bytes);
			preview.sprite = Sprite.Create(texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.0f, 0.0f), 100.0f);
		}));
	}

	public void onSaveToLocal() {
		StartCoroutine(OffScreenRenderer.TakeOffScreenShotCoroutine(assistant.truckCamera, assistant.imageWidth, assistant.imageHeight, assistant.clipRect, (bytes) => {
			// Any file already saved for the same angle is deleted first, so each save replaces
			// it.
			var directory = Application.temporaryCachePath + "/";
			var fileName = "truck_" + assistant.angle + ".png";
			var path = directory + fileName;
			FileInfo fi = new FileInfo(path);
			if (fi.Exists) {
				fi.Delete();
			}
			var stream = File.OpenWrite(path);
			stream.Write(bytes, 0, bytes.Length);
			stream.Close();

			// Only one dialog is shown at a time. While it is open the studio camera is off, and
			// the dialog's button turns it back on. If a dialog already exists, the file is still
			// written but no dialog appears.
			if(GameObject.Find("DebugErrorDialog") == null) {
				var prefab = Resources.Load("DebugErrorDialog") as GameObject;
				var dialog = Instantiate(prefab) as GameObject;
				dialog.name = "DebugErrorDialog";
				myCamera.gameObject.SetActive(false);
				dialog.GetComponentInChildren<Button> ().onClick.AddListener (delegate {
					myCamera.gameObject.SetActive(true);
				});
				dialog.transform.SetParent (this.transform, false);
				dialog.GetComponent<DebugErrorDialog> ().setTitle("ファイルへ保存");
				var body = path + "\nに保存したよ。";
				dialog.GetComponent<DebugErrorDialog> ().setBody(body);
			}
		}));
	}
}
