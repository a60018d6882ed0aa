/*
 * Shows one avatar part's details in a popup window. The static factory instantiates the window
 * prefab and fills it through setParam. setParam maps the category key to a display label. For
 * hair, expression, face outline and body parts, it replaces every stat with a dash and hides the
 * reinforcement panel. The close button disables buttons and starts the close animation. The
 * handler registered in initialize then deactivates and destroys the window once that animation
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;

public class AvatarPartsDetailWindow : WindowBase
{
    [SerializeField] Text categoryText;
    [SerializeField] Text partsName;
    [SerializeField] Text equipLevel;
    [SerializeField] UrlToImage urlToImage;
    [SerializeField] Text atkText;
    [SerializeField] Text defText;
    [SerializeField] Text hissatuAtkText;
    [SerializeField] Text hissatuDefText;
    [SerializeField] Text reinforcementText;
    [SerializeField] Text sellPriceText;
    [SerializeField] GameObject equipedIcon;
    [SerializeField] GameObject reinforcementPanel;
    [SerializeField] Text reinforcementImageText;
    [SerializeField] GameObject femaleIcon;
    [SerializeField] GameObject mensIcon;


    protected override void initialize()
    {
        // The window destroys itself after closing, so each createInstance call builds a new
        // object and no window is reused.
        setOnEndCloseAnimationEvent(()=>{
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        });
    }

    public void onCloseButtonPressed()
    {
        disableButtons();
        close();
    }

    public void setParam(AvatarPartsItemData partsData)
    {
        // 髪型、表情、輪郭、素体などパラメータを表示しないものかどうかを判断するフラグ
        bool nothingParam = false;

        // A category not listed here leaves categoryText holding its previous text and keeps
        // nothingParam false, so the stats are still shown.
        switch (partsData.category)
        {
            case "tops":
                categoryText.text = "トップス";
                break;
            case "bottoms":
                categoryText.text = "ボトムス";
                break;
            case "inner":
                categoryText.text = "インナー";
                break;
            case "rightWeapon":
                categoryText.text = "右凶器";
                break;
            case "leftWeapon":
                categoryText.text = "左凶器";
                break;
            case "shoes":
                categoryText.text = "シューズ";
                break;
            case "hat":
                categoryText.text = "帽子";
                break;
            case "necklace":
                categoryText.text = "ネックレス";
                break;
            case "rightHand":
                categoryText.text = "右手首";
                break;
            case "leftHand":
                categoryText.text = "左手首";
                break;
            case "sunglass":
                categoryText.text = "サングラス";
                break;
            case "mask":
                categoryText.text = "マスク";
                break;
            case "earrings":
                categoryText.text = "ピアス";
                break;
            case "sox":
                categoryText.text = "ソックス";
                break;
            case "background":
                categoryText.text = "背景";
                break;
            case "hair":
                categoryText.text = "髪型";
                nothingParam = true;
                break;
            case "faceLook":
                categoryText.text = "表情";
                nothingParam = true;
                break;
            case "faceLine":
                categoryText.text = "輪郭";
                nothingParam = true;
                break;
            case "doll":
                categoryText.text = "素体";
                nothingParam = true;
                break;
        }

        // 性別アイコンのセット
        mensIcon.SetActive(partsData.isMens);
        // Exactly one of the two gender icons is active for any part.
        femaleIcon.SetActive(!partsData.isMens);

        // パーツ名セット
        partsName.text = partsData.partsName;

        // 画像セット
        urlToImage.setUrl(partsData.partsImageUrl);
        urlToImage.excute();
        
        // パラメータを出さないものなら
        if(nothingParam)
        {
            // Uses a long dash for every stat instead of the part's numbers; the grid tile in
            // AvatarPartsItemNode shows a hyphen for the same four categories.
            equipLevel.text = "ー";
            atkText.text = "ー";
            defText.text = "ー";
            hissatuAtkText.text = "ー";
            hissatuDefText.text = "ー";
            reinforcementText.text = "ー";
            reinforcementPanel.SetActive(false);
        }
        // それ以外のものなら
        else
        {
            equipLevel.text = partsData.enableEquipLevel.ToString();
            atkText.text = partsData.atk.ToString();
            defText.text = partsData.def.ToString();
            hissatuAtkText.text = partsData.hissatuAtk.ToString();
            hissatuDefText.text = partsData.hissatuDef.ToString();
            // 強化が行われていたら
            if(partsData.reinforcement > 0)
            {
                // Example: reinforcement 2 shows a "+2" badge, while 0 hides the badge entirely.
                reinforcementPanel.SetActive(true);
                reinforcementImageText.text = "+" + partsData.reinforcement.ToString();
            }
            else
            {
                reinforcementPanel.SetActive(false);
            }
            // Written whether or not the badge shows; reinforcement 2 with a maximum of 5 reads "2
            // / 5".
            reinforcementText.text = partsData.reinforcement.ToString() + " / " + partsData.reinforcementMax.ToString();
        }

        // 売却額の設定
        sellPriceText.text = toCommaString(partsData.sellPrice);

        // 装備中かどうかによってアイコンの切り替え
        if(partsData.isEquiped)
        {
            equipedIcon.SetActive(true);
        }
        else
        {
            equipedIcon.SetActive(false);
        }
    }

    string toCommaString(int number)
    {
        // The "#,0" format groups thousands with the current culture's separator and prints "0"
        // for zero. For example, 1234567 gives "1,234,567" and -1500 gives "-1,500" in a culture
        // that uses commas.
        return string.Format ( "{0:#,0}" , number);
    }

    /// <summary>
    /// 詳細画面のインスタンス生成処理
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="partsData"></param>
    public static void createInstance(GameObject prefab, AvatarPartsItemData partsData)
    {
        // setParam is applied to the new instance straight away. The caller keeps no reference,
        // because the window destroys itself on close.
        GameObject go = WindowInstantiater.create(prefab);
        AvatarPartsDetailWindow window = go.GetComponent<AvatarPartsDetailWindow>();
        window.setParam(partsData);
    }
}
