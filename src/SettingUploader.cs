/*
 * Sends one settings body to the server, survives scene loads, then destroys itself after any
 * response.
 */
using UnityEngine;

public class SettingUploader : MonoBehaviour {
	void Start() {
		DontDestroyOnLoad (this.gameObject);
	}

	public void Upload(settingApi._getSettingsResponseBody settings) {

		settingApi.setSettings (this, settings, (error, res) => {
			Debug.Log("OK");
			Destroy(this.gameObject);
		});
	}
}
