/*
 * Holds one navigation message with an optional reward as a serializable record with read-only
 * properties: title, message, image URLs, item name and count, and a gotten flag.
 */
using UnityEngine;

[System.Serializable]
public class LoginBonusNavigationData {
	[SerializeField]
	string title;
	[SerializeField]
	string message;
	[SerializeField]
	string imageUrl;
	/// <summary>
	/// The constructor never sets this field, so an object built with it returns null from
	/// ImageUrl3D.
	/// </summary>
	[SerializeField]
	string imageUrl3D;
	[SerializeField]
	string itemName;
	[SerializeField]
	int itemValue;
	[SerializeField]
	bool isGotton;

	public LoginBonusNavigationData(string title, string message, string imageUrl, string itemName, int itemValue, bool isGotton) {
		this.title = title;
		this.message = message;
		this.imageUrl = imageUrl;
		this.itemName = itemName;
		this.itemValue = itemValue;
		this.isGotton = isGotton;
	}

	private LoginBonusNavigationData() {
	}

	public string Title { get {
			return title;
		} }

	public string Message { 
		get{ 
			return message;
		}
	}

	public string ImageUrl {
		get {
			return imageUrl;
		}
	}

	public string ImageUrl3D {
		get {
			return imageUrl3D;
		}
	}

	public string ItemName {
		get {
			return itemName;
		}
	}

	public int ItemValue {
		get {
			return itemValue;
		}
	}

	public string ItemValueText {
		get {
			// For example, ItemValue 5 gives "×5".
			return "×" + ItemValue.ToString ();
		}
	}

	public bool IsGotton {
		get {
			return isGotton;
		}
	}
}
