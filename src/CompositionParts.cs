/*
 * Displays one part in the composition lists: its name, stats, rarity stars, an equipped marker
 * and a selection number badge. Attach fills the display from a wrapper. The selected toggle and
 * the SelectedIndex number are the state that CompositionMaterialSelect reads and rewrites. Toggle
 * changes and long presses are passed to the owner through the delegate fields, and the part's
 * texture and sprite can be read for the composition animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class CompositionParts : MonoBehaviour {

	[SerializeField]
	public UrlToImage urlToImage;

	[SerializeField]
	private Image partsImage;

	[SerializeField]
	private Text partsName;

	[SerializeField]
	private GameObject atk;

	[SerializeField]
	private GameObject def;

	[SerializeField]
	private GameObject specialAtk;

	[SerializeField]
	private GameObject specialDef;

	[SerializeField]
	private Text atkValue;

	[SerializeField]
	private Text defValue;

	[SerializeField]
	private Text specialAtkValue;

	[SerializeField]
	private Text specialDefValue;

	[SerializeField]
	private GameObject atkMax;

	[SerializeField]
	private GameObject defMax;

	[SerializeField]
	private GameObject specialAtkMax;

	[SerializeField]
	private GameObject specialDefMax;

	[SerializeField]
	private GameObject equipPt;

	[SerializeField]
	private Text equipPtValue;

	[SerializeField]
	private GameObject equiped;

	[SerializeField]
	private GameObject selectedIndexObject;

	[SerializeField]
	private Text selectedIndexText;

	[SerializeField]
	private Text tempIndex;

	[SerializeField]
	private Text tempRarity;

	[SerializeField]
	private SEData toggleSe;

	// 「選択中」にする処理
	public Toggle selected;

	// ハンドラ
	public delegate void OnSelectStateChangedDelegate(CompositionParts partsItem);

	// コールバック
	public OnSelectStateChangedDelegate OnSelectStateChanged;

	public delegate void OnLongPressDelegate(CompositionParts compositionParts);

	public OnLongPressDelegate onLongPressEvent;

	// 選択中かどうかを判別する
	private int selectedIndex;

	/// <summary>
	/// -1 means unnumbered and hides the badge; any other value shows the badge with that number.
	/// </summary>
	public int SelectedIndex {
		get { return selectedIndex; }

		set {
			selectedIndex = value;
			selectedIndexObject.SetActive (value != -1);
			selectedIndexText.text = Convert.ToString (value);
		}
	}

	/// <summary>
	/// Starts unnumbered; any number assigned before Start runs is overwritten by this reset.
	/// </summary>
	private void Start() {
		SelectedIndex = -1;
	}

	private void Update() {
	}

	public void Attach(CompositionTop.PartsDataWrapper partsData) {
		partsName.text = partsData.partsData.name;
		atkValue.text = Convert.ToString (partsData.partsData.atk);
		defValue.text = Convert.ToString (partsData.partsData.def);
		specialAtkValue.text = Convert.ToString (partsData.partsData.hissatsu_atk);
		specialDefValue.text = Convert.ToString (partsData.partsData.hissatsu_def);

		// Each stat row is shown only for a non-zero value; the katamari branch then hides every
		// row except atk and also hides the equip-point row.
		atk.gameObject.SetActive (partsData.partsData.atk != 0);
		def.gameObject.SetActive (partsData.partsData.def != 0);
		specialAtk.gameObject.SetActive (partsData.partsData.hissatsu_atk != 0);
		specialDef.gameObject.SetActive (partsData.partsData.hissatsu_def != 0);
		if (string.Equals (partsData.partsData.category_2, "katamari")) {
			def.SetActive (false);
			specialAtk.SetActive (false);
			specialDef.SetActive (false);
			equipPt.SetActive (false);
		}
		equipPtValue.text = Convert.ToString (partsData.partsData.cost);

		atkMax.SetActive (partsData.partsData.isAtkMax);
		defMax.SetActive (partsData.partsData.isDefMax);
		specialAtkMax.SetActive (partsData.partsData.isHissatsuAtkMax);
		specialDefMax.SetActive (partsData.partsData.isHissatsuDefMax);

		tempIndex.text = Convert.ToString (partsData.index);
		// Repeats the star once per rarity point, so rarity 3 gives "★★★" and 0 gives an empty
		// string; a negative count makes the string constructor throw.
		tempRarity.text = new string ('★', partsData.partsData.rarity);

		equiped.SetActive (partsData.partsData.main_sub != 0);
	}

	/// <summary>
	/// The owner is notified on every change, whether the item was turned on or off; the sound
	/// plays only when it is turned on and a sound is assigned.
	/// </summary>
	public void OnSelected(bool selected) {
		// 選択状態となったら親にコールバック
		if (OnSelectStateChanged != null) {
			OnSelectStateChanged.Invoke (this);
		}
		if (selected && toggleSe != null) {
			toggleSe.play();
		}
	}

	public void OnPartsItemLongPressed() {
		Debug.Log ("OnPartsItemLongPressed");
		// 長押しのイベント登録はココ
		if (onLongPressEvent != null) {
			onLongPressEvent.Invoke (this);
		}
	}

	/// <summary>
	/// Returns null when no image is assigned; CompositionMaterialSelect passes these values on to
	/// compositionData unchanged.
	/// </summary>
	public Texture getTexture () {
		Texture temp = null;
		if (partsImage != null) {
			temp = partsImage.mainTexture;
		}
		return temp;
	}

	public Sprite getSprite () {
		Sprite temp = null;
		if (partsImage != null) {
			temp = partsImage.sprite;
		}
		return temp;
	}
}
