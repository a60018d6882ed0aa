using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup showing one summon girl part: picture, stars, stats, equip point, price, and her secret
/// (name, description, level over max, area). Sell and enhance run their event after the close
/// animation, as in GaragePartsDetailWindow.
/// </summary>
public class SummonGirlDetailWindow : game.common.window.WindowBase
{
    public delegate void OnSellButton(GaragePartsItemData data);
    public delegate void OnEnhanceButton(GaragePartsItemData data);
    private event OnSellButton onSellEvent;
    private event OnEnhanceButton onEnhanceEvent;

    [SerializeField] private Text partsName;
    [SerializeField] private game.common.UrlToImage urlToImage;
    [SerializeField] private GameObject equipedBadge;
    [SerializeField] private Text rarityText;
    [SerializeField] private Text atkText;
    [SerializeField] private Text defText;
    [SerializeField] private Text hissatuAtkText;
    [SerializeField] private Text hissatuDefText;
    [SerializeField] private Text equipPointText;
    [SerializeField] private Text priceText;
    [SerializeField] private Text secretNameText;
    [SerializeField] private Text secretDescriptionText;
    [SerializeField] private Text areaNameText;
    [SerializeField] private GameObject secretLevelParent;
    [SerializeField] private Text secretLevelText;
    [SerializeField] private GameObject threeButtonViewParent;
    [SerializeField] private GameObject oneButtonViewParent;
    [SerializeField] private game.common.button.ButtonController saleButton; // 3ボタンタイプ
    [SerializeField] private game.common.button.ButtonController enhanceButton; // 3ボタンタイプ

    private GaragePartsItemData data;

    /// <summary>
    /// 売却ボタンで閉じた後に実行するイベント設定
    /// </summary>
    public void setSellEvent(OnSellButton e)
    {
        this.onSellEvent = e;
    }

    /// <summary>
    /// 強化ボタンで閉じた後に実行するイベント設定
    /// </summary>
    public void setEnhanceEvent(OnEnhanceButton e)
    {
        this.onEnhanceEvent = e;
    }

    public void setup(GaragePartsItemData data)
    {
        this.data = data;

        this.equipedBadge.SetActive(data.isEquiped);
        this.partsName.text = data.name;
        // Girls are drawn at normal size, unlike the large image of other parts.
        this.urlToImage.setUrl(data.partsImageUrl);
        this.urlToImage.excute();
        this.rarityText.text = string.Empty;
        for (int starCount = data.viewRarity(), i = 0; i < starCount; i++) {
            this.rarityText.text += "★";
        }
        this.atkText.text = data.atk.ToString();
        this.defText.text = data.def.ToString();
        this.hissatuAtkText.text = data.hissatuAtk.ToString();
        this.hissatuDefText.text = data.hissatuDef.ToString();
        this.equipPointText.text = data.equipPoint.ToString();
        this.priceText.text = string.Format("{0:#,0}", data.price);
        this.secretNameText.text = data.secretName;
        this.secretDescriptionText.text = data.secretDescription;
        this.areaNameText.text = data.areaName;
        // Level and maximum as a pair, e.g. "Lv5/30".
        this.secretLevelParent.SetActive(true);
        this.secretLevelText.text = "Lv" + data.level.ToString() + "/" + data.maxLevel.ToString();

        this.setOnEndCloseAnimationEvent(() => {
            Destroy(this.gameObject);
        });
    }

    /// <summary>
    /// Sell, enhance and close. Equipped or unsellable girls cannot be sold; enhance stays possible
    /// while either the enhance count or the secret level can still rise.
    /// </summary>
    public void setupThreeButtonView()
    {
        this.threeButtonViewParent.SetActive(true);
        this.oneButtonViewParent.SetActive(false);

        if (data.isEquiped || !data.isSellableOrMaterial) {
            this.saleButton.disable();
        }
        if (data.enhanceCount >= data.maxEnhanceCount && data.level >= data.maxLevel) {
            this.enhanceButton.disable();
        }
    }

    /// <summary>
    /// Close only.
    /// </summary>
    public void setupOneButtonView()
    {
        this.threeButtonViewParent.SetActive(false);
        this.oneButtonViewParent.SetActive(true);
    }

    /// <summary>
    /// Catalogue entries have no level of their own, so the level line is hidden.
    /// </summary>
    public void disableSecretLevel()
    {
        this.secretLevelParent.SetActive(false);
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void onCloseButtonPressed()
    {
        this.disableButtons();
        this.close();
    }

    /// <summary>
    /// 売却ボタン: the event runs after the close animation, once the window is destroyed.
    /// </summary>
    public void onSaleButtonPressed()
    {
        this.setOnEndCloseAnimationEvent(() => {
            Destroy(this.gameObject);
            if (this.onSellEvent != null) {
                this.onSellEvent(this.data);
            }
        });
        this.disableButtons();
        this.close();
    }

    /// <summary>
    /// 強化ボタン
    /// </summary>
    public void onReinforcementButtonPressed()
    {
        this.setOnEndCloseAnimationEvent(() => {
            Destroy(this.gameObject);
            if (this.onEnhanceEvent != null) {
                this.onEnhanceEvent(this.data);
            }
        });
        this.disableButtons();
        this.close();
    }
}
