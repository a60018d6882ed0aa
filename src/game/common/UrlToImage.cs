using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace game.common {

/// <summary>
/// Shows a server image in the Image of its object: setUrl (or setUrlForLarge) then excute()
/// fetches it through ImageCacheManager (from the cache when it is fresh enough) and sets the sprite.
/// Souls (setImageType) and avatar pictures (on the user image server) go to their own caches;
/// large part images to the parts cache; everything else to the UI image cache.
/// </summary>
public class UrlToImage : MonoBehaviour {

	public enum ImageType {
		normal,
		unitFrag,
		unitWindow,
	}

	/// <summary>
	/// The large version of a part image sits next to the normal one with this suffix on its file
	/// name (the caches are keyed by file name, so the two stay apart).
	/// </summary>
	private const string LargeImageSuffix = "_large";

	private string url = string.Empty;
	private bool isLarge;
	private ImageType imageType = ImageType.normal;
	private ImageCacheManager.ModifiedCheckPolicy modifiedCheckPolicy = ImageCacheManager.ModifiedCheckPolicy.CheckolicyNone;

	private Coroutine loading;
	// excute() on an inactive object starts when the object is enabled.
	private bool isPending;

	public void setUrl(string url) {
		this.url = url ?? string.Empty;
		isLarge = false;
	}

	public void setUrlForLarge(string url) {
		this.url = toLargeUrl(url ?? string.Empty);
		isLarge = true;
	}

	public void setImageType(ImageType imageType) {
		this.imageType = imageType;
	}

	public void setModifiedCheckPolicy(ImageCacheManager.ModifiedCheckPolicy policy) {
		modifiedCheckPolicy = policy;
	}

	public void excute() {
		stop();
		if (string.IsNullOrEmpty(url)) {
			return;
		}
		if (!gameObject.activeInHierarchy) {
			isPending = true;
			return;
		}
		loading = StartCoroutine(load(url));
	}

	/// <summary>
	/// Stops a download that has not finished; its image is not set.
	/// </summary>
	public void stop() {
		if (loading != null) {
			StopCoroutine(loading);
			loading = null;
		}
		isPending = false;
	}

	void OnEnable() {
		if (isPending) {
			excute();
		}
	}

	private IEnumerator load(string url) {
		ImageCacheManager.DownloadImageCallback onLoaded = (Texture2D texture) => {
			setTexture(url, texture);
		};
		IEnumerator download;
		if (imageType == ImageType.unitFrag) {
			download = ImageCacheManager.DownloadUiSoulImage(url, onLoaded, null);
		} else if (imageType == ImageType.unitWindow) {
			download = ImageCacheManager.DownloadUiSoulGrayedImage(url, onLoaded, null);
		} else if (isLarge) {
			download = ImageCacheManager.DownloadPartsImage(url, modifiedCheckPolicy, onLoaded, null);
		} else if (isUserImage(url)) {
			download = ImageCacheManager.DownloadAvatorImage(url, modifiedCheckPolicy, onLoaded, null);
		} else {
			download = ImageCacheManager.DownloadUiImage(url, modifiedCheckPolicy, onLoaded, null);
		}
		yield return StartCoroutine(download);
		loading = null;
	}

	private void setTexture(string url, Texture2D texture) {
		if (texture == null) {
			Debug.LogWarning("UrlToImage: no image from " + url);
			return;
		}
		Image image = GetComponent<Image>();
		if (image == null) {
			image = gameObject.AddComponent<Image>();
		}
		image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	private static bool isUserImage(string url) {
		string userImageServer = Constants.Urls.UsrImgSvr;
		return !string.IsNullOrEmpty(userImageServer) && url.StartsWith(userImageServer);
	}

	private static string toLargeUrl(string url) {
		int slash = url.LastIndexOf('/');
		int dot = url.LastIndexOf('.');
		if (dot <= slash) {
			return url + LargeImageSuffix;
		}
		return url.Substring(0, dot) + LargeImageSuffix + url.Substring(dot);
	}
}
}
