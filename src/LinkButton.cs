using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;

/// <summary>
/// A link of a button or banner. A scene link loads SceneName through SceneUtils, returning to
/// BackSceneName (the last main scene, LastSceneForLinkButton, when none is set) and handing a
/// banner command to the next scene; the other links open url in a web view or the browser, or
/// open Lobi. Also made with new to follow a link from code.
/// </summary>
public class LinkButton : MonoBehaviour {

	public enum linkType {
		scene,
		webView,
		browser,
		lobi,
	}

	public linkType type = linkType.scene;
	public string SceneName;
	public string BackSceneName;
	public string BannerCommand;
	public string url;

	[SerializeField]
	private GameObject webViewPrefab;

	void Awake() {
		// A press of the button this link sits on follows the link.
		Button button = GetComponent<Button>();
		if (button != null) {
			button.onClick.AddListener(OnClick);
		}
	}

	public void OnClick() {
		switch (type) {
		case linkType.scene:
			loadScene();
			break;
		case linkType.webView:
			openWebView();
			break;
		case linkType.browser:
			NativeUtils.Instance.OpenBrowser(url);
			break;
		case linkType.lobi:
			NativeUtils.Instance.OpenLobi();
			break;
		}
	}

	private void loadScene() {
		if (string.IsNullOrEmpty(SceneName)) {
			Debug.LogWarning("LinkButton: no scene name");
			return;
		}
		if (!string.IsNullOrEmpty(BannerCommand)) {
			Depot.instance().add("BannerCommand", Parcel.create<string>("command", BannerCommand));
		}

		string backSceneName = BackSceneName;
		if (string.IsNullOrEmpty(backSceneName)) {
			Parcels last = Depot.instance().get("LastSceneForLinkButton", false);
			if (last != null) {
				backSceneName = last.get("sceneName").obtain<string>();
			}
		}
		SceneUtils.Instance.LoadScene(SceneName, SceneUtils.SceneEffectType.fade, backSceneName);
	}

	private void openWebView() {
		GameObject webViewObject = (webViewPrefab != null) ? Instantiate(webViewPrefab) : new GameObject("WebView");
		WebView webView = webViewObject.GetComponent<WebView>();
		if (webView == null) {
			webView = webViewObject.AddComponent<WebView>();
		}
		webView.navigateUrl(url);
	}
}
