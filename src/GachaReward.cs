/*
 * Component holding Inspector-assigned UrlToImage slots, with an Attach entry point that takes a
 * list of gacha rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using game.common;

public class GachaReward : MonoBehaviour
{

	#region SerializeField

	[SerializeField]
	private UrlToImage[] itemImages;

	#endregion

	public void Attach (List<gachaApi.GachaReward> gachaRewards)
	{
	}
}
