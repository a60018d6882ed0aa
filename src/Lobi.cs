/*
 * Opens Lobi through a new NativeUtils instance when its button is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Lobi : MonoBehaviour {
	public void OnLobiButtonDown () {
		NativeUtils n = new NativeUtils ();
		n.OpenLobi ();
	}
}
