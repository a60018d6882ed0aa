using UnityEngine;
using UnityEngine.UI;

public class PostPersonalChatController : MonoBehaviour {

	[SerializeField]
	InputField inputField;

	[SerializeField]
	GameObject checkWindow;

	[SerializeField]
	License licenseInfo;

	string message;

	public delegate void onCheckWindowOKButtonPressedDelegate();
	public event onCheckWindowOKButtonPressedDelegate onCheckWindowOKButtonPressedEvent;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Sends the input field's text as it is to the card's user. The check window opens once the server call
	/// answers, whether or not an error came back.
	/// </summary>
	public void postPersonalChat() {
		
		message = inputField.text;
		personalChatApi.postPersonalChat(this, licenseInfo.UserId, message, (error, res) => {
			viewCheckWindow();
			}, 0);
	}

	void viewCheckWindow() {
		checkWindow.SetActive (true);
	}

	public void onCheckWindowOKButtonPressed() {
		// Raising the event with no subscriber does nothing.
		if (onCheckWindowOKButtonPressedEvent != null) {
			onCheckWindowOKButtonPressedEvent ();
		}
	}
}
