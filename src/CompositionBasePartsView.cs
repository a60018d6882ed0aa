using UnityEngine;
using game.common;
using UnityEngine.UI;

/// <summary>
/// 合成基本パーツビュー
///
/// 合成人物の情報表示を行う
/// </summary>
public class CompositionBasePartsView : MonoBehaviour {

    /// <summary>
    /// 長押し時のデリゲート
    /// </summary>
    /// <param name="data">表示アイテムデータ</param>
    public delegate void OnLongPressedDelegate(PartsItemData data);

    /// <summary>
    /// 変更ボタン押下時のデリゲート
    /// </summary>
    public delegate void OnChangeButtonDelegate();

    /// <summary>
    /// パーツ画像
    /// </summary>
	[SerializeField]
    private UrlToImage partsImage;
    /// <summary>
    /// 攻撃力
    /// </summary>
	[SerializeField]
    private Text atkText;
    /// <summary>
    /// 防御力
    /// </summary>
    [SerializeField]
    private Text defText;
    /// <summary>
    /// 必殺攻撃力
    /// </summary>
    [SerializeField]
    private Text hissatsuAtkText;
    /// <summary>
    /// 必殺防御力
    /// </summary>
    [SerializeField]
    private Text hissatsuDefText;
    /// <summary>
    /// 現在の強化回数
    /// </summary>
    [SerializeField]
    private Text beforeEnhanceCountText;
    /// <summary>
    /// 素材追加後の強化回数
    /// </summary>
    [SerializeField]
    private Text afterEnhanceCountText;
    /// <summary>
    /// 合成テクスチャ
    /// </summary>
	[SerializeField]
    private Image image;

    /// <summary>
    /// 長押し時のイベントハンドラ
    /// </summary>
    private event OnLongPressedDelegate onLongPressedEvent;

    /// <summary>
    /// 変更ボタンのイベントハンドラ
    /// </summary>
    private event OnChangeButtonDelegate onChangeButtonEvent;

    /// <summary>
    /// データ
    /// </summary>
    private PartsItemData partsData;

    /// <summary>
    /// 長押し時のイベントを設定する
    /// </summary>
    /// <param name="e">イベントハンドラ</param>
    public void setOnLongPressedEvent(OnLongPressedDelegate e)
    {
        onLongPressedEvent = e;
    }

    /// <summary>
    /// 長押し
    /// </summary>
	public void onLongPressed()
    {
        if (onLongPressedEvent != null)
        {
            onLongPressedEvent(partsData);
        }
    }

    /// <summary>
    /// 変更ボタン押下時のイベントを設定する
    /// </summary>
    /// <param name="e">イベントハンドラ</param>
    public void setOnChangeButtonEvent(OnChangeButtonDelegate e)
    {
        onChangeButtonEvent = e;
    }

    /// <summary>
    /// 変更ボタンの押下
    /// </summary>
    public void onChangeButton()
    {
        if (onChangeButtonEvent != null)
        {
            onChangeButtonEvent();
        }
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="data">表示するパーツデータ</param>
	public void setup(PartsItemData data, int selectedCount = 0)
    {
        this.partsData = data;
        atkText.text = this.partsData.atk.ToString();
        defText.text = this.partsData.def.ToString();
        hissatsuAtkText.text = this.partsData.hissatuAtk.ToString();
        hissatsuDefText.text = this.partsData.hissatuDef.ToString();

		// Only the "girl" subcategory loads the normal-size image; every other subcategory uses
		// the large-image URL.
		var loadForResolution = (this.partsData.subCategory == "girl") ? false : true;
        if (loadForResolution) {
			partsImage.setUrlForLarge (this.partsData.partsImageUrl);
		} else {
			partsImage.setUrl (this.partsData.partsImageUrl);
		}

        // The image is fetched only after the URL is set by one of the two branches above.
        partsImage.excute();

        beforeEnhanceCountText.text = this.partsData.enhanceCount.ToString();
        // Called last, because it reads partsData, which is set at the top of this method.
        updateEnhanceCount(selectedCount);
    }

    public void updateEnhanceCount(int selectedPartsCount)
    {
        // Shows the count after adding materials, for example enhanceCount 3 with 2 selected parts
        // shows 5. setup must run before this, or partsData is null.
        afterEnhanceCountText.text = (this.partsData.enhanceCount + selectedPartsCount).ToString();
    }

    public Texture getTexture()
    {
        return image.mainTexture;
    }

    public Sprite getSprite()
    {
        return image.sprite;
    }
}
