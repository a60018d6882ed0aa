using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle header: the two company names and the running damage totals of each side.
/// </summary>
public class BattleStatusView : MonoBehaviour
{
	/// <summary>自社名</summary>
	[SerializeField]
	private Text companyNameText;
	/// <summary>相手の会社名</summary>
	[SerializeField]
	private Text enemyCompanyNameText;
	/// <summary>与えたダメージ合計</summary>
	[SerializeField]
	private Text givenDamageText;
	/// <summary>受けたダメージ合計</summary>
	[SerializeField]
	private Text receivedDamageText;

	/// <summary>
	/// An empty name is shown as empty; the tutorial passes no own company name.
	/// </summary>
	public void SetBattleStatus(string companyName, string enemyCompanyName)
	{
		companyNameText.text = companyName;
		enemyCompanyNameText.text = enemyCompanyName;
	}

	/// <summary>
	/// Both values are totals so far, not the damage of the last hit: 100 given after a 100-point
	/// attack, 19998 received after two hits of 9999.
	/// </summary>
	public void UpdateBattleStatus(int givenDamage, int receivedDamage)
	{
		givenDamageText.text = givenDamage.ToString();
		receivedDamageText.text = receivedDamage.ToString();
	}
}
