using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bridge to the device's native side: app version, device id, browser, local pushes.
/// No device is on this machine, so the native side is a stand-in that answers from the app and
/// PlayerPrefs and records what the game asked of it.
/// </summary>
public class NativeUtils {

	/// <summary>
	/// Kinds of local push; the device keeps at most one pending push of each kind. Several names
	/// are used for the same kind.
	/// </summary>
	public enum PushType {
		JOB = 1,
		SideBizPush = 2,
		AvatarPartsEnhancePush = 3,
		AVATAR_PARTS_ENHANCE = AvatarPartsEnhancePush,
		SalaryPush = 4,
		SALARY = SalaryPush,
		SalaryPushType = SalaryPush,
		BattleBeforePush = 5,
		BattleStartPush = 6,
		BattleEndPush = 7,
		PvpStartPush = 8,
	}

	// The device's own id, made once and kept like the OS keeps it.
	private const string DeviceIdKey = "NativeUtils.DeviceId";

	private static NativeUtils instance;

	// Stand-in records of the device side.
	public static readonly List<string> OpenedUrls = new List<string> ();
	public static readonly List<(PushType type, DateTime fireTime, string message)> ScheduledLocalPushes = new List<(PushType type, DateTime fireTime, string message)> ();
	public static int LobiOpenCount;
	public static bool KillRequested;

	public static NativeUtils Instance {
		get {
			if (instance == null) {
				instance = new NativeUtils ();
			}
			return instance;
		}
	}

	public string GetAppVersion() {
		return typeof(NativeUtils).Assembly.GetName ().Version.ToString (3);
	}

	public string GetBuildNumber() {
		return typeof(NativeUtils).Assembly.GetName ().Version.Revision.ToString ();
	}

	public string GetDeviceId() {
		string id = PlayerPrefs.GetString (DeviceIdKey, string.Empty);
		if (string.IsNullOrEmpty (id)) {
			id = Guid.NewGuid ().ToString ();
			PlayerPrefs.SetString (DeviceIdKey, id);
			PlayerPrefs.Save ();
		}
		return id;
	}

	public void OpenBrowser(string url) {
		OpenedUrls.Add (url);
		Debug.Log ("OpenBrowser: " + url);
	}

	public void OpenLobi() {
		LobiOpenCount++;
		Debug.Log ("OpenLobi");
	}

	/// <summary>
	/// Asks the OS to end the app; the host decides whether to stop.
	/// </summary>
	public void KillMyself() {
		KillRequested = true;
		Debug.Log ("KillMyself");
	}

	/// <summary>
	/// Schedules a push of this kind in the given seconds, replacing the pending one.
	/// </summary>
	public void SetLocalPushSchedule(PushType type, int seconds, string message) {
		CancelLocalPushSchedule (type);
		ScheduledLocalPushes.Add ((type, DateTime.Now.AddSeconds (seconds), message));
	}

	public void CancelLocalPushSchedule(PushType type) {
		ScheduledLocalPushes.RemoveAll (p => p.type == type);
	}
}
