/*
 * Hands a URL to WebViewScene across a scene load. LoadWebViewScene stores it on a
 * DontDestroyOnLoad WebViewSceneArguments object. Awake copies the URL and destroys that object,
 * and Start navigates to it.
 */
using UnityEngine;

public class WebViewScene : MonoBehaviour
{
	public WebView webView;
	public string url;

	public static void LoadWebViewScene(string url)
	{
		GameObject gameObject = new GameObject("WebViewSceneArguments");
		DontDestroyOnLoad(gameObject);
		
		WebViewSceneArguments webViewScene = gameObject.AddComponent<WebViewSceneArguments>();
		webViewScene.url = url;

		SceneUtils.Instance.LoadScene("WebViewScene", SceneUtils.SceneEffectType.fade, string.Empty, false, false, null);
	}

	/// <summary>
	/// FirstupdateをUpdateを呼ぶ前に
	/// Awake => OnEnable => Start => FixedUpdate => Update => LateUpdate
	/// StartはAwake後１回だけ呼ばれるよ
	/// </summary>
	void Awake()
	{
		GameObject arguments = GameObject.Find("WebViewSceneArguments");
		WebViewSceneArguments webviewSceneArguments = arguments.GetComponent<WebViewSceneArguments>();
		
		// Destroy is deferred to the end of the frame, so reading url from the component below
		// still works.
		Destroy(arguments);

		url = webviewSceneArguments.url;
	}

	void Start () {
		webView.navigateUrl(url);
	}

	void Update () {

	}
}
