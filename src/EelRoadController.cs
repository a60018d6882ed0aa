/*
 * Each frame, drives a chain of bones from the user truck's steering pivot and from a slowly
 * wandering pitch value. Bone 0 rolls with the steering. Bone 1 takes the pitch plus a
 * counter-roll that is offset by the camera stand's yaw, and every later bone copies bone 1.
 * undulationRate gives the pitch as a fraction, which EnvController reads.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class EelRoadController : MonoBehaviour
{
	public GameObject[] bones;

	public bool autoUndulation = true;

	private float undulationTargetDeg;

	private float undulationDeg;

	private float undulationDegRange;

	public GameObject camstandObject;

	public float maxUndulationDeg;

	public float minUndulationDeg = -8f;

	private Vector3 srcVector = Vector3.forward;

	private float undulationDegSmoothTime = 2.2f;

	private float undulationDegVelocity = 0.5f;

	private void Start()
	{
		// The range is the sum of the absolute limits, which equals max minus min only while min ≤
		// 0 ≤ max; with the defaults of -8 and 0 it is 8.
		this.undulationDegRange = Mathf.Abs(this.minUndulationDeg) + Mathf.Abs(this.maxUndulationDeg);
	}

	public float undulationRate()
	{
		// Example with limits -8 and 0: a pitch of -2 gives (-2 + 8) / 8 = 0.75.
		return (this.undulationDeg - this.minUndulationDeg) / this.undulationDegRange;
	}

	private void Update()
	{
		// Nothing moves until the user truck's parts are available.
		TruckManager.TruckParts truckPartsRefs = TruckManager.GetTruckPartsRefs(TruckManager.TruckType.UserTruck);
		if (truckPartsRefs == null)
		{
			return;
		}
		if (this.autoUndulation)
		{
			// A new random target is drawn whenever the damped velocity is below 0.001, so the
			// pitch keeps wandering between the limits.
			if (this.undulationDegVelocity < 0.001f)
			{
				this.undulationTargetDeg = UnityEngine.Random.Range(this.minUndulationDeg, this.maxUndulationDeg);
			}
			this.undulationDeg = Mathf.SmoothDamp(this.undulationDeg, this.undulationTargetDeg, ref this.undulationDegVelocity, this.undulationDegSmoothTime);
		}
		else
		{
			this.undulationDeg = -2f;
		}
		GameObject steer = truckPartsRefs.pivots.steer;
		// Needs at least three bones and a steering pivot; camstandObject is used without a check.
		if (this.bones != null && this.bones.Length > 2 && steer)
		{
			Quaternion rotation = steer.transform.rotation;
			float num = rotation.eulerAngles.y;
			num = Mathf.DeltaAngle(0f, num);
			float num2 = -this.camstandObject.transform.localRotation.eulerAngles.y;
			// The camera stand yaw is negated, wrapped to ±180 and scaled; a yaw of 30 gives -30 /
			// 30 + 3 = 2 degrees of extra roll.
			num2 = Mathf.DeltaAngle(0f, num2) / 30f + 3f;
			Vector3 euler = new Vector3(0f, 0f, num * 0.7f);
			Vector3 euler2 = new Vector3(this.undulationDeg, 0f, -num * 0.5f + num2);
			Quaternion quaternion = Quaternion.Euler(euler);
			Quaternion quaternion2 = Quaternion.Euler(euler2);
			// Slerping by three times the frame time eases each bone toward its target instead of
			// snapping it there.
			this.bones[0].transform.localRotation = Quaternion.Slerp(this.bones[0].transform.localRotation, quaternion, Time.deltaTime * 3f);
			this.bones[1].transform.localRotation = Quaternion.Slerp(this.bones[1].transform.localRotation, quaternion2, Time.deltaTime * 3f);
			for (int i = 2; i < this.bones.Length; i++)
			{
				this.bones[i].transform.localRotation = this.bones[1].transform.localRotation;
			}
		}
	}
}
