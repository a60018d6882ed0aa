/*
 * Holds an image URL, an avatar image URL and a user name for the top-tracker display. isAvailable
 * reports false only when all three equal string.Empty.
 */
using UnityEngine;

[System.Serializable]
public class NoOneTrackerData {
	
	private string imageUrl;
	private string avatarImageUrl;
	private string userName;

	public NoOneTrackerData(string imageUrl, string userName, string avatarImageUrl)
	{
		this.imageUrl = imageUrl;
		this.userName = userName;
		this.avatarImageUrl = avatarImageUrl;
	}

	private NoOneTrackerData()
	{
	}

	public string ImageURL { get { return imageUrl; } }
	public string AvatarImageUrl { get { return avatarImageUrl;} }
	public string UserName { get { return userName; } }

	public bool isAvailable
	{
		get
		{
			// The check compares with string.Empty, so a null value is not treated as empty and
			// the data counts as available.
			if(avatarImageUrl == string.Empty && imageUrl == string.Empty && userName == string.Empty)
			{
				return false;
			}
			return true;
		}
	}

}
