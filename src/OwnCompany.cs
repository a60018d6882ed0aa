/*
 * Shows the player's company header: name, class, block, league rank and a battle status line.
 * During a timed battle a coroutine counts prog_end_time down once per second, updates a mm:ss
 * label, and calls the count-end callback when the count reaches zero. Clicks on the company and
 * ketsujo buttons are passed to single callbacks set through the setters; the company button sends
 * the stored company_id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using game.common;
using game.common.delivery;
public class OwnCompany : MonoBehaviour
{
	public delegate void OnCompanyButtonPressDelegate(int companyId);
	public delegate void OnKetsujoButtonPressDelegate();
	public delegate void OnCountEndDelegate();

	private event OnCompanyButtonPressDelegate onCompanyButtonPressEvent;
	private event OnKetsujoButtonPressDelegate onKetsujoButtonPressEvent;
	private event OnCountEndDelegate OnCountEndEvent;

	public battleScheduleApi.ownCompany ownCompanyInfo;

	[SerializeField]
	private Text companyName;
	[SerializeField]
	private Text classId;
	[SerializeField]
	private Text blockId;
	[SerializeField]
	private Text rank;
	[SerializeField]
	private GameObject battleInfo;
	[SerializeField]
	private Text battleInfoText;
	[SerializeField]
	private Text progEndTime;

	private bool isInBattleTime;
	private double timeSum = 1;
	/// <summary>
	/// Seconds left in the current battle, copied from prog_end_time and decremented by the
	/// countdown coroutine.
	/// </summary>
	private int proEndTime;

	public void setCountEndEvent(OnCountEndDelegate e)
	{
		OnCountEndEvent = e;
	}

	public void setOnCompanyButtonPressEvent(OnCompanyButtonPressDelegate e)
	{
		onCompanyButtonPressEvent = e;
	}

	public void setOnKetsujoButtonPressEvent(OnKetsujoButtonPressDelegate e)
	{
		onKetsujoButtonPressEvent = e;
	}

	public void SetOwnCompanyInfo(battleScheduleApi.ownCompany info)
	{
		ownCompanyInfo = info;
		companyName.text = info.c_name;
		classId.text = info.class_id + "級";
		blockId.text = info.block + "ブロック";

		// A positive rank is shown with a suffix, -1 shows the aggregating text, and -2 clears the
		// label. A rank of 0 or any other negative value keeps the previous text.
		if (0 < info.currentLeagueRank) {
			rank.text = info.currentLeagueRank + "位";
		} else if (info.currentLeagueRank == -1) {
			rank.text = "集計中";
		} else if (info.currentLeagueRank == -2) {
			rank.text = string.Empty;
		}

		// Both conditions must hold, so an in-time battle whose prog_end_time is 0 falls through
		// to the aggregate and description branches.
		if (info.is_in_time_battle && info.prog_end_time > 0) {
			isInBattleTime = true;

			battleInfo.SetActive(false);
			proEndTime = info.prog_end_time;
			// The running countdown is stopped first so a repeated call restarts a single
			// countdown; two coroutines would each decrement proEndTime and double its speed.
			StopCoroutine("countDownBattleTime");
			StartCoroutine("countDownBattleTime");
		} else if (info.is_in_time_aggregate) {
			battleInfoText.text = "バトル結果 集計中";
		} else if (info.time_description != string.Empty) {
			battleInfoText.text = info.time_description;
		} else {
			battleInfoText.text = "本日はバトルに参加できません";
		}
	}

	/**
	 * バトル中ならカウントダウンする
	 */
	private IEnumerator countDownBattleTime()
	{
		// The count is decremented before it is displayed. Starting from 90, the label shows
		// "01:29" immediately. When the count reaches 0 the label reads "00:00", and the callback
		// fires one second later.
		while (proEndTime > 0) {
			proEndTime--;
			progEndTime.text = "バトル開催中！" + " あと" + SecondsToTimeText(proEndTime);
			yield return new WaitForSeconds(1);
		}
		if (OnCountEndEvent != null) {
			OnCountEndEvent();
		}
	}

	/**
	 * 秒数を変換
	 */
	private string SecondsToTimeText(int proEndTime)
	{
		string timeText = string.Empty;
		int sec = proEndTime;
		// Whole minutes and leftover seconds, each padded to two digits, with no hour field. For
		// example, 3725 gives 62 and 5, shown as "62:05".
		int min = sec / 60;
		sec %= 60;

		timeText = string.Format(string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec));

		return timeText;
	}


	public void OnClickCompanyButton()
	{
		if (onCompanyButtonPressEvent != null) {
			onCompanyButtonPressEvent(ownCompanyInfo.company_id);
		}
	}

	public void OnClickKetsujoButton()
	{
		if (onKetsujoButtonPressEvent != null) {
			onKetsujoButtonPressEvent();
		}
	}
}
