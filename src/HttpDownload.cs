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
		if (!string.IsNullOrEmpty(www.error) || (status != 0 && status != 200)) {
			Debug.LogWarning("HttpDownload: " + url + " failed: " + www.error);
			onError();
			yield break;
		}

		onSuccess(www.bytes, getLastModified(www));
	}

	private static string getHeader(WWW www, string name) {
		Dictionary<string, string> headers = www.responseHeaders;
		if (headers == null) {
			return null;
		}
		foreach (KeyValuePair<string, string> header in headers) {
			if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase)) {
				return header.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// The status code from the status line ("HTTP/1.1 304 Not Modified"), or 0 when there is none.
	/// </summary>
	private static int getStatusCode(WWW www) {
		string statusLine = getHeader(www, "STATUS");
		if (string.IsNullOrEmpty(statusLine)) {
			// Without a status line the error text still tells a 304 apart.
			return (www.error != null && www.error.StartsWith("304")) ? 304 : 0;
		}
		string[] parts = statusLine.Split(' ');
		int code;
		if (parts.Length > 1 && int.TryParse(parts[1], out code)) {
			return code;
		}
		return 0;
	}

	/// <summary>
	/// The server's Last-Modified time in local time; now when the server sends none.
	/// </summary>
	private static DateTime getLastModified(WWW www) {
		string value = getHeader(www, "LAST-MODIFIED");
		DateTime lastModified;
		if (!string.IsNullOrEmpty(value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out lastModified)) {
			return DateTime.SpecifyKind(lastModified, DateTimeKind.Utc).ToLocalTime();
		}
		return DateTime.Now;
	}
}
