/*
 * Shakes a camera for vibTime seconds after StartVibration, which also spawns a self-destroying
 * copy of fireParticle at the given position and notifies registered listeners. Update rolls the
 * camera around its z axis and offsets it from the pose captured in Start.
 */
using UnityEngine;
using System;

public class DP_WorkCamVibration : MonoBehaviour {
	
	public GameObject Camera;
	private Vector3 initialCamLocalPosition = Vector3.zero;
	private Vector3 initialCamRotationEuler = Vector3.zero;
	public float Vibrange = 2f;
	public float vibTime = 0.8f;
	public ParticleSystem fireParticle;

	public MonoBehaviour extraTarget;
	public string onStartVibrationForExtraTarget;

	private float vibElapsedTime;
	private bool vibration;
	private Action onStartVibrationListeners;
	
	void Start () {
		
		initialCamLocalPosition = Camera.transform.localPosition;
		initialCamRotationEuler = Camera.transform.localRotation.eulerAngles;
	}

	public void StartVibration(Vector3 firePosition)
	{
		vibration = true;
		vibElapsedTime = 0;

		ParticleSystem ps = GameObject.Instantiate(fireParticle);
		ps.gameObject.SetActive(true);
		var destroySelf = ps.gameObject.AddComponent<DP_DestroySelf>();
		destroySelf.time = ps.duration;
		ps.transform.position = firePosition;

		if( onStartVibrationListeners != null )
		{
			onStartVibrationListeners();
		}
		
	}

	public void AddOnStartVibrationListeners( Action listener )
	{
		onStartVibrationListeners += listener;
	}
	
	// Update is called once per frame
	void Update () {
		
		if( vibration )
		{
			vibElapsedTime += Time.deltaTime;

			// Example: with Vibrange 2, a Bounce value of 0.5 and a random factor of 0.25, the
			// roll is 0.25 degrees. The random factor keeps the roll within ±Vibrange/2 times
			// Bounce.
			float curveValue = Vibrange * DP_Mathfx.Bounce(Mathf.Clamp01( vibElapsedTime/vibTime)) * UnityEngine.Random.Range(-.5f, .5f);
			Vector3 vibVec = new Vector3(initialCamRotationEuler.x, initialCamRotationEuler.y, curveValue);
			Camera.transform.localRotation = Quaternion.Euler(vibVec);

			// The offset scales with the roll: x by 0.2 times a random factor in -1 to 1, and z by
			// 2.5 plus ±0.1 jitter, so a 0.25 degree roll moves z by about 0.625.
			Vector3 vel = new Vector3(vibVec.z * .2f * UnityEngine.Random.Range(-1f, 1f), 0, vibVec.z * 2.5f + UnityEngine.Random.Range(-.1f, .1f));
			Camera.transform.localPosition = initialCamLocalPosition + vel;

			if(vibElapsedTime > vibTime){
				vibElapsedTime = 0f;
				vibration = false;
			}
		}
		else
		{
			// When idle, only the position is restored; the rotation keeps the last value set
			// while shaking.
			Camera.transform.localPosition = initialCamLocalPosition;
		}
	}
}
