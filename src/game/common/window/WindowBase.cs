using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace game.common.window {

/// <summary>
/// Base of the popup windows. On Start the window runs its initialize(); close() plays the close
/// animation and then calls the handler given to setOnEndCloseAnimationEvent (the window is
/// destroyed when none was given).
/// </summary>
public class WindowBase : MonoBehaviour {

	/// <summary>
	/// Frames the close animation takes. Nothing is drawn; the window only waits.
	/// </summary>
	private const int CloseAnimationFrames = 2;

	private Action onEndCloseAnimationEvent;
	private bool isClosing;

	void Start() {
		initialize();
	}

	/// <summary>
	/// Set-up of the window, run once on Start. Windows set their close handler here.
	/// </summary>
	protected virtual void initialize() {
	}

	/// <summary>
	/// e replaces the handler set before.
	/// </summary>
	public void setOnEndCloseAnimationEvent(Action e) {
		onEndCloseAnimationEvent = e;
	}

	/// <summary>
	/// Makes every button of the window unpressable, so a second tap during the close animation
	/// does nothing.
	/// </summary>
	public void disableButtons() {
		foreach (Button button in GetComponentsInChildren<Button>()) {
			button.enabled = false;
		}
	}

	public void close() {
		// A second close while the animation runs is ignored.
		if (isClosing) {
			return;
		}
		isClosing = true;
		if (gameObject.activeInHierarchy) {
			StartCoroutine(closeAnimation());
		} else {
			endCloseAnimation();
		}
	}

	// A window hidden while it closes stops its close animation with it (the engine stops its coroutines), so it counts
	// as closed and a later close() runs again.
	void OnDisable() {
		isClosing = false;
	}

	private IEnumerator closeAnimation() {
		for (int i = 0; i < CloseAnimationFrames; i++) {
			yield return null;
		}
		endCloseAnimation();
	}

	private void endCloseAnimation() {
		isClosing = false;
		if (onEndCloseAnimationEvent != null) {
			onEndCloseAnimationEvent();
		} else {
			Destroy(gameObject);
		}
	}
}
}
