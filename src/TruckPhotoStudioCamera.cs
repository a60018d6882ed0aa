using UnityEngine;

/// <summary>
/// Empty camera component; it only marks an object.
/// </summary>
public class TruckPhotoStudioCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
