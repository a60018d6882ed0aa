/*
 * Shows a paged list of battle log entries for one schedule in a window. showWindow creates the
 * window and calls SetBattleLogs, which requests entries from battleLogApi. Page clicks, and a
 * timer in Update when logUpdate is set, repeat that request for every entry through the chosen
 * page. An accepted response resets the pager and starts UpdateList, which builds one node per
 * entry id not yet in logIdList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BattleLogManager : game.common.window.WindowBase
{
	/// <summary>
	/// Seconds between timed refreshes; compared against the summed Time.deltaTime.
	/// </summary>
	const double UPDATE_INTERVAL = 2f;
	[SerializeField] GameObject itemPrefab;
	[SerializeField] Transform logList;
	[SerializeField] game.common.Paging.Paging paging;
	[SerializeField] int onePageItemCount = 10;

	battleLogApi._getBattleLogResponseBody battleLog;
	int scheduleId;
	int vsCompanyId;
	int vsScheduleId;
	/// <summary>
	/// Starting at the interval means that, with logUpdate set, the first Update with a positive
	/// frame time refreshes at once.
	/// </summary>
	double timeSum = UPDATE_INTERVAL;

	int pageNumber = 1;
	List<GameObject> logNodes = new List<GameObject>();
	List<int> logIdList = new List<int>();

	bool logUpdate;

	bool isPageNumberChanged = false;

	public static void showWindow(GameObject prefab, int scheduleId, bool logUpdate)
	{
		GameObject window = game.common.window.WindowInstantiater.create(prefab);
		BattleLogManager wc = window.GetComponent<BattleLogManager>();
		wc.SetBattleLogs(scheduleId, logUpdate);
	}

	public void SetBattleLogs(int scheduleId, bool logUpdate)
	{
		this.scheduleId = scheduleId;
		this.logUpdate = logUpdate;
		// Opening shows the first page as a page choice does.
		this.isPageNumberChanged = true;
		GetBattleLog(-1, "old", onePageItemCount);
	}

	void Awake()
	{
		this.paging.setOnClickPageButtonEvent((pageNo) =>
		{
			pageNumber = pageNo;
			isPageNumberChanged = true;
			// Restarting the timer keeps a timed refresh from following right after this request.
			timeSum = 0;
			// The request covers all pages through the chosen one: 10 per page on page 3 asks for
			// 30 entries.
			var perPage = (onePageItemCount * pageNumber);
			GetBattleLog(-1, "old", perPage);
		});
	}

	void Update()
	{
		timeSum += Time.deltaTime;
		if (timeSum > UPDATE_INTERVAL && logUpdate)
		{
			var perPage = (onePageItemCount * pageNumber);
			GetBattleLog(-1, "old", perPage);
			timeSum = 0;
		}
	}

	void GetBattleLog(int offsetId = -1, string newOrOld = "new", int perPage = 30)
	{
		battleLogApi.getBattleLog(this, scheduleId, perPage, offsetId, newOrOld, (error, res) =>
		{
			if (res != null)
			{
				// A timed refresh whose maxLines hasn't grown is dropped, so the pager and list
				// change only on a page change, the first load or new lines.
				if (this.isPageNumberChanged || battleLog == null || (res.result.body.maxLines > battleLog.maxLines))
				{
					battleLog = res.result.body;
					paging.setup(
						pageNo: this.pageNumber,
						allItemCount: battleLog.maxLines,
						onePageItemCount: this.onePageItemCount,
						groupPageItemCount: 1
					);
					StartCoroutine(UpdateList());
					// Clearing the flag after StartCoroutine still works because the coroutine
					// runs up to its first yield at once, so UpdateList has already read it.
					this.isPageNumberChanged = false;
				}
			}
		});
	}

	IEnumerator UpdateList()
	{
		var logs = battleLog.battleLogs.ConvertAll<PvpHistoryData>(d => new PvpHistoryData(d));
		var logCount = logs.Count;
		// At most the entries asked for are built per response: every page through the chosen one.
		if (logCount > onePageItemCount * pageNumber) logCount = onePageItemCount * pageNumber;
		// Whether this build shows its new nodes, kept for the frames the build waits through.
		var show = isPageNumberChanged;

		for (int i = 0; i < logCount; i++)
		{
			if (!logIdList.Exists(d => d == logs[i].getId()))
			{
				var item = new GameObject("node " + logs[i].getId());
				item.transform.SetParent(logList.transform);
				item = Instantiate(itemPrefab.gameObject, item.transform);
				item.GetComponent<BattleLogData>().setData(logs[i]);
				// Nodes built by a timed refresh stay hidden; only the opening and a page change show them.
				item.SetActive(show);
				logIdList.Add(logs[i].getId());
			}
			else
			{
				// An id that is already built waits a frame, then moves the child at index i to
				// the front.
				yield return null;
				logList.GetChild(i).SetAsFirstSibling();
			}
		}
	}

	public void onCloseButtonPressed()
	{
		this.pageNumber = 1;
		// With battleLog null, the next response is accepted even without a page change.
		this.battleLog = null;
		setOnEndCloseAnimationEvent(() => {
			Destroy(gameObject);
		});
		disableButtons();
		close();
	}
}
