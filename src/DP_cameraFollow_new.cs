/*
 * Drives a follow camera rig each frame. The object this script sits on moves toward a point on
 * the cabin or the avatar head, and its child cam object slides along its local z to set the
 * viewing distance. The parent crane object drifts toward random targets. Update picks a small
 * random jitter that LateUpdate adds to the follow point. followType selects the target point, the
 * distance, the smoothing times and the ranges for random orbit angles, which are smoothed per
 * axis and applied as this object's local rotation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CysaVelExtensions;

public class DP_cameraFollow_new : MonoBehaviour {
	public GameObject camObject;
	public GameObject camCraneObject;
	public Camera cam;
	public GameObject avatarHeadObject;
	public GameObject cabinObject;

	public DP_camera_follow_type followType;

	/// <summary>
	/// LateUpdate overwrites these smoothing times for each of the three follow types, so the
	/// initial values only last until the first frame that runs one of those branches.
	/// </summary>
	private float smoothTime = 1f;
	private float orbitSmoothTime = 2.5f;
	private Vector3 camstandTargetEulerAngle = Vector3.zero;
	private Vector3 targetOrbitEuler = Vector3.zero;

	/// <summary>
	/// World-space target for the parent crane. It is re-drawn only in birdview mode; in the other
	/// modes it keeps its last value, which is zero at start.
	/// </summary>
	private Vector3 craneDriftTarget = Vector3.zero;
	private Vector3 craneDriftVelocity = Vector3.zero;
	private float craneDriftSmoothTime = 1f;

	private Vector3 orbitVelocity = Vector3.zero;
	private Vector3 velocity = Vector3.zero;

	private Vector3 turbulencePos = Vector3.zero;

	void Awake () {
		// The child objects are looked up by name. The crane is this object's parent, so the
		// script needs a parent transform: at the root, transform.parent is null and the next line
		// throws.
		camObject = CysaVelGameObjectExtensions.findObject (gameObject, "cam");
		camCraneObject = gameObject.transform.parent.gameObject;
		cam = CysaVelGameObjectExtensions.findObject (gameObject, "Camera").GetComponent<Camera> ();
	}

	void Update () {

		// The range check passes on nearly every frame, so the jitter is re-drawn almost every
		// frame, with each axis within ±0.1.
		if (UnityEngine.Random.Range (0f, 100f) > 0.05f) {
			turbulencePos = new Vector3 (
				UnityEngine.Random.Range (-0.1f, 0.1f),
				UnityEngine.Random.Range (-0.1f, 0.1f),
				UnityEngine.Random.Range (-0.1f, 0.1f)
			);
		}

	}
	
	void LateUpdate () {

		Vector3 tPos = Vector3.zero;
		Vector3 tCamPos = new Vector3 (0, 0, 7f);

        // For example, in cabin mode the follow point is cabin-local (0, 2, 0.4) converted to
        // world space, and the cam child sits 8.5 units out on local z.
        if (followType == DP_camera_follow_type.cabin) {

			tPos = cabinObject.transform.TransformPoint (new Vector3 (0f, 2f, 0.4f));

			tCamPos.z = 8.5f;

            smoothTime = 0.3f;
            orbitSmoothTime = 1.5f;

            velocity = Vector3.zero;
        } else if (followType == DP_camera_follow_type.avatar) {

			tPos = avatarHeadObject.transform.TransformPoint (new Vector3 (0f, 0f, 0f));

			turbulencePos = Vector3.zero;

			tCamPos.z = 3f;

            smoothTime = 0.3f;
            orbitSmoothTime = 0.5f;

            velocity = Vector3.zero;

        } else if (followType == DP_camera_follow_type.birdview) {
		
			// Birdview adds a world-space offset instead of using TransformPoint, so the cabin's
			// rotation does not move this target.
			tPos = cabinObject.transform.position + new Vector3 (0, 0, -3);
		
			tCamPos.z = 30;
		
			smoothTime = 0.8f;
			craneDriftSmoothTime = 2f;
			orbitSmoothTime = 1.5f;
		
			velocity = Vector3.zero;
			
		}

		tPos += turbulencePos;

		transform.position = Vector3.SmoothDamp (transform.position, tPos, ref velocity, smoothTime);
		
		// ==================================== << Orbit >>

		if (Mathf.Abs (orbitVelocity.y) < 2f) {

            if (followType == DP_camera_follow_type.cabin) {

				targetOrbitEuler = new Vector3 (
					UnityEngine.Random.Range (-5f, 8f), 
					UnityEngine.Random.Range (-60f, 60f),
					UnityEngine.Random.Range (-5f, 5f)
				);

            } else if (followType == DP_camera_follow_type.avatar) {

				targetOrbitEuler = new Vector3 (
					UnityEngine.Random.Range (-5f, 8f), 
					UnityEngine.Random.Range (-2f, 2f),
					UnityEngine.Random.Range (-5f, 5f)
				);

            } else if (followType == DP_camera_follow_type.birdview) {

				targetOrbitEuler = new Vector3 (
					UnityEngine.Random.Range (-40f, -30f), 
					UnityEngine.Random.Range (-70f, 20f),
					UnityEngine.Random.Range (-10f, 10f)
				);

				// This random distance of 5 to 30 applies only on frames where a new orbit target
				// is drawn; on other frames birdview uses 30.
				tCamPos.z = UnityEngine.Random.Range (5f, 30f);

            }
		}
		
		camObject.transform.localPosition = Vector3.SmoothDamp (camObject.transform.localPosition, tCamPos, ref velocity, smoothTime);

		// The drift target is refreshed once the crane's x drift speed drops below 0.3. Its z
		// component is always 0.
		if (followType == DP_camera_follow_type.birdview && Mathf.Abs (craneDriftVelocity.x) < 0.3f) {
			craneDriftTarget = new Vector3 (
				UnityEngine.Random.Range (-3f, 3f),
				UnityEngine.Random.Range (-3f, 8f),
				UnityEngine.Random.Range (0f, 0f)
			);
		}

		camCraneObject.transform.position = Vector3.SmoothDamp (camCraneObject.transform.position, craneDriftTarget, ref craneDriftVelocity, craneDriftSmoothTime);

		// ================================== << rotate >>

		camstandTargetEulerAngle.x = Mathf.SmoothDampAngle (camstandTargetEulerAngle.x, targetOrbitEuler.x, ref orbitVelocity.x, orbitSmoothTime);
		camstandTargetEulerAngle.y = Mathf.SmoothDampAngle (camstandTargetEulerAngle.y, targetOrbitEuler.y, ref orbitVelocity.y, orbitSmoothTime);
		camstandTargetEulerAngle.z = Mathf.SmoothDampAngle (camstandTargetEulerAngle.z, targetOrbitEuler.z, ref orbitVelocity.z, orbitSmoothTime);

		// Because cam is offset on local z under this object, rotating this object swings the
		// camera around the follow point.
		transform.localRotation = Quaternion.Euler (camstandTargetEulerAngle.x, camstandTargetEulerAngle.y, camstandTargetEulerAngle.z);

	}


}
