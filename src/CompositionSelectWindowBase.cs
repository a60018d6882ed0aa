/*
 * Shows a part-holding summary in a Unity Text, redrawing only when one of the values has changed.
 * Each public setter stores its value and sets a dirty flag. Update checks that flag every frame,
 * rebuilds the text through the virtual createText and then clears the flag, so several setter
 * calls made in one frame cause a single redraw. Subclasses override createText and append
 * createDefaultLastText.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompositionSelectWindowBase : MonoBehaviour
{
	[SerializeField]
	private Text textObject = null;

	[SerializeField]
	protected Button countResetButton;

	[SerializeField]
	protected Button baseSelectButton;

	[SerializeField]
	protected int dm = 0;

	[SerializeField]
	protected int max_holds_parts = 0;

	[SerializeField]
	protected int partsNum = 0;
	
	[SerializeField]
	protected int lumpNum = 0;

	[SerializeField]
	private bool isForceUpdateText = false;

	public int DM
	{
		set
		{
			this.dm = value;
			forceUpdateText();
		}
	}

	public int MaxHoldsParts
	{
		set
		{
			this.max_holds_parts = value;
            forceUpdateText();
		}
	}

	public int PartsNum
	{
		set
		{
			this.partsNum = value;
            forceUpdateText();
        }
	}

	public int LumpNum
	{
		set
		{
			this.lumpNum = value;
            forceUpdateText();
        }
	}

    /// <summary>
    /// This is the total shown against max_holds_parts. For example, 3 parts plus 2 lumps with a
    /// limit of 10 displays as 5/10.
    /// </summary>
    protected int TotalNum {
        get {
			return partsNum + lumpNum;
		}
    }
	void	Start()
	{}

	void	Update()
	{
		updateText();
	}

	protected void forceUpdateText()
	{
		this.isForceUpdateText = true;
	}

	private void updateText()
	{
		// The flag stays set while textObject is unassigned, so the text is drawn on the first
		// frame after an assignment.
		if(this.textObject == null || !isForceUpdateText)
		{
			//textObjectが設定されてない、または強制描画フラグが立っていないときは何もしない
			return;
		}

		this.textObject.text = createText();
		// Clearing the flag only after the text has been written keeps a pending redraw from being
		// lost.
		this.isForceUpdateText = false;

		Debug.Log("updateText");
	}

	protected virtual string createText()
	{
		return createDefaultLastText();
	}
	protected string createDefaultLastText()
	{
		string text = "所持DM " + this.dm.ToString() + "DM\n所持パーツ数" + partsNum.ToString() + " 所持素材数" + lumpNum.ToString() + " 合計" + TotalNum.ToString() + "/" + this.max_holds_parts.ToString();

		return text;
	}
}
