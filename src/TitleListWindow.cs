using System;
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;

/// <summary>
/// Window listing the duel titles from the first rank up, with the banner and the description the
/// server sends.
/// </summary>
public class TitleListWindow : WindowBase
{
	[SerializeField]
	private UrlToImage bannerImage;
	[SerializeField]
	private Text descriptionText;
	[SerializeField]
	private Text titleListText;

	/// <summary>
	/// Called when the close button is pressed, before the close animation starts.
	/// </summary>
	public Action onWindowClose;

	// Window生成
	public static TitleListWindow showWindow(GameObject prefab)
	{
		GameObject windowGO = WindowInstantiater.create(prefab);
		TitleListWindow window = windowGO.GetComponent<TitleListWindow>();
		window.getTitleList();
		return window;
	}

	/// <summary>
	/// An error is only logged and the window stays empty.
	/// </summary>
	private void getTitleList()
	{
		pvpApi.getPvpTitleList(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body != null) {
				var body = res.result.body;
				bannerImage.setUrl(body.bannerImageUrl);
				bannerImage.excute();
				descriptionText.text = body.description;
				// One line per title, in the order the server sends them.
				titleListText.text = string.Join("\n", body.datas.ConvertAll(d => d.description).ToArray());
			}
		});
	}

	public void onCloseButtonPressed()
	{
		if (onWindowClose != null) {
			onWindowClose();
		}
		setOnEndCloseAnimationEvent(delegate () {
			Destroy(this.gameObject);
		});
		disableButtons();
		close();
	}
}
