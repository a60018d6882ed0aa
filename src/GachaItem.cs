/*
 * Displays one gacha entry and turns its button presses into gacha runs. Attach receives the list
 * response and one list item from the manager, then fills in the title, cost and owned-coin texts
 * and the button sprites, and starts coroutines that download the banner and step images. The
 * click handlers use the values Attach stored (oneCost, userCoinNum, executeGachaMaxNum,
 * isAbleExecuteContinuityGacha), so Attach must run before any click. A click either shows an
 * insufficient-condition message or calls GachaUtils.ExecuteGacha with two callbacks. The result
 * callback fills the scene's GachaData object and loads the GachaAnim scene. The other callback
 * reports the spent cost through the handler set with setOnExecuteGachaEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GachaItem : MonoBehaviour
{
	/// <summary>
	/// ガチャ管理マネージャクラス
	/// </summary>
	private GachaTopManager gacha;

	/// <summary>
	/// ガチャ一覧情報
	/// </summary>
	private gachaApi._getGachaListResponseBody gachaInfo;

	/// <summary>
	/// ガチャ情報
	/// </summary>
	private gachaApi.GachaListItem gachaItemInfo;

	
	#region Unity上で設定するフィールド

	/// <summary>
	/// バナーイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("バナーイメージ")]
	private Image bannerImage;

	/// <summary>
	/// 単連名
	/// </summary>
	[SerializeField]
	[Tooltip("単連名")]
	private Text gachaName;
	
	/// <summary>
	/// 単連ガチャ消費資源数（コインまたはゴールド）
	/// </summary>
	[SerializeField]
    [Tooltip("単連ガチャ消費資源数（コインまたはゴールド）")]
	private Text singleGachaCostText;
	
	/// <summary>
	/// 複数連ガチャ消費資源数（コインまたはゴールド）
	/// </summary>
	[SerializeField]
    [Tooltip("複数連ガチャ消費資源数（コインまたはゴールド）")]
	private Text multipleGachaCostText;
	
	/// <summary>
	/// 単連ガチャボタン
	/// </summary>
	[SerializeField]
    [Tooltip("単連ガチャボタン")]
	private Button singleGachaButton;
	
	/// <summary>
	/// 複数連ガチャボタン
	/// </summary>
	[SerializeField]
    [Tooltip("複数連ガチャボタン")]
	private Button multipleGachaButton;

	/// <summary>
	/// 単連ガチャボタンテキスト
	/// </summary>
	[SerializeField]
    [Tooltip("単連ガチャボタンテキスト")]
	private Text singleGachaButtonText;

	/// <summary>
	/// 10連ガチャボタンテキスト
	/// </summary>
	[SerializeField]
    [Tooltip("10連ガチャボタンテキスト")]
	private Text multipleGachaButtonText;

	/// <summary>
	/// 単連ガチャボタンイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("単連ガチャボタンイメージ")]
	private Image singleGachaButtonImage;

	/// <summary>
	/// 複数連ガチャボタンイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("複数連ガチャボタンイメージ")]
	private Image multipleGachaButtonImage;

	/// <summary>
	/// 単連ガチャボタンラベルイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("単連ガチャボタンラベルイメージ")]
	private Image singleGachaButtonLabelImage;

	/// <summary>
	/// 複数連ガチャボタンラベルイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("複数連ガチャボタンラベルイメージ")]
	private Image multipleGachaButtonLabelImage;

	/// <summary>
	/// 複数連ガチャボタン用10連続バルーンイメージ
	/// </summary>
	[SerializeField]
	[Tooltip("複数連ガチャボタン用10連続バルーンイメージ")]
	private Image multipleGachaBalloonImage;

	/// <summary>
	/// 単連ガチャ所持資源数（コインまたはゴールド）
	/// </summary>
	[SerializeField]
    [Tooltip("単連ガチャ所持資源数（コインまたはゴールド）")]
	private Text singleGachaCoinsText;
	
	/// <summary>
	/// 複数連ガチャ所持資源数（コインまたはゴールド）
	/// </summary>
	[SerializeField]
    [Tooltip("複数連ガチャ所持資源数（コインまたはゴールド）")]
	private Text multipleGachaCoinsText;
	
	/// <summary>
	/// メッセージ
	/// </summary>
	[SerializeField]
    [Tooltip("メッセージ")]
	private Text messageText;

    /// <summary>
    /// エラー
    /// </summary>
    [SerializeField]
    [Tooltip("エラー")]
    private Text errorText;

    /// <summary>
    /// エラー
    /// </summary>
    [SerializeField]
    [Tooltip("エラー")]
    private Text error10Text;

    /// <summary>
    /// バナー用イメージ一覧
    /// </summary>
    [SerializeField]
    [Tooltip("バナー用イメージ一覧")]
    private Sprite[] bannerImages;

    /// <summary>
    /// メッセージボックスのプレハブ
    /// </summary>
    [SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// SetGachaButtonImage puts these sprites on both buttons according to the gacha type; Copper
	/// and CopperEx both use the bronze sprite.
	/// </summary>
	[SerializeField]
	private Sprite gachaButtonImageBronze;

	[SerializeField]
	private Sprite gachaButtonImageSilver;

	[SerializeField]
	private Sprite gachaButtonImageGold;

	[SerializeField]
	private Sprite gachaButtonImageRainbow;

	[SerializeField]
	private Sprite gachaLabelImage1;

	[SerializeField]
	private Sprite gachaLabelImage10;

	[SerializeField]
	private Sprite gachaBalloon10;

	/// <summary>
	/// ステップカーソルのゲームオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject Step4GachaCursor;

	/// <summary>
	/// If this is left unassigned in the Inspector, Attach looks the cursor up under Step1 of the
	/// Step10 item, and setupStep10Images then reparents it to the slot of the current step.
	/// </summary>
	[SerializeField]
	private GameObject Step10GachaCursor;

	/// <summary>
	/// 大型Webバナーのプレハブ
	/// </summary>
	[SerializeField]
	private GameObject webViewBigBannerPrefab;

	/// <summary>
	/// ガチャバナーリソース用アニメーションコントローラ
	/// </summary>
	[SerializeField]
	private EffectAnimation animation;

	/// <summary>
	/// 連続ガチャボタン
	/// </summary>
	[SerializeField]
	private game.common.button.ButtonController continuityButton;

	/// <summary>
	/// 連続ガチャ可能回数
	/// </summary>
	private int executeGachaMaxNum;

	/// <summary>
	/// ユーザー所持コイン
	/// </summary>
	private int userCoinNum;

	#endregion
	#region Unity上で設定するフィールド(刷新機能用)

	/// <summary>
	/// Attach turns this effect and the badge below on only for a Copper item whose free flag is
	/// set.
	/// </summary>
	[SerializeField]
	private GameObject freeGachaEffect;

	[SerializeField]
	private GameObject freeGachaBadge;

	#endregion

	/// <summary>
	/// Receives the cost just spent: oneCost after a single draw (0 for a free draw), or oneCost
	/// times executeGachaMaxNum after a multiple draw.
	/// </summary>
	public delegate void OnExecuteGachaDelegate(int cost);
	/// <summary>
	/// Holds at most one handler, because setOnExecuteGachaEvent assigns it instead of adding to
	/// it.
	/// </summary>
	private event OnExecuteGachaDelegate onExecuteGachaEvent;

	/// <summary>
	/// Coins per single draw. Attach sets it to 1 for Copper and 300 for CopperEx, and other types
	/// keep the current value. After a free single draw it becomes 0 and stays 0 on this component.
	/// </summary>
	private int oneCost = 1;

	/// <summary>
	/// Attach seeds this flag from gc10; for Copper and CopperEx, setContinuityGacha then overrides
	/// it from the number of draws the player can afford.
	/// </summary>
	private bool isAbleExecuteContinuityGacha = true;

	/// <summary>
	/// コイン名称（表記用）
	/// </summary>
	private string coinName = string.Empty;

	/// <summary>
	/// 大型バナーURL
	/// </summary>
	private string bigBannerUrl = string.Empty;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


	/// <summary>
	/// ガチャ実行時のイベントをセットする
	/// </summary>
	/// <param name="e"></param>
	public void setOnExecuteGachaEvent(OnExecuteGachaDelegate e)
	{
		// Replaces any handler set earlier rather than adding another.
		this.onExecuteGachaEvent = e;
	}

	/// <summary>
	/// アニメーションが終了したイベント
	/// </summary>
	/// <param name="endEvent"></param>
	public void setAnimEndEvent(Action endEvent)
	{
		// The callback is tied to the EndState event, but it acts only when
		// compareCurrentStateHash matches GachaItemUIAnim on Base Layer, index 0. It then calls
		// the caller's action, if one was given, and switches the animation component off so the
		// end is handled once per enable.
		animation.setAnimationEndEvent(() =>
		{
			if (animation.compareCurrentStateHash("GachaItemUIAnim", "Base Layer", 0))
			{
				if (endEvent != null)
				{
					endEvent();
				}
				animation.enabled = false;
			}
		}, "EndState");
	}


	/// <summary>
	/// ガチャのタイプに合わせて表記を変える
	/// </summary>
	/// <param name="gacha"></param>
	/// <param name="gachaInfo"></param>
	public void Attach(GachaTopManager gacha, gachaApi._getGachaListResponseBody gachaInfo, gachaApi.GachaListItem gachaItemInfo)
	{
		this.gacha = gacha;
		this.gachaItemInfo = gachaItemInfo;
		this.gachaInfo = gachaInfo;

		// Starting value for the multiple-draw permission; the Copper branches below can overwrite
		// it through setContinuityGacha.
		this.isAbleExecuteContinuityGacha = gachaItemInfo.gc10;

		// ガチャ種別表記
		string gachaTitleText = string.Empty;

		// ガチャの種類に応じて、表示するテキストを変更する。
        switch ((GachaTopManager.GachaType)gachaItemInfo.type)
		{
			// Both copper kinds take the owned count from the manager's copper coin count; every
			// other type takes it from the item's coinNum. coinName is reused later in the cost
			// strings.
			case GachaTopManager.GachaType.Copper:
				gachaTitleText = "銅ガチャ";
				coinName = "銅";
				userCoinNum = gacha.GetCopperCoinCount();
				break;

			case GachaTopManager.GachaType.CopperEx:
				gachaTitleText = "スペシャル銅ガチャ";
				coinName = "銅";
				userCoinNum = gacha.GetCopperCoinCount();
				break;

			case GachaTopManager.GachaType.Silver:
				gachaTitleText = "銀ガチャ";
				coinName = "銀";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.Gold:
				gachaTitleText = "金ガチャ";
				coinName = "金";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.Rainbow:
				gachaTitleText = "虹ガチャ";
				coinName = "虹";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.PartsCore:
			gachaTitleText = "コアパーツ限定ガチャ";
			coinName = "パーツ別";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.PartsTop:
			gachaTitleText = "トップパーツ限定ガチャ";
			coinName = "パーツ別";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.PartsUnder:
			gachaTitleText = "アンダーパーツ限定ガチャ";
			coinName = "パーツ別";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.Step4:
				gachaTitleText = "４ステップガチャ";
				coinName = "ステップ";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.Step10:
				gachaTitleText = "１０ステップガチャ";
				coinName = "ステップ";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			case GachaTopManager.GachaType.LuckyBag:
				gachaTitleText = "福袋ガチャ";
				coinName = "福袋";
				userCoinNum = gachaItemInfo.coinNum;
				break;

			// An unknown type trips the assertion; the title is then set to the empty string and
			// coinName keeps its earlier value.
			default:
				Debug.Assert(false);
				break;
		}
		gachaName.text = gachaTitleText;
		// Only Copper, CopperEx, Silver, Gold and Rainbow get sprites here; other types keep the
		// sprites the prefab already has.
		SetGachaButtonImage((GachaTopManager.GachaType)gachaItemInfo.type);


		// ガチャの種類に応じて、消費資源欄のテキストを変更する。
        switch ((GachaTopManager.GachaType)gachaItemInfo.type)
		{
			// Label and balloon images are hidden for Copper. The multiple-draw row is filled by
			// setContinuityGacha, with a price of 1 coin per draw.
			case GachaTopManager.GachaType.Copper:
				// 銅ガチャは、銅1枚消費で回す
				oneCost = 1;

				singleGachaButtonLabelImage.gameObject.SetActive(false);
                multipleGachaButtonLabelImage.gameObject.SetActive(false);
                multipleGachaBalloonImage.gameObject.SetActive(false);



                // A free draw shows the badge and effect and clears the cost text. The owned
                // copper count is still shown, because the multiple row below still spends coins.
                if (gachaItemInfo.free)
				{
					freeGachaBadge.SetActive(true);
					freeGachaEffect.SetActive(true);
					singleGachaCostText.text = string.Empty;

					singleGachaButtonText.text = "無料でガチャる";
	
					singleGachaCoinsText.text = FormatOwnCoinText(gacha.GetCopperCoinCount());
				}
				else
				{
					singleGachaCostText.text = FormatCostCoinText(1, coinName);
                    singleGachaButtonText.text = "ガチャる";
					singleGachaCoinsText.text = FormatOwnCoinText(gacha.GetCopperCoinCount());
				}
				// Example: 37 copper coins, maxNum 10, roomForParts 25 gives 37/1 = 37, clamped to
				// 10 and then kept at 10, so the button reads 10連続ガチャる with a cost of 10 coins.
				setContinuityGacha(gachaItemInfo, gacha.GetCopperCoinCount(), 1);
				multipleGachaCoinsText.text = FormatOwnCoinText(gacha.GetCopperCoinCount());
				break;

			// Example at 300 per draw: 950 coins gives 950/300 = 3 draws; if roomForParts is 2
			// this drops to 2, and the cost text becomes 必要銅ガチャコイン600枚.
			case GachaTopManager.GachaType.CopperEx:
				// スペシャル銅ガチャは、銅300枚消費で回す。
				oneCost = 300;
				singleGachaCostText.text = FormatCostCoinText(300, coinName);
				singleGachaButtonText.text = "ガチャる";
				singleGachaCoinsText.text = FormatOwnCoinText(gacha.GetCopperCoinCount());

				setContinuityGacha(gachaItemInfo, gacha.GetCopperCoinCount(), 300);
				multipleGachaCoinsText.text = FormatOwnCoinText(gacha.GetCopperCoinCount());
				singleGachaButtonLabelImage.gameObject.SetActive(false);
				multipleGachaButtonLabelImage.gameObject.SetActive(false);
				multipleGachaBalloonImage.gameObject.SetActive(false);
				break;

			// Silver and Gold price a single draw in coins when coinNum is positive; otherwise
			// they use gold, and a non-empty saleMoneyText replaces the formatted money price.
			case GachaTopManager.GachaType.Silver:
			case GachaTopManager.GachaType.Gold:
				// Only this branch checks the text reference for null before hiding it.
				if (null != singleGachaButtonText) this.singleGachaButtonText.gameObject.SetActive(false);
				if (gachaItemInfo.coinNum > 0)
				{
					singleGachaCostText.text = FormatCostCoinText(1, coinName);
					singleGachaCoinsText.text = FormatOwnCoinText(gachaItemInfo.coinNum);
				}
				else
				{
					if (string.IsNullOrEmpty(gachaItemInfo.saleMoneyText))
					{
						singleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money);
					}
					else
					{
						singleGachaCostText.text = gachaItemInfo.saleMoneyText;
					}
					singleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				}

                // 金ガチャ（刷新後）は10連続ボタンの設定を行わない
                if ((int)GachaTopManager.GachaType.Gold == gachaItemInfo.type && gachaItemInfo.isSingleGold)
                {

                }
                else
                {
                    // Reached for Silver, and for Gold unless isSingleGold is set, in which case
                    // the multiple-draw texts keep the prefab's content. A positive coinNum10
                    // clears both texts instead of showing a coin price.
                    this.multipleGachaButtonText.gameObject.SetActive(false);
                    if (gachaItemInfo.coinNum10 > 0)
                    {
                        multipleGachaCostText.text = string.Empty;
                        multipleGachaCoinsText.text = string.Empty;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(gachaItemInfo.saleMoney10Text))
                        {
                            multipleGachaCostText.text = FormatCostGoldText(
                                gachaItemInfo.money10);
                        }
                        else
                        {
                            multipleGachaCostText.text = gachaItemInfo.saleMoney10Text;
                        }

                        multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
                    }
                }
				break;

			// Uses the same coin/gold/sale-text choice as Silver and Gold for both rows, with both
			// button text objects hidden.
			case GachaTopManager.GachaType.Rainbow:
				this.singleGachaButtonText.gameObject.SetActive(false);
				this.multipleGachaButtonText.gameObject.SetActive(false);
				if (gachaItemInfo.coinNum > 0)
				{
					singleGachaCostText.text = FormatCostCoinText(1, coinName);
					singleGachaButtonText.text = "ガチャる";
					singleGachaCoinsText.text = FormatOwnCoinText(gachaItemInfo.coinNum);
				}
				else
				{
					if (string.IsNullOrEmpty(gachaItemInfo.saleMoneyText))
					{
						singleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money);
					}
					else
					{
						singleGachaCostText.text = gachaItemInfo.saleMoneyText;
					}
					singleGachaButtonText.text = "ガチャる";
					singleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				}


				if (gachaItemInfo.coinNum10 > 0)
				{
					multipleGachaCostText.text = string.Empty;
					multipleGachaButtonText.text = "10連続ガチャる";
					multipleGachaCoinsText.text = string.Empty;
				}
				else
				{
					if (string.IsNullOrEmpty(gachaItemInfo.saleMoney10Text))
					{
						multipleGachaCostText.text = FormatCostGoldText(
							gachaItemInfo.money10);
					}
					else
					{
						multipleGachaCostText.text = gachaItemInfo.saleMoney10Text;
					}
					multipleGachaButtonText.text = "10連続ガチャる";
					multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				}
				break;

			// Part-limited gachas set only the multiple-draw row; the single-draw row keeps the
			// prefab's content.
			case GachaTopManager.GachaType.PartsCore:
            case GachaTopManager.GachaType.PartsTop:
            case GachaTopManager.GachaType.PartsUnder:
                this.multipleGachaButtonText.gameObject.SetActive(false);

                if (gachaItemInfo.coinNum10 > 0)
                {
                    multipleGachaCostText.text = string.Empty;
					multipleGachaButtonText.text = "10連続ガチャる";
                    multipleGachaCoinsText.text = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(gachaItemInfo.saleMoney10Text))
                    {
                        multipleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money10);
                    }
                    else
                    {
                        multipleGachaCostText.text = gachaItemInfo.saleMoney10Text;
                    }

					multipleGachaButtonText.text = "10連続ガチャる";
                    multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
                }
				break;

			// The price comes from money, not money10, and is shown in the multiple row. The
			// detail URL is kept so that onShowStepDetails can open it.
			case GachaTopManager.GachaType.Step4:

				multipleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money);
				bigBannerUrl = gachaItemInfo.detailUrl;
				multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				//ステップの画像をセットアップする
				var text4 = GameObject.Find("GachaItemStep4(Clone)/Item2/Text").GetComponent<Text>();
				// Example: stepNum 2 shows 2ステップ目.
				text4.text = gachaItemInfo.stepNum + "ステップ目";
				if (Step4GachaCursor == null)
				{
					Step4GachaCursor = GameObject.Find("GachaItemStep4(Clone)/StepList/Step1/NowStep");
				}
				// The cursor is moved under the StepN child that matches stepNum, e.g. Step3 for
				// stepNum 3.
				var step4obj = GameObject.Find("GachaItemStep4(Clone)/StepList/Step" + gachaItemInfo.stepNum.ToString());
				Step4GachaCursor.transform.SetParent(step4obj.transform);
				// Loads stepImageUrl[0] to [3] into slots Step1 to Step4, so the list needs at
				// least four URLs.
				for (int i = 0; i <= 3; i++)
                {
					setupStep4Image(gachaItemInfo,i);
                }
				break;

			case GachaTopManager.GachaType.Step10:

				multipleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money);
				bigBannerUrl = gachaItemInfo.detailUrl;
				multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				//ステップの画像をセットアップする
				var text10 = GameObject.Find("GachaItemStep10(Clone)/Item2/Text").GetComponent<Text>();
				text10.text = gachaItemInfo.stepNum + "ステップ目";
				// The ten steps are shown through five slots; setupStep10Images chooses which five
				// steps and where the cursor goes.
				if (Step10GachaCursor == null)
                {
					Step10GachaCursor = GameObject.Find("GachaItemStep10(Clone)/StepList/Step1/NowStep");
                }
				setupStep10Images(gachaItemInfo);
				break;

			// 福袋ガチャ
			case GachaTopManager.GachaType.LuckyBag:
				// Only Step4, Step10 and LuckyBag set bigBannerUrl, so onShowStepDetails does
				// nothing for other types.
				bigBannerUrl = gachaItemInfo.detailUrl;

				if (gachaItemInfo.coinNum10 > 0)
				{
					multipleGachaCostText.text = string.Empty;
					multipleGachaCoinsText.text = string.Empty;
				}
				else
				{
					if (string.IsNullOrEmpty(gachaItemInfo.saleMoney10Text))
					{
						multipleGachaCostText.text = FormatCostGoldText(gachaItemInfo.money10);
					}
					else
					{
						multipleGachaCostText.text = gachaItemInfo.saleMoney10Text;
					}
					multipleGachaCoinsText.text = FormatOwnGoldText(gachaInfo.gold);
				}
				break;
		}

		// ガチャバナー画像を設定する。
		switch ((GachaTopManager.GachaType)gachaItemInfo.type)
		{
			// Step items put the downloaded banner on an Image found by path; every other type
			// uses bannerImage. The coroutines run on the manager, and a null texture leaves the
			// sprite unchanged.
			case GachaTopManager.GachaType.Step10:
				gacha.StartCoroutine(ImageCacheManager.DownloadBannerImage(gachaItemInfo.bannerImageUrl, delegate (Texture2D t)
				{
					if (t != null)
					{
						// The sprite covers the whole texture, with a bottom-left pivot at 100
						// pixels per unit.
						Sprite bannerImg = Sprite.Create(
							t,
							new Rect(0, 0, t.width, t.height),
							new Vector2(0, 0), 100);

						var spereStuffs = GameObject.Find("GachaItemStep10(Clone)/Image");
						spereStuffs.GetComponent<Image>().sprite = bannerImg;
					}
				}, null));
				break;
			case GachaTopManager.GachaType.Step4:
				gacha.StartCoroutine(ImageCacheManager.DownloadBannerImage(gachaItemInfo.bannerImageUrl, delegate (Texture2D t)
				{
					if (t != null)
					{
						Sprite bannerImg = Sprite.Create(
							t,
							new Rect(0, 0, t.width, t.height),
							new Vector2(0, 0), 100);

						var spereStuffs = GameObject.Find("GachaItemStep4(Clone)/Image");
						spereStuffs.GetComponent<Image>().sprite = bannerImg;
					}
				}, null));
				break;
			default:
				gacha.StartCoroutine(ImageCacheManager.DownloadBannerImage(gachaItemInfo.bannerImageUrl, delegate (Texture2D t)
				{
					if (t != null)
					{
						Sprite bannerImg = Sprite.Create(
							t,
							new Rect(0, 0, t.width, t.height),
							new Vector2(0, 0), 100);
						bannerImage.sprite = bannerImg;
					}
				}, null));
				break;
		}
	}

	/// <summary>
	/// index is 0-based into stepImageUrl, while the target slot name is 1-based, so index 0 fills
	/// Step1.
	/// </summary>
	void setupStep4Image(gachaApi.GachaListItem gachaItemInfo,int index)
	{
		gacha.StartCoroutine(ImageCacheManager.DownloadBannerImage(gachaItemInfo.stepImageUrl[index], delegate (Texture2D t)
		{
			if (null != t)
			{
				var stepBannerImage = Sprite.Create(
					t,
					new Rect(0, 0, t.width, t.height),
					new Vector2(0, 0), 100);
				var stepimage = GameObject.Find("GachaItemStep4(Clone)/StepList/Step" + (index+1).ToString());
				stepimage.GetComponent<Image>().sprite = stepBannerImage;

			}
		}, null));
	}

	/// <summary>
	/// Picks a window of five of the ten steps to show in slots Step1 to Step5, and a slot for the
	/// cursor. For stepNum 3 the window is steps 3 to 7 and the cursor sits on Step1. For stepNum 8
	/// the window is steps 6 to 10 and the cursor sits on Step3, which shows step 8. A stepNum
	/// outside 1 to 10 keeps the defaults: steps 1 to 5 with the cursor on Step1.
	/// </summary>
	void setupStep10Images(gachaApi.GachaListItem gachaItemInfo)
    {
		int startId = 1;
		int endId = 5;
		int nowId = 1;
		switch (gachaItemInfo.stepNum)
		{
			case 1:
				nowId = 1;
				break;
			case 2:
				nowId = 1;
				startId = 2;
				endId = 6;
				break;
			case 3:
				nowId = 1;
				startId = 3;
				endId = 7;
				break;
			case 4:
				nowId = 1;
				startId = 4;
				endId = 8;
				break;
			case 5:
				nowId = 1;
				startId = 5;
				endId = 9;
				break;
			case 6:
				nowId = 1;
				startId = 6;
				endId = 10;
				break;
			case 7:
				nowId = 2;
				startId = 6;
				endId = 10;
				break;
			case 8:
				nowId = 3;
				startId = 6;
				endId = 10;
				break;
			case 9:
				nowId = 4;
				startId = 6;
				endId = 10;
				break;
			case 10:
				nowId = 5;
				startId = 6;
				endId = 10;
				break;
		}
		for (int i = startId; i <= endId; i++)
        {
			// Passes both the step number and its slot: with startId 6, step 6 goes to slot 1 and
			// step 10 to slot 5.
			setupStep10Cursor(gachaItemInfo, i, i- startId + 1);
		}
		var step10obj = GameObject.Find("GachaItemStep10(Clone)/StepList/Step" + nowId.ToString());
		Step10GachaCursor.transform.SetParent(step10obj.transform);
	}
	/// <summary>
	/// index is the 1-based step number, so the URL is read at index-1; toIndex is the slot the
	/// image goes into.
	/// </summary>
	void setupStep10Cursor(gachaApi.GachaListItem gachaItemInfo, int index, int toIndex)
	{
		gacha.StartCoroutine(ImageCacheManager.DownloadBannerImage(gachaItemInfo.stepImageUrl[index-1], delegate (Texture2D t)
		{
			if (null != t)
			{
				var stepBannerImage = Sprite.Create(
					t,
					new Rect(0, 0, t.width, t.height),
					new Vector2(0, 0), 100);
				var stepimage = GameObject.Find("GachaItemStep10(Clone)/StepList/Step" + toIndex.ToString());
				stepimage.GetComponent<Image>().sprite = stepBannerImage;

			}
		}, null));
	}

	/// <summary>
	/// ステップ詳細ボタンクリックイベント。
	/// </summary>
	public void onShowStepDetails()
	{
		// With an empty URL, no web view prefab is created.
		if(!string.IsNullOrEmpty(bigBannerUrl))
		{
			GameObject webViewBigBannerObj = Instantiate(webViewBigBannerPrefab);
			WebView webView = webViewBigBannerObj.GetComponent<WebView>();
			if (webView != null)
			{
				webView.navigateUrl(bigBannerUrl);
			}
		}
	}

	/// <summary>
	/// The parameter oneCost hides the field of the same name. A value of zero or less logs a
	/// warning and returns before the count and the flag are touched.
	/// </summary>
	private void setContinuityGacha(gachaApi.GachaListItem gachaItemInfo, int totalCoin, int oneCost)
	{
		if (oneCost <= 0)
		{
			Debug.LogWarning("Warning: 1回当たりの必要枚数が0枚以下となっています！");
			return;
		}

		if (totalCoin > 0)
		{
			// Integer division drops any remainder, e.g. 950/300 = 3. A coin total of zero or less
			// gives 0.
			executeGachaMaxNum = totalCoin / oneCost;
		}
		else
		{
			executeGachaMaxNum = 0;
		}

		// 最大単発回数以上の連続ガチャは無理。
		if (executeGachaMaxNum > gachaItemInfo.maxNum)
		{
			executeGachaMaxNum = gachaItemInfo.maxNum;
		}

		// ガチャ結果を格納可能な以上の連続ガチャは無理。
		if (executeGachaMaxNum > gachaInfo.roomForParts)
		{
			executeGachaMaxNum = gachaInfo.roomForParts;
		}

		// When nothing is affordable, the button is still labelled, the draw is marked as not
		// allowed, and the count is forced to 1. That 1 is what later reaches the
		// insufficient-condition message and GachaData.
		if (executeGachaMaxNum > 0)
		{
			isAbleExecuteContinuityGacha = true;
			// No coin name is passed, so the default 銅 is used; in the shown code only the copper
			// types reach this method.
			multipleGachaCostText.text = FormatCostCoinText(executeGachaMaxNum * oneCost);
			multipleGachaButtonText.text = string.Format("{0}連続ガチャる", executeGachaMaxNum);
			if (executeGachaMaxNum == 1)
			{
				// 連続回数は1回の時は、連続の見出しを出す。
				multipleGachaButtonText.text = "連続ガチャる";
			}
		}
		else
		{
			multipleGachaCostText.text = string.Empty;
			multipleGachaButtonText.text = "連続ガチャる";
			isAbleExecuteContinuityGacha = false;
			executeGachaMaxNum = 1;
		}
	}

	/// <summary>
	/// ガチャボタンのボタンイメージを種類に応じて設定
	/// </summary>
	/// <param name="gachaType"></param>
	private void SetGachaButtonImage(GachaTopManager.GachaType gachaType)
	{
        switch ((GachaTopManager.GachaType)gachaType)
		{
			case GachaTopManager.GachaType.Copper:
			case GachaTopManager.GachaType.CopperEx:
				singleGachaButtonImage.sprite = gachaButtonImageBronze;
				multipleGachaButtonImage.sprite = gachaButtonImageBronze;
				break;

			case GachaTopManager.GachaType.Silver:
				singleGachaButtonImage.sprite = gachaButtonImageSilver;
				multipleGachaButtonImage.sprite = gachaButtonImageSilver;
				break;

			case GachaTopManager.GachaType.Gold:
				singleGachaButtonImage.sprite = gachaButtonImageGold;
				// Only the Gold case checks the multiple button image for null before assigning to
				// it.
				if (null != multipleGachaButtonImage)
				{
					multipleGachaButtonImage.sprite = gachaButtonImageGold;
				}
				break;

			case GachaTopManager.GachaType.Rainbow:
				singleGachaButtonImage.sprite = gachaButtonImageRainbow;
				multipleGachaButtonImage.sprite = gachaButtonImageRainbow;
				break;
		}
	}

	#region 単発（もしくは単発相当）ガチャを開始する

	/// <summary>
	/// 単発ガチャボタンクリック時の処理
	/// </summary>
	public void onSingleGachaClicked()
	{
		// ガチャ実行条件を満たしていない場合は、
		// 警告を出して、ガチャを実行しない。
		if (gachaItemInfo.gc == false)
		{
			// The message receives the manager's copper count and executeGachaMaxNum alongside the
			// list data; true marks it as the single-draw case.
			GachaUtils.ShowInsufficientGachaCondition(messageBoxPrefab, this.gacha.transform, gachaInfo.roomForParts, gachaInfo.holdParts, gachaInfo.gold, gachaItemInfo, true, this.gacha.GetCopperCoinCount(), this.executeGachaMaxNum);
			return;
		}

		//交換後の資源　
		int denominationAfterExchange = userCoinNum - oneCost;

		//引く回数
		int denominationNremainder = 1;
		// Step gachas count stepNren draws for one press, which changes the value passed as
		// holdParts plus the number of draws.
		if(gachaItemInfo.type == (int)GachaTopManager.GachaType.Step4 || gachaItemInfo.type == (int)GachaTopManager.GachaType.Step10)
		{
			denominationNremainder = gachaItemInfo.stepNren;
		}

		// Requests a count of 1 at the money price, honouring the free flag. It passes the current
		// holdParts, that plus the draw count, and holdParts plus roomForParts, followed by the
		// gold, the coin name, the coins owned and the coins left. Example: CopperEx with 950
		// coins leaves 950 - 300 = 650.
		GachaUtils.ExecuteGacha(
							this,
							messageBoxPrefab,
							this.gacha.transform,
							gachaItemInfo.type,
							gachaItemInfo.coinId,
							gachaItemInfo.coinNum,
							1,
							gachaItemInfo.money,
							gachaItemInfo.free,
							false,
							(result) =>
							{
								OnExecutedGacha(result, gachaItemInfo.type, gachaItemInfo.coinId, false);
							},
							() =>
							{
								// A free draw reports a cost of 0. oneCost is overwritten here, so
								// later reports from this component also use 0.
								if (this.gachaItemInfo.free)
								{
									oneCost = 0;
								}

								// 次のガチャ用のGUIを用意する
								if (null != onExecuteGachaEvent)
									onExecuteGachaEvent(oneCost);
							},
			null,
			this.gachaInfo.holdParts,
			this.gachaInfo.holdParts + denominationNremainder,
			this.gachaInfo.holdParts + this.gachaInfo.roomForParts,
			gachaInfo.gold,
			coinName,
			userCoinNum,
			denominationAfterExchange
		);
	}

	/// <summary>
	/// Finds the GachaDataObject by name in the current scene and writes the draw details to its
	/// GachaData. count is executeGachaMaxNum even for a single draw.
	/// </summary>
	private void OnExecutedGacha(gachaApi._executeGachaResponseBody result, int type, int coin_id, bool isMultipleGacha)
	{
		// ガチャ演出のためのデータコンポーネント
		GameObject dataObj = GameObject.Find("GachaDataObject");
		GachaData composite = dataObj.GetComponent<GachaData>();

		composite.type = type;
		composite.coin_id = coin_id;
		composite.isMultipleGacha = isMultipleGacha;
		composite.count = executeGachaMaxNum;
		composite.gachaResult = result;
		//チュートリアルのガチャではない
		composite.tutorialGacha = false;

		// ガチャデータコンポーネントをDontDestroyにしておく。
		DontDestroyOnLoad(composite);

		// 画面遷移
		SceneUtils.Instance.LoadScene(
			"GachaAnim",
			SceneUtils.SceneEffectType.fade,
			SceneManager.GetActiveScene().name);
	}

	#endregion

	#region 連続ガチャ

	public void onMultipleGachaClicked()
	{
		// ガチャ実行条件を満たしていない場合は、
		// 警告を出して、ガチャを実行しない。
		if (this.isAbleExecuteContinuityGacha == false)
		{
			// false marks the message as the multiple-draw case; the other arguments match the
			// single-draw warning.
			GachaUtils.ShowInsufficientGachaCondition(this.messageBoxPrefab, this.gacha.transform, gachaInfo.roomForParts, gachaInfo.holdParts, gachaInfo.gold, gachaItemInfo, false, this.gacha.GetCopperCoinCount(), this.executeGachaMaxNum);
			return;
		}

		// 連続ガチャの実行回数
		int executionNum = GachaTopManager.IsNormalGacha(gachaItemInfo.type) ? this.executeGachaMaxNum : 10;
		int denominationAfterExchange = userCoinNum - executionNum * oneCost;

		GachaUtils.ExecuteGacha(
							this,
							this.messageBoxPrefab,
							this.gacha.transform,
							gachaItemInfo.type,
							gachaItemInfo.coinId10,
							gachaItemInfo.coinNum10,
							GachaTopManager.IsNormalGacha(gachaItemInfo.type) ? this.executeGachaMaxNum : 1,
							gachaItemInfo.money10,
							false,
							true,
							(result) =>
							{
								OnExecutedGacha(result, gachaItemInfo.type, gachaItemInfo.coinId10, true);
							},
							() =>
							{
								// Uses executeGachaMaxNum, which only setContinuityGacha sets; for
								// types that skip it, the field keeps whatever value it already
								// had.
								int totalCost = oneCost * executeGachaMaxNum;
								if (null != onExecuteGachaEvent)
									onExecuteGachaEvent(totalCost);
							},
			null,
			this.gachaInfo.holdParts,
			this.gachaInfo.holdParts + executionNum,
			this.gachaInfo.holdParts + this.gachaInfo.roomForParts,
			this.gachaInfo.gold,
			coinName,
			this.userCoinNum,
			denominationAfterExchange
		);
	}

	#endregion

	#region 購入ボタンクリック時の処理

	/// <summary>
	/// 確率ページ表示を行います。
	/// </summary>
	public void onShowProbList()
	{
		// Needs a WebLinkButton on the same GameObject; its url is replaced before the click is
		// triggered.
		var linkBtn = this.GetComponent<WebLinkButton>();
		linkBtn.url = gachaItemInfo.probUrl;
		linkBtn.onClick();
	}

	/// <summary>
	/// ガチャを単発で購入します。
	/// </summary>
	public void onPurchaseSingleGacha()
	{
		// アイテムショップに遷移
		SceneUtils.Instance.LoadScene(
			"ItemShop",
			SceneUtils.SceneEffectType.fade,
			"",
			false,
			false);
	}

	/// <summary>
	/// ガチャを連続で購入します。
	/// </summary>
	public void onPurchaseMultipleGacha()
	{
		// アイテムショップに遷移
		SceneUtils.Instance.LoadScene(
			"ItemShop",
			SceneUtils.SceneEffectType.fade,
			"",
			false,
			false);
	}
	#endregion

	/// <summary>
	/// 必要コイン数（ガチャコイン）の文
	/// </summary>
	/// <param name="cost"></param>
	/// <returns></returns>
	private static string FormatCostCoinText(int cost, string gachaName = "銅")
	{
		// Example: cost 600 with 銅 gives 必要銅ガチャコイン600枚.
		return "必要"+gachaName+"ガチャコイン" + cost + "枚";
	}

	/// <summary>
	/// 必要ゴールド数（課金額）の文
	/// </summary>
	/// <param name="cost"></param>
	/// <returns></returns>
	private static string FormatCostGoldText(int cost)
	{
		// The #,0 format inserts the current culture's group separator, e.g. 12000 becomes 12,000
		// under an English-style culture.
		return "必要ゴールド" + string.Format("{0:#,0}", cost) + "ゴールド";
	}

	/// <summary>
	/// 所持コイン（ガチャコイン）
	/// </summary>
	/// <param name="cost"></param>
	/// <returns></returns>
	private static string FormatOwnCoinText(int cost)
	{
		// The newline puts the label and the count on separate lines in the text field.
		return "所持コイン\n" + cost + "枚";
	}

	/// <summary>
	/// 所持ゴールド（課金額）
	/// </summary>
	/// <param name="cost"></param>
	/// <returns></returns>
	private static string FormatOwnGoldText(long cost)
	{
		// Takes a long so that the list response's gold value can be passed without a cast; it
		// uses the same grouped format as the cost text.
		return "所持ゴールド\n" + string.Format("{0:#,0}", cost) + "ゴールド";
	}
}
