/*
 * Shows two legend rankings, yesterday and total, each in its own panel with its own pager of 10
 * entries per page. Start restores the last chosen tab from PlayerPrefs and calls that tab's click
 * handler. The handler fetches that ranking the first time its tab is shown and saves the choice
 * again. A fetch takes up to 100 entries, hands them to the pager and renders the first page; each
 * reload press appends the next page below the entries already shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.selectTab;
using game.common.button;

/// <summary>
/// ランキングリスト
/// </summary>
public class LegendRanking : MonoBehaviour
{
	/// <summary>
	/// 昨日のランク
	/// </summary>
	[SerializeField]
	private GameObject yesterdayRanking;
	private EasyListPager<legendRankingApi.RankingListItem> yesterdayRankingListPager = new EasyListPager<legendRankingApi.RankingListItem>();
	
	/// <summary>
	/// トータル
	/// </summary>
	[SerializeField]
	private GameObject totalRanking;
	private EasyListPager<legendRankingApi.RankingListItem> totalRankingListPager = new EasyListPager<legendRankingApi.RankingListItem>();
	
	/// <summary>
	/// ランキングリストの内容物
	/// </summary>
	[SerializeField]
	private GameObject yesterdayRankingContents;

	/// <summary>
	/// ランキングリストの内容物
	/// </summary>
	[SerializeField]
	private GameObject totalRankingContents;
	
	/// <summary>
	/// ランキングリロードボタン
	/// </summary>
	[SerializeField]
	private GameObject yesterdayRankingReloadButton;

	/// <summary>
	/// ランキングリロードボタン
	/// </summary>
	[SerializeField]
	private GameObject totalRankingReloadButton;
	
	/// <summary>
	/// １ページあたりの表示件数
	/// </summary>
	private static readonly int rankingAtOnce = 10;
	
	/// <summary>
	/// ランキングアイテムのプレファブ
	/// </summary>
	[SerializeField, Tooltip("ランキングアイテムのプレファブ")]
	private GameObject rankingItemPrefab;

	/// <summary>
	/// ボタンマネージャ
	/// </summary>
	[SerializeField]
	private game.common.button.ButtonManager buttonManager;
	
	/// <summary>
	/// 昨日のランキングに表示するものがないときの文言
	/// </summary>
	[SerializeField]
	private GameObject cautionTextObjYesterday;

	/// <summary>
	/// 昨日のもっと見るボタン
	/// </summary>
	[SerializeField]
	private GameObject moreViewButtonYesterday;
	
	/// <summary>
	/// トータルのもっと見るボタン
	/// </summary>
	[SerializeField]
	private GameObject moreViewButtonTotal;
	
	/// <summary>
	/// トータルのランキングに表示するものがないときの文言
	/// </summary>
	[SerializeField]
	private GameObject cautionTextObjToday;
	
	/// <summary>
	/// アイドルランキング情報を取得したかどうか（トータル）
	/// </summary>
	private bool isGetRankingInfoTotal = false;
	
	/// <summary>
	/// アイドルランキング情報を取得したかどうか（昨日）
	/// </summary>
	private bool isGetRankingInfoYesterday = false;	
	
	private void Awake()
	{
		yesterdayRankingListPager.ItemAtOnce = rankingAtOnce;
		totalRankingListPager.ItemAtOnce = rankingAtOnce;

		// Removes entries placed in the contents in the scene before anything is fetched.
		CleanRankingList();
	}

	private void Start()
	{
		string type = InitTab();

	}

	/// <summary>
	/// タブの初期化
	/// タブの切り替えに応じて処理を実施する
	/// </summary>
	private string InitTab()
	{
		// A missing saved value or an unknown one both end up as "yesterday".
		string type = "yesterday";

		if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabLegendRanking))
		{
			type = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabLegendRanking);
		}
         
		// The scene needs objects named TabGrp, tab_yesterday and tab_total, because the tabs are
		// looked up by name.
		SelectTabController tabController = GameObject.Find("TabGrp").GetComponent<SelectTabController>();
		var obj_y = GameObject.Find("tab_yesterday");
		var obj_a = GameObject.Find("tab_total");

		switch (type)
		{
			case "yesterday":
				totalRanking.SetActive(false);
				yesterdayRanking.SetActive(true);
				tabController.change(obj_y);
				OnClickYesterdayTab();
				break;
			case "total":
				totalRanking.SetActive(true);
				yesterdayRanking.SetActive(false);
				tabController.change(obj_a);
				OnClickTotalTab();
				break;
			default:
				type = "yesterday";
				totalRanking.SetActive(false);
				yesterdayRanking.SetActive(true);
				tabController.change(obj_y);
				OnClickYesterdayTab();
				break;
		}

		return type;
	}
 
	/// <summary>
	/// ランキングリストの初期化
	/// </summary>
	/// <returns>The ranking.</returns>
	private IEnumerator InitRanking(string type)
	{
		// 特に指定なしの場合のデフォルト挙動として...
		// 上位100位まで 常時出ているデータを出力
		int top = 0;
		// Requests 100 entries starting at position 0.
		int count = 100;

		// Initialization-linked buttons stay disabled through the request and the first page, and
		// are enabled only after that page has rendered.
		buttonManager.disableInitializeConnectedDisableButtons();

		legendRankingApi._getRankingInfoResponseBody response = null;
		bool apiError = false;

		// The callback only records the outcome; the loop below waits until either response or
		// apiError is set.
		yield return legendRankingApi.getRankingInfoCoroutine(
			m: this,
			type: type,
			top: top,
			count: count,
			callback: (decopriBaseApi.responseBaseStruct<legendRankingApi._getRankingInfoResponseBody> result) =>
			{
				if (result.result.error != null)
				{
					apiError = true;
				}
				else
				{
					response = result.result.body;
				}
			});

		// 通信が完了するまで待つ
		while (response == null)
		{
			// An error ends the coroutine here, before the caution text or the buttons are
			// touched.
			if (apiError)
			{
				yield break;
			}
			yield return null;
		}

		// 昨日を見ていたら
		if (type == "yesterday")
		{
			// A null rankingList shows the caution text; a non-null but empty list still goes
			// through the pager.
			if (response.rankingList != null)
			{
				yesterdayRankingListPager.InitItemList(response.rankingList);
				yield return StartCoroutine(UpdateRanking(yesterdayRankingListPager, yesterdayRankingContents.transform));
				// The more-view button appears only after the first page has fully rendered.
				moreViewButtonYesterday.SetActive(true);
			}
			else
			{
				//表示対象がない場合は文言を表示する
				cautionTextObjYesterday.SetActive(true);
			}
		}
		else
		{
			// トータルを見ていたら
			if (response.rankingList != null)
			{
				totalRankingListPager.InitItemList(response.rankingList);
				yield return StartCoroutine(UpdateRanking(totalRankingListPager, totalRankingContents.transform));
				moreViewButtonTotal.SetActive(true);
			}
			else
			{
				//表示対象がない場合は文言を表示する
				cautionTextObjToday.SetActive(true);
			}
		}

		buttonManager.enableInitializeConnectedDisableButtons();
	}
 
	private IEnumerator UpdateRanking(EasyListPager<legendRankingApi.RankingListItem> list, Transform parentTrans)
	{
		// Entries are appended to parentTrans and nothing already there is removed, which is how
		// later pages stack under earlier ones.
		IEnumerable<legendRankingApi.RankingListItem> selectedItems = list.SelectedItems();

		Action downloadImages = null;
		foreach (var item in selectedItems)
		{
			GameObject rankingItemObject = Instantiate(this.rankingItemPrefab) as GameObject;
			// Named by rank, e.g. rank 7 gives "LegendRankingItem_7".
			rankingItemObject.name = "LegendRankingItem_" + item.ranking;

			LegendRankingItem rankingItem = rankingItemObject.GetComponent<LegendRankingItem>();
			rankingItem.Attach(this, item);

			// With worldPositionStays false, the entry takes the parent's layout space.
			rankingItemObject.transform.SetParent(parentTrans, false);

			// Creating one entry per frame spreads the work across frames.
			yield return null;

			// Image downloads are collected into one multicast delegate instead of starting as
			// each entry is created.
			downloadImages += rankingItem.downloadImages;
		}

		// 後で、ダウンロードが終わっていなかったら、順番にダウンロードする
		if (downloadImages != null)
		{
			// Each download runs on its own frame, in the order the entries were created.
			var actions = downloadImages.GetInvocationList();
			foreach (var action in actions)
			{
				action.DynamicInvoke();
				yield return null;
			}
		}
	}
 
	/// <summary>
	/// 再読込ボタン(昨日)
	/// </summary>
	public void OnClickYesterdayRankingReloadButton()
	{
		// Advances the pager and renders without waiting; the check right after hides the button
		// once CurrentPage reaches TotalPages.
		yesterdayRankingListPager.GotoNextItems();
		StartCoroutine(UpdateRanking(yesterdayRankingListPager, yesterdayRankingContents.transform));

		if (yesterdayRankingListPager.CurrentPage >= yesterdayRankingListPager.TotalPages)
		{
			yesterdayRankingReloadButton.SetActive(false);
		}
	}

	/// <summary>
	/// 再読込ボタン(トータル)
	/// </summary>
	public void OnClickTotalRankingReloadButton()
	{
		totalRankingListPager.GotoNextItems();
		StartCoroutine(UpdateRanking(totalRankingListPager, totalRankingContents.transform));

		if (totalRankingListPager.CurrentPage >= totalRankingListPager.TotalPages)
		{
			totalRankingReloadButton.SetActive(false);
		}
	}
 
	/// <summary>
	/// ランキング初期化
	/// </summary>
	private void CleanRankingList()
	{
		// ランキング初期化
		foreach (Transform child in yesterdayRankingContents.transform)
		{
			Destroy(child.gameObject);
		}
		// ランキング初期化
		foreach (Transform child in totalRankingContents.transform)
		{
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// 昨日のランキングタブクリック時の挙動
	/// </summary>
	public void OnClickYesterdayTab()
	{
		totalRanking.SetActive(false);
		yesterdayRanking.SetActive(true);

		// アイドルランキング情報を取得していない場合はランキング表示
		if (!isGetRankingInfoYesterday)
		{
			// Panels switch on every click, but only the first click fetches; later visits show
			// the entries already built.
			isGetRankingInfoYesterday = true;
			//ランキング表示
			StartCoroutine(InitRanking("yesterday"));
		}

		// 選択したタブの情報をローカルに保存
		SaveSelectedTab("yesterday");
	}

	/// <summary>
	/// トータルのランキングタブクリック時の挙動
	/// </summary>
	public void OnClickTotalTab()
	{
		totalRanking.SetActive(true);
		yesterdayRanking.SetActive(false);

		// アイドルランキング情報を取得していない場合はランキング表示
		if (!isGetRankingInfoTotal)
		{
			isGetRankingInfoTotal = true;
			//ランキング表示
			StartCoroutine(InitRanking("total"));
		}

		// 選択したタブの情報をローカルに保存
		SaveSelectedTab("total");
	}
 
	/// <summary>
	/// 選択したタブの情報をローカルに保存
	/// </summary>
	/// <param name="type">Type.</param>
	private void SaveSelectedTab(string type)
	{
		// Uses the same key InitTab reads, so the next visit opens on this tab.
		PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabLegendRanking, type);
	}
}
