/*
 * Renders one tile in the dress-up or shop grid from either owned-part data or shop-item data.
 * Taps and image long presses go to one registered handler each, which receives the node itself.
 * The generic setup compares the data's exact runtime type and dispatches to the matching
 * overload. That overload stores the data in its own property and picks a layout. The part path
 * shows either a grayed, not-yet-equippable tile or a stat tile. The shop path adds a third state
 * for items already owned, and shows prices instead of stats.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class AvatarPartsItemNode : MonoBehaviour
{
    // ---- プロパティ -----
    public AvatarPartsItemData partsData { get; private set; }
    /// <summary>
    /// A setup call fills only one of partsData and shopData. A node reused for the other data kind
    /// keeps the older value in the other property.
    /// </summary>
    public AvatarShopItemData shopData { get; private set; }

    // ----- Inspecter -----
    [SerializeField] GameObject equipedIcon;                        // 装備中アイコン
    [SerializeField] GameObject reinforcementIcon;                  // 強化されていたらアイコン
    [SerializeField] Text reinforcementText;                        // 強化数テキスト
    [SerializeField] UrlToImage urlToImage;                         // 画像コンポ
    [SerializeField] GameObject dressUpParamParent;                 // 着せ替えでパラメータを表示したいオブジェクト
    [SerializeField] GameObject shopParamParent;                    // ショップでパラメータを表示したいオブジェクト
    [SerializeField] Text atkText;                                  // 攻撃力テキスト
    [SerializeField] Text defText;                                  // 守備力テキスト
    [SerializeField] Text hissatuAtkText;                           // 必殺技攻撃力テキスト
    [SerializeField] Text hissatuDefText;                           // 必殺技守備力テキスト
    [SerializeField] Text enableEquipLevelText;                     // 装備可能レベル
    [SerializeField] Text dmText;                                   // DM額
    [SerializeField] Text goldText;                                 // ハミリー額
    [SerializeField] Text notPressReasonText;                       // 押せない理由
    [SerializeField] GameObject notEquipPanel;                      // 装備出来ないことを表すパネル
    [SerializeField] Text notEquipPanelEnableEquipLevelText;        // 装備可能レベル（にパネルの場合のみ）
    [SerializeField] GameObject haveTextLabelObject;                // 持ってますラベルオブジェクト
    [SerializeField] Button iconButton;                             // アイコンボタン
    [SerializeField] GameObject eventIcon;                          // イベントアイテムの場合に表示するオブジェクト

    // ボタンが押された時のイベント登録
    public delegate void OnPressDelegate(AvatarPartsItemNode node);
    /// <summary>
    /// Assignment replaces any earlier handler, so a node notifies at most one listener per event.
    /// </summary>
    private event OnPressDelegate onPressEvent;

    // 強化時（リスト操作時）のイベント登録
    public delegate void OnImageLongPressDelegate(AvatarPartsItemNode node);
    private event OnImageLongPressDelegate onImageLongPressEvent;

    /// <summary>
    /// ボタンが押された時のイベント登録
    /// </summary>
    /// <param name="e"></param>
    public void setOnPressEvent(OnPressDelegate e)
    {
        onPressEvent = e;
    }
    /// <summary>
    /// ボタンが押された時の処理
    /// </summary>
    public void onPressed()
    {
        // ボタンが押された状態（選択された時）のイベント登録がされていたら
        if(onPressEvent != null)
        {
            // Passes the node rather than its data, so the receiver can read whichever of
            // partsData or shopData was set, or getCursorTransform.
            onPressEvent(this);
        }
    }

    /// <summary>
    /// 長押し時の画像を差し込む時のイベント登録
    /// </summary>
    /// <param name="e"></param>
    public void setOnImageLongPressEvent(OnImageLongPressDelegate e)
    {
        onImageLongPressEvent = e;
    }
    /// <summary>
    /// 画像が長押しされた時の処理（リスト操作時）
    /// </summary>
    public void onImageLongPressed()
    {
        if(onImageLongPressEvent != null)
        {
            onImageLongPressEvent(this);
        }
    }

    /// <summary>
    /// 引数のデータの型に応じてセットアップ
    /// </summary>
    /// <param name="data"></param>
    public void setup(StatusData data)
    {
        // Toggling the object inactive and then active makes Unity call OnDisable and OnEnable on
        // its components before the new data is applied. A null argument throws at GetType below.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        // AvatarPartsItemDataオブジェクトなら
        if(data.GetType() == typeof(AvatarPartsItemData))
        {
            // Reached only when the runtime type is exactly AvatarPartsItemData. A subclass of
            // either data type matches neither branch and leaves the tile content unchanged.
            setup((AvatarPartsItemData)data);
        }
        // AvatarShopItemDataオブジェクトなら
        else if(data.GetType() == typeof(AvatarShopItemData))
        {
            setup((AvatarShopItemData)data);
        }        
    }

    

    /// <summary>
    /// 初期セットアップ
    /// </summary>
    /// <param name="data"></param>
    public void setup(AvatarPartsItemData data)
    {
        partsData = data;

        // 装備アイコン設定
        equipedIcon.SetActive(partsData.isEquiped);
        
        // 画像設定
        urlToImage.setUrl(partsData.partsImageUrl);
        urlToImage.excute();

        // 強化されているなら
        reinforcementIcon.SetActive(partsData.reinforcement > 0);
        // 強化数の設定
        if(partsData.reinforcement > 0)
        {
            // With reinforcement 0 the text is not rewritten, so a reused node keeps its old
            // label, though the icon was switched off above.
            reinforcementText.text = "+" + partsData.reinforcement.ToString();
        }

        // 装備出来る状態でないなら
        if(!partsData.isEnableEquip)
        {
            // 性能テキストを表示しない
            dressUpParamParent.SetActive(false);
            // Neither parameter group is shown. Unlike the shop path, notPressReasonText is left
            // unchanged here.
            shopParamParent.SetActive(false);
            haveTextLabelObject.SetActive(false);
            // 装備出来ないレベルのテキストを表示する
            notEquipPanel.SetActive(true);
            // 装備可能レベルを入れる
            notEquipPanelEnableEquipLevelText.text = partsData.enableEquipLevel.ToString();
            // 画像をグレーに
            urlToImage.GetComponent<Image>().color = Color.gray;
        }
        // 装備出来るなら
        else
        {
            // 性能テキストを表示
            dressUpParamParent.SetActive(true);
            shopParamParent.SetActive(false);
            // 各種オブジェクトセット
            notEquipPanel.SetActive(false);
            // Only the dress-up stat group is shown, and the shop price group stays hidden.
            haveTextLabelObject.SetActive(false);
            // 画像を白に
            urlToImage.GetComponent<Image>().color = Color.white;

            // These four categories carry no stats here, matching the detail window's no-parameter
            // list. They display a hyphen.
            if(partsData.category == "hair"
            || partsData.category == "faceLook"
            || partsData.category == "faceLine"
            || partsData.category == "doll")
            {
                atkText.text = "-";
                defText.text = "-";
                hissatuAtkText.text = "-";
                hissatuDefText.text = "-";
            }
            else
            {
                atkText.text = partsData.atk.ToString();
                defText.text = partsData.def.ToString();
                hissatuAtkText.text = partsData.hissatuAtk.ToString();
                hissatuDefText.text = partsData.hissatuDef.ToString();
            }
        }

    }

    /// <summary>
    /// 初期セットアップ
    /// </summary>
    /// <param name="data"></param>
    public void setup(AvatarShopItemData data)
    {
        // The event icon is cleared first and turned back on only in the event-limited price
        // branch below. Owned items also get a non-interactable button, whatever layout follows.
        shopData = data;

        // 装備中アイコンはオフにしておく
        equipedIcon.SetActive(false);

        // イベントアイコンはオフにしておく
        eventIcon.SetActive(false);

        // 所持しているアイテムなら押せない
        iconButton.interactable = !data.isHave;

        // 画像設定
        urlToImage.setUrl(shopData.partsImageUrl);
        urlToImage.excute();

        // 強化されているなら
        reinforcementIcon.SetActive(shopData.reinforcement > 0);
        // 強化数の設定
        if(shopData.reinforcement > 0)
        {
            reinforcementText.text = "+" + shopData.reinforcement.ToString();
        }

        // 装備出来る状態でないなら
        if(!shopData.isEnableEquip)
        {
            // 性能テキストを表示しない
            dressUpParamParent.SetActive(false);
            // The level check comes before ownership. So an owned item the player cannot yet equip
            // shows the level panel, not the owned label.
            shopParamParent.SetActive(false);
            haveTextLabelObject.SetActive(false);
            // 装備出来ないレベルのテキストを表示する
            notEquipPanel.SetActive(true);
            // 画面を押した時の理由を変更
            notPressReasonText.text = "装備可能レベル";
            // 装備可能レベルを入れる
            notEquipPanelEnableEquipLevelText.text = shopData.enableEquipLevel.ToString();
            // 画像をグレーに
            urlToImage.GetComponent<Image>().color = Color.gray;
        }
        else if(shopData.isHave)
        {
            // 性能テキストを表示しない
            dressUpParamParent.SetActive(false);
            shopParamParent.SetActive(false);
            // 各種オブジェクトセット
            notEquipPanel.SetActive(false);
            // An owned item hides both stat groups and shows only the owned label. Its button was
            // already disabled above.
            haveTextLabelObject.SetActive(true);
        }
        // 装備出来るなら
        else
        {
            // 性能テキストを表示
            dressUpParamParent.SetActive(false);
            shopParamParent.SetActive(true);
            // 各種オブジェクトセット
            notEquipPanel.SetActive(false);
            haveTextLabelObject.SetActive(false);
            // 画像を白に
            urlToImage.GetComponent<Image>().color = Color.white;
            // Only the shop path writes enableEquipLevelText, so the level shown in the price
            // group comes from shop data.
            enableEquipLevelText.text = shopData.enableEquipLevel.ToString();
            // イベント限定でなければ
            if(string.IsNullOrEmpty(shopData.specifInfo))
            {
                // DMとハミリーに入れる
                dmText.text = toCommaString(shopData.priceMoney);
                // Prices show only when specifInfo is null or empty; for example, priceMoney 12000
                // shows "12,000". A non-empty specifInfo marks an event item, which shows "-" for
                // both prices and the event icon.
                goldText.text = toCommaString(shopData.priceGold);
            }
            else
            {
                dmText.text = "-";
                goldText.text = "-";
                eventIcon.SetActive(true);
            }
        }
    }

    public Transform getCursorTransform()
    {
        // Returns the image object's transform rather than the node root.
        return urlToImage.gameObject.transform;
    }

    string toCommaString(int number)
    {
        // Thousands-grouped with the current culture's separator, and 0 prints as "0".
        return string.Format ( "{0:#,0}" , number);
    }
}
