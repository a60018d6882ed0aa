/*
 * Fills a post-exchange result window with the held kind and a before-to-after count. The receive
 * button runs the registered callback, then closes the window by destroying its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterExchangeWindow : MonoBehaviour
{
	public delegate void onClickReceiveButtonEvent();

	[SerializeField]
	private Text possessionKindText;
	[SerializeField]
	private Text possessionResultText;

	private onClickReceiveButtonEvent clickReceiveHandler;
	public event onClickReceiveButtonEvent clickReceiveEvent
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		add
		{
			clickReceiveHandler += value;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		remove
		{
			clickReceiveHandler -= value;
		}
	}

	public void setup(bool isMedal, int beforeNumber, int afterNumber)
	{
		// False selects the badge label and true selects the medal label.
		possessionKindText.text = isMedal == false ? "所持バッジ：" : "所持メダル：";

		// For example, 3 and 5 display "3→5".
		possessionResultText.text = beforeNumber.ToString() + "→" + afterNumber.ToString();
	}

	public void onCloseButton()
	{
		// Hides the window at once, because Destroy only takes effect later in the frame.
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}

	public void onClickReceiveButton()
	{
		if (clickReceiveHandler != null)
		{
			clickReceiveHandler();
		}

		onCloseButton();
	}

	public void setEvent(onClickReceiveButtonEvent e)
	{
		// Replaces every handler added through clickReceiveEvent instead of appending to them.
		clickReceiveHandler = e;
	}
}
