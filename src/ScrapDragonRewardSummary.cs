/*
 * Displays one reward from the route-info response as a description, a "name ×amount" line and an
 * image taken from its URL.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class ScrapDragonRewardSummary : MonoBehaviour {
	/// <summary>
	/// 報酬これです
	/// </summary>
	[SerializeField]
	private Text rewardMessage;

	/// <summary>報酬の絵</summary>
	[SerializeField]
	private UrlToImage rewardImg;

	/// <summary>報酬の詳細</summary>
	[SerializeField]
	private Text rewardDetail;

	/// <summary>
	/// For example, name Gem with amount 3 reads "Gem ×3". The image URL is set before excute is
	/// called.
	/// </summary>
	public void Attach(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.Reward reward) {
		rewardMessage.text = reward.description;
		rewardDetail.text = string.Format("{0} ×{1}", reward.name, reward.amount);
		rewardImg.setUrl(reward.imgUrl);
		rewardImg.excute();
	}
}
