/*
 * Builds the status text and button states for the base-part selection window. The enhancement
 * count is shown only when the maximum is above zero. Each setter stores its value, asks the base
 * class to redraw on the next frame and refreshes both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompositionBaseSelectWindow : CompositionSelectWindowBase
{
	[SerializeField]
	protected int enhance = 0;
	[SerializeField]
	protected int enhanceMax = 0;

	public int Enhance
	{
		set
		{
			this.enhance = value;
			forceUpdateText();
			updateBaseSelectButton();
		}
	}

	public int EnhanceMax
	{
		set
		{
			this.enhanceMax = value;
			forceUpdateText();
			updateBaseSelectButton();
		}
	}

	protected override string createText()
	{
		string text = string.Empty;
		if(0 < enhanceMax)
		{
			text += "強化回数" + enhance.ToString() + "/" + enhanceMax.ToString() + " | "; 
		}

		return text + createDefaultLastText();
	}

	/// <summary>
	/// With enhanceMax 5, an enhance of 5 enables only the reset button and an enhance of 3 enables
	/// only the select button. A count above the maximum enables neither.
	/// </summary>
	private void updateBaseSelectButton()
	{
		//強化回数リセットボタン表示判定
		this.countResetButton.enabled = (this.enhance == this.enhanceMax);

		//選択ボタン表示判定
		this.baseSelectButton.enabled = (this.enhance < this.enhanceMax);
	}
}
