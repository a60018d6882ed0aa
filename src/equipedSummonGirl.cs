/*
 * Panel for one equipped summon girl slot, filled by setStatus from a garage parts record and its
 * icon. It keeps the record and slot number so its owner can read them back, and its three buttons
 * raise events carrying this panel's GameObject. The inspector-set type decides whether the skill
 * texts (main) or the slot heading (sub) are written.
 */
using UnityEngine;
using UnityEngine.UI;
using static garageApi;

public class equipedSummonGirl : MonoBehaviour
{
	private enum equipType
	{
		main,
		sub,
	}

	/// <summary>
	/// Handlers get the panel's GameObject and read summonGirl or equipNumber from its component.
	/// </summary>
	public delegate void onClick(GameObject obj);
	public event onClick enhanceEvent;
	public event onClick changeEvent;
	public event onClick removeEvent;

	public garagePartsData summonGirl{get;private set;}
	public int equipNumber { get; private set;}

	[SerializeField]
	Image icon;

	[SerializeField]
	Text headingText;

	[SerializeField]
	Text nameText;
	[SerializeField]
	Text levelText;
	[SerializeField]
	Text maxLevelText;

	[SerializeField]
	Text equipPointText;
	[SerializeField]
	Text attackPointText;
	[SerializeField]
	Text defensePointText;

	[SerializeField]
	Text skillNameText;
	[SerializeField]
	Text skillDescriptionText;

	[SerializeField]
	equipType type;

	[SerializeField]
	int summonGirlId;

	public void setStatus(garagePartsData summonGirl, Sprite iconSprite, int equipNumber)
	{
		this.summonGirl = summonGirl;
		this.equipNumber = equipNumber;

		this.summonGirlId = summonGirl.id;
		icon.sprite = iconSprite;

		nameText.text = summonGirl.name;
		levelText.text = summonGirl.level.ToString ();
		maxLevelText.text = "/" + summonGirl.maxLevel.ToString ();

		equipPointText.text = summonGirl.equipPoint.ToString ();
		attackPointText.text = summonGirl.atk.ToString ();
		defensePointText.text = summonGirl.def.ToString ();

		if (type == equipType.main) {
			skillNameText.text = summonGirl.secretName;
			skillDescriptionText.text = summonGirl.secretDescription;
		} else if (type == equipType.sub) {
			// Sub slots start at equip number 2, so equip number 2 shows heading 1 and 3 shows 2.
			int equipSubNumber = equipNumber - 1;
			headingText.text = equipSubNumber.ToString ();
		}
	}
	 
	public void onEnhanceButton ()
	{
		enhanceEvent (this.gameObject);
	}

	public void onChangeButton()
	{
		changeEvent (this.gameObject);
	}

	public void onRemoveButton()
	{
		removeEvent (this.gameObject);
	}

}
