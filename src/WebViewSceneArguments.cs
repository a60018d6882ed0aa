using UnityEngine;

/// <summary>
/// Carries the URL between scenes; created by WebViewScene.LoadWebViewScene and destroyed in its
/// Awake.
/// </summary>
public class WebViewSceneArguments : MonoBehaviour {

	public string url;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
