using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title panel of the duel lobby's frame (normal or event): the player's current title and what
/// the next one needs.
/// </summary>
public class PvpTopInfo : MonoBehaviour
{
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text titleConditionText;

	public void setInfo(pvpApi._getPvpTopInfoResponseBody body)
	{
		// A player without rank data shows an empty title.
		titleText.text = body.pvpRankData != null ? body.pvpRankData.description : string.Empty;
		titleConditionText.text = body.pvpRankCondition;
	}
}
