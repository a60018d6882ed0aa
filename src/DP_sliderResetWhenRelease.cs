/*
 * Snaps the slider back to zero whenever its value changes and logs each change. OnEnable also
 * resets it immediately.
 */
using UnityEngine;
using UnityEngine.UI;


public class DP_sliderResetWhenRelease : MonoBehaviour {

	public Slider slider;

	void OnEnable () {
		slider.onValueChanged.AddListener (ChangeValue);
		ChangeValue (slider.value);
	}

	void OnDisable () {
		slider.onValueChanged.RemoveAllListeners ();
	}

	void ChangeValue (float value) {
		slider.value = 0.0f;
		Debug.Log ("changed" + slider.value);
	}
}
