using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Before/after view of a part's stats for an enhancement: attack, defence, special attack and
/// special defence each show the value now and the value after, and the enhancement count shows
/// its step out of the maximum.
/// </summary>
public class PartsChangeStatusView : MonoBehaviour {

	[SerializeField]
	private Text beforeAtkText;
	[SerializeField]
	private Text beforeDefText;
	[SerializeField]
	private Text beforeHissatsuAtkText;
	[SerializeField]
	private Text beforeHissatsuDefText;

	[SerializeField]
	private Text afterAtkText;
	[SerializeField]
	private Text afterDefText;
	[SerializeField]
	private Text afterHissatsuAtkText;
	[SerializeField]
	private Text afterHissatsuDefText;

	[SerializeField]
	private Text beforeReinforceText;
	[SerializeField]
	private Text afterReinforceText;

	/// <summary>
	/// Both lists are in the order atk, def, hissatsu atk, hissatsu def; entry i of one is paired
	/// with entry i of the other. Entries past the fourth are not shown.
	/// </summary>
	public void setParam( List<int> before, List<int> after ){
		var beforeTexts = new Text[]{ beforeAtkText, beforeDefText, beforeHissatsuAtkText, beforeHissatsuDefText };
		var afterTexts = new Text[]{ afterAtkText, afterDefText, afterHissatsuAtkText, afterHissatsuDefText };
		for( int i = 0; i < beforeTexts.Length && i < before.Count && i < after.Count; i++ ){
			beforeTexts[i].text = before[i].ToString();
			afterTexts[i].text = after[i].ToString();
		}
	}

	/// <summary>
	/// For example, 2 to 3 of 5 shows "2 / 5" and "3 / 5".
	/// </summary>
	public void setReinforceStatus( int beforeCount, int afterCount, int maxCount ){
		beforeReinforceText.text = beforeCount + " / " + maxCount;
		afterReinforceText.text = afterCount + " / " + maxCount;
	}
}
