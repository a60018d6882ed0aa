/*
 * Sends the typed migration ID and password to the server and reports the outcome in a message
 * box. A false status shows the server's message and leaves the panel open. Success shows a
 * confirmation whose close callback reloads Splash with a fade, and clears the shared
 * first-tutorial mode. Both dialogs are reparented under TutorialAgreement/Canvas when that object
 * is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExecDataMigration : MonoBehaviour {
	public InputField migrationId;
	public InputField migrationPass;
	public GameObject messageBoxPrefab;
	
	void Start () {
		// Both fields start empty each time this component starts, so earlier input is not kept.
		migrationId.text = string.Empty;
		migrationPass.text = string.Empty;
	}

	public void OnExecMigration() {
		migrationApi.execDataMigration(this, migrationId.text, migrationPass.text, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<migrationApi._execDataMigrationResponseBody> result) => {
			var canvasTransform = GameObject.Find("TutorialAgreement/Canvas");
			// A failed call has already shown the shared connect-error dialog; the panel stays for another try.
			if(error != null) {
				return;
			}
			if(result.result.body.status == false) {
				// 失敗した場合はアラート出して終了
				var dialog = MessageBox.ShowMessageBox(messageBoxPrefab, transform, result.result.body.message, "閉じる", string.Empty, true , false,
					null);
				if(canvasTransform != null) {
					dialog.transform.parent = canvasTransform.transform;
				}

				return;
			}

			// 成功の場合は消えるまでの処理
			var dialog2 = MessageBox.ShowMessageBox(messageBoxPrefab, transform, "データ引継ぎに成功しました\nデータを読み込み、トップ画面に戻ります。", "閉じる", string.Empty, true , false,
				() => {
					// This runs only when the user closes the success dialog, not when the dialog
					// appears.
					SceneUtils.Instance.LoadSceneWithFade("Splash");
			});

			if(canvasTransform != null) {
				dialog2.transform.parent = canvasTransform.transform;
			}

			// This line runs right after the success dialog is created, so the flag is already
			// false by the time the Splash reload is triggered.
			game.common.MonoSingleton<SharedScene>.instance().setFirstTutorialMode(false);
		});
	}

	public void OnClose() {
		Destroy(this.gameObject);
	}
}
