using System;
using System.Collections.Generic;
using UnityEngine;
using game.common.window;

/// <summary>
/// Battle log window of a duel result. Each setup replaces the rows; the "more" button shows only
/// while the server holds more lines than were sent.
/// </summary>
public class PvpHistoryWindow : WindowBase
{
	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private Transform logList;
	[SerializeField]
	private GameObject moreButton;

	private Action onMoreButtonPressEvent;

	public void setOnMoreButtonPressEvent(Action e)
	{
		this.onMoreButtonPressEvent = e;
	}

	public void setup(List<PvpHistoryData> datas, bool isMore)
	{
		// The old rows go first, so the window holds exactly the lines of the last response.
		foreach (Transform row in logList) {
			row.gameObject.SetActive(false);
			Destroy(row.gameObject);
		}
		foreach (PvpHistoryData data in datas) {
			GameObject item = Instantiate(itemPrefab, logList);
			item.GetComponent<BattleLogData>().setData(data);
			item.SetActive(true);
		}
		moreButton.SetActive(isMore);
	}

	public void onMoreButtonPressed()
	{
		if (this.onMoreButtonPressEvent != null) {
			this.onMoreButtonPressEvent();
		}
	}

	public void onCloseButtonPressed()
	{
		setOnEndCloseAnimationEvent(delegate () {
			Destroy(this.gameObject);
		});
		disableButtons();
		close();
	}
}
