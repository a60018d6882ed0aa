/*
 * Asks the server for maintenance information and updates the screen. If a force update is
 * flagged, the button opens the store. If maintenance is off, it moves to Splash. While
 * maintenance is on, a button press reloads this scene. forceUpdate persists between calls, so
 * once it is set, the button opens the store and never calls the API again.
 */
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class Maintenance : MonoBehaviour {
    public Text info;
    public Text title;
    public Text buttonLabel;

    private bool forceUpdate;
    public GameObject banner;

    // Use this for initialization
    void Start () {
        info.text = string.Empty;
        OnUpdate(true);
    }

    public void OnUpdate(bool isStart) {
        if (forceUpdate) {
            NativeUtils.Instance.OpenBrowser(Constants.Urls.StoreUrl);
            return;
        }
        // A failed call may pass a null response; the screen then stays as it is for another try.
        maintenanceApi.getMaintenanceInfo(this, (error, response) => {
            if (response == null) {
                return;
            }
            // The server message is shown before branching, so it appears in both the update mode
            // and the maintenance mode.
            info.text = response.result.body.message;

            if (response.result.body.forceUpdate) {
                title.text = "アップデート情報";
                buttonLabel.text = "アップデート";
                forceUpdate = true;

                banner.SetActive(true);
            } else {
                title.text = "メンテナンス";
                buttonLabel.text = "更新";
                forceUpdate = false;

                banner.SetActive(false);

                if (!response.result.body.maintenance) {
                    // This runs on start as well as on a button press, so the screen moves on by
                    // itself once maintenance ends.
                    SceneUtils.Instance.LoadSceneWithFade("Splash");
                } else {
                    // 起動時は表示更新のみ
                    if (!isStart) {
                        SceneUtils.Instance.LoadSceneWithFade("Maintenance");
                    }
                }
            }
        });
    }

    public void OnClickUpdateButton() {
        OnUpdate(false);
    }
}
