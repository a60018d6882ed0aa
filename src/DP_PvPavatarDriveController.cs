/*
 * Turns the steer pivot's yaw into the avatar Animator's idle_turnLR value each frame, and removes
 * itself once pvp_battle_instance is null.
 */
using UnityEngine;

// for PvP

public class DP_PvPavatarDriveController : MonoBehaviour {

	public pvp_battle pvp_battle_instance;
	public GameObject  steer_pivot;

	public Animator		avatarAnimator;
	public float avatarDir = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Destroy is deferred to the end of the frame, so the steering update below still runs
		// this frame.
		if (pvp_battle_instance == null) {
			Destroy (this.gameObject.GetComponent<DP_PvPavatarDriveController> ());
		}

		if(avatarAnimator != null && steer_pivot != null){
			Quaternion rt = steer_pivot.transform.rotation;
			// Example: yaw 350 with avatarDir 1 gives -350, DeltaAngle gives 10, 10/25 is 0.4, and
			// sin(0.4π) is about 0.951.
			float apa = -rt.eulerAngles.y * avatarDir;
			apa = Mathf.DeltaAngle (0.0f, apa) / 25.0f;
			float sin_deg = Mathf.Sin(apa * Mathf.PI);
			avatarAnimator.SetFloat("idle_turnLR", sin_deg);
		}
	}
}
