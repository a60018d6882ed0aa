/*
 * Builds the my-page screen from one mypage API response. Start launches initScene, which waits
 * for the response and then sets icons, rankings, timers and banners from it. It then opens a
 * chain of popups: an event-battle or league effect, the login bonus window and an optional
 * big-banner web view, tracked by the local showWindow flag. Once that flag clears, it runs an
 * after-tutorial scenario, waits for the UI animation, enables the buttons and hands truck and
 * avatar parts to Mypage3D. A created truck may be photographed and sent before Mypage3D's
 * callback continues.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using game.common.banner;
using game.common;
using game.common.button;
using game.common.delivery;

public class Mypage : MonoBehaviour {

	[SerializeField] private GameObject webViewPrefab;
	[SerializeField] private GameObject webViewBigBannerPrefab;
	[SerializeField] private RankingView rankingView;
	[SerializeField] private NoOneTrackerView noOneTrackerView;
	[SerializeField] private BannerView eventBannerView;
	[SerializeField] private GameObject existPvpImage;
	[SerializeField] private GameObject unJoinPvpImage;
	[SerializeField] private ButtonManager buttonManager_;
	[SerializeField] private Mypage3D mypage3d;
	[SerializeField] private GameObject leagueEffectPrefab;
	[SerializeField] private GameObject vendettaEventEffectPrefab;
	[SerializeField] private Button summonGirlButton;
	[SerializeField] private GameObject leagueBattleIcon;
	[SerializeField] private GameObject battleIcon;
	[SerializeField] private GameObject sutadonIcon;
	[SerializeField] private GameObject bossExistIcon;
	[SerializeField] private GameObject bossIncidenceUp;
	[SerializeField] private GameObject workEventIcon;
	[SerializeField] private UrlToImage workEventImage;
	[SerializeField] private GameObject battleEventIcon;
	[SerializeField] private UrlToImage battleEventImage;
	[SerializeField] private GameObject pvpEventIcon;
	[SerializeField] private UrlToImage pvpEventImage;
	[SerializeField] private GameObject enemyTruckRashInfoIcon;
	[SerializeField] private NewArrivedMenu newArrivedMenu;
	[SerializeField] private SEData engineSE;
	[SerializeField] private GameObject sidebizTimer;
	[SerializeField] private Camera camera3d;
	[SerializeField] private EffectAnimation uiAnimation;
	[SerializeField] private GameObject truckPhotographerPrefab;
	[SerializeField] private Light truckLight;
	
	// Use this for initialization
	void Start () {
		
		// NewArrivedMenu events
		newArrivedMenu.onPopupWindowOpen += () =>
		{

		};
		newArrivedMenu.onPopupWindowClose += () =>
		{

		};

		SceneUtils.Instance.AddExitSceneEventLlistener(
			() => 
			{
				Depot.instance().get("LastSceneForLinkButton", true);
		});

		StartCoroutine(this.initScene());
	}
	
	private IEnumerator initScene () {
		
		// This is set by the UI animation's end event. initScene waits on it before playing the
		// engine sound, enabling buttons and, outside the sub-tutorial, building the truck.
		bool uiAnimationComplete = false;
		uiAnimation.setAnimationEndEvent(()=>{uiAnimationComplete = true;},"EndState");
		
		// This is true while the "AfterTutorial" scenario is unfinished. It decides which scenario
		// runs and whether the truck is built before or after the UI animation wait.
		bool subTutorialExists = false;
		if (!InterScenarioModeController.GetScenarioCompleted ("AfterTutorial")) {
			subTutorialExists = true;
		}

		// ゲーム全体の状態取得・設定
		bool apiError = false;
		mypageApi._getMypageResponseBody body = null;
		yield return mypageApi.getMypageCoroutine(
			this,
			( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<mypageApi._getMypageResponseBody> res ) =>
			{
				
				if ( error != null ) {
					apiError = true;
					Debug.LogError ( error.message );
				} else if ( res != null ) {
					body = res.result.body;
					if(res.result.header.debug)
					{
						Constants.isDebug = true;
					}
				}
			}
		);
		
		// This polls each frame until the callback supplies a body. On an API error the coroutine
		// ends here, and nothing below is set up.
		while (body == null) {
			
			if(apiError)
				yield break;
			
			yield return null;
		}
		
		// DEBUG
		if (Constants.isDebug) {
			Transform fpsMeasure = GameObject.FindWithTag ("PersistentCanvas").transform.Find ("SystemUI/FpsMeasure");
			if (fpsMeasure != null) {
				fpsMeasure.gameObject.SetActive (true);
			} else {
				Debug.LogError ("Not Found. - FpsMeasure");
			}
		}
		
		// Any negative id disables the button, for example -1; 0 and above enable it.
		if ( body.summonGirlPrimaryId < 0 ) {
			summonGirlButton.interactable = false;
		} else {
			summonGirlButton.interactable = true;
		}
		
		// PvP
		if (body.isExistPvp) {

			unJoinPvpImage.SetActive (!body.isJoinPvp);
			existPvpImage.SetActive (body.isJoinPvp);
		}
		if(!string.IsNullOrEmpty(body.pvpEventImageUrl)) {
			pvpEventIcon.SetActive(true);
			pvpEventImage.setUrl(body.pvpEventImageUrl);
		} else {
			pvpEventIcon.SetActive(false);
		}

		// スタドン
		if(body.isUsedSutadon) {
			sutadonIcon.SetActive(true);
		} else {
			sutadonIcon.SetActive(false);
		}

		// ボス
		bossExistIcon.SetActive(body.isExistBoss);
		bossIncidenceUp.SetActive(body.isBossIncidenceUp);

		// 報復事件
		enemyTruckRashInfoIcon.SetActive(body.isRush);

		// 特別事件
		if(!string.IsNullOrEmpty(body.workEventImageUrl)) {
			workEventIcon.SetActive(true);
			workEventImage.setUrl(body.workEventImageUrl);
		} else {
			workEventIcon.SetActive(false);
		}
		
		// 特別戦闘事件
		if(!string.IsNullOrEmpty(body.battleEventImageUrl)) {
			battleEventIcon.SetActive(true);
			battleEventImage.setUrl(body.battleEventImageUrl);
		} else {
			battleEventIcon.SetActive(false);
		}

		// いつもの戦闘事件
		if (body.isExistBattle) {
			battleIcon.SetActive (true);
		} else {
			battleIcon.SetActive (false);
		}
		
		// 距離ナンバーワントラッカー
		if(body.ranking != null)
		{
			var rankList = new List<RankingData>();
			// Server order is kept, and each entry is copied into a RankingData.
			foreach(var data in  body.ranking)
			{
				rankList.Add(new RankingData(data.userName, data.rank, data.transportPoint, data.isMine));
			}
			rankingView.setup(rankList);
		}

		// サイドビズ情報設定
		if(body.sidebizRemainingTime == -1)
		{
			this.sidebizTimer.SetActive(false);
		}
		else
		{
			this.sidebizTimer.SetActive(true);
			this.sidebizTimer.GetComponent<SidebizTimer>().setup(body.sidebizRemainingTime);
		}

		// The popup callbacks below share this flag, and the scenario step polls it. It is true
		// while a popup chain is pending. It clears when the effect window finishes initialising
		// (no big banner) or when the big-banner web view closes.
		bool showWindow = false;

		// 期限付きバナー
		{
			// 総力戦
			if (body.showEventBattleInfo && body.eventBattleData != null)
			{
				showWindow = true;

				var effectComponent = VendettaEventEffect.Spawn (vendettaEventEffectPrefab, (VendettaEventEffect c) => {
					c.Attach (body.eventBattleData);
				});

				if(!body.showBigBanner)
				{
					// Without a big banner, the scenario waits only for this effect to initialise;
					// with one, it waits until the web view closes.
					effectComponent.setWindowInitializedEvent (()=> { showWindow = false;});
				}

				// Closing the effect opens the login bonus window. When that finishes, the
				// new-arrivals menu connects and the big banner, if any, is shown.
				effectComponent.setWindowClosedEvent(()=>{
					MonoSingleton<LoginBonusSystem>.instance().OpenWindow(()=>{ 

						newArrivedMenu.connect(null, false);

						// 大バナー表示
						if(body.showBigBanner)
						{
							var obj = Instantiate(this.GetWebViewPrefab (body.bigBannerUrl)) as GameObject;
							WebView componet = obj.GetComponent<WebView>();
							if(componet != null)
							{
								componet.onCloseEvent += () => {
									showWindow = false;
								};
								componet.navigateUrl(body.bigBannerUrl);
							}
						}
					}, false);
				});
			}
			// リーグ（期間限定戦闘）
			else if(body.showLeagueInfo && body.leagueData != null)	
			{	
				showWindow = true;
				
				GameObject obj = game.common.window.WindowInstantiater.create(leagueEffectPrefab);
				var effectComponent = obj.GetComponent<LeagueEffect> ();

				if(!body.showBigBanner)
				{
					effectComponent.setWindowInitializedEvent (()=> { showWindow = false;});
				}

				effectComponent.setWindowClosedEvent(()=>{
					MonoSingleton<LoginBonusSystem>.instance().OpenWindow(()=>{ 

						newArrivedMenu.connect(null, false);

						// 大バナー表示
						if(body.showBigBanner)
						{
							var webViewObj = Instantiate(this.GetWebViewPrefab (body.bigBannerUrl)) as GameObject;
							WebView componet = webViewObj.GetComponent<WebView>();
							if(componet != null)
							{
								componet.onCloseEvent += () => {
									showWindow = false;
								};
								componet.navigateUrl(body.bigBannerUrl);
							}
						}
					}, false);
				});
				effectComponent.setup(new LeagueEffectData(body.leagueData));
			}
			else
			{
				// With no effect to show, showWindow is raised only when a big banner will follow
				// the login bonus window. Otherwise the scenario does not wait.
				if(body.showBigBanner)
				{
					showWindow = true;
				}

				MonoSingleton<LoginBonusSystem>.instance().OpenWindow(()=>{ 

					newArrivedMenu.connect(null, false);
					
					if(body.showBigBanner)
					{
						var obj = Instantiate(this.GetWebViewPrefab (body.bigBannerUrl)) as GameObject;
						WebView componet = obj.GetComponent<WebView>();
						if(componet != null)
						{
							componet.onCloseEvent += () => {
								showWindow = false;
							};
							componet.navigateUrl(body.bigBannerUrl);
						}
					}
				}, false);
			}

			// 距離ナンバーワントラッカー
			noOneTrackerView.setup(
				new NoOneTrackerData(
					body.no1TrackerUrl, 
					body.no1TrackerName,
					body.no1AvatarImageUrl
				)
			);

			// The league icon is only switched on here; a remainDay of 0 or a null leagueData
			// leaves it as it was.
			if(body.leagueData != null && body.leagueData.remainDay > 0)
			{
				leagueBattleIcon.SetActive(true);
			}

			// Images whose URL was set above are loaded only now, after the popup chain has
			// started; inactive icons are skipped.
			if (pvpEventIcon.activeSelf) {
				pvpEventImage.excute ();
			}

			if (workEventIcon.activeSelf) {
				workEventImage.excute ();
			}

			if (battleEventIcon.activeSelf) {
				battleEventImage.excute ();
			}

			// イベントバナー
			if(body.eventBanner != null) {
				var bannerList = new List<BannerData>();
				foreach(var info in body.eventBanner)
				{
					var data = new BannerData("EventBanner", info);
					
					// Example: "ItemShop/GoldTab" becomes scene "ItemShop" with tab "GoldTab". Any
					// other scene name is kept as is, and tabName is not touched.
					switch(data.NextSceneName)
					{
					case "ItemShop/GoldTab":
						data.tabName = "GoldTab";
						data.NextSceneName = "ItemShop";
						break;
						
					case "ItemShop/WorkTab":
						data.tabName = "WorkTab";
						data.NextSceneName = "ItemShop";
						break;
						
					case "ItemShop/GachaTab":
						data.tabName = "GachaTab";
						data.NextSceneName = "ItemShop";
						break;
						
					case "ItemShop/SideBizTab":
						data.tabName = "SideBizTab";
						data.NextSceneName = "ItemShop";
						break;
						
					case "ItemShop/LimitedTab":
						data.tabName = "LimitedTab";
						data.NextSceneName = "ItemShop";
						break;
					}

					bannerList.Add(data);
				}
				
				eventBannerView.setup(bannerList);
			}
		}

		// AfterTutorialのシナリオ関連処理
		bool showSceario = true;
		// On the sub-tutorial path, the "AfterTutorial" scenario starts once the popups are done.
		// The truck is built at once, without waiting for the UI animation.
		if (subTutorialExists) {
			while (showWindow)
			{
				yield return null;
			}
			this.showAfterTutorialScenario(() => {showSceario = false;});

			mypage3d.setTruckPartsInfo (body.partsInfoList, (GameObject truckObject, Action callback) => {
				this.onTruckCreated(truckObject, ()=>{callback();});
			});
			mypage3d.setAvatarPartsInfo (body.avatarPartsInfoList);
		}
		// チュートリアルでありつつ非連続チュートリアルの場合ここでシナリオを再生
		mypage3d.flickIncentives = body.flickIncentives;
		// Otherwise, after the popups close, the server's subTutorialId picks a follow-up
		// scenario. The truck is built only after the UI animation wait and the button enabling
		// below.
		if(!subTutorialExists)
		{
			while (showWindow)
			{
				yield return null;
			}
			showSceario = true;
			this.processAfterTutorialScenario (body.subTutorialId, () => {showSceario = false;});
		}
		else
		{
			showSceario = false;
		}
		
		while (!uiAnimationComplete) {yield return null;}
		
		if (this.engineSE != null) {
			this.engineSE.play();
		}
			
		buttonManager_.enableInitializeConnectedDisableButtons ();

		if(!subTutorialExists)
		{
			mypage3d.setTruckPartsInfo (body.partsInfoList, (GameObject truckObject, Action callback) => {
				this.onTruckCreated(truckObject,  ()=>{callback();});
			});
			mypage3d.setAvatarPartsInfo (body.avatarPartsInfoList);
		}

		// キャプチャが未送信のファイルが残っていかをチェック
		if(ScreenshotManager.HasUnsentScreenshots())
		{
			Debug.Log("sending unsent screen shot files...");

			ScreenshotManager.SendUnsentScreenshots(
				this,
				()=>{
					Debug.Log("sending unsent screen shot files completed.");
				}
			);
		}
	}

	/// <summary>
	/// UnitySceneに生成したトラックを撮影して送信
	/// </summary>
	/// <param name="truckObject">Truck object.</param>
	/// <param name="callback">Callback.</param>
	private void onTruckCreated(GameObject truckObject, Action callback)
	{
		// 必要な場合のみ撮影処理を呼ぶ
		if(TruckPhotographer.getTruckPhotoMustBeSend())
		{
			StartCoroutine(TakeAndSendTruckPhoto(truckObject, callback));
		}
		else
		{
			callback();
		}
	}

	private IEnumerator TakeAndSendTruckPhoto(GameObject truckObject, Action callback)
	{
		// どこにも映らない位置にトラックを移動

		// TruckPhotographerのPrefabをInstantiate
		var tp = Instantiate(truckPhotographerPrefab) as GameObject;
		// The photographer is placed far away at (-10000, 10000, 0), and truckLight stays off
		// during the capture. After sending, the photographer is destroyed and the light is turned
		// back on.
		tp.transform.localPosition = new Vector3(-10000f, 10000f, 0f);
		TruckPhotographer truckPhotographer = tp.GetComponent<TruckPhotographer>();
		truckLight.enabled = false;

		// 適用済みのトラックをTruckPhotographerに取り付け
		truckPhotographer.AttachTruck(truckObject);

		// Textureをキャプチャさせてサーバーに送信
		yield return StartCoroutine(truckPhotographer.TakePhotoAndSendPhotoCoroutine());

		// TruckPhotographerを破棄する。
		Destroy(tp);

		// Clearing the flag makes later truck creations skip the photo until something sets it
		// again.
		TruckPhotographer.setTruckPhotoMustBeSend(false);
		truckLight.enabled = true;


		callback ();
	}

	/// <summary>
	///  アフターチュートリアル用のシナリオ
	/// </summary>
	private void showAfterTutorialScenario(InterScenarioModeController.OnInterScenarioCompleted onScenarioCompleted) {
		// If the scenario is already completed, the callback runs at once.
		if (!InterScenarioModeController.GetScenarioCompleted ("AfterTutorial"))
		{
			InterScenarioModeController.StartScenarioIfNotCompleted ("AfterTutorial", onScenarioCompleted);
		} else {
			onScenarioCompleted();
		}
	}
	
	private void processAfterTutorialScenario(int scenarioId, InterScenarioModeController.OnInterScenarioCompleted onScenarioCompleted) {
		string scenarioName = InterScenarioModeController.GetScenarioName(scenarioId);
		// Scenarios 2 to 4 are forced even if already played. Scenarios 5 to 9 start only when not
		// yet completed. Any other name, including one from an unknown id, completes at once.
		switch (scenarioName) {
		case "AfterTutorial2": // 遊び方1(連続チュートリアル：サブチュートリアル 007~010)
		case "AfterTutorial3": // 遊び方2(連続チュートリアル：サブチュートリアル 011~013)
		case "AfterTutorial4": // 遊び方3(連続チュートリアル：サブチュートリアル 014~016) 
			InterScenarioModeController.ForceStartScenario(scenarioName, onScenarioCompleted);
			break;
			
		case "AfterTutorial5": // 全国大会チュートリアル
		case "AfterTutorial6": // ミッション
		case "AfterTutorial7": // ショップ
		case "AfterTutorial8": // 1人出稼ぎ
		case "AfterTutorial9": // In The Sky
			if(!InterScenarioModeController.GetScenarioCompleted (scenarioName))
			{
				InterScenarioModeController.StartScenarioIfNotCompleted (scenarioName, onScenarioCompleted);	
			}
			break;
			
		default:
			onScenarioCompleted ();
			break; 
		}
	}

	public void onLoadedEventImage (Image image) {
		image.enabled = true;
	}

	public void OnClickBattleButton() {
		string linkButtonSceneName = "BattleStatus";
		// The button goes to "BattleStatus" unless a "BattleSchedule" parcel in Depot supplies
		// another scene name. The current level is recorded as the back scene.
		Parcels schedule = Depot.instance().get("BattleSchedule", false);
		if(schedule != null) {
			Parcel parcel = schedule.get("remainButtonSceneName");
			linkButtonSceneName = parcel.obtain<string>();
		}
		
		LinkButton linkButton = new LinkButton();
		linkButton.SceneName = linkButtonSceneName;
		linkButton.BackSceneName = Application.loadedLevelName;
		linkButton.OnClick();

	}

	private GameObject GetWebViewPrefab(string url)
	{
		// The match ignores case: a URL containing "/Info/" uses webViewPrefab, and anything else
		// uses the big-banner prefab.
		if(url.ToLower().Contains("/info/"))
			return webViewPrefab;
		else
			return webViewBigBannerPrefab;
	}
}
