using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A plain dialog with a title, a body text and a close button, for errors and debug notices.
/// </summary>
public class DebugErrorDialog : MonoBehaviour {

	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text bodyText;
	[SerializeField]
	private Button closeButton;

	/// <summary>
	/// true: closing only hides the dialog (the shared one is reused); false: it is destroyed.
	/// </summary>
	public bool isHideOnClose;

	void Awake() {
		if (closeButton != null) {
			closeButton.onClick.AddListener(onCloseButtonPressed);
		}
	}

	public void setTitle(string title) {
		if (titleText != null) {
			titleText.text = title;
		}
	}

	public void setBody(string body) {
		if (bodyText != null) {
			bodyText.text = body;
		}
	}

	public void onCloseButtonPressed() {
		if (isHideOnClose) {
			gameObject.SetActive(false);
		} else {
			Destroy(gameObject);
		}
	}
}
