/*
 * Loads the MyPage scene with a fade on start; once it has loaded, notifies TruckManager and
 * unloads this loader scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MyPageLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SceneUtils.Instance.LoadScene("MyPage",SceneUtils.SceneEffectType.fade, string.Empty, false, true, this.onMyPageLoaded);
	}

	private void onMyPageLoaded () {
		TruckManager.Instance.OnLevelWasLoaded (-1);
		SceneManager.UnloadScene ("MyPageLoader");
	}
}
