using UnityEngine;
using UnityEngine.UI;
using game.common;

/// <summary>
/// One row of CompanyUserRankingWindow: rank, name, level and the value of the chosen tab.
/// </summary>
public class CompanyUserRankingItem : MonoBehaviour
{
	[SerializeField] Text rankText;
	[SerializeField] Text userNameText;
	[SerializeField] Text levelText;
	[SerializeField] Text valueText;
	[SerializeField] UrlToImage avatarImage;

	public void setup(companyApi.rankingUser user, int value)
	{
		rankText.text = user.rank + "位";
		userNameText.text = user.userName;
		levelText.text = "Lv." + user.level;
		valueText.text = value.ToString();
		avatarImage.setUrl(user.avatarImageUrl);
		avatarImage.excute();
	}
}
