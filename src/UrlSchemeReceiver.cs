using UnityEngine;

/// <summary>
/// Receives the URL the app was opened with through its URL scheme (Android intent data).
/// No device is on this machine: the OS side is the launchUrl field, set by whoever opens the app.
/// </summary>
public static class UrlSchemeReceiver {

	// Stand-in of the intent data the OS hands over; null when the app was opened normally.
	public static string launchUrl;

	private static bool started;

	/// <summary>
	/// Starts receiving once; the URL the app was opened with, if any, is taken and logged.
	/// </summary>
	public static void StartAndroidUrlScheme() {
		if (started) {
			return;
		}
		started = true;
		if (!string.IsNullOrEmpty (launchUrl)) {
			Debug.Log ("UrlScheme: " + launchUrl);
		}
	}
}
