/*
 * Fills eight text labels with player counts. Each label gets the count after a full-width colon.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusPanelView : MonoBehaviour {

	[SerializeField]
	Text unionCountText;
	[SerializeField]
	Text recoveryCountText;
	[SerializeField]
	Text comboCountText;
	[SerializeField]
	Text maxContinuityVictoryCountText;
	[SerializeField]
	Text enemyCrushCountText;
	[SerializeField]
	Text hornCountText;
	[SerializeField]
	Text useSkillCountText;
	[SerializeField]
	Text bronzeGatyaCountText;

	public void setStatusLabels(int unionCount, int recoveryCount, int comboCount, int maxContinuityVictoryCount,
			int enemyCrushCount, int hornCount, int useSkillCount, int bronzeGatyaCount) {
		// For example, unionCount 12 shows "：12" and a negative count shows its minus sign. All
		// eight arguments are ints, so swapping two in a call goes unnoticed.
		unionCountText.text = "：" + unionCount.ToString ();
		recoveryCountText.text = "：" + recoveryCount.ToString ();
		comboCountText.text = "：" + comboCount.ToString ();
		maxContinuityVictoryCountText.text = "：" + maxContinuityVictoryCount.ToString ();
		enemyCrushCountText.text = "：" + enemyCrushCount.ToString ();
		hornCountText.text = "：" + hornCount.ToString ();
		useSkillCountText.text = "：" + useSkillCount.ToString ();
		bronzeGatyaCountText.text = "：" + bronzeGatyaCount.ToString ();
	}
}
