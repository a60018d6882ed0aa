/// <summary>
/// 各パーツ枠のノード
/// </summary>
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// Goメコンガラージ
/// 
/// パーツ枠のノード
/// </summary>
public class GaragePartsNode : MonoBehaviour {
	
	[SerializeField]
	private GameObject					equipParent; // パーツが装備されていない場合は非表示
												
	[SerializeField]
	private GameObject					emptyParent; // パーツが装備されている場合は非表示
												
	[SerializeField]
	private Text						equipNumberText; // 装備に表示する枠番

	[SerializeField]
	private game.common.UrlToImage		urlToImage;

	[SerializeField]
	private Text						partsName; // パーツ名
												
	[SerializeField]
	private Text						equipPointText; // 装備ポイント
												
	[SerializeField]
	private Text						secretName;

	[SerializeField]
	private Text						secretLevel;

	[SerializeField]
	private Text						secretDescription;
	
	[SerializeField]
	private Text						atkText;  // 攻撃値

	[SerializeField]
	private Text						defText; // 防御

	[SerializeField]
	private Text						hissatuAtkText; // 必殺攻撃値
	
	[SerializeField]
	private Text						hissatuDefText; // 必殺防御値

	[SerializeField]
	private GameObject					atkMaxbadge; // 攻撃値
												
	[SerializeField]
	private GameObject					defMaxBadge;

	[SerializeField]
	private GameObject					hissatsuAtkMaxBadge;

	[SerializeField]
	private GameObject					hissatsuDefMaxbadge;

	[SerializeField]
	private GameObject					secretMaxBadge;

	[SerializeField]
	private Text						partsSkillText;

	private GaragePartsItemData data; // 装備する予定のデータ

	private string subCategory;

	private int equipNumber;

	// 変更ボタンイベント
	public delegate void OnChangeButtonPressDelegate(GaragePartsItemData data, int equipNumber, string subCategory);

	private event OnChangeButtonPressDelegate onChangeButtonPressEvent;

	// 強化ボタンイベント
	public delegate void OnReinforcementButtonPressDelegate(GaragePartsItemData data);

	private event OnReinforcementButtonPressDelegate onReinforcementButtonPressEvent;

	// 画像長押しイベント
	public delegate void OnImageLongPressDelegate(GaragePartsItemData data);

	private event OnImageLongPressDelegate onImageLongPressEvent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// 変更ボタンイベントをセット
	public void setOnChangeButtonPressEvent(OnChangeButtonPressDelegate e) {
		this.onChangeButtonPressEvent = e;
	}

	public void onChangeButtonPressed() {
		if (this.onChangeButtonPressEvent != null) {
			this.onChangeButtonPressEvent(this.data, this.equipNumber, this.subCategory);
		}
	}

	// 強化ボタンイベント
	public void setOnReinforcementPressEvent(OnReinforcementButtonPressDelegate e) {
		this.onReinforcementButtonPressEvent = e;
	}

	public void onReinforcementPressed() {
		if (this.onReinforcementButtonPressEvent != null) {
			this.onReinforcementButtonPressEvent(this.data);
		}
	}

	// 画像長押しイベント
	//--------------------------------------------------------------------------
	public void setOnImageLongPressEvent(OnImageLongPressDelegate e) {
		this.onImageLongPressEvent = e;
	}

	public void onImageLongPressed() {
		if (this.onImageLongPressEvent != null) {
			this.onImageLongPressEvent(this.data);
		}
	}

	// パーツが装備されている場合のセットアップ
	public void setup(GaragePartsItemData data, int equipNumber, string subCategory = "") {
		// パーツありのパーツを表示
		this.equipParent.SetActive(true);
		this.emptyParent.SetActive(false);

		this.data = data;
		this.subCategory = subCategory;
		this.equipNumber = equipNumber;
		
		if (this.equipNumberText != null) {
			this.equipNumberText.text = (equipNumber - 1).ToString();
		}

		// パーツ画像
		this.urlToImage.setUrl(this.data.partsImageUrl);
		this.urlToImage.excute();
		
		this.partsName.text = this.data.name;
		this.equipPointText.text = "装備P " + this.data.equipPoint;

		if (this.secretName != null) {
			this.secretName.text = this.data.secretName;
		}
		
		if (this.secretLevel != null) {
			this.secretLevel.text = "Lv" + this.data.level;
			this.secretMaxBadge.SetActive(this.data.level >= this.data.maxLevel);
		}

		if (this.secretDescription != null) {
			this.secretDescription.text = this.data.secretDescription;
		}
		
		this.atkText.text = this.data.atk.ToString();
		this.defText.text = this.data.def.ToString();
		this.hissatuAtkText.text = this.data.hissatuAtk.ToString();
		this.hissatuDefText.text = this.data.hissatuDef.ToString();

		if (this.partsSkillText != null) {
			this.partsSkillText.text = this.data.partsSkill;
		}
		
		// MAXバッジをセット
		this.atkMaxbadge.SetActive(this.data.isShowMaxAtk);
		this.defMaxBadge.SetActive(this.data.isShowMaxDef);
		this.hissatsuAtkMaxBadge.SetActive(this.data.isShowMaxHissatsuAtk);
		this.hissatsuDefMaxbadge.SetActive(this.data.isShowMaxHissatsuDef);
	}
	
	// パーツが装備されていない場合のセットアップ
	public void setup(int equipNumber, string subCategory = "") {
		this.equipParent.SetActive(false);
		this.emptyParent.SetActive(true);
		this.data = null;
		this.subCategory = subCategory;
		this.equipNumber = equipNumber;
		
		if (this.equipNumberText != null) {
			this.equipNumberText.text = (equipNumber - 1).ToString();
		}
	}
}
