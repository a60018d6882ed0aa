/*
 * Checks whether a migration password exists and labels the button to match. A tap hides this
 * panel and opens either the view panel or the registration panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MigrationMenuPanel : MonoBehaviour {
    [SerializeField] Text buttonText;
    [SerializeField] GameObject setMigrationPanel;
    [SerializeField] GameObject getMigrationPanel;
    [SerializeField] bool passExist = false;

    // Use this for initialization
    void Start () {
        // The error argument is not checked; a null result shows the registration label.
        migrationApi.getMigrationPass(this, (error, result) => {
            if(result != null && result.result.body.status) {
                buttonText.text = "ID/パスワード確認";
                // passExist becomes true only here, so any failure leaves the tap leading to the
                // registration panel.
                passExist = true;
            } else {
                buttonText.text = "ID/パスワード登録";
            }
        });
    }

    // login画面のMigrationボタンをタップで展開する
    public void OnTapButton ()
    {
        // The panel hides itself before showing one of the two migration panels.
        gameObject.SetActive(false);
        if (passExist)
        {
            getMigrationPanel.SetActive(true);
        } else
        {
            setMigrationPanel.SetActive(true);
        }
    }
}
