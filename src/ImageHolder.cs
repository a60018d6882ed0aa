using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Part images kept under a name so that the scenes of one flow (composition, gacha) share them:
/// Inject registers a holder, AddParts says which Images show a part's image, and the Download
/// methods fetch the image once and show it in all of them (and in Images added later).
/// </summary>
public class ImageHolder {

	private static Dictionary<string, ImageHolder> holders = new Dictionary<string, ImageHolder>();

	private Dictionary<string, List<Image>> targets = new Dictionary<string, List<Image>>();
	private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	private HashSet<string> downloading = new HashSet<string>();

	/// <summary>
	/// Registers a holder under name. releaseOthers drops the holders of earlier visits and their
	/// images.
	/// </summary>
	public static void Inject(string name, bool releaseOthers = false) {
		if (releaseOthers) {
			holders.Clear();
		}
		if (!holders.ContainsKey(name)) {
			holders.Add(name, new ImageHolder());
		}
	}

	/// <summary>
	/// The holder registered under name (registered now when there is none).
	/// </summary>
	public static ImageHolder GetInstance(string name) {
		if (!holders.ContainsKey(name)) {
			Inject(name);
		}
		return holders[name];
	}

	public void AddParts(string url, Image image) {
		List<Image> images;
		if (!targets.TryGetValue(url, out images)) {
			images = new List<Image>();
			targets.Add(url, images);
		}
		images.Add(image);

		Sprite sprite;
		if (sprites.TryGetValue(url, out sprite) && image != null) {
			image.sprite = sprite;
		}
	}

	public void DownloadPartsImage(partsListApi.partsData data) {
		download(data.imgUrl);
	}

	public void DownloadGachaPartsImage(gachaApi.gachaGift gift) {
		download(gift.imgPath);
	}

	private void download(string url) {
		if (string.IsNullOrEmpty(url) || sprites.ContainsKey(url) || downloading.Contains(url)) {
			return;
		}
		downloading.Add(url);
		// The holder outlives the scenes, so its downloads run on the persistent scene loader.
		SceneUtils.Instance.StartCoroutine(ImageCacheManager.DownloadPartsImage(url, (Texture2D texture) => {
			downloading.Remove(url);
			if (texture == null) {
				Debug.LogWarning("ImageHolder: no image from " + url);
				return;
			}
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			sprites[url] = sprite;
			List<Image> images;
			if (targets.TryGetValue(url, out images)) {
				foreach (Image image in images) {
					// Images of scenes that are gone compare equal to null.
					if (image != null) {
						image.sprite = sprite;
					}
				}
			}
		}, null));
	}
}
