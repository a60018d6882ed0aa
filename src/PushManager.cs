using System;
using UnityEngine;

/// <summary>
/// Schedules the game's local pushes on the device (NativeUtils). A push whose switch on the
/// Settings screen is off (Constants.PlayerPrefsKeys.*PushKey = 0) is not scheduled, and a pending
/// one is cancelled.
/// </summary>
public static class PushManager {

	/// <summary>
	/// The salary can be received once a day; the reminder comes a day after the last receipt.
	/// </summary>
	private const int SalaryIntervalHours = 24;

	/// <summary>
	/// Push for when the avatar parts enhancement ends, in the given seconds.
	/// </summary>
	public static void SetAvatarPartsEnhanceLocalPushSchedule(int seconds) {
		schedule (NativeUtils.PushType.AvatarPartsEnhancePush, Constants.PlayerPrefsKeys.AvatarPartsEnhancePushKey,
			seconds, "アバターパーツの強化が完了しました");
	}

	/// <summary>
	/// Push for when the job queue is full, in the given minutes.
	/// </summary>
	public static void SetJobFullPushSchedule(int minutes) {
		schedule (NativeUtils.PushType.JOB, Constants.PlayerPrefsKeys.JobFullPushKey,
			minutes * 60, "仕事が満タンになりました");
	}

	/// <summary>
	/// Applies the four battle switches to the pending battle pushes: a kind switched off is
	/// cancelled, a kind switched on keeps what is pending.
	/// </summary>
	public static void UpdateBattleLocalPushSchedule() {
		cancelIfOff (NativeUtils.PushType.BattleBeforePush, Constants.PlayerPrefsKeys.BattleBeforePushKey);
		cancelIfOff (NativeUtils.PushType.BattleStartPush, Constants.PlayerPrefsKeys.BattleStartPushKey);
		cancelIfOff (NativeUtils.PushType.BattleEndPush, Constants.PlayerPrefsKeys.BattleEndPushKey);
		cancelIfOff (NativeUtils.PushType.PvpStartPush, Constants.PlayerPrefsKeys.PvpStartPushKey);
	}

	/// <summary>
	/// Rebuilds the unreceived-salary reminder from the time the salary was last received
	/// (SalaryDateKey): due a day later, when that is still ahead. Nothing is received yet, or the
	/// switch is off: no reminder.
	/// </summary>
	public static void UpdateSalaryLocalPushSchedule() {
		NativeUtils.Instance.CancelLocalPushSchedule (NativeUtils.PushType.SalaryPush);
		if (!isOn (Constants.PlayerPrefsKeys.SalaryPushKey)) {
			return;
		}
		long received;
		if (!long.TryParse (PlayerPrefs.GetString (Constants.PlayerPrefsKeys.SalaryDateKey, string.Empty), out received)) {
			return;
		}
		DateTime due = DateTime.FromBinary (received).AddHours (SalaryIntervalHours);
		double seconds = (due - DateTime.Now).TotalSeconds;
		if (seconds > 0) {
			NativeUtils.Instance.SetLocalPushSchedule (NativeUtils.PushType.SalaryPush, (int)Math.Ceiling (seconds), "未受け取りの給与があります");
		}
	}

	private static bool isOn(string switchKey) {
		return PlayerPrefs.GetInt (switchKey, 1) == 1;
	}

	private static void schedule(NativeUtils.PushType type, string switchKey, int seconds, string message) {
		if (isOn (switchKey)) {
			NativeUtils.Instance.SetLocalPushSchedule (type, seconds, message);
		} else {
			NativeUtils.Instance.CancelLocalPushSchedule (type);
		}
	}

	private static void cancelIfOff(NativeUtils.PushType type, string switchKey) {
		if (!isOn (switchKey)) {
			NativeUtils.Instance.CancelLocalPushSchedule (type);
		}
	}
}
