/*
 * Builds one exchange panel from a prize record and sends its exchange click to a handler supplied
 * by the owning screen. setup turns each prize detail into a selector entry and an
 * ExchangePartsData record. Avatar names get a category suffix, so the display name and the record
 * share one key. The selector's choice is kept in currentSelectPartsName. On click, that key picks
 * the record, and the handler gets the panel's price, a count of 1 and a callback that can mark
 * the record as no longer exchangeable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static exchangeApi;
using game.common.selectItemWindow;
using game.common.button;
using game.common;

/// <summary>
/// ExchangeParts でのみ使われるパーツのデータ.
/// </summary>
public class ExchangePartsData
{
	/// <summary>
	/// With isParts true, the id, image URL and exchangeable flag come from the parts fields and
	/// avatarCategory stays empty. Otherwise the avatar fields are used and categoryName is kept,
	/// so partsName plus avatarCategory equals the name shown in the selector.
	/// </summary>
	public ExchangePartsData(prizeDetail data, bool isParts=true, string categoryName="")
	{
		partsName = data.name;
		partsId = !isParts ? data.avatarId : data.id;
		category = data.category1;
		equipPoint = Convert.ToInt32(data.equipmentCostPoints);
		isEnableExchange = !isParts ? data.enable_exchange : data.partsExchangeable;
		partsImageUrl = !isParts ? data.avatarImageUrl : data.partsImageUrl;
		avatarCategory = !isParts ? categoryName : string.Empty;
	}

	private ExchangePartsData() {}
	
	public string partsName
	{
		get; private set;
	}

	public string partsId
	{
		get; private set;
	}

	public string category
	{
		get; private set;
	}

	public string partsImageUrl
	{
		get; private set;
	}

	public int equipPoint
	{
		get; private set;
	}
	
	public bool isEnableExchange
	{
		get; private set;
	}

	public string avatarCategory
	{
		get; private set;
	}

	/// <summary>
	/// Run by the exchange callback after an avatar exchange succeeds, so a later click on the same
	/// entry reaches the handler with isEnableExchange false.
	/// </summary>
	public void setExchangeStateToDisable()
	{
		isEnableExchange = false;
	}
}

/// <summary>
/// パーツ交換画面で使われるパーツ.
/// </summary>
public class ExchangeParts : MonoBehaviour
{
	/// <summary>
	/// Signature of the handler set through setEvent; ExchangeShop.showConfirmationWindow has this
	/// shape.
	/// </summary>
	public delegate void exchangeDelegate(string partsName, int constId, string partsId, int price, int exchangeNumber, string prizeType, string imageUrl, System.Action callback=null, bool isEnableExchange=true);
	[SerializeField]
	private Text needKindText;
	[SerializeField]
	private Text priceText;
	[SerializeField]
	private Text truckName;
	[SerializeField]
	private Text buttonText;
	[SerializeField]
	private SelectButton selectButton;
	[SerializeField]
	private UrlToImage urlToImage;
	private int price;
	private string prizeId;
	private string prizeType;

	private List<ExchangePartsData> partsData = new List<ExchangePartsData>();
	/// <summary>
	/// Key of the chosen entry: the detail name plus any avatar category suffix.
	/// </summary>
	private string currentSelectPartsName = string.Empty;

	private int constId;

	[SerializeField]
	private ButtonController exchangeButton;

	public event exchangeDelegate exchangeEvent;

	[SerializeField]
	private GameObject medalIcon;
	[SerializeField]
	private GameObject badgeIcon;

	/// <summary>
	/// Form used when the list has no prize of this type: only the default image stays visible.
	/// </summary>
	public void setupempty(bool isMedal, int userPosession, string defImageName)
	{
		urlToImage.setUrl(defImageName);
		exchangeButton.gameObject.SetActive(false);
		selectButton.gameObject.SetActive(false);
		priceText.gameObject.SetActive(false);
		needKindText.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		badgeIcon.gameObject.SetActive(false);
	}
	/// <summary>
	/// 値の設定と表示を整える.
	/// </summary>
	/// <param name="prizeData">Prize data.</param>
	/// <param name="isMedal">If set to <c>true</c> is medal.</param>
	public void setup(prizeData prizeData, bool isMedal, int userPossession, string defImageName)
	{
		if (isMedal)
		{
			needKindText.text = "メダル：";
		}
		else
		{
			needKindText.text = "バッジ：";
		}

		medalIcon.SetActive(isMedal);
		badgeIcon.SetActive(!isMedal);

		constId = prizeData.id;
		truckName.text = prizeData.name;
		priceText.text = prizeData.price + "枚(1パーツ)";
		price = Convert.ToInt32(prizeData.price);
		selectButton.onSelectedEvent += onChangeParts;
		// Any prize type other than "partsSeries" is handled as an avatar prize, which selects the
		// avatar fields and the suffixes below.
		var isParts = prizeData.prizeType == "partsSeries";

		prizeId = prizeData.prizeId;
		prizeType = prizeData.prizeType;
		
		var items = new List<SelectItemData>();
		urlToImage.setUrl(prizeData.images);

		var avatarCategoryName = string.Empty;

		foreach (var d in prizeData.detail)
		{
			var name = d.name;
			// Reset for each detail so a suffix from the previous entry never carries over;
			// categories not listed below leave it empty.
			avatarCategoryName = string.Empty;
			if (!isParts)
			{
				switch (d.category)
				{
					case "tops":
						avatarCategoryName = "（トップス）";
						break;
					case "bottoms":
						avatarCategoryName = "（ボトムス）";
						break;
					case "inner":
						avatarCategoryName = "（インナー）";
						break;
					case "rightWeapon":
						avatarCategoryName = "（右凶器）";
						break;
					case "leftWeapon":
						avatarCategoryName = "（左凶器）";
						break;
					case "shoes":
						avatarCategoryName = "（シューズ）";
						break;
					case "hat":
						avatarCategoryName = "（帽子）";
						break;
					case "necklace":
						avatarCategoryName = "（ネックレス）";
						break;
					case "rightHand":
						avatarCategoryName = "（右手首）";
						break;
					case "leftHand":
						avatarCategoryName = "（左手首）";
						break;
					case "glasses":
						avatarCategoryName = "（サングラス）";
						break;
					case "mask":
						avatarCategoryName = "（マスク）";
						break;
					case "earrings":
						avatarCategoryName = "（ピアス）";
						break;
					case "socks":
						avatarCategoryName = "（ソックス）";
						break;
					case "background":
						avatarCategoryName = "（背景）";
						break;
					case "hair":
						avatarCategoryName = "（髪型）";
						break;
					case "faceLine":
						avatarCategoryName = "（輪郭）";
						break;
					case "faceLook":
						avatarCategoryName = "（表情）";
						break;
					case "doll":
						avatarCategoryName = "（素体）";
						break;
					case "groves":
						avatarCategoryName = "（手袋）";
						break;
				}
			}
			
			// The same string is the display name and the lookup key, and the same suffix goes
			// into ExchangePartsData so onClickExchangeButton can match it.
			name += avatarCategoryName;
			items.Add(new SelectItemData(name));
			partsData.Add(new ExchangePartsData(d, isParts, avatarCategoryName));
		}
		
		// The first entry is preselected only when at least one detail exists.
		if (0 < items.Count)
		{
			selectButton.setDatas(items.ToArray());
			currentSelectPartsName = items[0].Name;
			selectButton.setCurrentSelectedItem(currentSelectPartsName);
			this.buttonText.text = currentSelectPartsName;
		}

		// Enabled only when the holding covers the price; for example, 100 held against a price of
		// 120 disables it. updatePanel applies the same rule later.
		if (userPossession < price)
		{
			exchangeButton.disable();
		}
		else
		{
			exchangeButton.enable();
		}
	}

	/// <summary>
	/// 交換ボタンの表示状態を更新する.
	/// </summary>
	/// <param name="possessionMedal">Possession medal.</param>
	/// <param name="price">Price.</param>
	private void checkEnoughMedal(int possessionMedal, int price)
	{
		if (possessionMedal < price)
		{
			exchangeButton.disable();
		}
		else
		{
			exchangeButton.enable();
		}
	}
	
	public void updatePanel(int possessionMedal)
	{
		checkEnoughMedal(possessionMedal, price);
	}
	
	public void onClickExchangeButton()
	{
		if (exchangeEvent != null)
		{
			// Find returns the first record whose name plus suffix equals the key, so duplicate
			// display names always resolve to the earliest detail.
			var data = partsData.Find(d=> d.partsName + d.avatarCategory == this.currentSelectPartsName);
			if (data != null)
			{
				exchangeEvent(currentSelectPartsName, constId, data.partsId, price, 1, prizeType, data.partsImageUrl, () =>
				{
					// Only avatar prizes are marked as owned; parts entries stay exchangeable
					// after a successful exchange.
					if (prizeType == "avatarSeries")
					{
						data.setExchangeStateToDisable();
					}
				}, data.isEnableExchange);//1は交換数
			}
		}
	}
	
	private void onChangeParts(string partsName)
	{
		this.currentSelectPartsName = partsName;
	}
	
	/// <summary>
	/// Assigns rather than adds, replacing any handler already on exchangeEvent.
	/// </summary>
	public void setEvent(exchangeDelegate e)
	{
		exchangeEvent = e;
	}
}
