using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event result panel of the duel result scene: the event's result line and the prizes won. It is
/// filled by setData and shown only when the result scene activates it.
/// </summary>
public class PvpEventResultWindow : MonoBehaviour
{
	[SerializeField]
	private Text resultText;
	[SerializeField]
	private Text prizeListText;
	/// <summary>
	/// Shown for a duel against a computer opponent.
	/// </summary>
	[SerializeField]
	private GameObject npcMark;

	public void setData(pvpApi.pvpEventResultInfo info, bool vsNpc)
	{
		resultText.text = info.text;
		string prizes = string.Empty;
		if (info.prizeList != null) {
			foreach (pvpApi.prizeInfo prize in info.prizeList) {
				prizes += (prizes.Length > 0 ? "\n" : string.Empty) + prize.name + "×" + prize.num;
			}
		}
		prizeListText.text = prizes;
		npcMark.SetActive(vsNpc);
	}

	public void onCloseButtonPressed()
	{
		this.gameObject.SetActive(false);
	}
}
