/*
 * Drives the gacha top screen. Start requests the gacha list and shows a free badge if any entry
 * is free. It then runs InitGachaList, which stores the auto-sell setting, writes a debug summary
 * and waits for the scene intro animation. Next it creates one item per entry in the rare or
 * normal container and waits for an item animation. Finally it sets up banners and news and
 * enables the auto-sell button. Tab switches store the chosen tab in PlayerPrefs. The auto-sell
 * window writes its result back to the GachaData object that is shared with the gacha scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.button;
using game.common.window;
using game.common.selectTab;
using game.common.banner;

public class GachaTopManager : MonoBehaviour {

	public enum GachaType:int //引くガチャの種類、決定時に使う
	{
		Copper  = 1,
		CopperEx = 2,
		Silver = 3,
		Gold   = 4,
		Rainbow = 5,
		PartsCore = 6,
		PartsTop = 7,
		PartsUnder = 8,
		Step4 = 9,
		Step10 = 10,
		LuckyBag = 11
	};

	//レアガチャかノーマルガチャがアクティブか尋ねるメソッド
	public static bool IsNormalGacha(int gachaType){
		// True only for types 1 and 2 (Copper and CopperEx). Every other type goes to the rare
		// container.
		return gachaType == 1 ? true : 2 == gachaType ? true : false;
	}

	[Tooltip("レアガチャをアクティブにするボタン")]
	[SerializeField] private Button rareGachaButton;
	[SerializeField][Tooltip("ノーマルガチャをアクティブにするボタン")] private Button normalGachaButton;
	[SerializeField] private GameObject rareGachaView;
	[SerializeField] private GameObject nomalGachaView;
	[SerializeField] private GameObject gachaDataObject;
	[SerializeField] private GameObject rareGachaContainer;
	[SerializeField] private GameObject nomalGachaContainer;
	[SerializeField] private GachaNewsView gachaNews;
	[SerializeField] private GachaNewsView gachaNewsBronze;
	[SerializeField] private game.common.banner.BannerView eventBannerView;

	[Tooltip("ガチャアイテムのプレファブ")]
	[SerializeField] private GameObject gachaItemPrefab;
	[SerializeField][Tooltip("パーツ別ガチャアイテムのプレファブ")] private GameObject partsGachaItemPrefab;
	[SerializeField][Tooltip("4stepガチャアイテムのプレファブ")] private GameObject step4GachaItemPrefab;
	[Tooltip("10stepガチャアイテムのプレファブ")][SerializeField] private GameObject step10GachaItemPrefab;
	[SerializeField][Tooltip("単発金ガチャのプレファブ")] private GameObject gachaItemGoldSinglePrefab;
	[Tooltip("福袋ガチャのプレファブ")][SerializeField] private GameObject luckyBagGachaItemPrefab;

	[SerializeField][Tooltip("デバッグ用情報表示")] private Text debugMessageText;

	[SerializeField] private GameObject autoSellConfigWindowPrefab;
	[SerializeField] private GameObject messageBoxPrefab;

	[SerializeField] private GameObject controllObjectPrefab;
    [SerializeField] private EffectAnimation animation;
    [SerializeField] private ButtonController autoSellConfigButton;

    /// <summary>
    /// Set by animation callbacks and polled by InitGachaList so that each stage waits for the
    /// matching animation.
    /// </summary>
    bool isEndSceneAnimation = false;
    bool isEndNodeAnimation = false;

	GameObject controllObject;

	void Awake () {
        rareGachaView.SetActive(true);
        nomalGachaView.SetActive(false);
	}

    [SerializeField] private GameObject freeGachaBadge;

	gachaApi._getGachaListResponseBody gachaList;

    // Use this for initialization
    void Start()
    {
        // Kept disabled until InitGachaList has finished, because the window it opens reads the
        // auto-sell setting stored there.
        autoSellConfigButton.disable();
		// アニメーション終了時に実行するメソッド登録
		animation.setAnimationEndEvent(() => {
			// The end event can fire for other states too, so only the end of GachaTopUIAnim
			// releases the wait and stops the animator.
			if(animation.compareCurrentStateHash("GachaTopUIAnim", "Base Layer", 0))
			{
                isEndSceneAnimation = true;
                animation.enabled = false;
			}
		}, "EndState");

        InterScenarioModeController.StartScenarioIfNotCompleted("FirstGacha", null);

        gachaApi.getGachaList(this, (decopriBaseApi.responseBaseStruct<gachaApi._getGachaListResponseBody> result) =>
        {
            this.gachaList = result.result.body;
            // The badge is only ever switched on here. With no free entry it keeps whatever state
            // the scene gave it.
            if(gachaList.gachaInfo.FindAll(d => d.free).Count > 0)
            {
                freeGachaBadge.SetActive(true);
            }
                
            StartCoroutine(InitGachaList(gachaList));




        });
    }

    /// <summary>
    /// Tabの初期化
    /// </summary>
    private void InitTab()
    {
        // Does nothing when no tab was saved. Any stored value other than "Rare" or "Normal" falls
        // back to the rare tab.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabGachaCategory))
        {
            var lastKey = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabGachaCategory);
            var tab = GameObject.Find("Tab").GetComponent<SelectTabController>();
            switch (lastKey)
            {
                case "Rare":
                    tab.change(rareGachaButton.gameObject);
                    onRareGachaActive();
                    break;
                case "Normal":
                    tab.change(normalGachaButton.gameObject);
                    onNormalGachaActive();
                    break;
                default:
                    tab.change(rareGachaButton.gameObject);
                    onRareGachaActive();
                    break;
            }
        }
    }

	/// <summary>
	/// Saving the choice lets InitTab restore the same tab later.
	/// </summary>
	public void onRareGachaActive(){
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabGachaCategory, "Rare");
		rareGachaView.SetActive (true);
		nomalGachaView.SetActive (false);
	}

	public void onNormalGachaActive(){
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabGachaCategory, "Normal");
		rareGachaView.SetActive (false);
		nomalGachaView.SetActive (true);
	}

    private int maxMultipleGacha;

	private IEnumerator InitGachaList(
		gachaApi._getGachaListResponseBody gachaList
	) {
        //初期表示時に行われるオートセル設定をパスで取得して保持
		gachaDataObject.GetComponent<GachaData> ().autoSellSetting = gachaList.autoSellSetting;
        // Capped at 10 and at the free part slots. For example, 4 free slots give 4, and 25 give
        // 10.
        maxMultipleGacha = System.Math.Min(10, gachaList.roomForParts);

        List<string> debugMessage = new List<string>();
        debugMessage.Add("パーツ空き枠：" + gachaList.roomForParts);
        debugMessage.Add("パーツ所持数：" + gachaList.holdParts);

		if (null != gachaList.gachaInfo) {
			foreach (var gachaInfoItem in gachaList.gachaInfo) {
                string gachaName = string.Empty;
                // The three Parts types have no case here, so their debug lines start with an
                // empty name.
                switch ((GachaTopManager.GachaType)gachaInfoItem.type)
                {
                    case GachaType.Copper:
                        gachaName = "銅";
                        break;
                    case GachaType.CopperEx:
                        gachaName = "スペシャル銅";
                        break;
                    case GachaType.Silver:
                        gachaName = "銀";
                        break;
                    case GachaType.Gold:
                        gachaName = "金";
                        break;
                    case GachaType.Rainbow:
                        gachaName = "虹";
                        break;
                    case GachaType.Step4:
                        gachaName = "4ステップ";
                        break;
                    case GachaType.Step10:
                        gachaName = "10ステップ";
                        break;
                    case GachaType.LuckyBag:
                        gachaName = "福袋";
                        break;
                }
                // Each line shows the single-draw coin count and flag, then the 10-draw count and
                // flag, with ◯ for true and ☓ for false.
                debugMessage.Add( gachaName + "：" + gachaInfoItem.coinNum + " " + (gachaInfoItem.gc ? "◯" : "☓") + "/10連" + gachaName + "：" + gachaInfoItem.coinNum10 + " " + (gachaInfoItem.gc10 ? "◯" : "☓"));
			}
		}

		 debugMessageText.text = string.Join("\n", debugMessage.ToArray());

        // Items are created only after the intro animation ends, so their own animations do not
        // overlap it.
        while (!isEndSceneAnimation)
        {
            yield return null;
        }

		// ガチャ情報を元に要素をインスタンス化する
		if (null != gachaList.gachaInfo) {
			foreach (var gachaInfoItem in gachaList.gachaInfo) {
				// 種類によって表示するプレファブを変える
				GameObject prefab = null;

				// Gold uses the single-draw prefab only when isSingleGold is set. Unlisted types
				// such as Copper, Silver and Rainbow use the general prefab.
				switch ((GachaTopManager.GachaType)gachaInfoItem.type) {
				case GachaType.PartsCore:
				case GachaType.PartsTop:
				case GachaType.PartsUnder:
					prefab = partsGachaItemPrefab;
					break;
				case GachaType.Step4:
					prefab = step4GachaItemPrefab;
					break;
				case GachaType.Step10:
					prefab = step10GachaItemPrefab;
					break;
				case GachaType.Gold:
						if (gachaInfoItem.isSingleGold)
						{
							prefab = gachaItemGoldSinglePrefab;
						}
						else
						{
							prefab = gachaItemPrefab;
						}
						break;
				case GachaType.LuckyBag:
					prefab = luckyBagGachaItemPrefab;
					break;
				default:
					prefab = gachaItemPrefab;
					break;
				}

				Debug.Assert (prefab != null);

				// インスタンス化
				var gachaItemObject = GameObject.Instantiate (prefab);
				var gachaItem = gachaItemObject.GetComponent<GachaItem> ();
				gachaItem.Attach (this, gachaList, gachaInfoItem);
				// The first item whose animation ends sets the flag, which is enough to release
				// the wait for banners and news.
				gachaItem.setAnimEndEvent( () => {
                    isEndNodeAnimation = true;
				});

				// Opens a full-screen loading panel and records the expected copper count after
				// paying. For example, 500 coins and a cost of 100 store 400.
				gachaItem.setOnExecuteGachaEvent ((int cost) => {

					controllObject = WindowInstantiater.create(controllObjectPrefab);
					var isFullScreen = true;
					controllObject.GetComponent<LoadingPanel>().isFullScreen = isFullScreen;
					gachaDataObject.GetComponent<GachaData> ().copperCoinNum = GetCopperCoinCount() - cost;
				});

				// ガチャの種類ごとにコンテンシ是返す親オブジェクトを変える
				if (IsNormalGacha (gachaInfoItem.type)) {
					gachaItemObject.transform.SetParent (nomalGachaContainer.transform, false);
					Debug.Log (nomalGachaContainer.transform.childCount);
					// After SetParent the new item is last, so childCount - 2 places it just
					// before the previous last child. For example, with 3 children it goes to
					// index 1, and the existing final child stays at the end.
					gachaItemObject.transform.SetSiblingIndex (nomalGachaContainer.transform.childCount - 2);

				} else {
					gachaItemObject.transform.SetParent (rareGachaContainer.transform, false);
					gachaItemObject.transform.SetSiblingIndex (rareGachaContainer.transform.childCount - 2);
				}
			}
		}

        while (!isEndNodeAnimation)
        {
            yield return null;
        }

		// イベントバナーを作成
		if (null != gachaList.gachaBanner) {
			List<BannerData> bannerList = new List<BannerData> ();

			foreach (var data in gachaList.gachaBanner) {
				bannerList.Add (new BannerData ("GachaBanner", data));
			}

			eventBannerView.setup (bannerList);
		}

		// Both news views receive the same news list.
		gachaNews.Attach (gachaList.news);
		gachaNewsBronze.Attach (gachaList.news);
        autoSellConfigButton.enable();
	}

	private void ResetContent(GameObject gachaContainer)
	{
		// Destroy is deferred to the end of the frame, so childCount and indices stay stable while
		// this loop runs.
		for (int i = 0; i < gachaContainer.transform.childCount; i++) {
            var child = gachaContainer.transform.GetChild (i);

			GameObject.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Reads coinNum of the Copper entry and returns 0 if there is none. gachaList must already be
	/// set by the Start callback.
	/// </summary>
	public int GetCopperCoinCount () {
		var goldInfo = gachaList.gachaInfo.Find (obj => obj.type == (int)GachaType.Copper);

		if (null != goldInfo) {
			return goldInfo.coinNum;
		}

		return 0;
	}

	public void OnAutoSellConfig () {
		//オートセル設定の画面を開く
		//設定を読み込んで表示
		var window = WindowInstantiater.create (autoSellConfigWindowPrefab);
		var gachaAutoSellConfigWindow =  window.GetComponent<GachaAutoSellConfigWindow>();
        gachaAutoSellConfigWindow.Attach(gachaDataObject.GetComponent<GachaData> ().autoSellSetting);
        // The setting is replaced only when the window reports completion. Otherwise the stored
        // setting is unchanged.
        gachaAutoSellConfigWindow.OnAutoSellSettingCompleted += (autoSellSetting) =>
        {
			//設定を変更
			gachaDataObject.GetComponent<GachaData>().autoSellSetting = autoSellSetting;
        };
        window.SetActive(true);
	}

	void OnDestroy() {

		// The loading panel is created outside this object's hierarchy, so it is destroyed here
		// together with the screen.
		if (null != controllObject) {
			Destroy(controllObject);
		}
	}
}
