using UnityEngine;
using UnityEngine.UI;
using game.common;

/// <summary>
/// One row of a battle log list: who, what happened and when, with the truck and avatar images.
/// The player's own lines are marked (purple display).
/// </summary>
public class BattleLogData : MonoBehaviour
{
	[SerializeField] Text titleText;
	[SerializeField] Text logText;
	[SerializeField] Text timeText;
	[SerializeField] UrlToImage truckImage;
	[SerializeField] UrlToImage avatarImage;
	// 自分のログ（紫表示）の印
	[SerializeField] GameObject ownLogMark;

	public void setData(PvpHistoryData data)
	{
		titleText.text = data.getTitle();
		logText.text = data.getLogStr();
		timeText.text = data.getTime();
		ownLogMark.SetActive(data.getIsMine());

		// A missing URL leaves the image as the prefab has it.
		if (!string.IsNullOrEmpty(data.getTruckImageUrl()))
		{
			truckImage.setUrl(data.getTruckImageUrl());
			truckImage.excute();
		}
		if (!string.IsNullOrEmpty(data.getAvatarImageUrl()))
		{
			avatarImage.setUrl(data.getAvatarImageUrl());
			avatarImage.excute();
		}
	}
}
