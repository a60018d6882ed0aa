/*
 * Shakes a camera by rolling it around its starting local orientation, and spawns a fire particle
 * at an offset from this object. Start records the camera's initial local position and angles.
 * Update adds the roll to those values and restores them once vibTime passes, so Start must run
 * before any shake. StartVibration also calls damage on the scrap dragon damage controller, and
 * ExecShakeEffect forwards to a UI camera shake.
 */
using System;
using UnityEngine;

public class DP_camVibration_scrapDragon : MonoBehaviour
{
	public GameObject cam;

	public float Vibrange = 2;

	public float vibTime = 0.8f;

	public ParticleSystem fireParticle;

	public Vector3 firePositionOffset = new Vector3(0.5f, 1.6f, -2.8f);

	private float vibElapsedTime;

	private bool vibration;

	[SerializeField]
	private BattleUiCamera uiCamera;

	[SerializeField]
	private ScrapDragonDamageController scrapDragonDamageController;

	private Vector3 camInitialLocalPosition;

	private Vector3 camInitialLocalRotation;

	private void Start()
	{
		this.camInitialLocalPosition = this.cam.transform.localPosition;
		// Local angles are stored, matching how the shake applies them as local rotation.
		this.camInitialLocalRotation = this.cam.transform.localEulerAngles;
	}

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
		this.scrapDragonDamageController.damage();
	}

	private void Update()
	{
		if (vibration)
		{
			vibElapsedTime += Time.deltaTime;
			// Only z changes: it is the initial roll plus Vibrange times Bounce of clamped
			// progress times a random factor in -0.5..0.5. With Vibrange 2, the added roll is at
			// most one times the Bounce value either way.
			Vector3 vector = new Vector3(this.camInitialLocalRotation.x, this.camInitialLocalRotation.y, this.camInitialLocalRotation.z + Vibrange * DP_Mathfx.Bounce(Mathf.Clamp01(vibElapsedTime / vibTime)) * UnityEngine.Random.Range(-0.5f, 0.5f));
			this.cam.transform.localRotation = Quaternion.Euler(vector);
			if (vibElapsedTime > vibTime)
			{
				vibElapsedTime = 0f;
				vibration = false;
				this.cam.transform.localPosition = this.camInitialLocalPosition;
				this.cam.transform.localEulerAngles = this.camInitialLocalRotation;
			}
		}
	}

	public void ExecShakeEffect()
	{
		this.uiCamera.ExecShakeEffect();
	}
}
