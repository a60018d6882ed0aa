using UnityEngine;

/// <summary>
/// The loading overlay. While it is shown it blocks taps (the whole screen when isFullScreen, else
/// the area below the navigation bar) and, after a short wait, shows the loading icon, so quick
/// calls do not flash it; loadingImmediate shows the icon at once.
/// </summary>
public class LoadingPanel : MonoBehaviour {

	/// <summary>
	/// Seconds before the icon appears.
	/// </summary>
	private const float IconDelay = 0.5f;

	public bool isFullScreen;
	public bool loadingImmediate;

	[SerializeField]
	private GameObject fullScreenBlocker;
	[SerializeField]
	private GameObject contentBlocker;
	[SerializeField]
	private GameObject loadingIcon;

	private float shownTime;

	void OnEnable() {
		shownTime = Time.realtimeSinceStartup;
		if (loadingIcon != null) {
			loadingIcon.SetActive(loadingImmediate);
		}
	}

	void Update() {
		if (fullScreenBlocker != null) {
			fullScreenBlocker.SetActive(isFullScreen);
		}
		if (contentBlocker != null) {
			contentBlocker.SetActive(!isFullScreen);
		}
		if (loadingIcon != null && !loadingIcon.activeSelf) {
			if (loadingImmediate || Time.realtimeSinceStartup - shownTime >= IconDelay) {
				loadingIcon.SetActive(true);
			}
		}
	}
}
