using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small notice: its text, and a close button that removes it.
/// </summary>
public class Popup : MonoBehaviour {

	public Text text;

	[SerializeField]
	private Button closeButton;

	void Awake() {
		if (closeButton != null) {
			closeButton.onClick.AddListener(onCloseButtonPressed);
		}
	}

	public void onCloseButtonPressed() {
		Destroy(gameObject);
	}
}
