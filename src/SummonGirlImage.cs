using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-size picture of a summon girl, fetched by her parts id from the parts images
/// ("images/parts/&lt;id&gt;_l.png", the file the tutorial downloads in advance).
/// </summary>
public class SummonGirlImage : MonoBehaviour
{
	[SerializeField]
	private Image image;

	/// <summary>読み込み中のパーツID</summary>
	private string loadingPartsId;

	/// <summary>
	/// Only the latest request is shown: a picture that arrives after another Load or a Clear is
	/// dropped.
	/// </summary>
	public void Load(string partsId)
	{
		loadingPartsId = partsId;
		string path = "images/parts/" + partsId + "_l.png";
		StartCoroutine(ImageCacheManager.DownloadPartsImage(path, (Texture2D texture) =>
		{
			if (texture == null || loadingPartsId != partsId)
			{
				return;
			}
			image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			image.enabled = true;
		}, null));
	}

	public void Clear()
	{
		loadingPartsId = null;
		image.sprite = null;
		image.enabled = false;
	}
}
