/*
 * Sends the migration code, password and mail to the server. On success it swaps to the view panel
 * and refreshes it. On failure it shows the server's message in a message box.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class SetMigrationCode : MonoBehaviour {
    public InputField migrationCode;
    public InputField migrationPass;
    public InputField mail;

    public GameObject messageBoxPrefab;

    [SerializeField] GameObject getMigrationPanel;

    public void OnSet()
    {
        migrationApi.setMigrationPass(this, migrationCode.text, migrationPass.text, mail.text, (error, response) =>
        {

            // A failed call has already shown the shared connect-error dialog; this panel stays open.
            if (response == null)
            {
                return;
            }

            if (response.result.body.status)
            {
                gameObject.SetActive(false);
                getMigrationPanel.SetActive(true);
                // Unity calls Start once on its own, so the panel's Start is called directly again
                // below to refresh the code it shows.
                var setMigrationCode = getMigrationPanel.GetComponent<GetMigrationCode>();

                //移行コード表示更新
                setMigrationCode.Start();

            }
            else
            {
                // The message comes from the server's response, and the box has only a close
                // button.
                MessageBox.ShowMessageBox(
                     prefab: messageBoxPrefab,
                     transform: transform,
                     message: response.result.body.message,
                     positiveText: "閉じる",
                     negativeText: string.Empty,
                     isOverlayDisp: true,
                     onPositiveButtonPressed: null,
                     onNegativeButtonPressed: null
                );
            }
        });
    }
}
