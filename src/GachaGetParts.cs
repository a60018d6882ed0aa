using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One part obtained by a draw, in the gacha result list: its image, name and sale price, the
/// check that marks it for "sell and draw", and the sold mark. Checking it raises onPressEvent; a
/// long press (wired to OnLongPressed) raises onLongPressEvent for the detail window.
/// </summary>
public class GachaGetParts : MonoBehaviour
{
	public delegate void OnPartsEventDelegate(GachaGetParts gachaGetParts);
	public event OnPartsEventDelegate onPressEvent;
	public event OnPartsEventDelegate onLongPressEvent;

	[SerializeField]
	private game.common.UrlToImage partsImage;
	[SerializeField]
	private Text partsNameText;
	[SerializeField]
	private Text priceText;
	[SerializeField]
	private GameObject soldMark;
	[SerializeField]
	private GameObject newMark;

	/// <summary>
	/// Marks the part for sale; sold parts can no longer be checked.
	/// </summary>
	public Toggle sellCheck;

	public gachaApi.gachaGift gachaGift { get; private set; }

	/// <summary>
	/// The part in the form the parts detail window reads; its partsId is the part's id as text.
	/// </summary>
	public PartsItemData partsItemData { get; private set; }

	public void Attach(gachaApi.gachaGift gachaGift)
	{
		this.gachaGift = gachaGift;

		var data = new partsListApi.partsData();
		data.id = gachaGift.id;
		data.parts_id = gachaGift.id.ToString();
		data.name = gachaGift.name;
		data.cost = gachaGift.cost;
		data.atk = gachaGift.baseAtk;
		data.def = gachaGift.baseDef;
		data.hissatsu_atk = gachaGift.baseHissatsuAtk;
		data.hissatsu_def = gachaGift.baseHissatsuDef;
		data.baseAtk = gachaGift.baseAtk;
		data.baseDef = gachaGift.baseDef;
		data.baseHissatsuAtk = gachaGift.baseHissatsuAtk;
		data.baseHissatsuDef = gachaGift.baseHissatsuDef;
		data.rarity = gachaGift.rarity;
		data.price = gachaGift.price;
		data.imgUrl = gachaGift.imgPath;
		data.partsSkill = gachaGift.partsSkill;
		data.isSellableOrMaterial = !gachaGift.sold;
		partsItemData = new PartsItemData(data);

		partsNameText.text = gachaGift.name;
		priceText.text = gachaGift.price.ToString("#,0");
		newMark.SetActive(gachaGift.isNew);
		partsImage.setUrl(gachaGift.imgPath);
		partsImage.excute();

		sellCheck.isOn = false;
		sellCheck.onValueChanged.AddListener((isOn) =>
		{
			if (onPressEvent != null)
			{
				onPressEvent(this);
			}
		});
		SetSoldState(gachaGift.sold);
	}

	/// <summary>
	/// A sold part loses its check (which reports a press, so totals are recounted) and shows the
	/// sold mark.
	/// </summary>
	public void SetSoldState(bool sold)
	{
		gachaGift.sold = sold;
		soldMark.SetActive(sold);
		if (sold)
		{
			sellCheck.isOn = false;
		}
		sellCheck.interactable = !sold;
	}

	public void OnLongPressed()
	{
		if (onLongPressEvent != null)
		{
			onLongPressEvent(this);
		}
	}
}
