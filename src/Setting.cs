/*
 * Settings screen for notifications and sound. Start indexes and titles the cells, loads the
 * server values into them and installs the toggle handlers. Each toggle, and leaving the scene,
 * runs Save, which writes the choices to PlayerPrefs, reschedules or cancels local pushes and
 * returns a body that a fresh SettingUploader sends to the server. The cells hold the state, and
 * Save only reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour {

	/// <summary>
	/// Collects every tapped index and is never reset here, so the whole string is logged on each
	/// tap; taps on cells 3 then 1 log "3" and then "31".
	/// </summary>
	private static string tapLogString = string.Empty;
	public static void __tap(int index) {
		
		tapLogString += index.ToString();
		Debug.Log(tapLogString);
	}

	public SettingToggleCell noticeBattleBeforeCell;
	public SettingToggleCell noticeBattleStartCell;
	public SettingToggleCell noticeBattleEndCell;
	public SettingToggleCell noticePvpStartCell;
	public SettingToggleCell noticeStadonCell;
	public SettingToggleCell noticeEventReliefCell;
	public SettingToggleCell noticeJobFullCell;
	public SettingToggleCell noticeSideBizCell;
	public SettingToggleCell noticeChatCell;
	public SettingToggleCell noticeCompanyChatCell;
	public SettingToggleCell noticeAvatarCell;
	public SettingToggleCell noticeSalaryCell;
	public SettingToggleCell bgmCell;
	public SettingToggleCell seCell;
	public SettingToggleCell voiceCell;
	public ScrollRect scrollRect;

	/// <summary>
	/// Cells that get an index and the shared upload handler. bgmCell and seCell are left out, so
	/// the handlers set for them below are not replaced by the shared one.
	/// </summary>
	private List<SettingToggleCell> cells;
	
	void Start () {
		// On scene exit the current cell state is saved and uploaded; the uploader calls
		// DontDestroyOnLoad, so the upload can finish after the scene changes.
		SceneUtils.Instance.AddExitSceneEventLlistener (() => {
			var settings = Save ();

			var go = new GameObject("SettingUploader", typeof(SettingUploader));
			go.GetComponent<SettingUploader>().Upload(settings);
		});

		cells = new List<SettingToggleCell> ();
		cells.Add (noticeBattleBeforeCell);
		cells.Add (noticeBattleStartCell);
		cells.Add (noticeBattleEndCell);
		cells.Add (noticePvpStartCell);
		cells.Add (noticeStadonCell);
		cells.Add (noticeEventReliefCell);
		cells.Add (noticeJobFullCell);
		cells.Add (noticeSideBizCell);
		cells.Add (noticeChatCell);
		cells.Add (noticeCompanyChatCell);
		cells.Add (noticeAvatarCell);
		cells.Add (noticeSalaryCell);
		cells.Add (voiceCell);

		noticeBattleBeforeCell.title = "バトル5分前通知";
		noticeBattleStartCell.title = "バトル開始通知";
		noticeBattleEndCell.title = "バトル終了5分前通知";
		noticePvpStartCell.title = "タイマン開始通知";
		noticeStadonCell.title = "スタ丼通知";
		noticeEventReliefCell.title = "救援要請";
		noticeJobFullCell.title = "仕事満タン通知";
		noticeSideBizCell.title = "副業完了通知";
		noticeChatCell.title = "個人無線通知";
		noticeCompanyChatCell.title = "カンパニーチャット通知";
		noticeAvatarCell.title = "アバターパーツ強化";
		noticeSalaryCell.title = "給与未受け取り通知";
		bgmCell.title = "BGM";
		seCell.title = "効果音";
		voiceCell.title = "ボイス";

		// 通知cellにindex
		int i = 1;
		cells.ForEach((cell) => {
			cell.cellIndex = i++;
		});

		// Server values are applied only when a response arrives. Toggle
		// handlers for the listed cells are set only after the server values are applied, so
		// showing those values does not upload them again.
		settingApi.getSettings (this, (error, res) => {
			// Only a server value of exactly 1 turns a cell on, and any other number shows it off.
			// With no response, the cells keep whatever state they already had.
			if (res != null) {
			noticeBattleBeforeCell.enabled = res.result.body.notice_battle_before == 1;
			noticeBattleStartCell.enabled = res.result.body.notice_battle_start == 1;
			noticeBattleEndCell.enabled = res.result.body.notice_battle_end == 1;
			noticePvpStartCell.enabled = res.result.body.notice_pvp_start == 1;
			noticeStadonCell.enabled = res.result.body.notice_stadon == 1;
			noticeEventReliefCell.enabled = res.result.body.notice_event_relief == 1;
			noticeJobFullCell.enabled = res.result.body.notice_job_full == 1;
			noticeSideBizCell.enabled = res.result.body.notice_side_biz == 1;
			noticeChatCell.enabled = res.result.body.notice_chat == 1;
			noticeCompanyChatCell.enabled = res.result.body.notice_c_chat == 1;
			noticeAvatarCell.enabled = res.result.body.notice_avatar == 1;
			noticeSalaryCell.enabled = res.result.body.notice_salary == 1;
			bgmCell.enabled = res.result.body.bgm == 1;
			seCell.enabled = res.result.body.se == 1;
			voiceCell.enabled = res.result.body.voice == 1;
			}
			// Scrolling is enabled whether or not the request succeeded.
			scrollRect.vertical = true;

			// Each listed cell, voiceCell included, uploads when toggled.
			// setOnToggleButtonPressEvent replaces any earlier handler, so this is the only
			// handler these cells have.
			foreach (var cell in cells) {
				cell.setOnToggleButtonPressEvent (() => {
					this.SaveAndUpdate();
				});
			}
		});

		// Unlike the shared handler, this one and the SE handler are active from Start onward,
		// before the server values arrive. They also apply the change at once: BGM plays or
		// pauses, and sound effects stop when turned off.
		bgmCell.setOnToggleButtonPressEvent (() => {
			PlayerPrefs.SetInt(Constants.PlayerPrefsKeys.BGMKey, this.bgmCell.enabledInt);
			var bgmSystem = FindObjectOfType<BgmSystem>();
			if(bgmCell.enabled) {
				bgmSystem.play("bgm_2", true);
			} else {
				bgmSystem.pause();
			}
			this.SaveAndUpdate();
		});

		seCell.setOnToggleButtonPressEvent (() => {
			PlayerPrefs.SetInt(Constants.PlayerPrefsKeys.SEKey, this.seCell.enabledInt);
			var seSystem = FindObjectOfType<SESystem>();
			if(!seCell.enabled) {
				seSystem.stop();
			}
			this.SaveAndUpdate();
		});
	}

	/// <summary>
	/// Creates a new uploader object on every call, so quick toggles start several overlapping
	/// uploads, and each one destroys itself after its response.
	/// </summary>
	private void SaveAndUpdate() {
		var settings = Save ();

		var go = new GameObject("SettingUploader", typeof(SettingUploader));
		go.GetComponent<SettingUploader>().Upload(settings);
	}

	/// <summary>
	/// Scrolling is also enabled once the settings have loaded, whichever happens first.
	/// </summary>
	public void OnAnimationComplete() {
		scrollRect.vertical = true;
	}

	public void OnSave() {
		Save ();
	}

	/// <summary>
	/// Writes eleven PlayerPrefs keys; the stadon, event relief, chat and company chat cells are
	/// not stored locally. All fifteen cell states still go into the returned body as 1 or 0.
	/// </summary>
	public settingApi._getSettingsResponseBody Save() {
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.BGMKey, bgmCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.SEKey, seCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.VoiceKey, voiceCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.BattleBeforePushKey, noticeBattleBeforeCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.BattleStartPushKey, noticeBattleStartCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.BattleEndPushKey, noticeBattleEndCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.PvpStartPushKey, noticePvpStartCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.JobFullPushKey, noticeJobFullCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.SideBizPushKey, noticeSideBizCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.SalaryPushKey, noticeSalaryCell.enabledInt);
		PlayerPrefs.SetInt (Constants.PlayerPrefsKeys.AvatarPartsEnhancePushKey, noticeAvatarCell.enabledInt);
		PlayerPrefs.Save ();

		var settings = new settingApi._getSettingsResponseBody ();
		settings.notice_battle_before = noticeBattleBeforeCell.enabledInt;
		settings.notice_battle_start = noticeBattleStartCell.enabledInt;
		settings.notice_battle_end = noticeBattleEndCell.enabledInt;
		settings.notice_pvp_start = noticePvpStartCell.enabledInt;
		settings.notice_stadon = noticeStadonCell.enabledInt;
		settings.notice_event_relief = noticeEventReliefCell.enabledInt;
		settings.notice_job_full = noticeJobFullCell.enabledInt;
		settings.notice_side_biz = noticeSideBizCell.enabledInt;
		settings.notice_chat = noticeChatCell.enabledInt;
		settings.notice_c_chat = noticeCompanyChatCell.enabledInt;
		settings.notice_avatar = noticeAvatarCell.enabledInt;
		settings.notice_salary = noticeSalaryCell.enabledInt;
		settings.bgm = bgmCell.enabledInt;
		settings.se = seCell.enabledInt;
		settings.voice = voiceCell.enabledInt;

		// Battle and salary schedules are refreshed on every save, after PlayerPrefs has been
		// written. Side business, avatar and salary pushes are also cancelled outright when their
		// cell is off.
		PushManager.UpdateBattleLocalPushSchedule ();
		PushManager.UpdateSalaryLocalPushSchedule ();
		if (noticeSideBizCell.enabledInt == 0) {
			NativeUtils.Instance.CancelLocalPushSchedule (NativeUtils.PushType.SideBizPush);
		}
		if (noticeAvatarCell.enabledInt == 0) {
			NativeUtils.Instance.CancelLocalPushSchedule (NativeUtils.PushType.AvatarPartsEnhancePush);
		}
		if (noticeSalaryCell.enabledInt == 0) {
			NativeUtils.Instance.CancelLocalPushSchedule (NativeUtils.PushType.SalaryPush);
		}

		return settings;
	}
}
