/*
 * Holds one login bonus page as a serializable record with read-only properties: title, date text,
 * remaining-days text, whether today's reward was received, the day items, the navigation messages
 * and an image URL. The constructor also derives a TitleType from the title string.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LoginBonusData {

	public enum TitleType{
		DailyBonus,
		RookieCampaign,
		EventBonus
	}

	[SerializeField]
	TitleType titleType;

	[SerializeField]
	string title;
	[SerializeField]
	string dateText;
	[SerializeField]
	string nokoriDay;
	[SerializeField]
	bool isTodayRecieve;
	[SerializeField]
	List<LoginBonusItemData> itemDatas;
	[SerializeField]
	List<LoginBonusNavigationData> navigationDatas;

	[SerializeField]
	string imageUrl;

	public LoginBonusData(string title,string date, string nokoriDay,bool isTodayRecieve, List<LoginBonusItemData> itemDatas, List<LoginBonusNavigationData> navigationDatas, string imageUrl) {
		
		this.title = title;
		// The title must match one of the three literals exactly. Any other title leaves titleType
		// at the enum default, DailyBonus, because no default case assigns it.
		switch (title) {
		case "デイリーボーナス":
			titleType = TitleType.DailyBonus;
			break;
		case "新人キャンペーン":
			titleType = TitleType.RookieCampaign;
			break;
		case "イベントボーナス":
			titleType = TitleType.EventBonus;
			break;
		}
		this.dateText = date;
		this.nokoriDay = nokoriDay;
		this.isTodayRecieve = isTodayRecieve;
		// Both lists are kept as the caller's references, so later changes to them show through
		// ItemDatas and NavigationDatas.
		this.itemDatas = itemDatas;
		this.navigationDatas = navigationDatas;
		this.imageUrl = imageUrl;
	}

	private LoginBonusData() {
	}

	public TitleType TitleTypeProp { get {
			return titleType;
		} }

	public string Title { get {
			return title;
		} }

	public string DateText { get {
			return dateText;
		} }

	public string NokoriDay { get {
			return nokoriDay;
		} }

	public bool IsTodayRecieve { get {
			return isTodayRecieve;
		} }

	public List<LoginBonusItemData> ItemDatas { get {
			return itemDatas;
		} }

	public List<LoginBonusNavigationData> NavigationDatas { get {
			return navigationDatas;
		} }

	public string ImageUrl { get {
			return imageUrl;
		} }
}
