using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A web page shown over the screen. navigateUrl opens a page; a page asks the game for something by
/// navigating to a "unity:" URL, which goes to the custom command handler instead of being opened.
/// The close button removes the view and raises onCloseEvent.
/// </summary>
public class WebView : MonoBehaviour {

	private const string UnityScheme = "unity:";

	[SerializeField]
	private Button closeButton;

	public event Action onCloseEvent;

	private Action<UnitySchemeParser> customCommandHandler;

	/// <summary>
	/// The page now shown.
	/// </summary>
	public string url { get; private set; }

	void Awake() {
		if (closeButton != null) {
			closeButton.onClick.AddListener(onCloseButtonPressed);
		}
	}

	public void navigateUrl(string url) {
		if (url != null && url.StartsWith(UnityScheme, StringComparison.OrdinalIgnoreCase)) {
			UnitySchemeParser parser = new UnitySchemeParser(url);
			if (customCommandHandler != null) {
				customCommandHandler(parser);
			} else {
				Debug.LogWarning("WebView: no handler for command " + parser.command);
			}
			return;
		}
		this.url = url;
		Debug.Log("WebView: " + url);
	}

	public void SetCustomCommandHandler(Action<UnitySchemeParser> handler) {
		customCommandHandler = handler;
	}

	public void onCloseButtonPressed() {
		if (onCloseEvent != null) {
			onCloseEvent();
		}
		Destroy(gameObject);
	}
}
