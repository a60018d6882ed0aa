/*
 * Confirmation dialog for one exchange. setup stores the identifiers, ticket, count, total cost
 * and callback, and shows the cost and the balance before and after. The decide button passes
 * those stored values to the handler from setEvent, and either button then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using static exchangeApi;
using game.common;

/// <summary>
/// 交換ウィンドウ
/// </summary>
public class ExchangeWindow : MonoBehaviour
{
	public delegate void onClickDecideButtonEvent(int constId, string prizeId, string prizeType, int exchangeNum, int needNum, string ticket, Action exchangedCallback);
	[SerializeField]
	private Text nameText;
	[SerializeField]
	private Text numberText;
	[SerializeField]
	private Text needKindText;
	[SerializeField]
	private Text payKindText;
	[SerializeField]
	private UrlToImage itemImage;
	private bool isMedal;
	private string itemId;
	private int exchangeNumber;
	private int price;
	private string ticket;
	private string prizeType;
	private int constId;
	private Action callback;

	public event onClickDecideButtonEvent decideEvent;
	
	public void setup(string itemName,
	                  string itemImageUrl,
	                  string ticket,
	                  int constId,
	                  string itemId,
	                  string prizeType,
	                  int exchangeNumber,
	                  int price,
	                  int possessionNumber,
	                  bool isMedal, 
	                  Action callback=null)
	{
		var needKind = string.Empty;
		var payKind = string.Empty;
		if (isMedal)
		{
			needKind = "必要メダル：";
			payKind = "所持メダル：";
		}
		else
		{
			needKind = "必要バッジ：";
			payKind = "所持バッジ：";
		}

		this.constId = constId;
		this.itemId = itemId;
		this.prizeType = prizeType;
		this.exchangeNumber = exchangeNumber;
		this.price = price;
		this.ticket = ticket;
		this.callback = callback;

		itemImage.setUrl(itemImageUrl);
		itemImage.excute();
		nameText.text = itemName;
		numberText.text = exchangeNumber.ToString() + "個交換する";
		// "#,0" inserts group separators; for example, 1200 shows as 1,200.
		needKind += price.ToString("#,0");

		// Balance after paying; for example, 1,500 held and 1,200 due shows 1,500 → 300.
		var remainingNumber = possessionNumber - price;
		payKind += possessionNumber.ToString("#,0") + " → " + remainingNumber.ToString("#,0");
		needKindText.text = needKind;
		payKindText.text = payKind;
	}
	
	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void onCancelButton()
	{
		// Destroy takes effect at the end of the frame, so deactivating first hides the dialog at
		// once.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// 決定ボタン
	/// </summary>
	public void onClickDecideButton()
	{
		if (decideEvent != null)
		{
			decideEvent(constId, itemId, prizeType, exchangeNumber, price, ticket, callback);
		}
		// The dialog closes even when no handler is set, and only after the handler has started
		// the exchange request.
		onCancelButton();
	}
	
	public void setEvent(onClickDecideButtonEvent e)
	{
		decideEvent = e;
	}
}
