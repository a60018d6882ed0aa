/*
 * On start, shows the debug button only in debug builds and asks the server which optional buttons
 * to show. Its button handlers queue Parcels in the Depot under a screen key.
 */
using game.common;
using game.common.delivery;
using UnityEngine;

/// <summary>
/// メニュー
/// </summary>
public class Menu : MonoBehaviour {
    [SerializeField] GameObject debugButton;
    [SerializeField] GameObject badgeButtonObj;
    [SerializeField] GameObject medalButtonObj;

    void Start() {
        debugButton.SetActive(Constants.isDebug);
        GetMenuInfo();
    }

    // サーバーから初期データを取得する.
    void GetMenuInfo(){

        // 初期通信.
        menuApi.getMenuInfo(this, (error, res) => {

            // 受信情報に異常発生.
            if(error != null) {
                // On error, the badge and medal buttons keep the active state they had in the
                // scene.
                Debug.LogError("Error = "+error.message);
            } else {
                // バッジボタンを出現させるかどうか.
                // メダルボタンを出現させるかどうか.
                if(res != null){
                    menuApi._getMenuResponseBody _res = res.result.body;
                    // Each button's visibility follows its server flag directly.
                    badgeButtonObj.SetActive(_res.badgeFlg);
                    medalButtonObj.SetActive(_res.medalFlg);
                }
            }

        });
    }

    public void onLicenseButton() {
        Parcels tagParcel = new Parcels();
        // An empty userID parcel is queued under the key "License".
        tagParcel.add(Parcel.create("userID", string.Empty));
        Depot.instance().add("License", tagParcel);
    }

    // フレンドボタンを押したら.
    public void onFriendButton() {
        Parcels tagParcel = new Parcels();
        // Queues the tab name "Search" under the "FriendsTop" key.
        tagParcel.add(Parcel.create("tabName", "Search"));
        Depot.instance().add("FriendsTop", tagParcel);
    }
}
