/*
 * Builds one reward tier row. The title is set to the tier's rank text, and one content element is
 * created under this transform for the first item of each of up to three reward lists. The gold
 * overload marks items achieved when statusReceived is 1. The scrap dragon overload marks them
 * achieved when the player's event points reach the tier's number.
 */
using UnityEngine;
using System.Collections.Generic;
using game.common;

public class WorkEventGoldRewardItem : MonoBehaviour {
	[SerializeField]
	private GameObject rewardItemContentPrefab;
	[SerializeField]
	private UnityEngine.UI.Text title;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Attach(
		workEventApi.GoldEventRewardList rewards
	)
	{
		title.text = rewards.rank;

		List<workEventApi.GoldEventRewardItem> rewardItems = new List<workEventApi.GoldEventRewardItem>();
		// Only element 0 of each list is used, and null or empty lists are skipped, so a row gets
		// zero to three children. Example: reward1List with 2 items, reward2List null and
		// reward3List empty gives one child from reward1List[0].
		foreach(workEventApi.GoldEventRewardItem[] reward in new workEventApi.GoldEventRewardItem[][]{
			rewards.reward1List,
			rewards.reward2List,
			rewards.reward3List})
		{
			if(reward == null)
				continue;

			if(reward.Length > 0)
			{
				rewardItems.Add(reward[0]);
			}
		}

		foreach(workEventApi.GoldEventRewardItem reward in rewardItems)
		{
			GameObject rewardItemPrefab = GameObject.Instantiate(this.rewardItemContentPrefab);
			WorkEventGoldRewardItemContent rewardContent = rewardItemPrefab.GetComponent<WorkEventGoldRewardItemContent>();
			// statusReceived 1 means achieved; any other value leaves the badge off.
			rewardContent.Attach(reward, rewards.statusReceived == 1);
			rewardItemPrefab.transform.SetParent(this.transform, false);
		}
	}

	public void Attach(
		int eventPoints,
		workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardEvePElement rewards
	)
	{
		title.text = rewards.rank;

		List<workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement> rewardItems = new List<workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement>();
		foreach(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement[] reward in new workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement[][]{
			rewards.reward1List,
			rewards.reward2List,
			rewards.reward3List})
		{
			if(reward == null)
				continue;

			if(reward.Length > 0)
			{
				rewardItems.Add(reward[0]);
			}
		}

		foreach(
			workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement reward in rewardItems
		)
		{
			GameObject rewardItemPrefab = GameObject.Instantiate(this.rewardItemContentPrefab);
			WorkEventGoldRewardItemContent rewardContent = rewardItemPrefab.GetComponent<WorkEventGoldRewardItemContent>();
			// Example: eventPoints 500 with rewards.number 500 marks the item achieved, while 499
			// does not.
			rewardContent.Attach(reward, eventPoints >= rewards.number);
			rewardItemPrefab.transform.SetParent(this.transform, false);
		}
	}
}
