using UnityEngine;
using System;
using UnityEngine.UI;
using game.common;

/// <summary>
/// One row of the legend ranking: rank, president name, level, legend points and transports.
/// Images are loaded only when the list calls downloadImages, after every row exists.
/// </summary>
public class LegendRankingItem : MonoBehaviour
{
	[SerializeField] Text rankingText;
	// 1位〜3位の表示
	[SerializeField] GameObject[] rankLavel;
	[SerializeField] Text userNameText;
	[SerializeField] Text levelText;
	[SerializeField] Text legendText;
	[SerializeField] Text totalTransText;
	[SerializeField] UrlToImage truckImageUrl;
	[SerializeField] UrlToImage avatarImageUrl;

	legendRankingApi.RankingListItem rankingItem;

	public void Attach(LegendRanking owner, legendRankingApi.RankingListItem rankingItem)
	{
		this.rankingItem = rankingItem;

		// The top three show their mark instead of the number.
		foreach (var lavel in rankLavel)
		{
			lavel.SetActive(false);
		}
		if (rankingItem.ranking >= 1 && rankingItem.ranking <= rankLavel.Length)
		{
			rankingText.text = string.Empty;
			rankLavel[rankingItem.ranking - 1].SetActive(true);
		}
		else
		{
			rankingText.text = Convert.ToString(rankingItem.ranking) + "位";
		}
		userNameText.text = rankingItem.userName;
		levelText.text = Convert.ToString(rankingItem.level);
		legendText.text = rankingItem.legend.ToString();
		totalTransText.text = rankingItem.totalTrans.ToString();
	}

	/// <summary>
	/// Must run after Attach, which stores the URLs.
	/// </summary>
	public void downloadImages()
	{
		truckImageUrl.setUrl(rankingItem.truckImgUrl);
		truckImageUrl.excute();
		avatarImageUrl.setUrl(rankingItem.avatarImgUrl);
		avatarImageUrl.excute();
	}
}
