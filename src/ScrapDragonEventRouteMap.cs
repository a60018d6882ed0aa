/*
 * Fills the event route map screen from one route-info response: the current boss panel and its
 * countdown, the previous battle result, the guts, crystal and point counters, and the team and
 * personal reward summaries. onEventAreaSelected has to run before the buttons are useful, because
 * it stores the closures that the help, reward and boss-battle handlers call later. The countdown
 * coroutine and onEventAreaSelected share the remaintime field. The navigation handlers put their
 * parameters into the Depot and then load another scene through SceneUtils.
 */
using UnityEngine;
using System.Collections;
using static decopriBaseApi;
using static areaRouteApi;
using game.common;
using game.common.delivery;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class ScrapDragonEventRouteMap : MonoBehaviour {
	[SerializeField]
	private GameObject bossArrival;

	[SerializeField]
	private GameObject currentBossInfo;

	/// <summary>ボス画像</summary>
	[SerializeField]
	private UrlToImage bossImage;

	/// <summary>ボス名</summary>
	[SerializeField]
	private Text bossName;

	/// <summary>残り時間</summary>
	[SerializeField]
	private Text remainTimeText;

	[SerializeField]
	private Text pioneerName;

	[SerializeField]
	private Text entriedMemberCount;

	/// <summary>ボス戦イベント根性</summary>
	[SerializeField]
	private Text eventGuts;

	/// <summary>ボス戦イベント根性水晶</summary>
	[SerializeField]
	private Text eventGutsCrystalCount;

	[SerializeField]
	private GameObject needRelief;

	[SerializeField]
	private Text lastBossLevel;

	[SerializeField]
	private Image lastBattleResultWin;

	[SerializeField]
	private Image lastBattleResultLose;

	/// <summary>今、貰える報酬オブジェクト</summary>
	[SerializeField]
	private ScrapDragonRewardSummary nextTeamReward;

	/// <summary>特別な報酬オブジェクト</summary>
	[SerializeField]
	private ScrapDragonRewardSummary specialTeamReward;

	/// <summary>現在ポイント</summary>
	[SerializeField]
	private Text totalPoint;

	/// <summary>次の報酬</summary>
	[SerializeField]
	private ScrapDragonRewardSummary nextPersonalReward;

	/// <summary>特別報酬</summary>
	[SerializeField]
	private ScrapDragonRewardSummary specialPersonalReward;

	[SerializeField]
	private GameObject rewardWindowPrefab;

	[SerializeField]
	private GameObject rankingWindowPrefab;

	[SerializeField]
	private GameObject leftBgLong;

	[SerializeField]
	private GameObject leftBgShort;

	[SerializeField]
	private GameObject rightBgLong;

	[SerializeField]
	private GameObject rightBgShort;

	[SerializeField]
	private GameObject bossBattleButton;

	[SerializeField]
	private GameObject webViewPrefab;

	/// <summary>
	/// Set by onEventAreaSelected from the response. onViewEventHelp calls it directly, so a
	/// response must already have been applied when the help button is used.
	/// </summary>
	Func<string> getEventHelpUrl;

	Action spawnRankingWindow;

	Action gotoBossBattleEvent;

	/// <summary>
	/// Seconds left on the current boss. It starts from remainSecond and countdown lowers it by one
	/// each tick.
	/// </summary>
	private long remaintime;

	/// <summary>
	/// Keeps the running countdown so that a later response can stop it before starting a new one.
	/// </summary>
	private IEnumerator coutdownCoroutine;

	/// <summary>
	/// The help and reward closures are replaced on every call. The boss-battle closure is replaced
	/// only when the response has a current boss.
	/// </summary>
	public void onEventAreaSelected(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody response) {
		// Captures this response, so the reward button opens a window attached to the same data.
		spawnRankingWindow = () => {
			WorkEventGhostRewardWindow.Spawn(rewardWindowPrefab, (c) => {
				c.Attach(response);
			});
		};

		getEventHelpUrl = () => {
			return response.eventDragonRouteInfo.urlAbout;
		};

		if (response.eventDragonBossCurrent != null) {
			bossArrival.SetActive(true);
			currentBossInfo.SetActive(true);
			bossBattleButton.SetActive(true);
			bossName.text = response.eventDragonBossCurrent.bossName;
			pioneerName.text = response.eventDragonBossCurrent.discoveryUserName;
			entriedMemberCount.text = Convert.ToString(response.eventDragonBossCurrent.userCount);
			bossImage.setUrl(response.eventDragonBossCurrent.bossImageUrl);
			needRelief.SetActive(response.eventDragonBossCurrent.isReliefed);
			remaintime = response.eventDragonBossCurrent.remainSecond;

			// The old loop has to stop first. Otherwise two loops would both decrement remaintime
			// and the timer would run twice as fast.
			if (coutdownCoroutine != null) {
				StopCoroutine(coutdownCoroutine);
				coutdownCoroutine = null;
			}
			coutdownCoroutine = countdown();

			StartCoroutine(coutdownCoroutine);

			gotoBossBattleEvent = () => {
				gotoBossBattle(response.eventDragonBossCurrent.appearId, response.eventDragonBossCurrent.isJoin);
			};
		} else {
			bossArrival.SetActive(false);
			currentBossInfo.SetActive(false);
			needRelief.SetActive(false);
			bossBattleButton.SetActive(false);
		}

		if (response.eventDragonBossPrevious != null) {
			lastBossLevel.gameObject.SetActive(true);
			lastBossLevel.text = Convert.ToString(response.eventDragonBossPrevious.bossLevel);
			// A resultFlag of 1 shows the win image and any other value shows the lose image, so
			// exactly one of the two is visible.
			lastBattleResultWin.gameObject.SetActive(response.eventDragonBossPrevious.resultFlag == 1);
			lastBattleResultLose.gameObject.SetActive(response.eventDragonBossPrevious.resultFlag != 1);
		} else {
			lastBossLevel.gameObject.SetActive(false);
			lastBattleResultWin.gameObject.SetActive(false);
			lastBattleResultLose.gameObject.SetActive(false);
		}
			
		// Shown as current/max, e.g. dokonjyo 3 and dokonjyoMax 5 read "3/5".
		eventGuts.text = string.Format("{0}/{1}", response.eventDragonRouteInfo.dokonjyo, response.eventDragonRouteInfo.dokonjyoMax);
		eventGutsCrystalCount.text = response.eventDragonRouteInfo.eventItemCount.ToString();
		totalPoint.text = response.eventDragonRouteInfo.eventPointUser.ToString();

		if (response.rewardDispLeft1 != null) {
			nextTeamReward.Attach(response.rewardDispLeft1);
		} else {
			nextTeamReward.gameObject.SetActive(false);
		}

		if (response.rewardDispLeft2 != null) {
			// When both left slots hold the same reward by this != test, only the next-reward
			// summary stays, and the short background replaces the long one.
			if (response.rewardDispLeft1 != response.rewardDispLeft2) {
				specialTeamReward.Attach(response.rewardDispLeft2);
			} else {
				specialTeamReward.gameObject.SetActive(false);
				leftBgLong.SetActive(false);
				leftBgShort.SetActive(true);
			}
		} else {
			specialTeamReward.gameObject.SetActive(false);
		}

		if (response.rewardDispRight1 != null) {
			nextPersonalReward.Attach(response.rewardDispRight1);
		} else {
			nextPersonalReward.gameObject.SetActive(false);
		}

		if (response.rewardDispRight2 != null) {
			// Same rule as the team side: an identical second reward is hidden and the right
			// background switches to its short form.
			if (response.rewardDispRight1 != response.rewardDispRight2) {
				specialPersonalReward.Attach(response.rewardDispRight2);
			} else {
				specialPersonalReward.gameObject.SetActive(false);
				rightBgLong.SetActive(false);
				rightBgShort.SetActive(true);
			}
		} else {
			specialPersonalReward.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ルール説明
	/// </summary>
	public void onViewEventHelp() {
		// Creates a new web view each time the button is pressed and opens the URL from the
		// closure stored by the last response.
		var obj = UnityEngine.Object.Instantiate(webViewPrefab);
		var webView = obj.GetComponent<WebView>();
		if (webView != null) {
			webView.navigateUrl(getEventHelpUrl());
		}
	}

	/// <summary>
	/// 獲得報酬
	/// </summary>
	public void onViewRewords() {
		if (spawnRankingWindow != null) {
			spawnRankingWindow();
		}
	}

	/// <summary>
	/// ランキング
	/// </summary>
	public void onViewRanking() {
		// The ranking window is set up through the spawn callback, which gives it the Ghost event
		// type.
		WorkEventGoldRankingWindow.Spawn(rankingWindowPrefab, (c) => {
			c.eventType = WorkEventGoldRankingWindow.EventType.Ghost;
		});
	}

	public void onGotoGhostWork() {
		// Both parcels go into the Depot under the same "arearoute" key before the scene load
		// starts.
		Depot.instance().add("arearoute", Parcel.create("areaId", 2001));
		Depot.instance().add("arearoute", Parcel.create("routeId", 1));

		SceneUtils.Instance.LoadScene("GhostWork", SceneUtils.SceneEffectType.fade);
	}

	/// <summary>
	/// ボスの残り時間コルーチン 
	/// </summary>
	/// <returns>The countdown.</returns>
	IEnumerator countdown() {
		var wfs = new WaitForSeconds(1.0f); // カウントするだけなので依存は1秒です
		while (true) {
			long h = remaintime / 3600;
			// Splits the seconds into hh:mm:ss. For example, 3725 gives h=1, (3725-3600)/60=2 and
			// 3725%60=5, shown as "01:02:05". At zero or below the placeholder is shown, and the
			// loop keeps ticking until it is stopped.
			var bossLimitText = remaintime <= 0 ? ": --:--:--" : string.Format("{0:D2}:{1:D2}:{2:D2}", h, (remaintime - h * 3600) / 60, remaintime % 60);
			remainTimeText.text = bossLimitText;
			remaintime--;

			yield return wfs;
		}
	}

	/// <summary>
	/// アイテムショップに遷移
	/// </summary>
	public void onGotoItemShop() {
		var header = new Parcels();
		header.add(Parcel.create("TabName", "WorkTab"));
		Depot.instance().add("ItemShop", header);
		SceneUtils.Instance.LoadSceneWithFade("ItemShop");
	}

	/// <summary>
	/// A player who has already joined goes straight to the GhostBattle scene. Otherwise the player
	/// is first registered with appearId, and the scene loads only inside the response callback.
	/// </summary>
	void gotoBossBattle(int appearId, bool isJoin) {
		if (isJoin) {
			SceneUtils.Instance.LoadSceneWithFade("GhostBattle");
		} else {
			workEventScrapDragonApi.setUserToDragonBattle(this, (request) => {
				request.appearId = appearId;
			}, (response) => {
				SceneUtils.Instance.LoadSceneWithFade("GhostBattle");
			});
		}
	}

	/// <summary>
	/// ボスバトル開始
	/// </summary>
	public void onGotoBossBattle() {
		// Does nothing until a response with a current boss has stored the closure.
		if (gotoBossBattleEvent != null) {
			gotoBossBattleEvent();
		}
	}
}
