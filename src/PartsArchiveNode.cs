using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using game.common;

/// <summary>
/// パーツ/召喚嬢図鑑のノード
/// </summary>
public class PartsArchiveNode : MonoBehaviour
{
    /// <summary>
    /// 長押しデリゲート
    /// </summary>
    public delegate void OnLongPressDelegate(PartsArchiveData data);

    /// <summary>
    /// NEWオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject newObject;
    /// <summary>
    /// URLToImageクラス
    /// </summary>
    [SerializeField]
    private UrlToImage urlToImage;
    /// <summary>
    /// デフォルトアイコンオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject questionIconObject;
    /// <summary>
    /// デフォルトアイコンイメージ
    /// </summary>
    [SerializeField]
    private Image defaultIconImage;
    /// <summary>
    /// デフォルトアイコンスプライトデータ
    /// </summary>
    [SerializeField]
    private Sprite defaultIconSprite;
    /// <summary>
    /// アニメータ
    /// </summary>
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// データ
    /// </summary>
    private PartsArchiveData data;
    /// <summary>
    /// 長押しイベント
    /// </summary>
    private OnLongPressDelegate onLongPressEvent;

    /// <summary>
    /// 長押しイベントを登録
    /// </summary>
    /// <param name="e"></param>
    public void setOnLongPressEvent(OnLongPressDelegate e) { this.onLongPressEvent = e; }

    /// <summary>
    /// 長押し
    /// </summary>
    public void onLongPressed()
    {
        // 実装済の場合は長押しイベント
        if (this.data.visible && onLongPressEvent != null)
        {
            // Long presses on locked entries are dropped, so no detail request is made for them.
            onLongPressEvent(this.data);
        }
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="data"></param>
    public void setup(PartsArchiveData data)
    {
        this.data = data;

        // The animator is optional on this prefab.
        if (this.animator != null)
        {
            this.animator.SetTrigger("onStart");
        }

        // 実装済かどうか
        if (data.visible)
        {
            this.questionIconObject.SetActive(false);

            this.urlToImage.setUrl(data.imageUrl);
            this.urlToImage.excute();
        }
        else
        {
            this.questionIconObject.SetActive(true);
            
            // Any pending download is stopped and its URL cleared, so an image from a previous use
            // of this recycled node cannot appear over the question icon.
            this.urlToImage.stop();
            this.urlToImage.setUrl(string.Empty);
            this.defaultIconImage.sprite = this.defaultIconSprite;
        }

        this.newObject.SetActive(data.isNew);
    }
}
