using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// The game's dialog: a title, a message and up to three buttons, positive 1, positive 2 and
/// negative (the close / cancel button), each calling the handler given for it and then closing the
/// box. ShowMessageBox makes one from its prefab under the given transform (the current scene's
/// canvas when null).
/// In the overloads the three labels are given in the order positive 1, positive 2, negative, and
/// the three flags that follow them show those buttons in the same order (the callers name them
/// differently from overload to overload).
/// </summary>
public class MessageBox : MonoBehaviour {

	public enum ButtonSpriteType {
		Red,
		Green,
	}

	public delegate void OnPositiveButtonPressedDelegate();
	public delegate void OnNegativeButtonPressedDelegate();

	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text messageText;
	[SerializeField]
	private Button positive1Button;
	[SerializeField]
	private Button positive2Button;
	[SerializeField]
	private Button negativeButton;
	[SerializeField]
	private Text positive1ButtonText;
	[SerializeField]
	private Text positive2ButtonText;
	[SerializeField]
	private Text negativeButtonText;
	[SerializeField]
	private Sprite redButtonSprite;
	[SerializeField]
	private Sprite greenButtonSprite;

	public bool enablePositive1Button;
	public bool enableNegativeButton;
	public string positive1Label;
	public string negativeLabel;
	private bool enablePositive2Button;
	private string positive2Label;

	/// <summary>
	/// Raised when positive 1 is pressed, after its handler.
	/// </summary>
	public event OnPositiveButtonPressedDelegate OnPositive1ButtonPressed;

	private OnPositiveButtonPressedDelegate onPositive1;
	private OnPositiveButtonPressedDelegate onPositive2;
	private OnNegativeButtonPressedDelegate onNegative;
	// Handlers that lead on from the box: with isCloseTransition the box stays open after them
	// and the handler closes it (OnClose) when it is done.
	private OnPositiveButtonPressedDelegate onPositive1Transition;
	private OnPositiveButtonPressedDelegate onPositive2Transition;
	private OnNegativeButtonPressedDelegate onCloseTransition;
	private bool isCloseTransition;
	// The plain handlers keep the box open too.
	private bool isPNTransition;
	// Closing the box from code (OnClose) also runs the close handler.
	private bool isInitEventDoForClose;

	private bool destroyOnHide = true;
	private bool useBackKey;
	private bool isClosed;
	private bool isClosingByButton;

	private Action onDestroyEvent;

	void Awake() {
		if (positive1Button != null) {
			positive1Button.onClick.AddListener(onPositive1ButtonPressed);
		}
		if (positive2Button != null) {
			positive2Button.onClick.AddListener(onPositive2ButtonPressed);
		}
		if (negativeButton != null) {
			negativeButton.onClick.AddListener(onNegativeButtonPressed);
		}
	}

	void Start() {
		applyButtons();
	}

	void Update() {
		// The device's back key comes in as the "Cancel" button.
		if (useBackKey && Input.GetButtonDown("Cancel")) {
			// The back key answers like the negative button when there is one.
			if (enableNegativeButton) {
				onNegativeButtonPressed();
			} else {
				OnClose();
			}
		}
	}

	void OnDestroy() {
		if (onDestroyEvent != null) {
			onDestroyEvent();
		}
	}

	#region ShowMessageBox

	/// <summary>
	/// One button (positive 1).
	/// </summary>
	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string title, string message, string positiveText) {
		return show(prefab, transform, title, message, positiveText, string.Empty, string.Empty, true, false, false,
			null, null, null, null, null, null, false, false, false);
	}

	/// <summary>
	/// The buttons whose labels are not empty are shown.
	/// </summary>
	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string title, string message, string positiveText, string negativeText, string buyText) {
		return show(prefab, transform, title, message, positiveText, negativeText, buyText,
			!string.IsNullOrEmpty(positiveText), !string.IsNullOrEmpty(negativeText), !string.IsNullOrEmpty(buyText),
			null, null, null, null, null, null, false, false, false);
	}

	/// <summary>
	/// A message without title, with a positive (positive 1) and a negative button.
	/// </summary>
	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string message, string positiveText, string negativeText, bool posButtonActive, bool negButtonActive, OnPositiveButtonPressedDelegate onPositiveButtonPressed = null, OnNegativeButtonPressedDelegate onNegativeButtonPressed = null) {
		return show(prefab, transform, string.Empty, message, positiveText, string.Empty, negativeText, posButtonActive, false, negButtonActive,
			onPositiveButtonPressed, null, onNegativeButtonPressed, null, null, null, false, false, false);
	}

	/// <summary>
	/// A message without title; the negative button is shown when it has a label.
	/// </summary>
	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string message, string positiveText, string negativeText, bool isOverlayDisp, OnPositiveButtonPressedDelegate onPositiveButtonPressed, OnNegativeButtonPressedDelegate onNegativeButtonPressed) {
		return show(prefab, transform, string.Empty, message, positiveText, string.Empty, negativeText, isOverlayDisp, false, !string.IsNullOrEmpty(negativeText),
			onPositiveButtonPressed, null, onNegativeButtonPressed, null, null, null, false, false, false);
	}

	/// <summary>
	/// One button (positive 1). With destryOnHide false the closed box is only hidden; with
	/// useBackKey the back key closes it.
	/// </summary>
	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string title, string message, bool destryOnHide, bool useBackKey, OnPositiveButtonPressedDelegate onPositiveButtonPressed, string positiveButtonText) {
		GameObject box = show(prefab, transform, title, message, positiveButtonText, string.Empty, string.Empty, true, false, false,
			onPositiveButtonPressed, null, null, null, null, null, false, false, false);
		MessageBox messageBox = box.GetComponent<MessageBox>();
		messageBox.destroyOnHide = destryOnHide;
		messageBox.useBackKey = useBackKey;
		return box;
	}

	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string title, string message, string positiveText, string negativeText, string buyText, bool destryOnHide, bool closeOnTouchOutside, bool useBackKey = false) {
		return show(prefab, transform, title, message, positiveText, negativeText, buyText, destryOnHide, closeOnTouchOutside, useBackKey,
			null, null, null, null, null, null, false, false, false);
	}

	public static GameObject ShowMessageBox(GameObject prefab, Transform transform, string title, string message, string positiveText, string negativeText, string buyText, bool isOverlayDisp, bool isSmall, bool isClosed,
		OnPositiveButtonPressedDelegate onPositiveButtonPressed,
		OnPositiveButtonPressedDelegate onBuyButtonPressed = null,
		OnNegativeButtonPressedDelegate onNegativeButtonPressed = null,
		OnPositiveButtonPressedDelegate onTransitionButtonPressed = null,
		OnPositiveButtonPressedDelegate onBuyTransitionButtonPressed = null,
		OnNegativeButtonPressedDelegate onCloseButtonPressed = null,
		bool isCloseTransition = false, bool isPNTransition = false, bool isInitEventDoForClose = false) {
		return show(prefab, transform, title, message, positiveText, negativeText, buyText, isOverlayDisp, isSmall, isClosed,
			onPositiveButtonPressed, onBuyButtonPressed, onNegativeButtonPressed,
			onTransitionButtonPressed, onBuyTransitionButtonPressed, onCloseButtonPressed,
			isCloseTransition, isPNTransition, isInitEventDoForClose);
	}

	private static GameObject show(GameObject prefab, Transform transform, string title, string message,
		string positive1Text, string positive2Text, string negativeText, bool showPositive1, bool showPositive2, bool showNegative,
		OnPositiveButtonPressedDelegate onPositive1, OnPositiveButtonPressedDelegate onPositive2, OnNegativeButtonPressedDelegate onNegative,
		OnPositiveButtonPressedDelegate onPositive1Transition, OnPositiveButtonPressedDelegate onPositive2Transition, OnNegativeButtonPressedDelegate onCloseTransition,
		bool isCloseTransition, bool isPNTransition, bool isInitEventDoForClose) {
		GameObject box = (transform != null) ? WindowInstantiater.create(prefab, transform) : WindowInstantiater.create(prefab);
		MessageBox messageBox = box.GetComponent<MessageBox>();
		if (messageBox == null) {
			messageBox = box.AddComponent<MessageBox>();
		}
		messageBox.setup(title, message, positive1Text, positive2Text, negativeText, showPositive1, showPositive2, showNegative,
			onPositive1, onPositive2, onNegative);
		messageBox.onPositive1Transition = onPositive1Transition;
		messageBox.onPositive2Transition = onPositive2Transition;
		messageBox.onCloseTransition = onCloseTransition;
		messageBox.isCloseTransition = isCloseTransition;
		messageBox.isPNTransition = isPNTransition;
		messageBox.isInitEventDoForClose = isInitEventDoForClose;
		return box;
	}

	#endregion

	/// <summary>
	/// Fills the box and opens it again; a box kept after closing (destroyOnHide false) is reused
	/// this way.
	/// </summary>
	public void setup(string title, string message, string positive1Text, string positive2Text, string negativeText,
		bool showPositive1, bool showPositive2, bool showNegative,
		OnPositiveButtonPressedDelegate onPositive1, OnPositiveButtonPressedDelegate onPositive2, OnNegativeButtonPressedDelegate onNegative) {
		SetTitleText(title);
		SetMessageText(message);
		positive1Label = positive1Text;
		positive2Label = positive2Text;
		negativeLabel = negativeText;
		enablePositive1Button = showPositive1;
		enablePositive2Button = showPositive2;
		enableNegativeButton = showNegative;
		this.onPositive1 = onPositive1;
		this.onPositive2 = onPositive2;
		this.onNegative = onNegative;
		onPositive1Transition = null;
		onPositive2Transition = null;
		onCloseTransition = null;
		isClosed = false;
		applyButtons();
		gameObject.SetActive(true);
	}

	/// <summary>
	/// false: closing only hides the box, so it can be set up again.
	/// </summary>
	public void setDestroyOnHide(bool destroyOnHide) {
		this.destroyOnHide = destroyOnHide;
	}

	public void SetTitleText(string text) {
		if (titleText != null) {
			titleText.text = text;
		}
	}

	public void SetMessageText(string text) {
		if (messageText != null) {
			messageText.text = text;
		}
	}

	public void SetPositive1ButtonSpriteType(ButtonSpriteType type) {
		setButtonSprite(positive1Button, type);
	}

	public void SetPositive2ButtonSpriteType(ButtonSpriteType type) {
		setButtonSprite(positive2Button, type);
	}

	/// <summary>
	/// Runs when the box is destroyed.
	/// </summary>
	public void setOnDestroyEvent(Action e) {
		onDestroyEvent = e;
	}

	public void onPositive1ButtonPressed() {
		if (isClosed) {
			return;
		}
		bool handled = onPositive1 != null || OnPositive1ButtonPressed != null;
		if (onPositive1 != null) {
			onPositive1();
		}
		if (OnPositive1ButtonPressed != null) {
			OnPositive1ButtonPressed();
		}
		if (onPositive1Transition != null) {
			onPositive1Transition();
		}
		closeAfterPress(handled, onPositive1Transition != null);
	}

	public void onPositive2ButtonPressed() {
		if (isClosed) {
			return;
		}
		if (onPositive2 != null) {
			onPositive2();
		}
		if (onPositive2Transition != null) {
			onPositive2Transition();
		}
		closeAfterPress(onPositive2 != null, onPositive2Transition != null);
	}

	public void onNegativeButtonPressed() {
		if (isClosed) {
			return;
		}
		if (onNegative != null) {
			onNegative();
		}
		if (onCloseTransition != null) {
			onCloseTransition();
		}
		closeAfterPress(onNegative != null, onCloseTransition != null);
	}

	/// <summary>
	/// Closes the box: destroys it, or only hides it when it is kept for reuse.
	/// </summary>
	public void OnClose() {
		if (isClosed) {
			return;
		}
		isClosed = true;
		if (isInitEventDoForClose && !isClosingByButton && onCloseTransition != null) {
			onCloseTransition();
		}
		isClosingByButton = false;
		if (destroyOnHide) {
			// Hidden at once, since Destroy only takes effect at the end of the frame.
			gameObject.SetActive(false);
			Destroy(gameObject);
		} else {
			gameObject.SetActive(false);
		}
	}

	private void closeAfterPress(bool handled, bool transitioned) {
		// A box that is left to its handler stays open; the handler calls OnClose.
		if ((transitioned && isCloseTransition) || (handled && isPNTransition)) {
			return;
		}
		// The box may already have been closed or set up anew by the handler.
		if (isClosed) {
			return;
		}
		isClosingByButton = true;
		OnClose();
	}

	private void applyButtons() {
		applyButton(positive1Button, positive1ButtonText, enablePositive1Button, positive1Label);
		applyButton(positive2Button, positive2ButtonText, enablePositive2Button, positive2Label);
		applyButton(negativeButton, negativeButtonText, enableNegativeButton, negativeLabel);
	}

	private static void applyButton(Button button, Text label, bool enable, string text) {
		if (button != null) {
			button.gameObject.SetActive(enable);
		}
		if (label != null) {
			label.text = text ?? string.Empty;
		}
	}

	private void setButtonSprite(Button button, ButtonSpriteType type) {
		if (button == null) {
			return;
		}
		Image image = button.GetComponent<Image>();
		if (image != null) {
			image.sprite = (type == ButtonSpriteType.Red) ? redButtonSprite : greenButtonSprite;
		}
	}
}
