/// <summary>
/// Full URLs of the game's images. A path relative to the server is put under the CDN (items, parts,
/// banners, UI images) or under the user image server (avatar pictures, which players upload); a
/// full URL is kept as it is.
/// </summary>
public static class ImageUrlBuilder {

	public static string CreateItemImageUrl(string url) {
		return build(Constants.Urls.CDNUrl, url);
	}

	public static string CreatePartsImageUrl(string url) {
		return build(Constants.Urls.CDNUrl, url);
	}

	public static string CreateBannerImageUrl(string url) {
		return build(Constants.Urls.CDNUrl, url);
	}

	public static string CreateUiImageUrl(string url) {
		return build(Constants.Urls.CDNUrl, url);
	}

	public static string CreateAvatorImageUrl(string url) {
		return build(Constants.Urls.UsrImgSvr, url);
	}

	private static string build(string baseUrl, string url) {
		if (string.IsNullOrEmpty(url) || url.Contains("://")) {
			return url;
		}
		return baseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
	}
}
