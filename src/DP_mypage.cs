/*
 * Runs a car showcase scene. Start loads the YD_scene and YD_env_cutC prefabs from Resources and
 * finds the light, camera, flags and environment meshes by name. It hides the camera while setup
 * runs, then either enters garage mode or saves a screenshot and starts the intro. After that,
 * LateUpdate reads the car Animator's current base-layer state each frame and, keyed to cut_A to
 * cut_D and cut_STILL, switches meshes, flag speeds, smoke and lighting, and turns input into
 * Animator bools. The camera, car and environment Animators share the bool names in stateList.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DP_mypage : MonoBehaviour {

	public bool garageMode;

	private GameObject sceneObject;
	private GameObject sceneDirLight;
	private GameObject cameraObject;

	private GameObject envObjCutC;

	private GameObject envMeshObjCutA;
	private GameObject envMeshObjCutC;

	private GameObject flagsRootObj;

	private Animator flagAnimatorA;
	private Animator flagAnimatorB;
	private Animator flagAnimatorC;
	private Animator flagAnimatorD;
	private Animator flagAnimatorE;

	private Animator envAnimator;

	private List<string> stateList;

	/// <summary>
	/// These are full-path hashes, compared against AnimatorStateInfo.nameHash in LateUpdate. The
	/// state names must match the controller's Base Layer states.
	/// </summary>
	private static int state_cut_A = Animator.StringToHash ("Base Layer.cut_A");
	private static int state_cut_B = Animator.StringToHash ("Base Layer.cut_B");
	private static int state_cut_C = Animator.StringToHash ("Base Layer.cut_C");
	private static int state_cut_D = Animator.StringToHash ("Base Layer.cut_D");
	private static int state_cut_STILL = Animator.StringToHash ("Base Layer.cut_STILL");

	private Vector3 initialSceneDirLightEulerAngles;
	private Vector3 cut3EulerAngles;
	private Vector3 cutDEulerAngles;

	private Color initialDirLightColor;
	private Color garageDirLightColor;

	private Light ligComponent;

	// ======================================== << car >>
	private GameObject root_usercar;
	private GameObject carSetupObject;
	private GameObject chassisObject;
	private GameObject Wheel_FL;
	private GameObject Wheel_FR;
	private GameObject Wheel_RL;
	private GameObject Wheel_RR;
	private BoxCollider WheelBC_F;
	private BoxCollider WheelBC_R;

	private GameObject carSmokeObject;
	private ParticleSystem carSmokeParticle;

	private Transform chassisHeightAdjuster;

	private Vector3 root_usercar_prevPosition = new Vector3 (0, 0, 0);

	private float targetRollValue = 0f;

	private Animator carAnimator;

	private Vector3 initialCameraLocalPosition = new Vector3 (0, 0, 0);

	private Animator cameraAnimator;

	private bool playCarSmoke = true;

	private Quaternion initialChassisHeightAdjusterLocalRotation = Quaternion.identity;
	private Quaternion initialWheelFLRotation = Quaternion.identity;
	private Quaternion initialWheelFRRotation = Quaternion.identity;

	// ======================================== << end >>

	//	Setup for road eel anim.
	private GameObject eel_road_bone1;
	private GameObject eel_road_bone2;
	private GameObject eel_road_bone3;
	private GameObject eel_road_bone4;
	private GameObject eel_road_bone5;
	private GameObject eel_road_bone6;

	/// <summary>
	/// Rescales a viewport strip designed for a width:height layout so it fits the real screen
	/// aspect. With the 640×960 design (1.5) on a 1125×2436 screen (about 2.165), fmt is about
	/// 1.443, y becomes about 0.341 and height about 0.388. On a 1.5 screen the rect is unchanged.
	/// </summary>
	private Rect setCameraRect(Camera cam, float width, float height) {
		Rect rect = new Rect (0f, 0.27f, 1f, 0.56f);
		float aspect = height / width;

		float screenAspect = (float)Screen.height / (float)Screen.width;	//	screen aspect ratio

		float fmt = screenAspect / aspect;

		float up = 0.50f - rect.y;

		float new_up = up / fmt;

		rect.y = 0.50f - new_up;
		rect.height = (rect.height / fmt);

		return rect;
	}

	/// <summary>
	/// Depth-first, pre-order search that returns the first object whose name matches, or null if
	/// none does. Exact mode uses CompareTo; otherwise any substring match counts.
	/// </summary>
	public GameObject findObject (GameObject obj, string name, bool exactMatch = true) {

		if (exactMatch) {
			if (obj.name.CompareTo (name) == 0) {
				return obj;
			}
		} else {
			if (obj.name.Contains (name)) {
				return obj;
			}
		}

		for (int i = 0; i < obj.transform.childCount; i++) {
			Transform _child = obj.transform.GetChild (i);
			GameObject _retObject = findObject (_child.gameObject, name, exactMatch);
			if (_retObject != null) {
				return _retObject;
			}
		}
		return null;

	}

	// Use this for initialization
	IEnumerator Start () {

		carSetupObject = new GameObject ("carSetupObject");

		sceneObject = Instantiate (Resources.Load ("YD_scene"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		sceneDirLight = findObject (sceneObject, "YD_dirLight");

		envMeshObjCutA = findObject (sceneObject, "ground");

		envObjCutC = Instantiate (Resources.Load ("YD_env_cutC"), new Vector3 (0, 0, 0), Quaternion.Euler (270f, 0f, 0f)) as GameObject;

		envMeshObjCutC = findObject (envObjCutC, "root_mesh_envCutC");
		cameraObject = findObject (sceneObject, "Camera");

		//	Flags.
		flagsRootObj = findObject (sceneObject, "YD_flags");

		GameObject flagObj = findObject (sceneObject, "YD_flag_A");
		flagAnimatorA = flagObj.GetComponent<Animator> ();
		flagObj = findObject (sceneObject, "YD_flag_B");
		flagAnimatorB = flagObj.GetComponent<Animator> ();
		flagObj = findObject (sceneObject, "YD_flag_C");
		flagAnimatorC = flagObj.GetComponent<Animator> ();
		flagObj = findObject (sceneObject, "YD_flag_D");
		flagAnimatorD = flagObj.GetComponent<Animator> ();
		flagObj = findObject (sceneObject, "YD_flag_E");
		flagAnimatorE = flagObj.GetComponent<Animator> ();

		initialCameraLocalPosition = cameraObject.transform.localPosition;

		initialSceneDirLightEulerAngles = new Vector3 (0f, 0f, 0f);
		initialSceneDirLightEulerAngles = sceneDirLight.transform.localEulerAngles;
		cut3EulerAngles = new Vector3 (53.8f, 279.17f, 137.43f);
		cutDEulerAngles = new Vector3 (60f, 180f, 100f);

		initialDirLightColor = new Color (1f, 1f, 1f);
		garageDirLightColor = new Color (1f, 0.972f, 0.91f);
		ligComponent = sceneDirLight.GetComponent<Light> ();

		cameraAnimator = sceneObject.GetComponent<Animator> ();
		envAnimator = envObjCutC.GetComponent<Animator> ();

		stateList = new List<string> ();
		stateList.Add ("touch");
		stateList.Add ("garage");
		stateList.Add ("mypage");
		stateList.Add ("garageMode");
		stateList.Add ("reset");

		//未設定で初期状態では区画A
		envMeshObjCutA.SetActive (true);
		flagsRootObj.SetActive (true);

		envMeshObjCutC.SetActive (false);

		//背景オーバーレイカメラが途中からかぶるのでカメラを消しておいてから作業をする
		Camera cam = cameraObject.GetComponent<Camera> ();
		// The viewport is fitted to a 640×960 layout before the camera is switched off for setup.
		cam.rect = setCameraRect (cam, 640f, 960f);
		cameraObject.SetActive (false);

		// Setup waits on changeParts, which yields a single frame.
		yield return StartCoroutine (this.changeParts ()); // << car >>

		// All shared state bools are cleared on the three Animators before the camera is shown
		// again.
		SetAllBoolFalse ();

		cameraObject.SetActive (true);


		if (garageMode) {
			carAnimator.SetBool ("garageMode", true);
			cameraAnimator.SetBool ("garageMode", true);
		} else {
			// Outside garage mode, the screenshot is taken before the start bools begin the intro
			// animations.
			yield return StartCoroutine (this.takeSelfPortrait ());	//	Takes the screenshot for this app.

			carAnimator.SetBool ("start", true);
			cameraAnimator.SetBool ("start", true);
		}
	}

	IEnumerator takeSelfPortrait () {

		// The scene camera is disabled while UploadPNG captures the frame and is re-enabled
		// afterwards.
		cameraObject.SetActive (false);

		yield return StartCoroutine (this.UploadPNG ());
		cameraObject.SetActive (true);
	}

	IEnumerator UploadPNG (string fileName = "") {
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame ();

		// Create a texture the size of the screen, RGB24 format
		int width = 500;
		// The capture is 500 × 354 pixels read from the bottom-left of the finished frame.
		int height = (int)(width * 0.708f);

		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);

		// Read screen contents into the texture
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();

		// Encode texture into PNG
		byte[] bytes = tex.EncodeToPNG ();
		Destroy (tex);

		UTF8Encoding ue = new System.Text.UTF8Encoding ();
		// The PNG bytes, followed by the salt bytes, are hashed with SHA-1 and formatted as 40
		// lowercase hex characters.
		byte[] salt = ue.GetBytes ("SALT_PLACEHOLDER");

		List<byte> mergedList = new List<byte> (bytes.Length + salt.Length);
		mergedList.AddRange (bytes);
		mergedList.AddRange (salt);

		byte[] mergedBytes = mergedList.ToArray ();

		SHA1 sha = new SHA1CryptoServiceProvider ();
		byte[] hashBytes = sha.ComputeHash (mergedBytes);

		string hashStr = string.Empty;

		foreach (byte b in hashBytes) {
			hashStr += string.Format ("{0,0:x2}", b);
		}

		// By default the file goes to SavedScreen.png in the folder above Application.dataPath.
		// Access and IO errors are only logged as warnings; other exceptions propagate.
		string pictureFileName = fileName;
		if (pictureFileName == string.Empty) {
			pictureFileName = Application.dataPath + "/../SavedScreen.png";
		}

		try {
			File.WriteAllBytes (pictureFileName, bytes);
		} catch (UnauthorizedAccessException e) {
			Debug.LogWarning (e.Message);
		} catch (IOException e) {
			Debug.LogWarning (e.Message);
		}

		yield return null;
	}

	/// <summary>
	/// Re-arms the smoke and sets the start bools after changeParts finishes.
	/// </summary>
	IEnumerator changeParts_tmp () {
		yield return StartCoroutine (this.changeParts ());

		playCarSmoke = true;

		carAnimator.SetBool ("start", true);
		cameraAnimator.SetBool ("start", true);
	}

	IEnumerator changeParts () {

		yield return null;
	}

	void setCameraPos () {
		if (cameraObject == null) {
			return;
		}
	}

	// Update is called once per frame
	void LateUpdate () {

		if (carAnimator == null)
			return;

		AnimatorStateInfo state = carAnimator.GetCurrentAnimatorStateInfo (0);

		// Wheel spin follows the car's z travel since the previous frame. Travel of 0.01 or less,
		// including backward motion, counts as zero, and in cut_C it is forced to 3 every frame.
		// For example, 0.1 of travel with a collider height of 0.6 gives 0.1 / 0.6 × π × 180 ≈
		// 94.2 degrees per frame.
		if (root_usercar) {
			Vector3 _vec = root_usercar.transform.position - root_usercar_prevPosition;
			_vec.y = 0f;

			float travel_distance = _vec.z;
			if (travel_distance <= 0.01f)
				travel_distance = 0f;

			if (state.nameHash == state_cut_C)
				travel_distance = 3f;

			root_usercar_prevPosition = root_usercar.transform.position;

			float wheelforward = ((float)travel_distance / WheelBC_F.size.y) * Mathf.PI * 180f;

			Wheel_FL.transform.Rotate (Vector3.right * wheelforward);
			Wheel_FR.transform.Rotate (Vector3.right * wheelforward);

			wheelforward = ((float)travel_distance / WheelBC_R.size.y) * Mathf.PI * 180f;
			Wheel_RL.transform.Rotate (Vector3.right * wheelforward);
			Wheel_RR.transform.Rotate (Vector3.right * wheelforward);
		}

		if (!garageMode) {
			// GetButton is true on every frame the button is held. The touch bools are only set
			// after cut_A has played through once.
			if (Input.GetButton ("Fire1")) {
				if (state.nameHash == state_cut_A && state.normalizedTime >= 1f) {
					cameraAnimator.SetBool ("touch", true);
					envAnimator.SetBool ("touch", true);
					carAnimator.SetBool ("touch", true);
				}
			}

			// A new coroutine starts on each frame Fire2 is held.
			if (Input.GetButton ("Fire2")) {
				//変更
				StartCoroutine (this.changeParts_tmp ());
			}

		} else {
			// In garage mode, input is accepted only once the current state has played through.
			// The car gets mypage from cut_D or exitGarage from cut_STILL.
			if (state.normalizedTime >= 1.0f) {
				if (Input.GetButton ("Fire1")) {
					cameraAnimator.SetBool ("mypage", true);

					if (state.nameHash == state_cut_D) {
						carAnimator.SetBool ("mypage", true);
					} else if (state.nameHash == state_cut_STILL) {
						carAnimator.SetBool ("exitGarage", true);
					}
				}

				//set car here
				if (Input.GetButton ("Fire2")) {
					StartCoroutine (this.changeParts ()); // << car >>
				}
			}

		}

		if (state.nameHash == state_cut_A) {

			if (!garageMode) {

				envMeshObjCutA.SetActive (true);
				flagsRootObj.SetActive (true);

				envMeshObjCutC.SetActive (false);

				if (carSmokeObject) {
					carSmokeObject.SetActive (true);
				}

				// Smoke plays once each time playCarSmoke is re-armed, not on every frame of
				// cut_A.
				if (playCarSmoke) {
					if (carSmokeParticle) {
						carSmokeParticle.Play ();
					}
					playCarSmoke = false;
				}

				// Later checks override earlier ones, so each flag first speeds up to 5 and then
				// slows down. At normalizedTime 0.45, flag A is at 0.5, flags B to D are at 5, and
				// flag E is unchanged.
				if (state.normalizedTime > 0.1f) {
					flagAnimatorA.speed = 5f;
				}
				if (state.normalizedTime > 0.2f) {
					flagAnimatorB.speed = 5f;
				}
				if (state.normalizedTime > 0.3f) {
					flagAnimatorC.speed = 5f;
				}
				if (state.normalizedTime > 0.4f) {
					flagAnimatorD.speed = 5f;
				}
				if (state.normalizedTime > 0.5f) {
					flagAnimatorE.speed = 5f;
				}

				if (state.normalizedTime > 0.4f) {
					flagAnimatorA.speed = 0.5f;
				}
				if (state.normalizedTime > 0.5f) {
					flagAnimatorB.speed = 0.6f;
				}
				if (state.normalizedTime > 0.6f) {
					flagAnimatorC.speed = 0.8f;
				}
				if (state.normalizedTime > 0.7f) {
					flagAnimatorD.speed = 0.4f;
				}
				if (state.normalizedTime > 0.8f) {
					flagAnimatorE.speed = 0.6f;
				}

				sceneDirLight.transform.localEulerAngles = initialSceneDirLightEulerAngles;
				ligComponent.color = initialDirLightColor;

			} else {
				// In garage mode, reaching cut_A hides the chassis and freezes both Animators.
				chassisObject.SetActive (false);

				cameraAnimator.speed = 0f;
				carAnimator.speed = 0f;
			}

		}

		if (!garageMode) {
			if (state.nameHash == state_cut_B) {
				//Reset car ground state.
				if (carSmokeParticle != null && carSmokeParticle.isStopped) {
					playCarSmoke = true;
				}

				if (state.normalizedTime >= 0.1f && playCarSmoke) {
					if (carSmokeParticle) {
						carSmokeParticle.Play ();
					}
					playCarSmoke = false;
				}
			}
		}

		// While cut_C plays, the scene swaps to the cut C environment, stops and clears the smoke,
		// clears all shared bools every frame and turns the light.
		if (state.nameHash == state_cut_C) {
			carSmokeObject.SetActive (false);
			if (carSmokeParticle) {
				carSmokeParticle.Stop ();
				carSmokeParticle.Clear ();
			}
			playCarSmoke = true;

			envMeshObjCutA.SetActive (false);
			flagsRootObj.SetActive (false);

			envMeshObjCutC.SetActive (true);

			SetAllBoolFalse ();

			sceneDirLight.transform.localEulerAngles = cut3EulerAngles;
		}

		// cut_D hides every environment mesh, drops the garage bools and applies the garage light
		// angle and colour.
		if (state.nameHash == state_cut_D) {
			envMeshObjCutA.SetActive (false);
			flagsRootObj.SetActive (false);
			envMeshObjCutC.SetActive (false);

			cameraAnimator.SetBool ("garage", false);
			carAnimator.SetBool ("garage", false);

			sceneDirLight.transform.localEulerAngles = cutDEulerAngles;
			ligComponent.color = garageDirLightColor;
		}

	}

	/// <summary>
	/// Each key in stateList is cleared on all three Animators; if any of them is null, the call
	/// throws.
	/// </summary>
	private void SetAllBoolFalse () {
		foreach (string key in stateList) {
			cameraAnimator.SetBool (key, false);
			carAnimator.SetBool (key, false);
			envAnimator.SetBool (key, false);
		}
	}

}
