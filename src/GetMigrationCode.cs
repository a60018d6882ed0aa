/*
 * Shows the user's migration ID and password as fetched from the server, and offers three actions.
 * Start clears the ID text and requests both values; the callback fills the two Text fields only
 * when a response object arrives. OnSendEmail posts the typed mail address and shows either the
 * server's failure message or a sent notice. OnCopyMigrationCode copies the shown ID text.
 * OnChangeMigrationID hides this panel and shows the serialized setMigrationPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetMigrationCode : MonoBehaviour {
	public Text migrationCode;
	public Text password;
	public InputField mail;
	[SerializeField]
	private GameObject setMigrationPanel;

	public GameObject messageBoxPrefab;
	// Use this for initialization
	public void Start () {
		migrationCode.text = string.Empty;
		migrationApi.getMigrationPass(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<migrationApi._getMigrationPassResponseBody> response) => {
			if (response == null) {
				return;
			}
			migrationCode.text = response.result.body.migrationId;
            password.text = response.result.body.migrationPass;
        });
	}

	public void OnSendEmail() {
        migrationApi.execMigrationPassMailSend(this, mail.text, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<migrationApi._execMigrationPassMailSendResponseBody> response) =>
        {
            // The status is read before error is checked. A false status shows the server's
            // message whether or not error is set, and the sent notice additionally requires error
            // to be null.
            if (response.result.body.status == false)
            {
                var message = response.result.body.message;
                MessageBox.ShowMessageBox(messageBoxPrefab, transform, message, "閉じる", string.Empty, true, false,
                    null);
            }
            else
            {
                if (error == null)
                {
                    var message = "引き継ぎパスワードをメールで送信しました。\n\n※メールの受信には\n少々お時間がかかる可能性もあります。";
                    MessageBox.ShowMessageBox(messageBoxPrefab, transform, message, "閉じる", string.Empty, true, false,
                        null);
                }
            }
        });
		
	}

	public void OnCopyMigrationCode() {
		// Nothing is copied while the ID text is empty, for example before getMigrationPass has
		// answered.
		if(migrationCode.text == null || migrationCode.text == string.Empty) {
			return;
		}

		ClipBoard.ExportString(migrationCode.text);

		var message = "引き継ぎパスワードをクリップボードに\nコピーしました。";
		MessageBox.ShowMessageBox(messageBoxPrefab, transform, message, "閉じる", string.Empty, true, false,
		    null);
	}

	public void OnChangeMigrationID() {
		this.gameObject.SetActive(false);
		setMigrationPanel.SetActive(true);
	}
}
