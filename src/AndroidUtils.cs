using System;
using UnityEngine;

/// <summary>
/// Android-only native calls. No device is on this machine: the advertising id is made once and
/// kept in PlayerPrefs, as the OS keeps it until the user resets it.
/// </summary>
public static class AndroidUtils {

	private const string AdvertisingIdKey = "AndroidUtils.AdvertisingId";

	public static string GetAdvertisingId() {
		string id = PlayerPrefs.GetString (AdvertisingIdKey, string.Empty);
		if (string.IsNullOrEmpty (id)) {
			id = Guid.NewGuid ().ToString ();
			PlayerPrefs.SetString (AdvertisingIdKey, id);
			PlayerPrefs.Save ();
		}
		return id;
	}
}
