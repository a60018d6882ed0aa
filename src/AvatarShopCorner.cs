using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using game.common;
using game.common.delivery;

/// <summary>
/// An apparel corner of the avatar shop, the one picked on the shop top (Depot "AvatarShop", Name):
/// lists the corner's parts by category, tries a tapped part on (its category's fitting tag, its
/// prices in the goods panel, the stat change in the status panel) and buys it when the goods panel
/// is tapped. The balances follow the purchase's answer.
/// </summary>
public class AvatarShopCorner : MonoBehaviour {

    [SerializeField]
    private Text cornerNameText;

    [SerializeField]
    private Text userDMText;

    [SerializeField]
    private Text userGoldText;

    [SerializeField]
    private AvatarPartsCategoryBar categoryBar;

    [SerializeField]
    private AvatarShopPartsItemView partsItemView;

    [SerializeField]
    private AvatarShopGoodsPanel goodsPanel;

    [SerializeField]
    private AvatarShopStatusPanel statusPanel;

    [SerializeField]
    private GameObject messageBoxPrefab;

    [SerializeField]
    private GameObject detailWindowPrefab;

    private List<AvatarShopItemData> cornerPartsList = new List<AvatarShopItemData>();
    private List<AvatarPartsItemData> equipPartsList = new List<AvatarPartsItemData>();
    private string category = "tops";
    private bool isMensCorner;
    private bool isMens;
    private long userMoney;
    private int userGold;

    void Start () {
        Parcels corner = ISingleton<Depot>.instance().get("AvatarShop", false);
        string cornerName = corner != null ? corner.get("Name").obtain<string>(string.Empty) : string.Empty;
        cornerNameText.text = cornerName;
        isMensCorner = cornerName == "アパレルコーナー(男)";

        goodsPanel.gameObject.SetActive(false);
        goodsPanel.setEvent(onGoodsPanelPressed);
        categoryBar.setEvent(onCategoryChanged);
        partsItemView.setNodePressEvent(onNodePressed);
        partsItemView.setNodeImageLongPressEvent(onNodeImageLongPressed);

        // The player's balances, level and worn parts first, then the corner's parts, which are
        // shown against that level.
        avatarApi.getAvatarShopUserData(this, decopriBaseApi.getUserId(), (error, res) => {
            if(error != null) {
                Debug.LogError(error.message);
                return;
            }
            avatarApi._getAvatarShopUserDataResponseBody user = res.result.body;
            isMens = user.isMens;
            setBalances(user.userMoney, user.userGold);
            equipPartsList = user.equipPartsData.ConvertAll(d => new AvatarPartsItemData(d));
            statusPanel.setParamList(equipPartsList);

            avatarApi.getAvatarShopPartsList(this, new List<string>() { "AvatarShop" }, (listError, listRes) => {
                if(listError != null) {
                    Debug.LogError(listError.message);
                    return;
                }
                foreach(avatarApi.avatarShopPartsData data in listRes.result.body.shopPartsData) {
                    AvatarShopItemData item = new AvatarShopItemData(data);
                    // Each corner sells the parts of its own gender.
                    if(item.isMens == isMensCorner) {
                        item.isEnableEquip = item.enableEquipLevel <= user.userLevel;
                        cornerPartsList.Add(item);
                    }
                }
                setupItemView();
            });
        });
    }

    private void onCategoryChanged(string categoryName) {
        category = categoryName;
        setupItemView();
    }

    private void setupItemView() {
        partsItemView.setup(cornerPartsList.FindAll(d => d.category == category));
    }

    /// <summary>
    /// Tries the part on: a part above the player's level is not taken. The status panel shows the
    /// change only for a part the player can wear (level and gender).
    /// </summary>
    private void onNodePressed(AvatarShopItemData data) {
        if(!data.isEnableEquip) {
            return;
        }
        categoryBar.hideAllFittingTag();
        categoryBar.setActiveFittingTag(data.category, true);
        goodsPanel.gameObject.SetActive(true);
        goodsPanel.setParam(data);
        if(isWearable(data)) {
            statusPanel.setParamList(equipPartsList, wornWith(data));
        } else {
            statusPanel.setParamList(equipPartsList);
        }
    }

    private void onNodeImageLongPressed(AvatarShopItemData data) {
        AvatarPartsDetailWindow.createInstance(detailWindowPrefab, new AvatarPartsItemData(data));
    }

    /// <summary>
    /// Offers the prices the part has (DM, gold) with the balances after each.
    /// </summary>
    private void onGoodsPanelPressed(AvatarShopItemData data) {
        string message = data.partsName + "を購入しますか？\n";
        if(data.priceMoney > 0) {
            message += "\nDM：" + toCommaString(userMoney) + " → " + toCommaString(userMoney - data.priceMoney);
        }
        if(data.priceGold > 0) {
            message += "\nゴールド：" + toCommaString(userGold) + " → " + toCommaString(userGold - data.priceGold);
        }
        MessageBox.ShowMessageBox(messageBoxPrefab, transform, "購入確認", message, "DMで購入", "ゴールドで購入", "キャンセル",
            data.priceMoney > 0, data.priceGold > 0, true,
            () => buy(data, false), () => buy(data, true), null);
    }

    /// <summary>
    /// A part the player can wear is worn once bought, as it was tried on. A refused purchase shows
    /// the answer's message (or the shop's own) and changes nothing.
    /// </summary>
    private void buy(AvatarShopItemData data, bool isUseGold) {
        bool isEquip = isWearable(data);
        avatarApi.buyAvatarParts(this, data.partsId, isEquip, isUseGold, (error, res) => {
            if(error != null) {
                Debug.LogError(error.message);
                return;
            }
            avatarApi._buyAvatarPartsResponseBody body = res.result.body;
            if(res.result.error != null || !body.status) {
                string message = "購入できませんでした。";
                if(res.result.error != null && !string.IsNullOrEmpty(res.result.error.displayMessage)) {
                    message = res.result.error.displayMessage;
                }
                MessageBox.ShowMessageBox(messageBoxPrefab, transform, "エラー", message, "閉じる");
                return;
            }
            setBalances(body.userMoney, body.userGold);
            data.setIsHaveState(true);
            if(isEquip) {
                equipPartsList = wornWith(data);
            }
            statusPanel.setParamList(equipPartsList);
            categoryBar.hideAllFittingTag();
            goodsPanel.gameObject.SetActive(false);
            setupItemView();
            MessageBox.ShowMessageBox(messageBoxPrefab, transform, "購入完了",
                data.partsName + (isEquip ? "を購入して装備しました" : "を購入しました"), "閉じる");
        });
    }

    private bool isWearable(AvatarShopItemData data) {
        return data.isEnableEquip && data.isMens == isMens;
    }

    // The worn parts with the part in place of the one worn in its category.
    private List<AvatarPartsItemData> wornWith(AvatarShopItemData data) {
        List<AvatarPartsItemData> worn = equipPartsList.FindAll(d => d.category != data.category);
        worn.Add(new AvatarPartsItemData(data));
        return worn;
    }

    private void setBalances(long money, int gold) {
        userMoney = money;
        userGold = gold;
        userDMText.text = toCommaString(money);
        userGoldText.text = toCommaString(gold);
    }

    private string toCommaString(long number) {
        return string.Format("{0:#,0}", number);
    }
}
