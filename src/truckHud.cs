using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD over a truck in battle: its name, a durability gauge and text, and the binding limit.
/// </summary>
public class truckHud : MonoBehaviour
{
	[SerializeField]
	private Text nameText;
	/// <summary>耐久ゲージ</summary>
	[SerializeField]
	private Image hpGauge;
	/// <summary>耐久値</summary>
	[SerializeField]
	private Text hpText;
	/// <summary>拘束の残り</summary>
	[SerializeField]
	private Text bindLimitText;

	public void InitTruckHud(string truckName)
	{
		nameText.text = truckName;
	}

	/// <summary>
	/// The gauge fills by hp / maxHp, so 2000 of 5000 gives 0.4; a max of 0 or less shows it
	/// empty. The binding limit stays hidden when the caller gives none.
	/// </summary>
	public void UpdateTruckHud(int hp, int maxHp)
	{
		hpGauge.fillAmount = (maxHp > 0) ? Mathf.Clamp01((float)hp / maxHp) : 0f;
		hpText.text = hp.ToString();
		bindLimitText.gameObject.SetActive(false);
	}

	/// <summary>
	/// A limit of 0 or less means the truck is not bound and hides the count.
	/// </summary>
	public void UpdateTruckHud(int hp, int maxHp, int bindLimit)
	{
		UpdateTruckHud(hp, maxHp);
		bindLimitText.text = bindLimit.ToString();
		bindLimitText.gameObject.SetActive(bindLimit > 0);
	}
}
