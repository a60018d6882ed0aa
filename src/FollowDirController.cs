/*
 * Yaws this object to trail the scrap dragon's world yaw, smoothed with SmoothDampAngle in
 * LateUpdate, after every Update has run.
 */
using System;
using UnityEngine;

public class FollowDirController : MonoBehaviour
{
	public Transform scrapDragonTransform;

	private float orbitSmoothTime = 0.6f;

	private Vector3 orbitVelocity = Vector3.zero;

	private Vector3 targetEulerAngle = new Vector3(0f, 180f, 0f);

	private Vector3 targetOrbitEuler = new Vector3(0f, 180f, 0f);

	private void Awake()
	{
	}

	private void LateUpdate()
	{
		this.targetOrbitEuler = this.scrapDragonTransform.eulerAngles;
		// The smooth time is rescaled randomly each frame to 0.36–0.84 s, so the lag varies.
		this.targetEulerAngle.y = Mathf.SmoothDampAngle(this.targetEulerAngle.y, this.targetOrbitEuler.y, ref this.orbitVelocity.y, this.orbitSmoothTime * UnityEngine.Random.Range(0.6f, 1.4f));
		base.transform.localRotation = Quaternion.Euler(0f, this.targetEulerAngle.y, 0f);
	}
}
