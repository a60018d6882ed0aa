/*
 * Displays NoOneTrackerData: it hides its own object when the data is not available, otherwise it
 * loads the two images through UrlToImage and sets the name text.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class NoOneTrackerView : MonoBehaviour {
	
	[SerializeField]
	private UrlToImage urlToImage;

	[SerializeField]
	private UrlToImage avatarImage;

	[SerializeField]
	private Text userNameText;


	private NoOneTrackerData data;

	public void setup(NoOneTrackerData data)
	{
		this.data = data;

		if(!data.isAvailable)
		{
			// Nothing here reactivates the object, so it stays hidden after later setup calls.
			this.gameObject.SetActive(false);
			return;
		}

		string url = data.ImageURL;

		urlToImage.setUrl(url);
		urlToImage.excute();

		avatarImage.setUrl(data.AvatarImageUrl);
		avatarImage.excute();

		userNameText.text = data.UserName;
	}
}
