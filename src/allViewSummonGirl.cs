/*
 * Full-view popup for one owned summon girl: setStatus shows the popup and fills its image and
 * texts from a garage parts record, and the close button hides it again. Max level is shown with a
 * leading slash, e.g. "/50", beside the level.
 */
using UnityEngine;
using static garageApi;
using UnityEngine.UI;

public class allViewSummonGirl : MonoBehaviour
{
	[SerializeField]
	Image image;

	[SerializeField]
	Text nameText;
	[SerializeField]
	Text levelText;
	[SerializeField]
	Text maxLevelText;
	[SerializeField]
	Text skillName;
	[SerializeField]
	Text attackText;
	[SerializeField]
	Text defenseText;

	public void onCloseButtonPressed()
	{
		setEnableView (false);
	}

	public void setStatus(garagePartsData partsData, Sprite sprite)
	{
		setEnableView (true);

		image.sprite = sprite;

		nameText.text = partsData.name;
		levelText.text = partsData.level.ToString ();
		maxLevelText.text = "/" + partsData.maxLevel.ToString ();
		skillName.text = partsData.secretName;
		attackText.text = partsData.atk.ToString ();
		defenseText.text = partsData.def.ToString ();
	}

	public void setEnableView(bool enable)
	{
		this.gameObject.SetActive (enable);
	}
}
