/*
 * Builds the status line for a material-selection window from a selected count and a required DM
 * amount. Each value is set through a write-only property that immediately asks the base class to
 * refresh the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompositionSozaiSelectWindow : CompositionSelectWindowBase
{
	#region member

	[SerializeField]
	protected int selectedCount;

	[SerializeField]
	protected int needDM;

	#endregion //member
	#region properties

	public int SelectedCount
	{
		set
		{
			this.selectedCount = value;
			this.forceUpdateText();
		}
	}

	public int NeedDM
	{
		set
		{
			this.needDM = value;
			this.forceUpdateText();
		}
	}

	#endregion //properties
	#region utility

	protected override string createText()
	{
		string str = string.Empty;

		// The /10 is fixed text and the count is not clamped, so 12 shows as 12/10.
		str += "選択済み" + this.selectedCount.ToString() + "/10";
		str += " | ";
		str += "必要DM" + this.needDM.ToString() + "DM";

		// 通常文言
		str += " | ";
		str += this.createDefaultLastText();

		return str;
	}

	#endregion //utility
}
