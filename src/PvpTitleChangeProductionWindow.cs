using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Effect window for a title change: shows the title before and after, and whether it was a
/// promotion or a demotion.
/// </summary>
public class PvpTitleChangeProductionWindow : WindowBase
{
	[SerializeField]
	private GameObject promotionObject;
	[SerializeField]
	private GameObject demotionObject;
	[SerializeField]
	private Text messageText;
	[SerializeField]
	private Image beforeTitleImage;
	[SerializeField]
	private Image afterTitleImage;
	/// <summary>
	/// Title images in title id order: id 1 (the first rank) is the first entry.
	/// </summary>
	[SerializeField]
	private List<Sprite> titleSpriteList;

	public void setup(PvpTitleChangeProductionWindowData data)
	{
		promotionObject.SetActive(data.getIsPromotion());
		demotionObject.SetActive(!data.getIsPromotion());
		messageText.text = data.getIsPromotion() ? "称号が昇格しました！" : "称号が降格しました";
		setTitleImage(beforeTitleImage, data.getBeforeTitleId());
		setTitleImage(afterTitleImage, data.getAfterTitleId());
	}

	/// <summary>
	/// An id without an image leaves the image as it is.
	/// </summary>
	private void setTitleImage(Image image, int titleId)
	{
		if (titleId >= 1 && titleId <= titleSpriteList.Count) {
			image.sprite = titleSpriteList[titleId - 1];
		}
	}

	public void onCloseButtonPressed()
	{
		setOnEndCloseAnimationEvent(delegate () {
			Destroy(this.gameObject);
		});
		disableButtons();
		close();
	}
}
