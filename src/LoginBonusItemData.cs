/*
 * Holds one day's reward cell as a serializable record with read-only properties: image URL, name,
 * quantity, day number and gotten state.
 */
using UnityEngine;

[System.Serializable]
public class LoginBonusItemData {

	/// <summary>
	/// LoginBonusItemNode shows a different mark for Gotten and for TodayGotten, and no mark for
	/// NotGotten.
	/// </summary>
	public enum GottenState{
		NotGotten,
		Gotten,
		TodayGotten
	}

	[SerializeField]
	string imageUrl;

	[SerializeField]
	string name;

	[SerializeField]
	int value;

	[SerializeField]
	int date;

	[SerializeField]
	GottenState gottenState;

	public LoginBonusItemData(string imageUrl, string name, int value, int date, GottenState gottenState) {
		this.imageUrl = imageUrl;
		this.name = name;
		this.value = value;
		this.date = date;
		this.gottenState = gottenState;
	}

	private LoginBonusItemData() {
	}

	public string ImageUrl { get {
			return imageUrl;
		} }

	public string Name { get {
			return name;
		} }

	public int Value { get {
			return value;
		} }

	public string DateText { get {
			// The day number is formatted here, for example 3 gives "3日目". Zero or negative values
			// are not checked.
			return date + "日目";
		} }

	public GottenState GottenStateValue { get {
			return gottenState;
		} }
}
