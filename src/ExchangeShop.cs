/*
 * Runs the medal or badge exchange screen. It picks the currency from the loaded scene name,
 * requests the prize list, and builds one panel per prize under the parts, avatar or item
 * container, adding an empty panel when parts or avatars are absent. A panel click reaches
 * showConfirmationWindow, which asks the server for confirmation data and opens an ExchangeWindow.
 * Its decide button calls exchange, and on success the completion message, the panel's callback
 * and updateView run in that order. possessionCount holds the balance shared by these steps, and
 * tab events switch which container is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using static exchangeApi;
using game.common.selectTab;
using game.common.window;
using game.common;
using game.common.delivery;

/// <summary>
/// ポイント交換画面の処理を持つ.
/// </summary>
public class ExchangeShop : MonoBehaviour
{
	[SerializeField]
	private Text possessionCountText;
	[SerializeField]
	private GameObject partsView;
	[SerializeField]
	private GameObject itemView;
	[SerializeField]
	private GameObject avatarView;
	[SerializeField]
	private GameObject exchangePartsPrefab;
	[SerializeField]
	private GameObject exchangeItemPrefab;
	[SerializeField]
	private Transform exchangePartsParent;
	[SerializeField]
	private Transform exchangeAvatarParent;
	[SerializeField]
	private Transform exchangeItemParent;
	[SerializeField]
	private SelectTabController tabController;
	[SerializeField]
	private GameObject exchangeWindowPrefab;
	[SerializeField]
	private GameObject messageWindowPrefab;
	[SerializeField]
	private GameObject presentWindowPrefab;
	/// <summary>
	/// Set once in Start and passed to every API call and panel, so medal and badge screens share
	/// all logic.
	/// </summary>
	private bool isMedal;
	private bool isParts = false;
	/// <summary>
	/// Balance from the list response, reduced locally after each exchange instead of being
	/// requested again.
	/// </summary>
	private int possessionCount;
	[SerializeField]
	private UrlToImage bannerImage;

	// Use this for initialization
	void Start()
	{
		// Only the scene named "ExchangeMedal" uses medals; any other scene runs as the badge
		// screen.
		isMedal = Application.loadedLevelName == "ExchangeMedal";

		getExchangeList();
		tabController.setEvent(onChangeViewMode); ;
	}
	
	/// <summary>
	/// 交換一覧情報を取得して画面を構築する.
	/// </summary>
	private void getExchangeList()
	{
		// Stays null so the fallback calls below build empty panels through setupempty.
		prizeData tempData = null;
		Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getExchangeListResponseBody>> result = (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<_getExchangeListResponseBody> res) =>
		{
			// Errors are only logged, leaving the screen with no panels and the balance at zero.
			if (error != null)
			{
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				var ret = res.result.body;
				possessionCount = ret.medalCount;
				possessionCountText.text = "×" + ret.medalCount.ToString();
				bannerImage.setUrl(ret.bannerImageUrl);
				bannerImage.excute();

				bool isFindAvatar = false;
				bool isFindParts = false;
				// Prize types other than "partsSeries" and "avatarSeries" all become item panels.
				foreach (var d in ret.execPrizeData)
				{
					if (d.prizeType == "partsSeries")
					{
						createPartsPanel(d, ret.medalCount, exchangePartsParent, ret.imgUrlNoParts);
						isFindParts = true;
					}
					else if (d.prizeType == "avatarSeries")
					{
						createPartsPanel(d, ret.medalCount, exchangeAvatarParent, ret.imgUrlNoAvatar);
						isFindAvatar = true;
					}
					else
					{
						createItemPanel(d, ret.medalCount);
					}
				}

				// The avatar and parts pages get an empty panel when the response has none of
				// their type; the item page gets none.
				if (!isFindAvatar)
				{
					createPartsPanel(tempData, ret.medalCount, exchangeAvatarParent, ret.imgUrlNoAvatar);
				}

				if (!isFindParts)
				{
					createPartsPanel(tempData, ret.medalCount, exchangePartsParent, ret.imgUrlNoParts);
				}
			}
		};
		
		// The callback above runs when the response arrives, so panels appear only after this
		// request completes.
		exchangeApi.getExchangeList (this, result, isMedal);
	}
	
	/// <summary>
	/// パーツ交換のページに対する処理を行う.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="possessionCount">Possession count.</param>
	private void createPartsPanel(prizeData data, int possessionCount,Transform parent,string defImageName)
	{
		var instance = Instantiate(exchangePartsPrefab);
		instance.transform.SetParent(parent);
		// SetParent keeps the world transform by default, so the scale is reset to one to undo any
		// parent scaling.
		instance.transform.localScale = Vector3.one;
		var panel = instance.GetComponent<ExchangeParts>();
		if (data != null)
		{
			panel.setup(data, isMedal, possessionCount, defImageName);
		}
		else
		{
			panel.setupempty(isMedal, possessionCount, defImageName);
		}
		// Wired for empty panels too, though their exchange button is hidden.
		panel.setEvent(showConfirmationWindow);
	}
	
	/// <summary>
	/// その他交換のページに対する処理を行う.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="possessionCount">Possession count.</param>
	private void createItemPanel(prizeData data, int possessionCount)
	{
		var instance = Instantiate(exchangeItemPrefab);
		instance.transform.SetParent(exchangeItemParent);
		instance.transform.localScale = Vector3.one;
		var panel = instance.GetComponent<ExchangeItem>();
		panel.setup(new ExchangeItemData(data), isMedal, possessionCount);
		panel.setEvent(showConfirmationWindow);
	}
	
	/// <summary>
	/// 確認を促すウィンドウを表示する.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="constId">Const identifier.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="price">Price.</param>
	/// <param name="exchangeNumber">Exchange number.</param>
	/// <param name="prizeType">Prize type.</param>
	/// <param name="imageUrl">Image URL.</param>
	/// <param name="exchangedCallback">Exchanged callback.</param>
	/// <param name="enableExchange">If set to <c>true</c> enable exchange.</param>
	private void showConfirmationWindow(string name, int constId, string itemId, int price, int exchangeNumber, string prizeType, string imageUrl, Action exchangedCallback = null, bool enableExchange = true)
	{ 
		// False when the detail's exchangeable flag was off or an avatar entry has already been
		// exchanged; such clicks show a message box and send no request.
		if (enableExchange)
		{
			Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confExchangePartsResponseBody>> preareExchangeInfo = (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<_confExchangePartsResponseBody> res) =>
			{
				if (error != null)
				{
					Debug.LogError("Error = " + error.message);
				}
				else if (res != null)
				{
					var ret = res.result.body;
					var window = WindowInstantiater.create(exchangeWindowPrefab);
					var windowScript = window.GetComponent<ExchangeWindow>();
					// The window shows the server's count, total cost and balance rather than the
					// panel's price. That total comes back as needMedal in exchange, so it is the
					// amount updateView subtracts.
					windowScript.setup(name, imageUrl, ret.ticket, constId, itemId, prizeType, ret.excNum, ret.sumExecMedal, ret.medalCount, this.isMedal, exchangedCallback);
					windowScript.setEvent(exchange);
				}
			};
			exchangeApi.confExchangeParts(this, constId, exchangeNumber, price, prizeType, preareExchangeInfo, isMedal);
		}
		else
		{
			//交換不可のメッセージを表示する
			MessageBox.ShowMessageBox (messageWindowPrefab,
			                          transform,
			                          "エラー",
			                          "既に所有しているパーツです。",
			                          string.Empty,
			                          string.Empty,
			                          "閉じる");
		}
	}
	
	/// <summary>
	/// タブで切り替えた時のページの表示非表示.
	/// </summary>
	/// <param name="selectName">Select name.</param>
	private void onChangeViewMode(string selectName)
	{
		// Selecting the current tab again does nothing. preTabName starts at "Parts", so a first
		// event naming "Parts" changes nothing, and an unknown name hides all three views.
		if (preTabName != selectName)
		{
			partsView.SetActive(false);
			itemView.SetActive(false);
			avatarView.SetActive(false);

			switch (selectName)
			{
				case "Parts":
					partsView.SetActive(true);
					break;
				case "Avatar":
					avatarView.SetActive(true);
					break;
				case "Item":
					itemView.SetActive(true);
					break;
			}

			preTabName = selectName;
		}
	}
	private string preTabName = "Parts";
	
	/// <summary>
	/// アイテムを交換する.
	/// </summary>
	/// <param name="constId">Const identifier.</param>
	/// <param name="prizeId">Prize identifier.</param>
	/// <param name="prizeType">Prize type.</param>
	/// <param name="exchangeNumber">Exchange number.</param>
	/// <param name="needMedal">Need medal.</param>
	/// <param name="ticket">Ticket.</param>
	/// <param name="callback">Callback.</param>
	private void exchange(int constId, string prizeId, string prizeType, int exchangeNumber, int needMedal, string ticket, Action callback)
	{
		Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execExchangeResponseBody>> result = (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<_execExchangeResponseBody> res) =>
		{
			if (error != null)
			{
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				// Must run before updateView, because it reads possessionCount as the old balance
				// and subtracts needMedal itself to show the new one.
				showAfterExchangeWindow(needMedal);

				if (callback != null)
				{
					// Lets the originating panel mark an avatar entry as owned only after the
					// server has confirmed the exchange.
					callback();
				}

				updateView(needMedal);
			}
		};

		exchangeApi.execExchange(this, exchangeNumber, needMedal, constId, prizeId, prizeType, ticket, result, isMedal);
	}
	
	/// <summary>
	/// 交換済み反映
	/// </summary>
	/// <param name="needMedal">Need medal.</param>
	private void updateView(int needMedal)
	{
		// For example, 500 held and 120 spent leaves 380, and each panel below then enables its
		// button only if its price is 380 or less.
		possessionCount -= needMedal;
		possessionCountText.text = "×" + possessionCount.ToString();

		// Children without the expected component are skipped.
		foreach (Transform trs in exchangeItemParent)
		{
			Debug.Log(trs.gameObject.name);
			var panel = trs.GetComponent<ExchangeItem>();
			if (panel != null)
			{
				panel.updatePanel(possessionCount);
			}
		}
		
		foreach (Transform trs in exchangePartsParent)
		{
			var panel = trs.GetComponent<ExchangeParts>();
			if (panel != null)
			{
				panel.updatePanel(possessionCount);
			}
		}

		foreach (Transform trs in this.exchangeAvatarParent)
		{
			var panel = trs.GetComponent<ExchangeParts>();
			if (panel != null)
			{
				panel.updatePanel(possessionCount);
			}
		}
	}
	
	/// <summary>
	/// 交換完了を表示させる
	/// </summary>
	/// <param name="needMedal">Need medal.</param>
	void showAfterExchangeWindow(int needMedal)
	{
		// With 500 held and 120 needed, the message reads 500→380, labelled with the screen's
		// currency.
		var remainingNumber = this.possessionCount - needMedal;

		var message = "交換完了しました。\n未振り分けポイントとして加算されました。\n\n所持" ;
		message += !isMedal ? "バッジ：" : "メダル：";
		message += this.possessionCount.ToString() + "→" + remainingNumber.ToString();

		MessageBox.ShowMessageBox (messageWindowPrefab,
		                           transform,
		                           "交換完了",
		                           message,
		                           string.Empty,
		                           string.Empty,
		                           "閉じる");
	}

	/// <summary>
	/// プレゼントウィンドウを表示する.
	/// </summary>
	private void showPresentWindow()
	{
		var presentWindow = (GameObject)Instantiate(presentWindowPrefab);
		// Passing false keeps the prefab's local position, rotation and scale under this object.
		presentWindow.transform.SetParent (transform, false);
		presentWindow.transform.localScale = Vector3.one;
	}
}
