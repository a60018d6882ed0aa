using UnityEngine;

/// <summary>
/// Opens its url in the device's browser when pressed.
/// </summary>
public class WebLinkButton : MonoBehaviour {

	public string url;

	public void onClick() {
		if (string.IsNullOrEmpty(url)) {
			Debug.LogWarning("WebLinkButton: no url");
			return;
		}
		NativeUtils.Instance.OpenBrowser(url);
	}
}
