using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Uploads the player's truck and avatar photos to the user image server. A photo is kept as an
/// unsent screenshot until its upload succeeds, so one that fails is sent again later; a send
/// state per photo angle records whether the server has the latest one.
/// </summary>
public static class ScreenshotManager
{
	public delegate void OnUnsentScreenshotsSent();

	const string TruckCategory = "truck";
	const string AvatarCategory = "avatar";
	const string SendStateKeyPrefix = "ScreenshotSendState_";

	/// <summary>
	/// Name of a photo on the image server: userId_category_type.png, e.g. 100001_truck_angle1.png.
	/// </summary>
	public static string CreateSendFileName(string userId, string category, string type)
	{
		return string.Format("{0}_{1}_{2}.png", userId, category, type);
	}

	/// <summary>
	/// Splits a send-file name back into category and type; false for any other file.
	/// </summary>
	static bool ParseSendFileName(string fileName, out string category, out string type)
	{
		category = null;
		type = null;
		if (Path.GetExtension(fileName) != ".png")
		{
			return false;
		}
		string[] parts = Path.GetFileNameWithoutExtension(fileName).Split('_');
		if (parts.Length != 3 || string.IsNullOrEmpty(parts[0]))
		{
			return false;
		}
		if (parts[1] != TruckCategory && parts[1] != AvatarCategory)
		{
			return false;
		}
		category = parts[1];
		type = parts[2];
		return true;
	}

	static string SendStateKey(string category, string type)
	{
		return SendStateKeyPrefix + category + "_" + type;
	}

	static void SetSendState(string category, string type, bool sent)
	{
		PlayerPrefs.SetInt(SendStateKey(category, type), sent ? 1 : 0);
		PlayerPrefs.Save();
	}

	static bool GetSendState(string category, string type)
	{
		return PlayerPrefs.GetInt(SendStateKey(category, type), 0) == 1;
	}

	public static void SetTruckrScreenshotSendState(string angle, bool sent)
	{
		SetSendState(TruckCategory, angle, sent);
	}

	public static bool GetTruckrScreenshotSendState(string angle)
	{
		return GetSendState(TruckCategory, angle);
	}

	public static void SetAvatarScreenshotSendState(string angle, bool sent)
	{
		SetSendState(AvatarCategory, angle, sent);
	}

	static string ImageUrl(string fileName)
	{
		return Constants.Urls.UsrImgSvr.TrimEnd('/') + "/" + fileName;
	}

	/// <summary>
	/// Coroutines of sends that have no owner run on the persistent shared scene.
	/// </summary>
	static MonoBehaviour CoroutineOwner()
	{
		return game.common.MonoSingleton<SharedScene>.instance();
	}

	public static void SendTruckScreenshot(string angle, byte[] imageBytes, Action callback)
	{
		SendScreenshot(TruckCategory, angle, imageBytes, callback);
	}

	public static void SendAvatarScreenshot(string angle, byte[] imageBytes, Action callback)
	{
		SendScreenshot(AvatarCategory, angle, imageBytes, callback);
	}

	static void SendScreenshot(string category, string type, byte[] imageBytes, Action callback)
	{
		if (imageBytes == null || imageBytes.Length == 0)
		{
			Debug.LogWarning("ScreenshotManager: no image to send for " + category + " " + type);
			if (callback != null)
			{
				callback();
			}
			return;
		}
		string userId = decopriBaseApi.getUserId();
		if (string.IsNullOrEmpty(userId))
		{
			// The server files photos by user id, so nothing is sent before the player has one.
			Debug.LogWarning("ScreenshotManager: no user id to send " + category + " " + type);
			if (callback != null)
			{
				callback();
			}
			return;
		}
		string fileName = CreateSendFileName(userId, category, type);
		// Kept as unsent first, so a failed upload is retried by SendUnsentScreenshots.
		ImageCacheManager.SaveUnsentScreenshot(fileName, imageBytes);
		SetSendState(category, type, false);
		CoroutineOwner().StartCoroutine(SendUnsentScreenshotFile(fileName, (sent) => {
			if (callback != null)
			{
				callback();
			}
		}));
	}

	/// <summary>
	/// Posts one kept screenshot as PNG to the image server under its send-file name. On success
	/// the file moves into the avatar image cache (the player's own images then show without a
	/// download) and its send state is set.
	/// </summary>
	static IEnumerator SendUnsentScreenshotFile(string fileName, Action<bool> callback)
	{
		byte[] imageBytes;
		ImageCacheManager.GetUnsentScreenshotFileBytes(fileName, out imageBytes);
		if (imageBytes == null)
		{
			callback(false);
			yield break;
		}

		var headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "image/png");
		WWW www = new WWW(ImageUrl(fileName), imageBytes, headers);
		yield return www;

		bool sent = string.IsNullOrEmpty(www.error);
		if (sent)
		{
			try
			{
				ImageCacheManager.CacheSentScreenshotFile(fileName);
			}
			catch (IOException)
			{
				// The kept file could not be moved (another send of it moved it first): it is only dropped from the unsent ones.
				ImageCacheManager.DeleteUnsentScreenshotFile(fileName);
			}
			string category, type;
			if (ParseSendFileName(fileName, out category, out type))
			{
				SetSendState(category, type, true);
			}
			Debug.Log("screenshot sent: " + fileName);
		}
		else
		{
			Debug.LogWarning("screenshot not sent: " + fileName + " " + www.error);
		}
		callback(sent);
	}

	/// <summary>
	/// Kept screenshots under a send-file name (others, such as the tutorial's, are renamed to one
	/// once the player has an id).
	/// </summary>
	static List<string> GetUnsentFileNames()
	{
		var fileNames = new List<string>();
		foreach (string path in ImageCacheManager.GetUnsentScreenshotFileList())
		{
			string fileName = Path.GetFileName(path);
			string category, type;
			if (ParseSendFileName(fileName, out category, out type))
			{
				fileNames.Add(fileName);
			}
		}
		return fileNames;
	}

	public static bool HasUnsentScreenshots()
	{
		return GetUnsentFileNames().Count > 0;
	}

	/// <summary>
	/// Sends every kept screenshot one after another on owner; files that fail stay kept for the
	/// next try. The callback runs when all have been tried.
	/// </summary>
	public static void SendUnsentScreenshots(MonoBehaviour owner, OnUnsentScreenshotsSent callback)
	{
		owner.StartCoroutine(SendUnsentScreenshotsCoroutine(callback));
	}

	static IEnumerator SendUnsentScreenshotsCoroutine(OnUnsentScreenshotsSent callback)
	{
		foreach (string fileName in GetUnsentFileNames())
		{
			yield return SendUnsentScreenshotFile(fileName, (sent) => { });
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Downloads the player's truck photo of that angle from the image server; the callback gets
	/// the image bytes, or null when there is none.
	/// </summary>
	public static void DownloadTruckScreenshot(MonoBehaviour owner, string angle, Action<byte[]> callback)
	{
		string fileName = CreateSendFileName(decopriBaseApi.getUserId(), TruckCategory, angle);
		owner.StartCoroutine(DownloadCoroutine(ImageUrl(fileName), callback));
	}

	static IEnumerator DownloadCoroutine(string url, Action<byte[]> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			callback(www.bytes);
		}
		else
		{
			Debug.LogWarning("screenshot download failed: " + url + " " + www.error);
			callback(null);
		}
	}
}
