using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One ranking row panel of RankingView: rank, name and transport points.
/// </summary>
public class RankingPanel : MonoBehaviour
{
	[SerializeField] private Text rankText;
	[SerializeField] private Text nameText;
	[SerializeField] private Text pointText;

	public void setup( RankingData data ) {
		rankText.text = data.Rank.ToString();
		nameText.text = data.Name;
		pointText.text = data.Points.ToString();
	}
}
