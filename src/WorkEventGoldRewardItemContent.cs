/*
 * Shows one reward item: its name, its count as text and its thumbnail loaded by URL. The first
 * two overloads also set an optional achieved badge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using game.common;

public class WorkEventGoldRewardItemContent : MonoBehaviour {
	[SerializeField]
	private game.common.UrlToImage urlToImage;
	[SerializeField]
	private Text itemNameText;
	[SerializeField]
	private Text itemAmountText;
	/// <summary>
	/// May be left unassigned in a prefab. The overloads that take a flag check it for null before
	/// use.
	/// </summary>
	[SerializeField]
	private GameObject achieved;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Attach(
		workEventApi.GoldEventRewardItem item,
		bool achieved
	)
	{
		// The bool parameter has the same name as the field, so this.achieved is needed to reach
		// the badge object.
		if(this.achieved != null)
			this.achieved.SetActive(achieved);

		itemNameText.text = item.name;
		itemAmountText.text = Convert.ToString(item.count);
		urlToImage.setUrl(item.thumbnailUrl);
		urlToImage.excute();
	}

	public void Attach(
		workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement reward,
		bool achieved
	)
	{
		if(this.achieved != null)
			this.achieved.SetActive(achieved);

		itemNameText.text = reward.name;
		itemAmountText.text = Convert.ToString(reward.count);
		urlToImage.setUrl(reward.thumbnailUrl);
		urlToImage.excute();
	}

	/// <summary>
	/// This overload leaves the badge in whatever state it already has.
	/// </summary>
	public void Attach(
		workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardListElement reward
	)
	{
		itemNameText.text = reward.name;
		itemAmountText.text = Convert.ToString(reward.count);
		urlToImage.setUrl(reward.thumbnailUrl);
		urlToImage.excute();
	}
}
