/*
 * Shakes a camera for a fixed time once StartVibration runs, and at the same moment spawns a fire
 * particle at an offset from this object. StartVibration raises the flag and resets the timer that
 * Update reads. Each frame, Update rolls and shifts the camera until vibTime passes.
 * ExecShakeEffect only forwards to a separate UI camera's shake.
 */
using System;
using UnityEngine;

public class DP_camVibration : MonoBehaviour
{
	public GameObject Camera;

	public float Vibrange = 2;

	public float vibTime = 0.8f;

	public ParticleSystem fireParticle;

	public Vector3 firePositionOffset = new Vector3(0.5f, 1.6f, -2.8f);

	private float vibElapsedTime;

	private bool vibration;

	[SerializeField]
	private BattleUiCamera uiCamera;

	private void StartVibration()
	{
		vibration = true;
		vibElapsedTime = 0f;
		ParticleSystem particleSystem = UnityEngine.Object.Instantiate(fireParticle);
		particleSystem.gameObject.SetActive(true);
		DP_DestroySelf dP_DestroySelf = particleSystem.gameObject.AddComponent<DP_DestroySelf>();
		dP_DestroySelf.time = particleSystem.duration;
		Vector3 position = base.transform.position;
		position += firePositionOffset;
		particleSystem.transform.position = position;
	}

	private void Update()
	{
		if (vibration)
		{
			vibElapsedTime += Time.deltaTime;
			// The roll is Vibrange times Bounce of progress clamped to 0..1, times a random sign
			// and size; with vibTime 0.8 and 0.4 s elapsed, Bounce receives 0.5.
			Vector3 vector = new Vector3(0f, 0f, Vibrange * DP_Mathfx.Bounce(Mathf.Clamp01(vibElapsedTime / vibTime)) * UnityEngine.Random.Range(-0.5f, 0.5f));
			Camera.transform.localRotation = Quaternion.Euler(vector);
			Camera.transform.localPosition = new Vector3(vector.z * 0.2f * UnityEngine.Random.Range(-1f, 1f), 0f, vector.z * 2.5f + UnityEngine.Random.Range(-0.1f, 0.1f));
			if (vibElapsedTime > vibTime)
			{
				vibElapsedTime = 0f;
				vibration = false;
			}
		}
	}

	public void ExecShakeEffect()
	{
		uiCamera.ExecShakeEffect();
	}
}
