/*
 * Builds the gacha result screen from a shared GachaData object that outlives scene loads, and
 * lets the player sell drawn parts and draw again. Start reads the last draw response and lists
 * the lucky bag first, then the gifts with auto-sold ones last. It also shows step-gacha banners,
 * reward images and DM totals, then sets which buttons show. Part sales go through confirmation
 * dialogs, a loading panel and partsListApi.execPartsSell, which updates held, room and max counts
 * in gachaBody. ExecuteNextGacha rechecks coins, gold and storage against those counts, then hands
 * off to GachaUtils. On success it clears destroyGachaData so OnDestroy keeps GachaData for the
 * GachaAnim scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static decopriBaseApi;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Assertions;
using System;
using game.common.window;

using game.common.delivery;
using game.common;

/// <summary>
/// Scene controller for the result screen; the serialized fields are prefabs and UI parts set in
/// the inspector, and Start must run before any button handler because it builds partsList.
/// </summary>
public class GachaResultManager : MonoBehaviour
{
	/// <summary>
	/// Copper coins charged per draw when the gacha type is 2; for example 900 coins cover three
	/// draws.
	/// </summary>
	const int kSpecialBronzeCost = 300;

	/// <summary>
	/// The executed-gacha response taken from GachaData in Start; the sell handlers change its
	/// myInfo and nextGachaInfo counts, so a later ExecuteNextGacha checks against the counts after
	/// the sale.
	/// </summary>
	private gachaApi._executeGachaResponseBody gachaBody;
    /// <summary>
    /// Changed by the auto-sell config window and written back to GachaData only when the next
    /// gacha succeeds.
    /// </summary>
    private gachaApi.AutoSellSetting autoSellSetting;

	[SerializeField]
	private GameObject getPartsPrefab;
	[SerializeField]
	private GameObject listContents;
	[SerializeField]
	private GameObject luckyBagItemPrefab;
	[SerializeField]
    private Button sellAndGachaButton;
	[SerializeField]
    private Button continueGachaButton;
	[SerializeField]
	private GameObject autoSoldMessage;
    [SerializeField]
	private Text autoSoldCount;
	[SerializeField]
	private Text ownDmLabel;
    [SerializeField]
	private GameObject ownDmGroup;
	[SerializeField]
	private Text ownDmBefore;
	[SerializeField]
	private Text ownDmAfter;
	[SerializeField]
    private Text sellDm;
	[SerializeField]
    private Text ownDmNow;

	[SerializeField]
	private GameObject messageBoxPrefab;
    [SerializeField]
	private GameObject detailWindowPrefab;
	[SerializeField]
	private GameObject autoSellConfigWindowPrefab;
	[SerializeField]
	private GameObject controllObjectPrefab;

	[SerializeField]
	private GachaReward gachaReward;

	/// <summary>
	/// Fixed image slots for gacha rewards; Start fills only as many as both the rewards and the
	/// slots allow.
	/// </summary>
	[SerializeField]
	private game.common.UrlToImage[] gachaRewardItemImages;
	/// <summary>
	/// Receives one banner per step-gacha URL built in Start.
	/// </summary>
	[SerializeField]
	private game.common.banner.BannerView eventBannerView;

    // 制御用オブジェクト
    private GameObject controllObject = null;

	// セレクト中のパーツ
    private int selectedCount = 0;

	// ガチャで獲得したパーツのリスト
	private List<GachaGetParts> partsList = null;

	/// <summary>
	/// Defaults to true so OnDestroy removes GachaData; only the next gacha's success callback
	/// clears it, keeping the data for the animation scene.
	/// </summary>
	private bool destroyGachaData = true;

	private GachaData gachaData;

	[SerializeField]
	private game.common.button.ButtonController nextGachaButton;

	/// <summary>
	/// Copper coin count taken once in Start; the pre-request callback of the next gacha subtracts
	/// the cost from this copy, not from the live value.
	/// </summary>
	private int copperCoinCount = 0;
	/// <summary>
	/// Coin count shown in the draw confirmation; Start replaces it with the copper count for types
	/// 1 and 2.
	/// </summary>
	private int userCoinNum = 0;
	private string coinName = string.Empty;
	/// <summary>
	/// Coins per draw, used to compute how many draws are affordable and the coins left; stays 1
	/// except for type 2.
	/// </summary>
	private int oneCost = 1;

	void Start()
	{
		// Needs an object named GachaDataObject carrying a GachaData component in the scene;
		// without it this line throws and nothing else in Start runs.
		gachaData = GameObject.Find("GachaDataObject").GetComponent<GachaData>();
		gachaBody = gachaData.gachaResult;
        autoSellSetting = gachaData.autoSellSetting;

		copperCoinCount = gachaData.copperCoinNum;
		userCoinNum = gachaBody.nextGachaInfo.coinNum;

		// Type 2 is the only type with a per-draw cost other than 1.
		if (gachaData.type == 2)
        {
			oneCost = kSpecialBronzeCost;
        }
		// Picks the coin name passed to the confirmation dialog; types 1 and 2 also take the owned
		// coin count from copperCoinNum instead of the next-gacha coin count.
		switch(gachaData.type){
		case 1:
		case 2:
			coinName = "銅";
		userCoinNum = gachaData.copperCoinNum;
			break;
		case 3:
			coinName = "銀";
			break;
		case 4:
			coinName = "金";
			break;
		case 5:
			coinName = "虹";
			break;
		}

        //ガチャ引いていない人は、stepNextGachaUrlがない場合がある
        if(gachaData.type == 9 || gachaData.type == 10)
        {
            // The step banner frame is shown for types 9 and 10 even when no next-step URLs come
            // back; only the banners inside depend on the URLs.
            this.transform.Find("FrameGroup/Panel/Content/StepBannerFrame").gameObject.SetActive(true);

            if(gachaData.gachaResult.nextGachaInfo.stepNextUrl != null && gachaData.gachaResult.nextGachaInfo.stepNextUrl.Count() > 0)
            {
                var bannerList = new List<game.common.banner.BannerData>();

                //ContentのスクロールエリアサイズをBannerの数に応じて設定する
                int stepBannerWidth = 580 * gachaData.gachaResult.nextGachaInfo.stepNextUrl.Count();
                GameObject stepBannerContent = GameObject.Find("FrameGroup/Panel/Content/StepBannerFrame/ScrollView/Contents");
                Vector2 contentsSize = stepBannerContent.GetComponent<RectTransform>().sizeDelta;
                // The scroll content width is 580 per URL, so three URLs give 1740 and the
                // snapping scroll has room for each banner.
                contentsSize.x = (float)stepBannerWidth;
                stepBannerContent.GetComponent<RectTransform>().sizeDelta = contentsSize;

                foreach (string nextStepUrl in gachaData.gachaResult.nextGachaInfo.stepNextUrl)
                {
                    // Each banner uses only the back image with type "scene" and an empty scene
                    // name and link, so it is shown but leads nowhere.
                    var bannerInfo = new mypageApi.bannerInfo();
                    bannerInfo.imageUrlBack = nextStepUrl.ToString();
                    bannerInfo.imageUrlFront = string.Empty;
                    bannerInfo.imageUrlMiddle = string.Empty;
                    bannerInfo.type = "scene";
                    bannerInfo.nextSceneName = string.Empty;
                    bannerInfo.url = string.Empty;
                    bannerList.Add(new game.common.banner.BannerData(
                        "GachaResultBanner",
                        bannerInfo
                    ));
                }

                GameObject scrollObj = GameObject.Find("FrameGroup/Panel/Content/StepBannerFrame/ScrollView");
                ScrollRectSnap scroll = scrollObj.GetComponent<ScrollRectSnap>();

                // After the banners are set, the scroll jumps to index stepTotalNum - 1, so a
                // stepTotalNum of 3 shows the third banner.
                eventBannerView.setup(bannerList);
                //0からカウント
                scroll.UpdateHorizontalIndex(gachaData.gachaResult.nextGachaInfo.stepTotalNum - 1);
            }

        }

		//コンテンツ以下の情報を削除
		foreach (Transform item in listContents.transform) {
			// Clears children left in the list before the result rows are built.
			Destroy (item.gameObject);
		}

		// The lucky bag row is spawned before the parts, so it sits at the top of the list.
		if (gachaBody.luckyBag != null) {
			LuckyBagItem.Spawn (luckyBagItemPrefab, listContents.transform, c => {
				c.Attach (gachaBody.luckyBag);
			});
		}

        {
			// 売却済みを最後に表示
			var gachaGiftList = new List<gachaApi.gachaGift>();
			// partsList holds only the part rows; the selection, sell and button logic all search
			// it.
			partsList = new List<GachaGetParts>();
			foreach (var item in gachaBody.gachaGift)
			{
				gachaGiftList.Add(item);
			}
            // OrderBy on the sold flag puts false before true and is stable, so unsold gifts keep
            // their server order and auto-sold ones follow.
            gachaGiftList = gachaGiftList.OrderBy(arg => arg.sold).ToList();

            foreach (var item in gachaGiftList)
			{
				GameObject getPartsObject = (GameObject)Instantiate(getPartsPrefab);
				var node = getPartsObject.GetComponent<GachaGetParts>();
				node.Attach(item);
				// Pressing a row only refreshes the buttons and sell total; a long press opens the
				// detail window with its single-part sell path.
				node.onPressEvent += onNodePressed;
				node.onLongPressEvent += onNodeLongPressed;
				// Rows are created unparented and then attached to the list content.
				getPartsObject.transform.SetParent(listContents.transform);
				partsList.Add(node);
			}

			//自動売却されたパーツ数
            var autoSoldCount = gachaGiftList.Count(arg => arg.sold);
            // The local autoSoldCount hides the Text field of the same name, so the field is
            // reached through this.
            if (autoSoldCount > 0)
            {
                this.autoSoldCount.text = System.Convert.ToString(autoSoldCount);
                this.autoSoldMessage.gameObject.SetActive(true);
                // The DM before auto-sell is worked back from the response; dmAfter 5000 and
                // dmSell 1200 show 3800 before and 5000 after.
                this.ownDmBefore.text = System.Convert.ToString(this.gachaBody.myInfo.dmAfter - this.gachaBody.myInfo.dmSell);
                this.ownDmAfter.text = System.Convert.ToString(this.gachaBody.myInfo.dmAfter);
                this.ownDmLabel.gameObject.SetActive(true);
                this.ownDmGroup.gameObject.SetActive(true);
            }
            else
            {
                this.autoSoldMessage.gameObject.SetActive(false);
                this.ownDmLabel.gameObject.SetActive(false);
                this.ownDmGroup.gameObject.SetActive(false);
            }

			if (this.gachaBody.gachaRewards != null && this.gachaBody.gachaRewards.Count() > 0)
			{
				// Mathf.Min keeps the index inside both arrays; five rewards with three image
				// slots show three.
				for (int i = 0; i < Mathf.Min(this.gachaBody.gachaRewards.Count(), this.gachaRewardItemImages.Length); i++)
				{
					this.gachaRewardItemImages[i].gameObject.SetActive(true);
                    this.gachaRewardItemImages[i].setUrl(this.gachaBody.gachaRewards[i].imgUrl);
                    this.gachaRewardItemImages[i].excute();
				}

			} 
			else
			{
				// The whole reward panel is hidden only when the response has no rewards.
				this.gachaReward.gameObject.SetActive(false);
			}

            // Initial totals: owned DM from the response, sell DM zero until parts are selected.
            this.UpdateOwnDmNow(this.gachaBody.myInfo.dmAfter);
            this.UpdateSellDm(0);
            this.UpdateButtons();
		}
    }

    void Update()
    {
    }

	void OnDestroy()
	{
		// A tutorial gacha keeps its data and is only marked finished; otherwise the data is
		// destroyed unless a next gacha has been started from this screen.
		if (gachaData != null)
		{
			if (gachaData.tutorialGacha)
			{
                gachaData.tutorialGachaFinished = true;
			}
			else if (destroyGachaData)
			{
				Destroy(gachaData.gameObject);
			}
		}

		// Removes a loading panel still open when the scene unloads.
		if (controllObject != null) {
			Destroy (controllObject);
		}
	}

	/// <summary>
	/// Sell confirmation dialogs call this with an Action that closes the dialog, so the caller
	/// decides when it disappears.
	/// </summary>
	public delegate void OnSellDiarogDelegate(Action callback);
    private event OnSellDiarogDelegate onSellDiarogEvent;

    /// <summary>
    /// Counts the rows whose sell toggle is on and shows either the plain continue button or the
    /// sell-and-gacha button, with the sell DM set to the selected prices' sum, for example 300 +
    /// 500 = 800.
    /// </summary>
    private void UpdateButtons()
    {
        var selectedParts = this.partsList.FindAll(d => d.sellCheck.isOn);
        if ( selectedParts.Count == 0) {
            this.continueGachaButton.gameObject.SetActive(true);
            this.sellAndGachaButton.gameObject.SetActive(false);
            this.UpdateSellDm(0);
        }
        else {
            this.continueGachaButton.gameObject.SetActive(false);
            this.sellAndGachaButton.gameObject.SetActive(true);

            this.UpdateSellDm(
                  selectedParts.Sum(gg => gg.gachaGift.price)
            );
        }
	}

	/// <summary>
	/// The setting chosen in the window replaces the local copy only when the window reports
	/// completion.
	/// </summary>
	public void OnAutoSellConfig()
	{
        var window = WindowInstantiater.create(this.autoSellConfigWindowPrefab);
        var windowController = window.GetComponent<GachaAutoSellConfigWindow>();
        windowController.Attach(this.autoSellSetting);
        windowController.OnAutoSellSettingCompleted += (gachaApi.AutoSellSetting setting) => {
            this.autoSellSetting = setting;
        };
        window.SetActive(true);
	}

	public void ContinueGachaButton()
	{
		ExecuteNextGacha();
	}

    /// <summary>
    /// Sells every checked part, then draws again; if any checked part has rarity above 4, an extra
    /// dialog comes first and its closer is passed on as pushButtonCallback.
    /// </summary>
    public void AllSellAndGacha()
    {
        var selectedParts = this.partsList.FindAll(d => d.sellCheck.isOn);

        if (this.HasHighRarityItem(selectedParts))
        {
            this.ConfirmHighRaritySell("一括売却選択中のパーツには\n\nSR以上のレアリティのパーツが含まれています。\n\n選択中のパーツを全て売却して\nガチャを回しますか？",
                callback => {
                    ConfirmSellPartsAndGacha(selectedParts, callback);
                }
                , null);
        }
        else
        {
            ConfirmSellPartsAndGacha(selectedParts);
        }
	}

	/// <summary>
	/// Flow: price confirmation, full-screen loading panel, sell request, local count and DM
	/// update, result dialog, then on OK either GachaTop on error or ExecuteNextGacha, whose
	/// callback closes the dialogs.
	/// </summary>
	private void ConfirmSellPartsAndGacha(List<GachaGetParts> selectedParts, System.Action pushButtonCallback = null)
    {
        this.ConfirmSellParts(
            selectedParts,
            callback => {
                this.controllObject = WindowInstantiater.create(this.controllObjectPrefab);
                this.controllObject.GetComponent<LoadingPanel>().isFullScreen = true;

                var partsIdList = selectedParts
                    .ConvertAll(input => (long)input.gachaGift.id);
                partsListApi.execPartsSell(this, partsIdList, (result) => {
                    if (this.controllObject != null)
                    {
                        UnityEngine.Object.Destroy(this.controllObject);
                    }

                    if (result.result.error == null)
                    {
                        selectedParts.ForEach(obj => obj.SetSoldState(true));
                        // The counts shift by the number of ids sent; each sold part frees one
                        // storage slot and raises maxNum, which the copper draw count in
                        // ExecuteNextGacha reads.
                        int result_holdPartsNum = partsIdList.Count;

                        this.gachaBody.myInfo.holdsParts -= result_holdPartsNum;
                        this.gachaBody.roomForParts += result_holdPartsNum;
                        this.gachaBody.nextGachaInfo.maxNum += result_holdPartsNum;

                        // Only this combined path adds the sale price to the owned DM; selling a
                        // single part from the detail window does not.
                        this.gachaBody.myInfo.dmAfter += selectedParts.Sum(gg => gg.gachaGift.price);
                        this.UpdateOwnDmNow(this.gachaBody.myInfo.dmAfter);
                    }

                    // messageBox is declared before it is assigned so the OK lambda can close the
                    // dialog after ShowMessageBox returns.
                    MessageBox messageBox = null;
                    messageBox = MessageBox.ShowMessageBox(
                        this.messageBoxPrefab,
                        this.transform,
                        "確認",
                        result.result.error == null ? "選択されたパーツを売却しました。" : "エラー",
                        "", // 先に閉じるので表示しない
                        "",
                        "",
                        true,
                        false,
                        false,
                        null,
                        null,
                        null,
                        new MessageBox.OnPositiveButtonPressedDelegate(() =>
                        {
                            if (result.result.error != null)
                            {
                                // A failed sale abandons the result screen and fades back to
                                // GachaTop.
                                SceneUtils.Instance.LoadScene("GachaTop", SceneUtils.SceneEffectType.fade);
                            }
                            else
                            {
                                // The draw runs first, and its callback then runs the high-rarity
                                // closer, the price-dialog closer and finally this result dialog's
                                // OnClose.
                                this.ExecuteNextGacha(() =>
                                {
                                    if(pushButtonCallback != null){
                                        pushButtonCallback();
                                    }
                                    if(callback != null){
                                        callback();
                                    }
                                    if (messageBox != null)
                                    {
                                        messageBox.OnClose();
                                    }
                                });
                            }
                        }),
                        null,
                        null,
                        true,
                        false,
                        false
                    ).GetComponent<MessageBox>();
                });
            },
            null
        );
    }

	/// <summary>
	/// True when any part has a rarity value above 4; that is the only test for the extra
	/// confirmation.
	/// </summary>
	private bool HasHighRarityItem(List<GachaGetParts> parts)
    {
        var item = parts.Find(data => data.gachaGift.rarity > 4);
        return item != null;
    }

    /// <summary>
    /// Shows a sell/cancel dialog with the given text; on sell it calls onPositiveButtonPressed
    /// with an Action that closes this dialog.
    /// </summary>
    private void ConfirmHighRaritySell(string messageText, OnSellDiarogDelegate onPositiveButtonPressed, MessageBox.OnNegativeButtonPressedDelegate onNegativeButtonPressed)
    {
        MessageBox messageBox = null;
        messageBox = MessageBox.ShowMessageBox(
            this.messageBoxPrefab,
            this.transform,
            "確認",
            messageText,
            "売却する！",
            "",
            "キャンセル",
            true,
            false,
            true,
            null,
            null,//2016/09/01 いったん売却してももう一画面表示しない
            onNegativeButtonPressed,
            new MessageBox.OnPositiveButtonPressedDelegate(() =>
            {
                // 売却確認
                onPositiveButtonPressed(new System.Action(() => {
                    // 売却確認ダイアログは閉じる
                    if (messageBox != null){
                        messageBox.OnClose();
                    }
                }));
            }),
            null,
            null,
            true,
            false,
            false
        ).GetComponent<MessageBox>();
    }

    /// <summary>
    /// Wraps one part in a list so the shared price confirmation can be reused, then sells it
    /// directly.
    /// </summary>
    private void ConfirmSellPartsDirect(GachaGetParts selectData, System.Action pressedCallback)
    {
        var selectedParts = new List<GachaGetParts>();
        selectedParts.Add(selectData);

        this.ConfirmSellParts(
            selectedParts,
            callback => {
                if (pressedCallback != null){
                    // The += makes a multicast delegate, so the dialog closer runs first and the
                    // detail window's pressedCallback second when SellPartsDirect calls it.
                    callback += pressedCallback;
                }
                this.SellPartsDirect(selectData, callback);
            }
            ,null    
        );
    }

    /// <summary>
    /// Sells one part without drawing again; the counts change when the reply arrives, but the sold
    /// state and buttons change only after the result dialog's OK.
    /// </summary>
    private void SellPartsDirect(GachaGetParts selectData, System.Action callback = null)
    {
        this.controllObject = WindowInstantiater.create(this.controllObjectPrefab);
        this.controllObject.GetComponent<LoadingPanel>().isFullScreen = true;

        var selectedParts = new List<GachaGetParts>();
        selectedParts.Add(selectData);

        var partsIdList = selectedParts
            .ConvertAll(input => (long)input.gachaGift.id);
        partsListApi.execPartsSell(this, partsIdList, (result) => {
            if (this.controllObject != null)
            {
                UnityEngine.Object.Destroy(this.controllObject);
            }

            if (result.result.error == null)
            {
                int result_holdPartsNum = partsIdList.Count;

                this.gachaBody.myInfo.holdsParts -= result_holdPartsNum;
                this.gachaBody.roomForParts += result_holdPartsNum;
                // holdsParts, roomForParts and maxNum move by one per sold id, the same as in the
                // combined sell-and-gacha path.
                this.gachaBody.nextGachaInfo.maxNum += result_holdPartsNum;
                // 売却のみはダイヤ残高を加算しない
            }

            MessageBox.ShowMessageBox(
                this.messageBoxPrefab,
                this.transform,
                "確認",
                result.result.error == null ? "パーツを売却しました。" : "エラー",
                "", // 先に閉じるので表示しない
                "",
                "",
                true,
                false,
                false,
                null,
                null,
                null,
                new MessageBox.OnPositiveButtonPressedDelegate(() =>
                {
                    // The callback runs before the error branch, so the confirmation and detail
                    // dialogs close on success and on error.
                    if (callback != null){
                        callback();
                    }

                    if (result.result.error != null)
                    {
                        SceneUtils.Instance.LoadScene("GachaTop", SceneUtils.SceneEffectType.fade);
                    }
                    else
                    {
                        // 売却完了時
                        selectData.SetSoldState(true);
                        // Recomputes the buttons and sell total now that this row is marked sold.
                        this.UpdateButtons();
                    }
                }),
                null,
                null,
                false,
                false,
                false
            );
        });
    }

	/// <summary>
	/// Builds the price confirmation from the summed prices, formatted with "#,0" so 12345 shows as
	/// "12,345".
	/// </summary>
	private void ConfirmSellParts(List<GachaGetParts> selectedParts, OnSellDiarogDelegate onPositiveButtonPressed, MessageBox.OnNegativeButtonPressedDelegate onNegativeButtonPressed)
	{
        var dm = selectedParts.Sum(arg => arg.gachaGift.price);

		MessageBox messageBox = null;
		messageBox = MessageBox.ShowMessageBox (
			this.messageBoxPrefab,
			this.transform,
			"確認",
			"選択したパーツを" + dm.ToString("#,0") + "DMで売却します\nよろしいですか？",
			"売却する！",
			"",
			"キャンセル",
			true,
			false,
			true,
			null,
			null,//2016/09/01 いったん売却してももう一画面表示しない
			onNegativeButtonPressed,
			new MessageBox.OnPositiveButtonPressedDelegate (() => {
				onPositiveButtonPressed(new System.Action(() => {
                    // 売却確認ダイアログは閉じる
                    if (messageBox != null){
                        messageBox.OnClose();
                    }
                }));

			}),
            null,
			null,
			true,
			false,
			false
		).GetComponent<MessageBox>();
	}


	/// <summary>
	/// 次のガチャ情報からガチャをする
	/// </summary>
	private void ExecuteNextGacha(System.Action callback = null)
	{
		// Works out three checks before drawing: whether coins or gold cover the price, whether
		// storage has room, and for copper types how many draws are affordable.
		var nextGachaInfo = this.gachaBody.nextGachaInfo;
        var ableGacha = false;
        var enoughPrice = false;
        var hardMaxPartsCheck = false;
        var luckyBagAble = false;

        {
            if (gachaData.isMultipleGacha)
            {
                // Having gacha coins of the needed kind (multi or single) lets the gold price
                // check be skipped.
                luckyBagAble = this.gachaBody.nextGachaInfo.coinNum10 > 0;
            }
            else
            {
                luckyBagAble = this.gachaBody.nextGachaInfo.coinNum > 0;
            }
        }

        // 価格チェック
        if (!luckyBagAble)
        {
            var price = !gachaData.isMultipleGacha ?
                this.gachaBody.nextGachaInfo.money : // 価格
                this.gachaBody.nextGachaInfo.money10;
            // Without coins the gold must reach the single or multi price; equal is enough.
            if (this.gachaBody.myInfo.gold >= price)
            {
                enoughPrice = true;
            }
        }
        else
        {
            enoughPrice = true;
        }

        // ハードMAXパーツ数のチェック
        {
            // Storage must fit the parts about to be drawn: 10 for a multi draw, 1 for a single,
            // or stepNren for step gachas.
            var checkPartsCount = 
                gachaData.isMultipleGacha ? 
                10 :
                1;

            if (nextGachaInfo.type == 9 ||
                nextGachaInfo.type == 10)
            {
                //StepGachaでは、次回実行可能回数設定しているのでそれを使う
                checkPartsCount = nextGachaInfo.stepNren;
            }

            // For example maxHoldsParts 500 with 495 held fails a 10-part draw (505) but passes a
            // single one (496).
            if (this.gachaBody.myInfo.maxHoldsParts >= this.gachaBody.myInfo.holdsParts + checkPartsCount)
            {
                hardMaxPartsCheck = true;
            }
        }

        // Copper types replace the coin and gold result with a check on the copper count and
        // recompute the draw count.
        if (nextGachaInfo.type == 1 ||
            nextGachaInfo.type == 2)
        {
            // 回せる枚数を計算する
            enoughPrice = false;
            if (gachaData.copperCoinNum >= oneCost)
            {
                enoughPrice = true;
            }

            // ガチャボタンでの回数最大は１０にしておく
            if (gachaBody.nextGachaInfo.maxNum > 10)
            {
                // This caps maxNum in the shared response itself, so later calls see the cap too.
                gachaBody.nextGachaInfo.maxNum = 10;
            }
            int countNext = 1; 
            // The count ends at the largest count the copper coins cover, capped at maxNum;
            // e.g. 900 coins at cost 300 with maxNum 10 gives 3, and 700 coins gives 2
            // because the failing step backs off by one.
            for (countNext = 1 ; countNext < gachaBody.nextGachaInfo.maxNum ; countNext++)
            {
                if (gachaData.copperCoinNum < countNext * oneCost)
                {
                    countNext--;
                    break;
                }
            }

            // Handles the loop ending at maxNum without a break; with maxNum 1, 200 coins and cost
            // 300 the loop never runs, so this lowers the count to 0.
            if (gachaData.copperCoinNum < countNext * oneCost)
            {
                countNext--;
            }

            // 最大数に合わせて、それを超えていたら再計算
            Debug.Log("Next: " + countNext);
            // A requested count above the affordable count is lowered, so 5 requested with 3
            // affordable becomes 3.
            if ( gachaData.count > countNext )
            {
                gachaData.count = countNext;
            }

            // 0の場合は
            if (gachaData.count <= 0 || enoughPrice == false)
            {
                // A zero count is set back to 1 for the dialog, and the price check is forced to
                // fail so no draw starts.
                gachaData.count = 1;
                enoughPrice = false;
            }

            var bronzePartsCount =
                !gachaData.isMultipleGacha ?
                1 :
                gachaData.count;
            // For copper types the storage check uses the adjusted count for multi draws and 1
            // otherwise.
            if (this.gachaBody.myInfo.maxHoldsParts >= this.gachaBody.myInfo.holdsParts + bronzePartsCount)
            {
                hardMaxPartsCheck = true;
            }
        }

        if (enoughPrice) {
            if (hardMaxPartsCheck)
            {
                ableGacha = true;
            }
        }

		// 問題があったら、ガチャ実行できないポップアップを表示して原因を明示
		if (ableGacha == false) {
            // Any failed check shows a dialog built from the counts, gold and coins that names
            // what is short; the callback goes with it and no draw is sent.
            GachaUtils.ShowInsufficientGachaCondition(
                messageBoxPrefab, transform, 
                gachaBody.roomForParts, gachaBody.myInfo.holdsParts, gachaBody.myInfo.gold,
                nextGachaInfo, gachaData.isMultipleGacha == false,
                gachaData.copperCoinNum,
                gachaData.count,
                callback
            );

			return;
		}

		// Parts expected from the draw: 1 for a single, 10 for a multi draw of a type
		// IsNormalGacha rejects, otherwise the adjusted count; step types use stepNren.
		int getPartsCount = 
			!gachaData.isMultipleGacha ? 
			1 :
			!GachaTopManager.IsNormalGacha(nextGachaInfo.type) ?
			10 :
				gachaData.count;


        if (nextGachaInfo.type == 9 ||
            nextGachaInfo.type == 10)
        {
            //StepGachaでは、次回実行可能回数設定しているのでそれを使う
            getPartsCount = nextGachaInfo.stepNren;
        }


        int nextUserCoinNum;
        // Coin count after the draw for the dialog; 900 copper coins, three draws at 300 each
        // leave 0.
        nextUserCoinNum = userCoinNum - (getPartsCount * oneCost);

        // 所持数が足りている、価格が足りている場合
        // nextの情報も入っているので、そこでチェックする 
        GachaUtils.ExecuteGacha(
			this,
			messageBoxPrefab,
			transform,
			nextGachaInfo.type,
			!gachaData.isMultipleGacha ? nextGachaInfo.coinId : nextGachaInfo.coinId10, // ガチャコインID
			!gachaData.isMultipleGacha ? nextGachaInfo.coinNum : nextGachaInfo.coinNum10, // ガチャコイン数
			!gachaData.isMultipleGacha ? 1 : !GachaTopManager.IsNormalGacha(nextGachaInfo.type) ? 1 : gachaData.count, // 何回ガチャするか
            !gachaData.isMultipleGacha ? nextGachaInfo.money : nextGachaInfo.money10, // 価格
			nextGachaInfo.free, // 無料フラグ
			gachaData.isMultipleGacha, // まとめ買いするか
			(result) =>
			{
				// The new result and gacha settings go into the shared GachaData so the animation
				// scene and the next result screen read them.
				this.gachaData.gachaResult = result;
				this.gachaData.type = nextGachaInfo.type;
				this.gachaData.coin_id = !gachaData.isMultipleGacha ? nextGachaInfo.coinId : nextGachaInfo.coinId10;
				this.gachaData.isMultipleGacha = gachaData.isMultipleGacha;
                this.gachaData.autoSellSetting = autoSellSetting;

				// ガチャデータは破棄しない
				this.destroyGachaData = false;

				// ガチャアニメーションシーンに遷移
				SceneUtils.Instance.LoadScene("GachaAnim", SceneUtils.SceneEffectType.fade);
			},
			() =>
			{
				// Runs before the request: shows the loading panel and stores the copper count
				// left, for example 900 - 300 × 3 = 0.
				this.controllObject = WindowInstantiater.create(this.controllObjectPrefab);
				this.controllObject.GetComponent<LoadingPanel>().isFullScreen = true;
				this.gachaData.copperCoinNum = copperCoinCount - (oneCost * getPartsCount);
			},
            callback,
			gachaBody.myInfo.holdsParts,
			gachaBody.myInfo.holdsParts + getPartsCount,
			gachaBody.myInfo.maxHoldsParts,
			gachaBody.myInfo.gold,
			coinName,
			userCoinNum,
			nextUserCoinNum
		);
    }

	/// <summary>
	/// 次のガチャ情報からガチャを実行できないことをユーザーに通知する
	/// ガチャの開催期間がまだである旨を通知する。
	/// </summary>
    private void ShowCanNotExecuteNextGacha()
    {
		// Shows a coin-shortage dialog whose first button loads ItemShop; the flag passed with it
		// comes from whether the next single or multi price is above zero.
		var nextGachaInfo = this.gachaBody.nextGachaInfo;
        bool free = false;
        if (gachaData.isMultipleGacha)
		{
            free = nextGachaInfo.money10 > 0;
		}
		else
		{
			free = nextGachaInfo.money > 0;
		}

		MessageBox.ShowMessageBox(
			this.messageBoxPrefab,
			this.transform,
			"ガチャコインが不足しています。",
			"ショップ",
			"戻る",
			free,
			true,
			() =>
			{
				SceneUtils.Instance.LoadSceneWithFade("ItemShop");
			},
			() =>
			{
			}
		);
    }

    #region Parts編集

	/// <summary>
	/// Row presses only need the buttons and sell total refreshed.
	/// </summary>
	public void onNodePressed(GachaGetParts gachaGetParts)
	{
		this.UpdateButtons();
	}

	/// <summary>
	/// Opens the detail window for the long-pressed row, wiring enhance to the composition scene
	/// and sell to the single-part sell flow.
	/// </summary>
	public void onNodeLongPressed(GachaGetParts gachaGetParts)
    {
        var window = WindowInstantiater.create(this.detailWindowPrefab);
        var windowController = window.GetComponent<GaragePartsDetailWindow>();
		windowController.setEnhanceEvent((GaragePartsItemData data) => 
		{
			// Leaves the part id in the Depot under "Composition" before the scene load, for the
			// composition scene to read.
			Depot.instance().add("Composition", Parcel.create<int>("base_parts_id", data.id));
			SceneUtils.Instance.LoadSceneWithFade("CompositionTopScene");
		});
		windowController.setOnSellButtonPressedEvent((GaragePartsItemData data, System.Action pressedCallback) =>
        {
            // Finds the row whose gift id, as a string, equals the window's partsId and uses its
            // sold flag.
            var selectData = partsList.Find((GachaGetParts obj) => {
				return obj.gachaGift.id.ToString() == data.partsId;
			});

			if (selectData.gachaGift.sold)
			{
				// 売却済みの場合売却できない旨を表示
				ShowPartsAlreadySoldMessage();
			}
			else
            {
                var selectData2 = new List<GachaGetParts>();
                selectData2.Add(gachaGetParts);

                // The rarity check and the sale use the long-pressed row, with the same extra
                // dialog as the combined sell.
                if (HasHighRarityItem(selectData2))
                {
                    this.ConfirmHighRaritySell("選択されたパーツは\n\nSR以上のレアリティのパーツです。\n\nパーツの売却を続けますか？",
                        callback => {
                            if (pressedCallback != null)
                            {
                                callback += pressedCallback;
                            }
                            this.SellPartsDirect(gachaGetParts, callback);
                        }
                        , null);
                }
                else
                {
                    this.ConfirmSellPartsDirect(gachaGetParts, pressedCallback);
                }

			}
		}, false);
        // The sell button is enabled only while the part is unsold.
        windowController.setupThreeButtonView(new GaragePartsItemData(gachaGetParts.partsItemData), true, true, !gachaGetParts.gachaGift.sold);
	}


	/// <summary>
	/// パーツ既に売却済みであることをユーザーに通知する
	/// </summary>
	private void ShowPartsAlreadySoldMessage()
	{
		// One-button notice used when the detail window asks to sell a part already sold.
		MessageBox.ShowMessageBox(
			this.messageBoxPrefab,
			this.transform,
			"このパーツはすでに売却されています",
			"戻る",
			"",
			true,
			false,
			null,
			null);
	}

    /// <summary>
    /// Shows the DM the selected parts would sell for, as plain digits without separators.
    /// </summary>
    private void UpdateSellDm(long dm)
    {
        this.sellDm.text = System.Convert.ToString(dm);
    }

	/// <summary>
	/// Shows the owned DM; the combined sell path calls it again after adding the sale price.
	/// </summary>
	private void UpdateOwnDmNow(long dm)
    {
        this.ownDmNow.text = System.Convert.ToString(dm);
	}
    #endregion
}
