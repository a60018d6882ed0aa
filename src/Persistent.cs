using UnityEngine;

/// <summary>
/// The objects kept across scenes (/PersistentObjects).
/// </summary>
public static class Persistent {

	/// <summary>
	/// Sets the depth of the UI camera: the Camera on /PersistentObjects/UICamera, else the first
	/// Camera under /PersistentObjects.
	/// </summary>
	public static void setUICameraDepth(float depth) {
		Camera uiCamera = null;
		GameObject cameraObject = GameObject.Find ("/PersistentObjects/UICamera");
		if (cameraObject != null) {
			uiCamera = cameraObject.GetComponent<Camera> ();
		}
		if (uiCamera == null) {
			GameObject persistentObjects = GameObject.Find ("/PersistentObjects");
			if (persistentObjects != null) {
				uiCamera = persistentObjects.GetComponentInChildren<Camera> ();
			}
		}
		if (uiCamera == null) {
			Debug.LogWarning ("Persistent.setUICameraDepth: no UI camera under /PersistentObjects");
			return;
		}
		uiCamera.depth = depth;
	}
}
