/*
 * Drives the avatar shop top menu. On Start it requests the shop top info and, when the request
 * succeeds, wraps the user's money, gold and navigation message in an AvatarShopMenuData and
 * writes them to the three labels. The male and female buttons each add a parcel under the key
 * "AvatarShop" to the shared Depot, carrying the name string of the chosen apparel corner.
 * AvatarShopMenuData is a serializable holder whose values are fixed when it is constructed.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;
using game.common;
public class AvatarShopMenu : MonoBehaviour {
    
    [SerializeField]
    private Text userDMText;

    [SerializeField]
    private Text userGoldText;

    [SerializeField]
    private Text naviMessageText;
    

    [SerializeField]
    private AvatarShopMenuData data_;

	
    void Start () {
        avatarApi.getAvatarShopTopInfo(this, delegate( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._getAvatarShopTopInfoResponseBody> res ) {
            // An error is only logged, so the labels keep their current text; a null response with
            // no error is ignored.
            if(error != null) {
                Debug.LogError(error.message);
            } else if(res != null) {
                avatarApi._getAvatarShopTopInfoResponseBody body = res.result.body;
                setup(
                    new AvatarShopMenuData(
                        body.userMoney,body.userGold,body.naviMessage
                    )
                );
            }
        });
        
	}
    private void setup(AvatarShopMenuData data) {
        data_ = data;
        // "#,0" groups thousands with no decimals, e.g. 25000 shows as "25,000" under comma
        // grouping.
        userDMText.text = data_.UserDM.ToString("#,0");
        userGoldText.text = data_.UserGold.ToString("#,0");
        naviMessageText.text = data_.NaviMessage;
    }

    public void onMaleButtonPressed() {
        ISingleton<Depot>.instance().add("AvatarShop", Parcel.create("Name","アパレルコーナー(男)"));
    }
    public void onFemaleButtonPressed() {
        ISingleton<Depot>.instance().add("AvatarShop", Parcel.create("Name","アパレルコーナー(女)"));
    }


}

[System.Serializable]
public class AvatarShopMenuData {
    [SerializeField]
    private int userDM;
    [SerializeField]
    private int userGold;
    [SerializeField]
    private string naviMessage;

    public AvatarShopMenuData(int userDM, int userGold, string naviMessage) {
        this.userDM = userDM;
        this.userGold = userGold;
        this.naviMessage = naviMessage;
    }
    private AvatarShopMenuData() { }

    public int UserDM {
        get { return userDM; }
    }
    public int UserGold {
        get { return userGold; }
    }
    public string NaviMessage {
        get { return naviMessage; }
    }
}
