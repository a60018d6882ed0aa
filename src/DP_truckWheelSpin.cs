/*
 * Spins this object about local X from the clock; e.g. time fraction 0.5 gives 471.24 mod 360 =
 * 111.24°.
 */
using UnityEngine;

public class DP_truckWheelSpin : MonoBehaviour {
	const float wheelSpinDelta = 942.47784f;
	
	// Use this for initialization
	void Start () {
	}
	
	void LateUpdate() {
		gameObject.transform.localRotation = Quaternion.Euler ( (Time.time % 1) * wheelSpinDelta  % 360.0f, 0, 0 ); 
	}
}
