using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;

/// <summary>
/// Window of the duel rewards: the next reward for wins and for titles, and the full lists of
/// both with the ones already received marked.
/// </summary>
public class PvpRewardListWindow : WindowBase
{
	[SerializeField]
	private UrlToImage bannerImage;
	[SerializeField]
	private Text nextRewardText;
	[SerializeField]
	private Text nextVictoryRewardText;
	[SerializeField]
	private Text rewardListText;
	[SerializeField]
	private Text victoryRewardListText;

	// Window生成
	public static PvpRewardListWindow showWindow(GameObject prefab)
	{
		GameObject windowGO = WindowInstantiater.create(prefab);
		PvpRewardListWindow window = windowGO.GetComponent<PvpRewardListWindow>();
		window.getRewardList();
		return window;
	}

	/// <summary>
	/// An error is only logged and the window stays empty.
	/// </summary>
	private void getRewardList()
	{
		pvpApi.getPvpRewardList(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body != null) {
				var body = res.result.body;
				bannerImage.setUrl(body.bannerImageUrl);
				bannerImage.excute();
				nextRewardText.text = toText(body.nextRewardData);
				nextVictoryRewardText.text = toText(body.nextVictoryRewardData);
				rewardListText.text = toText(body.rewardList);
				victoryRewardListText.text = toText(body.victoryRewardList);
			}
		});
	}

	/// <summary>
	/// A missing reward (e.g. every one received) shows as an empty line.
	/// </summary>
	private static string toText(pvpApi.RewardData reward)
	{
		if (reward == null) {
			return string.Empty;
		}
		string text = reward.titleName + (reward.isReceived ? "（獲得済み）" : string.Empty);
		if (reward.items != null) {
			foreach (pvpApi.RewardItemData item in reward.items) {
				text += "\n" + item.itemName + "×" + item.number;
			}
		}
		return text;
	}

	private static string toText(List<pvpApi.RewardData> rewards)
	{
		if (rewards == null) {
			return string.Empty;
		}
		return string.Join("\n", rewards.ConvertAll(r => toText(r)).ToArray());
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
