/*
 * Fills one staff row from a companyApi.staffInfo and hands expel presses back to the list through
 * the callback stored by setup. setup must run before a press, since onExpelButtonPressed reads
 * the stored info and callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common;

/// <summary>
/// One staff row of CompanyStaffList. The expel button shows only where the server allows it
/// (canDestroy).
/// </summary>
public class CompanyStaffListItem : MonoBehaviour
{
	[SerializeField] Text userNameText;
	[SerializeField] Text positionNameText;
	[SerializeField] Text levelText;
	[SerializeField] Text totalParamText;
	[SerializeField] Text gutsText;
	[SerializeField] Text dayText;
	[SerializeField] UrlToImage avatarImage;
	[SerializeField] UrlToImage truckImage;
	[SerializeField] GameObject expelButton;

	companyApi.staffInfo info;
	Action<CompanyStaffListItem, string> onExpel;

	public void setup(companyApi.staffInfo info, Action<CompanyStaffListItem, string> onExpel)
	{
		this.info = info;
		this.onExpel = onExpel;
		userNameText.text = info.userName;
		positionNameText.text = info.positionName;
		levelText.text = "Lv." + info.level;
		totalParamText.text = info.totalParam.ToString();
		gutsText.text = info.guts + "/100";
		dayText.text = "入社" + info.day + "日";
		// The button is hidden unless canDestroy is set, and the press handler checks the same
		// flag, so a press routed here anyway sends nothing.
		expelButton.SetActive(info.canDestroy);
		avatarImage.setUrl(info.avatarImageUrl);
		avatarImage.excute();
		truckImage.setUrl(info.trackImageUrl);
		truckImage.excute();
	}

	public void onExpelButtonPressed()
	{
		if (info.canDestroy) {
			onExpel(this, info.userId);
		}
	}
}
