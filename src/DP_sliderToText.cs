/*
 * Shows the slider value in a text label with decimals fraction digits. It updates on enable, on
 * each change, and also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class DP_sliderToText : MonoBehaviour {

    public Slider slider;
    public Text text;
    public byte decimals = 2;

	void OnEnable () {
		slider.onValueChanged.AddListener (ChangeValue);
		ChangeValue (slider.value);
	}

	void OnDisable () {
		slider.onValueChanged.RemoveAllListeners ();
	}

	void ChangeValue (float value) {
		text.text = value.ToString("n" + decimals);
	}
}
