/*
 * One on/off row with separate on and off buttons whose sprites mirror the state. OnToggle sets
 * the state, logs the index when the row is turned on and calls the single registered handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingToggleCell : MonoBehaviour {
	public Button onButton;
	public Button offButton;
	public int cellIndex;
	public Text titleText;
	public Sprite selectedImage;
	public Sprite unSelectedImage;
	public Image onButtonImage;
	public Image offButtonImage;

	private bool _enabled;
	/// <summary>
	/// Hides MonoBehaviour.enabled, so setting it changes only the stored flag and the sprites and
	/// never enables or disables the component.
	/// </summary>
	public bool enabled {
		set {
			_enabled = value;
			onButtonImage.sprite = value ? selectedImage : unSelectedImage; 
			offButtonImage.sprite = value ? unSelectedImage : selectedImage;
		}
		get {
			return _enabled;
		}
	}
	public int enabledInt {
		get {
			return _enabled ? 1 : 0;
		}
	}

	public string title {
		set {
			titleText.text = value;
		}
	}

	public delegate void onToggleButtonPressDelegate();
	private event onToggleButtonPressDelegate onToggleButtonPressEvent;
	public void setOnToggleButtonPressEvent(onToggleButtonPressDelegate e) {
		onToggleButtonPressEvent = e;
	}

	public void OnToggle(bool isOn) {
		this.enabled = isOn;
		if (isOn) {
			Setting.__tap (cellIndex);
		}
		if (onToggleButtonPressEvent != null) {
			onToggleButtonPressEvent ();
		}
	}
}
