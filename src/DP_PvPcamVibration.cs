/*
 * Shakes the camera with a roll and a position jitter for vibTime seconds after StartVibration.
 * StartVibration also spawns a copy of fireParticle and calls the registered listeners. The
 * component removes itself if either reference is missing.
 */
using UnityEngine;

public class DP_PvPcamVibration : MonoBehaviour {
	public GameObject 	Camera;
	public ParticleSystem fireParticle;
	public float Vibrange = 2, vibTime = 0.8f;

	float vibElapsedTime;
	bool vibration;

	// Use this for initialization
	void Start () {
	}

	void StartVibration() {
		vibration = true;
		vibElapsedTime = 0;

		var effect = Instantiate(fireParticle);
		effect.gameObject.SetActive(true);

		// The helper gets the particle system's duration as its time.
		var destroySelf = effect.gameObject.AddComponent<DP_DestroySelf>();
		destroySelf.time = effect.duration;

		if (onStartVibrationListeners != null)
		{
			onStartVibrationListeners();
		}
	}

	event System.Action onStartVibrationListeners;
	public void AddOnStartVibrationListeners(System.Action listener) {
		onStartVibrationListeners += listener;
	}

	// Update is called once per frame
	void Update () {
		if (Camera == null || fireParticle == null) {
			Destroy (this.gameObject.GetComponent<DP_PvPcamVibration> ());
		}

		
		if ( vibration ) {
			vibElapsedTime += Time.deltaTime;
			
			// Roll is Vibrange times the bounce curve at normalized time, clamped to 0..1, times a
			// random factor in ±0.5.
			Vector3 rotVec = new Vector3 ( 0,0,Vibrange*DP_Mathfx.Bounce(Mathf.Clamp01(vibElapsedTime/vibTime))*Random.Range(-0.5f,0.5f) );		
			Camera.transform.localRotation = Quaternion.Euler(rotVec);
			// The offset comes from the roll: x is up to ±0.2×roll, and z is 2.5×roll plus up to
			// ±0.1.
			Camera.transform.localPosition = new Vector3( rotVec.z*0.2f*Random.Range(-1.0f,1.0f), 0, rotVec.z*2.5f + Random.Range(-0.1f,0.1f));
			
			// When the shake ends, the camera keeps its last rotation and position; nothing resets
			// them.
			if ( vibElapsedTime > vibTime ) {
				vibElapsedTime = 0;
				vibration = false;
			}
		}
	}
}
