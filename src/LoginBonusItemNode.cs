/*
 * Shows one LoginBonusItemData in a cell. Setup fills the texts and marks at once, but it only
 * stores the image URL; the image is fetched later, when load calls excute.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusItemNode : MonoBehaviour {

	[SerializeField]
	game.common.UrlToImage urlToImage;
	[SerializeField]
	GameObject getMark;
	[SerializeField]
	GameObject tapMark;
	[SerializeField]
	Text dateText;

	[SerializeField]
	LoginBonusItemData data;

	[SerializeField]
	Text itemNumText;

	public void setup(LoginBonusItemData data) {
		this.data = data;

		urlToImage.setUrl (this.data.ImageUrl);
		dateText.text = this.data.DateText;
		itemNumText.text = "×" + data.Value;

		// The two marks never show together, and NotGotten hides both.
		getMark.SetActive (this.data.GottenStateValue == LoginBonusItemData.GottenState.Gotten);
		tapMark.SetActive (this.data.GottenStateValue == LoginBonusItemData.GottenState.TodayGotten);

		if (this.data.GottenStateValue == LoginBonusItemData.GottenState.TodayGotten) {
			// As the last sibling, today's cell renders after, and so above, the other cells under
			// the same parent.
			this.gameObject.transform.SetAsLastSibling ();
		}
	}

	public void load() {
		urlToImage.excute ();

	}
}
