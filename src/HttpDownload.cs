using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Downloads a file over HTTP. With a lastModified time (not DateTime.MinValue) the request asks
/// only for a newer copy (If-Modified-Since); an answer of 304 calls onNotModified.
/// </summary>
public static class HttpDownload {

	public static IEnumerator Download(string url, DateTime lastModified, Action<byte[], DateTime> onSuccess, Action onNotModified, Action onError) {
		WWW www;
		if (lastModified != DateTime.MinValue) {
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("If-Modified-Since", lastModified.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
			www = new WWW(url, null, headers);
		} else {
			www = new WWW(url);
		}
		while (!www.isDone) {
			yield return null;
		}

		int status = getStatusCode(www);
		if (status == 304) {
			onNotModified();
			yield break;
		}
		if (status != 200) {
			Debug.LogWarning("HttpDownload: " + url + " failed: " + www.error);
			onError();
			yield break;
		}

		// The file is stamped with the time it was fetched, which the cache ages from.
		onSuccess(www.bytes, DateTime.Now);
	}

	/// <summary>
	/// The status code of a failed request ("304 Not Modified" gives 304), 200 for a successful one.
	/// </summary>
	private static int getStatusCode(WWW www) {
		if (string.IsNullOrEmpty(www.error)) {
			return 200;
		}
		string[] parts = www.error.Split(' ');
		int code;
		if (int.TryParse(parts[0], out code)) {
			return code;
		}
		return 0;
	}
}
