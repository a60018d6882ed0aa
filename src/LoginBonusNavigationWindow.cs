/*
 * Pages through a list of navigation messages. Open resets the index, stores the list and the
 * close callback, and shows the first entry. Each window press shows the next entry. After the
 * last entry, or when skip is pressed, Close runs the callback and destroys the window's game
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoginBonusNavigationWindow : game.common.window.WindowBase {

	public delegate void OnClosedDelegate();

	[SerializeField]
	GameObject itemGroup;
	[SerializeField]
	private GameObject getMark;
	[SerializeField]
	private game.common.UrlToImage urlToImage;
	[SerializeField]
	private game.common.DecopriAnimationIcon animationIcon;
	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text itemNameText;
	[SerializeField]
	private Text itemValueText;
	[SerializeField]
	private Text messageText;

	[SerializeField]
	private List<LoginBonusNavigationData> datas;
	/// <summary>
	/// This is the index of the next entry to show, so after entry 0 is shown it holds 1.
	/// </summary>
	[SerializeField]
	private int nextIndex = 0;

	[SerializeField]
	private EmotePlayer emotePlayer;
	[SerializeField]
	private string tapMotionName;

	private OnClosedDelegate onClosedEvent;

	public void Open(List<LoginBonusNavigationData> datas, OnClosedDelegate callback) {
			this.nextIndex = 0;
			this.datas = datas;
			this.onClosedEvent = callback;

			Next ();
	}

	void Next() {
		if (this.datas == null) {
			End ();
			return;
		}

		// With 3 entries, Open shows entry 0 and two presses show entries 1 and 2. The third press
		// finds nextIndex 3 and closes. An empty list closes straight from Open.
		if (this.datas.Count <= this.nextIndex || this.nextIndex < 0) {
			End();
			return;
		}
		this.setup (this.datas [this.nextIndex]);
		this.nextIndex++;
	}

	void End() {
		Close ();
	}

	void setup(LoginBonusNavigationData data) {
		this.messageText.text = data.Message;
		this.emotePlayer.PlayTimeline (this.tapMotionName, 0);
		// A null or empty item name hides the item group and skips the title, image and item
		// texts, so those keep the values of the previous entry.
		if (data.ItemName == null || data.ItemName.Length <= 0) {
			this.itemGroup.SetActive (false);
		} else {
			this.itemGroup.SetActive (true);
			// A URL containing ".png" is loaded as a still image and the animated icon is
			// destroyed. A URL containing ".unity3d" goes to the animated icon. Any other URL
			// changes neither.
			if (data.ImageUrl.Contains (".png")) {
				this.animationIcon.destroy ();
				this.urlToImage.setUrl (data.ImageUrl);
				this.urlToImage.excute ();
			} else if (data.ImageUrl.Contains (".unity3d")) {
				this.animationIcon.load (data.ImageUrl);
			}

			this.titleText.text = data.Title;
			this.itemNameText.text = data.ItemName;
			this.itemValueText.text = data.ItemValueText;
			this.getMark.SetActive (data.IsGotton);
		}
	}

	public void Close() {
		if (onClosedEvent != null) {
			// The callback runs before the game object is destroyed.
			onClosedEvent ();
		}
		Destroy();
	}

	void Destroy() {
		Object.Destroy (this.gameObject);
	}

	public void OnSkipButtonPressed() {
		End ();
	}

	public void OnWindowPressed() {
		Next ();
	}
}
