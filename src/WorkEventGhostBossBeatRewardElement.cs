/*
 * Fills one reward row: its rank title, the random item thumbnail, and a spawned item for each
 * entry of reward1List. An optional header carries a group name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGhostBossBeatRewardElement : MonoBehaviour {

	[SerializeField] GameObject	 rewardHeader;
	[SerializeField]	Text headerTitle;
	[SerializeField]	Text rewardTitle;
	[SerializeField]	game.common.UrlToImage randomItemImage;
	[SerializeField]	Transform rewardList;
	[SerializeField]	GameObject rewardItemPrefab;

	/// <summary>
	/// Calls the plain Attach first because that hides the header; the header is shown and titled
	/// only afterwards.
	/// </summary>
	public void Attach(String headerTitleString, workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardElement reward) {
		Attach(reward);
		rewardHeader.SetActive(true);
		headerTitle.text = headerTitleString;
	}
	public void Attach(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardElement reward) {
		rewardHeader.SetActive(false);

		rewardTitle.text = reward.rank;

		randomItemImage.setUrl(reward.randomThumbnailUrl);
		randomItemImage.excute();

		foreach(var rewardItem in reward.reward1List) {
			WorkEventGhostRewardItem.Spawn(
				rewardItemPrefab,
				rewardList,
				(c) => {
					c.Attach(rewardItem);
				}
			);
		}
	}

	/// <summary>
	/// The init callback runs before the object is parented. Passing false to SetParent keeps the
	/// prefab's local layout instead of its world position.
	/// </summary>
	public static WorkEventGhostBossBeatRewardElement Spawn(GameObject prefab, Transform parent, Action<WorkEventGhostBossBeatRewardElement> initComponent) {
		var obj = Instantiate<GameObject>(prefab);
		var com = obj.GetComponent<WorkEventGhostBossBeatRewardElement>();
		if(initComponent != null) {
			initComponent(com);
		}
		var trans = obj.GetComponent<Transform>();
		trans.SetParent(parent, false);
		return com;
	}
}
