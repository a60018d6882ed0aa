/*
 * Displays one avatar part as a list entry, showing its name, image, stats, reinforcement count
 * and sell price, and routes three kinds of input. setParam stores the data and a
 * reinforcement-screen flag, and that flag gates the button and image handlers. On the
 * reinforcement screen, the button opens ticket selection or a message box explaining why the part
 * cannot be reinforced. A plain image tap reaches the registered click handler only when not on
 * that screen. A long press opens the detail window on either screen. setParam must run before any
 * handler or setSellIndex, because they all read partsData.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

/// <summary>
/// パーツ画像ボタンによって引数情報の表示、およびパーツ画像、名前ラベル
/// であるかどうかを保証する
/// </summary>
public class AvatarPartsItemDetailPanel : MonoBehaviour
{
    // ------- Inspecter ------
    [SerializeField] Text partsNameText;                    // パーツ名テキスト
    [SerializeField] UrlToImage urlToImage;                 // URLToImage
    [SerializeField] GameObject equipedImage;               // 装備中ラベル
    [SerializeField] GameObject reinforcementBadge;         // 強化時に表示するバッジ
    [SerializeField] Text reinforcementBadgeText;           // 強化時に表示するバッジのテキスト
    [SerializeField] GameObject reinforcementTextObject;    // 強化画像画面でセットするテキストオブジェクト
    [SerializeField] Image partsImage;                      // パーツ画像
    /// <summary>
    /// Active only when the panel was set up for the reinforcement screen.
    /// </summary>
    [SerializeField] GameObject buttonFrame;
    /// <summary>
    /// selectedCursor and selectIndexText show the selection order given to setSellIndex, and both
    /// are hidden for index 0 or below.
    /// </summary>
    [SerializeField] GameObject selectedCursor;
    [SerializeField] Text selectIndexText;
    [SerializeField] GameObject mensImage;                  // 男の子画像
    [SerializeField] GameObject lediesImage;                // 女の子画像
    [SerializeField] Text atkText;                          // 力テキスト
    [SerializeField] Text defText;                          // 護りテキスト
    [SerializeField] Text specialAtkText;                   // 必殺技力テキスト
    [SerializeField] Text specialDefText;                   // 必殺技護りテキスト
    [SerializeField] Text enableEquipLevelText;             // 装備出来る状態かどうかを判定するレベルテキスト
    [SerializeField] Text reinforcementText;                // 強化数テキスト
    [SerializeField] Text reinforcementMaxText;             // 強化可能数テキスト
    [SerializeField] Text sellPriceText;                    // 売却金テキスト
    [SerializeField] Text buttonText;                       // ボタンテキスト
    [SerializeField] GameObject windowPrefab;               // パーツセレクト時のウィンドウ（長押し時に差し込む）
    [SerializeField] GameObject selectTicketWindowPrefab;   // チケットセレクト画面
    [SerializeField] GameObject messageBoxPrefab;           // メッセージボックス
    [SerializeField] Sprite nonEquipedPartsReinforcementButtonImage;    // 非装備中パーツの強化ボタン画像
    [SerializeField] Sprite equipedPartsReinforcementButtonImage;       // 装備中パーツの強化ボタン画像
    [SerializeField] Image reinforcementButtonImage;                    // 強化ボタン

    public delegate void OnClickEvent(AvatarPartsItemData data);

    /// <summary>
    /// One handler at a time: setEvent assigns it, replacing any earlier one.
    /// </summary>
    private event OnClickEvent clickEvent;

    // データの実体
    AvatarPartsItemData partsData;
    // 強化画面かどうか
    bool isReinforcement = false;


    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Does nothing unless isReinforcement was set by setParam. The loop climbs to the topmost
    /// transform, which has no parent. Message boxes are then parented to that root rather than to
    /// this panel.
    /// </summary>
    public void onButtonPressed()
    {
        // 自身のルートを探す
        Transform parent = this.transform;
        while(parent.parent != null)
        {
            parent = parent.parent;
        }
        // このオブジェクトが強化に影響される強化画面であるなら
        if(this.isReinforcement )
        {
            // 既に強化が行われているなら
            if(partsData.isReinforcement)
            {
                // 強化出来ませんウィンドウ
                MessageBox.ShowMessageBox(
                    messageBoxPrefab,
                    parent,
                    "確認",
                    "既に強化が行われているパーツです",
                    "閉じる",
                    string.Empty,
                    string.Empty,
                    true,
                    false,
                    false);
            }
            // 強化が行われていないなら
            else 
            {
                // 强化上限未满
                if(partsData.reinforcementMax > partsData.reinforcement)
                {
                    // Reached while the count is below the maximum, for example reinforcement 3
                    // with maximum 5. A part at 5 of 5 goes to the message box below instead.
                    SelectTicketWindow.createInstance(selectTicketWindowPrefab, partsData.id, 0, null);
                }
                // 强化上限已满
                else
                {
                    // This branch runs when reinforcement is at or above the maximum. The count
                    // line prints the maximum on both sides of the slash, so a maximum of 5 reads
                    // "5/5".
                    MessageBox.ShowMessageBox(
                        messageBoxPrefab,
                        parent,
                        "確認",
                        "強化回数の上限に達しています\nこれ以上強化できません\n\n強化回数: " + partsData.reinforcementMax.ToString() + "/" + partsData.reinforcementMax.ToString(),
                        "閉じる",
                        string.Empty,
                        string.Empty,
                        true,
                        false,
                        false);
                }
            }
        }
    }

    /// <summary>
    /// 画像が押された時のイベント設定
    /// </summary>
    public void onImagePressed()
    {
        // このオブジェクトが強化パネル用ではない かつ イベントが登録されていたら
        if(!isReinforcement && clickEvent != null)
        {
            // イベントを呼び出す
            clickEvent(partsData);
        }
        
    }

    /// <summary>
    /// Not gated by isReinforcement, so it works on both screens, but it shows whatever partsData
    /// setParam last stored.
    /// </summary>
    public void onLongPressed()
    {
        // パーツの詳細を表示
        AvatarPartsDetailWindow.createInstance(this.windowPrefab, partsData);
    }

    /// <summary>
    /// Calling again overwrites the stored data and flag and rewrites the displayed fields. The
    /// selection cursor is the exception, since only setSellIndex sets it.
    /// </summary>
    public void setParam(AvatarPartsItemData partsData, bool isReinforcement)
    {
        this.partsData = partsData;
        this.isReinforcement = isReinforcement;

        // パーツ名セット
        partsNameText.text = partsData.partsName;
        
        // 画像の設定
        urlToImage.setUrl(partsData.partsImageUrl);
        urlToImage.excute();

        // 装備中かどうか
        equipedImage.SetActive(partsData.isEquiped);
    
        //性別の切り替え
        mensImage.SetActive(partsData.isMens);
        lediesImage.SetActive(!partsData.isMens);

        // ステータス数値のセット
        atkText.text = partsData.atk.ToString();
        defText.text = partsData.def.ToString();
        specialAtkText.text = partsData.hissatuAtk.ToString();
        specialDefText.text = partsData.hissatuDef.ToString();
        // Example: an equip level of 10 is shown as "装備可能Lv10".
        enableEquipLevelText.text = "装備可能Lv" + partsData.enableEquipLevel.ToString();

        // 強化値が0以上ならバッジを表示
        if(partsData.reinforcement > 0)
        {
            // The badge follows the reinforcement count, while the gray tint further down follows
            // the separate isReinforcement flag on the data. The two are set independently.
            reinforcementBadge.SetActive(true);
            reinforcementBadgeText.text = "+" + partsData.reinforcement.ToString();
        }
        else
        {
            reinforcementBadge.SetActive(false);
        }
        
        // 強化値のセット
        reinforcementText.text = partsData.reinforcement.ToString();
        reinforcementMaxText.text = partsData.reinforcementMax.ToString() ;
        
        // 売却金のセット
        sellPriceText.text = toCommaString(partsData.sellPrice);

        // ボタンフレームの表示状態を設定
        buttonFrame.SetActive(isReinforcement);
        // When not on the reinforcement screen, buttonText and the sprite are left untouched, but
        // the frame around them is hidden.
        if(isReinforcement)
        {
            buttonText.text = "強化する";
            reinforcementButtonImage.sprite = nonEquipedPartsReinforcementButtonImage;
        }

        // 強化が既に行われている
        if(partsData.isReinforcement)
        {
            reinforcementTextObject.SetActive(true);
            // The gray tint marks a part already reinforced, which is the case that
            // onButtonPressed answers with its "already reinforced" message.
            partsImage.color = Color.gray;
        }
        else
        {
            reinforcementTextObject.SetActive(false);
            partsImage.color = Color.white;
        }
    }

    public void setSellIndex(int index)
    {
        // The index is stored in the part data as well as displayed. An index of 0 or below hides
        // the cursor, while 3 shows it labelled "3".
        partsData.setSelectIndex(index);
        if(index > 0)
        {
            selectedCursor.SetActive(true);
            selectIndexText.text = index.ToString();
        }
        else
        {
            selectedCursor.SetActive(false);
        }
    }

    /// <summary>
    /// タップ時のイベント
    /// </summary>
    /// <param name="e"></param>
    public void setEvent(OnClickEvent e)
    {
        clickEvent = e;
    }

    string toCommaString(int number)
    {
        // Same thousands-grouped format as the detail window, for example 1500 gives "1,500" in a
        // culture that uses commas.
        return string.Format ( "{0:#,0}" , number);
    }

}
