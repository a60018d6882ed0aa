/*
 * Holds one archive entry for the screen, built from one partsData record of the list response
 * plus the sub-category name the caller read it from. The constructor derives the main category,
 * rarity and image URL, and only updateNew changes an entry afterwards.
 */
using game.common;

/// <summary>
/// パーツ/召喚嬢図鑑画面用データクラス
/// </summary>
public class PartsArchiveData
{
    /// <summary>
    /// レア度
    /// </summary>
    public enum Rare : int
    {
        /// <summary>
        /// The constructor casts the server's rare number without checking, so a value other than
        /// 1, 3, 5 or 7 matches none of the four rarity filters.
        /// </summary>
        N   = 1,
        R   = 3,
        SR  = 5,
        SSR = 7,
    }

    /// <summary>
    /// パーツ・召喚嬢ID
    /// </summary>
    public string id { get; private set; }
    /// <summary>
    /// サブカテゴリー
    /// </summary>
    public string subCategory { get; private set; }
    /// <summary>
    /// メインカテゴリー
    /// </summary>
    public string mainCategory { get; private set; }
    /// <summary>
    /// レア度
    /// </summary>
    public Rare rarity { get; private set; }
    /// <summary>
    /// パーツ実装かどうか
    /// </summary>
    public bool visible { get; private set; }
    /// <summary>
    /// NEWかどうか
    /// </summary>
    public bool isNew { get; private set; }
    /// <summary>
    /// 画像URL
    /// </summary>
    public string imageUrl { get; private set; }

    /// <summary>
    /// デフォルトコンストラクタ
    /// </summary>
    private PartsArchiveData() {}

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="data"></param>
    /// <param name="uri"></param>
    /// <param name="ext"></param>
    public PartsArchiveData(partsArchiveApi.partsData data, string category, string uri, string ext)
    {
        this.id = data.id;
        this.subCategory = category;
        // Each main category gets two sub-categories, except 'material', which gets only
        // 'katamari'. An unknown name gets an empty main category that matches no tab.
        switch (this.subCategory)
        {
            case "cabin":
            case "chassis":
                this.mainCategory = "core";
                break;
            case "visor":
            case "mirrorStay":
                this.mainCategory = "top";
                break;
            case "andong":
            case "bumper":
                this.mainCategory = "under";
                break;
            case "boxParts":
            case "sideBumper":
                this.mainCategory = "box";
                break;
            case "girl":
            case "boxPicture":
                this.mainCategory = "girl";
                break;
            case "katamari":
                this.mainCategory = "material";
                break;
            default:
                this.mainCategory = string.Empty;
                break;
        }
        this.rarity = (Rare)data.rare;
        // Only the integer 1 counts as NEW.
        this.isNew = data.isNew == 1;
        // For example, uri 'base/', imgUrl 'p01' and ext '.png' give 'base/p01.png'. An empty
        // imgUrl leaves visible false, so the node shows the question icon and ignores long
        // presses.
        if (!string.IsNullOrEmpty(data.imgUrl))
        {
            this.imageUrl = uri + data.imgUrl + ext;
            this.visible = true;
        }
        else
        {
            this.imageUrl = string.Empty;
            this.visible = false;
        }
    }

    /// <summary>
    /// NEW解除
    /// </summary>
    public void updateNew()
    {
        this.isNew = false;
    }
}
