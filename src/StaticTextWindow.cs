using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Window of fixed chat phrases: each phrase button hands its label to the select handler and
/// closes the window; the close button closes it without a phrase.
/// </summary>
public class StaticTextWindow : WindowBase {

	[SerializeField]
	private Button[] textButtons;
	[SerializeField]
	private Button closeButton;

	private Action<string> onSelectStaticText;

	protected override void initialize() {
		setOnEndCloseAnimationEvent(() => {
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		});
		if (textButtons != null) {
			foreach (Button button in textButtons) {
				button.onClick.AddListener(() => {
					onTextButtonPressed(button);
				});
			}
		}
		if (closeButton != null) {
			closeButton.onClick.AddListener(onCloseButtonPressed);
		}
	}

	public void setOnSelectStaticTextEvent(Action<string> e) {
		onSelectStaticText = e;
	}

	public void onCloseButtonPressed() {
		disableButtons();
		close();
	}

	private void onTextButtonPressed(Button button) {
		Text label = button.GetComponentInChildren<Text>();
		if (label != null && onSelectStaticText != null) {
			onSelectStaticText(label.text);
		}
		disableButtons();
		close();
	}
}
