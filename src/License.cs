using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.delivery;

/// <summary>
/// License card (player profile) scene: shows the user named by the "License" parcel (userID;
/// empty for the player's own card) and lets the player edit the comment on their own card.
/// </summary>
public class License : MonoBehaviour {

	[SerializeField]
	private Text userNameText;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private Text companyNameText;
	[SerializeField]
	private Text positionNameText;
	[SerializeField]
	private Text prefNameText;
	[SerializeField]
	private Text friendCountText;
	[SerializeField]
	private Text commentText;
	[SerializeField]
	private InputField commentInput;
	[SerializeField]
	private GameObject commentEditButton;
	[SerializeField]
	private UrlToImage avatarImage;
	[SerializeField]
	private UrlToImage truckImage;

	private string userId = string.Empty;
	private licenseApi._getLicenseInfoResponseBody info;

	/// <summary>The user whose card this is (empty for the player's own).</summary>
	public string UserId { get { return userId; } }

	void Start () {
		Parcels parcels = Depot.instance().get("License");
		if (parcels != null && parcels.contains("userID")) {
			userId = parcels.get("userID").obtain<string>(string.Empty);
		}
		// Nothing can be edited until the card says whose it is.
		commentEditButton.SetActive(false);

		licenseApi.getLicenseInfo(this, userId, (error, res) => {
			if (error != null) {
				Debug.LogError("Error = " + error.message);
				return;
			}
			info = res.result.body;
			userNameText.text = info.userName;
			levelText.text = info.level.ToString();
			companyNameText.text = info.companyName;
			positionNameText.text = info.positionName;
			prefNameText.text = info.prefName;
			friendCountText.text = info.numberOfFriends + "/" + info.maxNumberOfFriends;
			commentText.text = info.comment;
			commentInput.text = info.comment;
			commentEditButton.SetActive(info.isMine);

			avatarImage.setUrl(info.avatarImageUrl);
			avatarImage.excute();
			truckImage.setUrl(info.truckImageUrl);
			truckImage.excute();
		});
	}

	/// <summary>
	/// Sends the typed comment for the player's own card; the card shows it once the server
	/// accepts it.
	/// </summary>
	public void OnUpdateComment() {
		if (info == null || !info.isMine) {
			return;
		}
		string comment = commentInput.text;
		licenseApi.updateLicenseMyComment(this, comment, (error, res) => {
			if (error != null) {
				Debug.LogError("Error = " + error.message);
				return;
			}
			if (res.result.body.status) {
				info.comment = comment;
				commentText.text = comment;
			}
		});
	}
}
