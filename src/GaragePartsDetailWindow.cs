/*
 * Shows the detail popup for one garage part and routes its close, sell and enhance buttons back
 * to the caller. A caller picks a layout with setupThreeButtonView or setupOneButtonView, and both
 * fill the labels through setup and store the item that the button handlers later pass on. A sell
 * or enhance press first hands the item and a close callback to the matching pressed delegate.
 * When the matching isLeaveWindow flag is set, the handler then closes the window itself and fires
 * the after-close event from the end-of-close-animation hook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GaragePartsDetailWindow : game.common.window.WindowBase
{
    public delegate void OnSellButton(GaragePartsItemData data);
    public delegate void OnEnhanceButton(GaragePartsItemData data);
    public delegate void OnSellButtonPressedDelegate(GaragePartsItemData data, Action callback);
    public delegate void OnEnhanceButtonPressedDelegate(GaragePartsItemData data, Action callback);
    private event OnSellButton onSellEvent;
    private event OnEnhanceButton onEnhanceEvent;
    /// <summary>
    /// The pressed delegates run as soon as a button is pressed. Their Action argument disables the
    /// buttons and closes the window, so while the matching isLeaveWindow flag is false the window
    /// stays open until the handler invokes it.
    /// </summary>
    private OnSellButtonPressedDelegate onSellButtonPressedEvent;
    private event OnEnhanceButtonPressedDelegate onEnhanceButtonPressedEvent;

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
    [SerializeField] private Text partsSkillText;
    [SerializeField] private GameObject threeButtonViewParent;
    [SerializeField] private GameObject oneButtonViewParent;
    [SerializeField] private game.common.button.ButtonController saleButton; // 3ボタンタイプ
    [SerializeField] private game.common.button.ButtonController enhanceButton; // 3ボタンタイプ

    [SerializeField] private GameObject atkMaxBadge;
    [SerializeField] private GameObject defMaxBadge;
    [SerializeField] private GameObject hissatsuAtkMaxBadge;
    [SerializeField] private GameObject hissatsuDefMaxBadge;

    /// <summary>
    /// Both flags start true, so before any pressed-delegate setter is called a press closes the
    /// window at once. Those setters then set the flag to their isLeaveWindow argument, which
    /// defaults to false.
    /// </summary>
    private bool isLeaveWindowFromPressedSellButton = true;
    private bool isLeaveWindowFromPressedEnhanceButton = true;

    private GaragePartsItemData data;

    /// <summary>
    /// 売却ボタンで閉じた後に実行するイベント設定
    /// </summary>
    /// <param name="e"></param>
    public void setSellEvent(OnSellButton e)
    {
        this.onSellEvent = e;
    }
    /// <summary>
    /// onSaleButtonPress時に実行するイベント設定
    /// 売却ボタン
    /// </summary>
    /// <param name="e"></param>
    public void setOnSellButtonPressedEvent(OnSellButtonPressedDelegate e, bool isLeaveWindow = false)
    {
        this.onSellButtonPressedEvent = e;
        // Calling with only the handler turns automatic closing off for the sell button, so the
        // window closes only if the handler invokes its callback.
        this.isLeaveWindowFromPressedSellButton = isLeaveWindow;
    }
    /// <summary>
    /// 強化ボタンで閉じた後に実行するイベント設定
    /// </summary>
    /// <param name="e"></param>
    public void setEnhanceEvent(OnEnhanceButton e)
    {
        this.onEnhanceEvent = e;
    }
    /// <summary>
    /// onReinforcementButtonPressed時に実行するイベント設定
    /// 強化ボタン
    /// </summary>
    /// <param name="e"></param>
    public void setOnEnhanceButtonPressedEvent(OnEnhanceButtonPressedDelegate e, bool isLeaveWindow = false)
    {
        this.onEnhanceButtonPressedEvent = e;
        this.isLeaveWindowFromPressedEnhanceButton = isLeaveWindow;
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void onCloseButtonPressed()
    {
        this.setOnEndCloseAnimationEvent(() => {
            Destroy(this.gameObject);
        });
        this.disableButtons();
        this.close();
    }

    /// <summary>
    /// 売却ボタン
    /// </summary>
    public void onSaleButtonPressed()
    {
        // The pressed handler runs first and may close the window through the callback. The
        // automatic close below is independent of it and still runs whenever the flag is true.
        if (this.onSellButtonPressedEvent != null) {
            this.onSellButtonPressedEvent(this.data, () => {
                this.disableButtons();
                this.close();
            });
        }

        if (this.isLeaveWindowFromPressedSellButton) {
            // Replaces setup's close hook, so the object is destroyed and onSellEvent receives the
            // stored item after the animation ends. When the flag is false, this hook is not
            // installed, setup's hide-then-destroy hook applies, and onSellEvent is never fired.
            this.setOnEndCloseAnimationEvent(() => {
                Destroy(this.gameObject);
                if (this.onSellEvent != null) {
                    this.onSellEvent(this.data);
                }
            });
            this.disableButtons();
            this.close();
        }
    }
    /// <summary>
    /// 強化編集ボタン
    /// </summary>
    public void onReinforcementButtonPressed()
    {
        // Same sequence as the sell handler, using the enhance delegate, its flag and
        // onEnhanceEvent.
        if (this.onEnhanceButtonPressedEvent != null) {
            this.onEnhanceButtonPressedEvent(this.data, () => {
                this.disableButtons();
                this.close();
            });
        }

        if (this.isLeaveWindowFromPressedEnhanceButton) {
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

    /// <summary>
    /// Fills every label and stores the item for the button handlers. It is called only by the two
    /// public setup methods, and only with non-null data.
    /// </summary>
    private void setup(GaragePartsItemData data)
    {
        this.data = data;

        this.equipedBadge.SetActive(data.isEquiped);
        this.partsName.text = data.name;
        this.urlToImage.setUrlForLarge(data.partsImageUrl);
        this.urlToImage.excute();
        this.rarityText.text = string.Empty;
        // Repeats ★ viewRarity() times; rarity 4 maps to 2 in the item's star table and shows ★★,
        // while a rarity outside the table leaves the text empty.
        for (int starCount = data.viewRarity(), i = 0; i < starCount; i++) {
            this.rarityText.text += "★";
        }
        this.atkText.text = data.atk.ToString();
        this.defText.text = data.def.ToString();
        this.hissatuAtkText.text = data.hissatuAtk.ToString();
        this.hissatuDefText.text = data.hissatuDef.ToString();
        this.equipPointText.text = data.equipPoint.ToString();
        this.priceText.text = this.getCommaString(data.price);
        this.partsSkillText.text = data.partsSkill;

        this.atkMaxBadge.SetActive(data.isShowMaxAtk);
        this.defMaxBadge.SetActive(data.isShowMaxDef);
        this.hissatsuAtkMaxBadge.SetActive(data.isShowMaxHissatsuAtk);
        this.hissatsuDefMaxBadge.SetActive(data.isShowMaxHissatsuDef);

        // Default close hook that hides and then destroys the window. The close button and the
        // auto-closing button handlers replace it with their own.
        this.setOnEndCloseAnimationEvent(() => {
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        });
    }
    /// <summary>
    /// ３ボタンタイプのセットアップ
    /// </summary>
    /// <param name="enhanceButton"></param>
    public void setupThreeButtonView(GaragePartsItemData data, bool sellButton = true, bool enhanceButton = true, bool isForceIndicate = false)
    {
        this.threeButtonViewParent.SetActive(true);
        this.oneButtonViewParent.SetActive(false);
        
        // With null data only the layout switches; the labels, the stored item and the button
        // states are left as they were.
        if (data != null) {
            this.setup(data);
            if (data.isEquiped || !data.isSellableOrMaterial) {
                this.saleButton.disable();
            }
            // materialもしくは限界突破済みかどうか
            // 限界突破済み部品の強化ボタン非活性
            if (data.category == "material" || data.enhanceCount >= data.maxEnhanceCount) {
                this.enhanceButton.disable();
            }
            // Re-enables the enhance button even after either rule above has disabled it, but
            // leaves the sale button unchanged.
            if (isForceIndicate) {
                this.enhanceButton.enable();
            }
        }
    }

    public void setupOneButtonView(GaragePartsItemData data)
    {
        this.threeButtonViewParent.SetActive(false);
        this.oneButtonViewParent.SetActive(true);

        if (data != null) {
            this.setup(data);
        }
    }

    /// <summary>
    /// カンマ表記の文字列を返す
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private string getCommaString(int number)
    {
        // The #,0 pattern always prints at least one digit and inserts the current culture's group
        // separator; under a comma culture 1234567 gives 1,234,567 and 0 gives 0.
        return string.Format("{0:#,0}", number);
    }
}
