/*
 * Renders one part as a selectable list cell and forwards its taps. setup stores the item, picks
 * the main or sub equip icon from equipNumber, loads the thumbnail and chooses two stats to show
 * by category. onPressed reports the node itself and onImageLongPressed reports its stored item,
 * each to a handler registered through its setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaragePartsItemNode : MonoBehaviour
{
    public delegate void OnPressDelegate(GaragePartsItemNode node);
    public delegate void OnImageLongPressDelegate(GaragePartsItemData data);
    /// <summary>
    /// Each setter keeps one handler and replaces any earlier one, and with no handler set a press
    /// does nothing.
    /// </summary>
    private event OnPressDelegate onPressEvent;
    private event OnImageLongPressDelegate onImageLongPressEvent;
    public GaragePartsItemData data { get; private set; }

    [SerializeField] private GameObject equipedIcon;
    [SerializeField] private GameObject subEquipedIcon;
    [SerializeField] private Text subNumberText;
    [SerializeField] private game.common.UrlToImage urlToImage;

    [SerializeField] private Text paramName1;
    [SerializeField] private Text param1;

    [SerializeField] private Text paramName2;
    [SerializeField] private Text param2;
    [SerializeField] private Text equipPoint;

    [SerializeField] private GameObject param1MaxBadge;
    [SerializeField] private GameObject param2MaxBadge;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// onPressed 時に実行するイベント設定
    /// </summary>
    /// <param name="e"></param>
    public void setOnPressEvent(OnPressDelegate e)
    {
        this.onPressEvent = e;
    }

    /// <summary>
    /// 選択ノード
    /// </summary>
    public void onPressed()
    {
        if (this.onPressEvent != null) this.onPressEvent(this);
    }

    /// <summary>
    /// onImagePressed 時に実行するイベント設定
    /// 部品画像長押し
    /// </summary>
    /// <param name="e"></param>
    public void setOnImageLongPressEvent(OnImageLongPressDelegate e)
    {
        this.onImageLongPressEvent = e;
    }

    /// <summary>
    /// 部品画像長押し
    /// </summary>
    public void onImageLongPressed()
    {
        // Passes the item stored by setup, which is null if setup has not run.
        if (this.onImageLongPressEvent != null) this.onImageLongPressEvent(this.data);
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="data"></param>
    public void setup(GaragePartsItemData data)
    {
        this.data = data;
        // equipNumber 1 or 101 and above shows the main icon, 2 to 100 shows the sub icon, and 0
        // or a negative value shows neither.
        equipedIcon.SetActive(data.equipNumber == 1 || (101 <= data.equipNumber));
        subEquipedIcon.SetActive(2 <= data.equipNumber && data.equipNumber <= 100);
        // The sub label is written only when the icon is active in the hierarchy, which also needs
        // this node and its parents to be active. For example, equipNumber 3 reads サブ2.
        if (subEquipedIcon.activeInHierarchy) {
            this.subNumberText.text = "サブ" + (data.equipNumber - 1);
        }
        // Toggling off and on leaves the node active. If it was already active, Unity runs
        // OnDisable and then OnEnable on its enabled components.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        this.urlToImage.setUrl(data.partsImageUrl);
        this.urlToImage.excute();

        // Each case pair fills both stat slots and their MAX badges. A category not listed, such
        // as material, leaves the slots and badges as an earlier call or the prefab set them.
        switch (data.category) {
            case "cabin":
            case "chassis":
                this.paramName1.text = "攻撃力";
                this.param1.text = data.atk.ToString();
                this.param1MaxBadge.SetActive(data.isShowMaxAtk);
                this.paramName2.text = "必殺攻撃";
                this.param2.text = data.hissatuAtk.ToString();
                this.param2MaxBadge.SetActive(data.isShowMaxHissatsuAtk);
                break;
            case "visor":
            case "mirrorStay":
                this.paramName1.text = "防御力";
                this.param1.text = data.def.ToString();
                this.param1MaxBadge.SetActive(data.isShowMaxDef);
                this.paramName2.text = "必殺防御";
                this.param2.text = data.hissatuDef.ToString();
                this.param2MaxBadge.SetActive(data.isShowMaxHissatsuDef);
                break;
            case "andong":
            case "bumper":
                this.paramName1.text = "攻撃力";
                this.param1.text = data.atk.ToString();
                this.param1MaxBadge.SetActive(data.isShowMaxAtk);
                this.paramName2.text = "防御力";
                this.param2.text = data.def.ToString();
                this.param2MaxBadge.SetActive(data.isShowMaxDef);
                break;
            case "boxParts":
            case "sideBumper":
                this.paramName1.text = "必殺攻撃";
                this.param1.text = data.hissatuAtk.ToString();
                this.param1MaxBadge.SetActive(data.isShowMaxHissatsuAtk);
                this.paramName2.text = "必殺防御";
                this.param2.text = data.hissatuDef.ToString();
                this.param2MaxBadge.SetActive(data.isShowMaxHissatsuDef);
                break;
            case "girl":
            case "boxPicture":
                this.paramName1.text = "攻撃力";
                this.param1.text = data.atk.ToString();
                this.param1MaxBadge.SetActive(data.isShowMaxAtk);
                this.paramName2.text = "防御力";
                this.param2.text = data.def.ToString();
                this.param2MaxBadge.SetActive(data.isShowMaxDef);
                break;
        }
        // The equip cost is written for every category.
        this.equipPoint.text = (data.equipPoint).ToString();
    }
    /// <summary>
    /// Returns the thumbnail's transform, not the node's own.
    /// </summary>
    public Transform getCursorTransform () {
        return this.urlToImage.gameObject.transform;
    }
}
