/*
 * Spawns the web view prefab and points it at the help page under the web URL for the given path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Help : MonoBehaviour {

	public GameObject webViewPrefab;

	public void OnHelpButtonDown (string path) {
		var obj = GameObject.Instantiate (webViewPrefab);
		var webView = obj.GetComponent<WebView> ();
		if (webView != null) {
			webView.navigateUrl (Constants.Urls.WebUrl + "/Help" + path);
		}
	}
}
