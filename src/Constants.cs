using UnityEngine;

/// <summary>
/// The application's constants and device settings: the PlayerPrefs keys, the sound switches and
/// the server addresses.
/// </summary>
public static class Constants {

	/// <summary>
	/// Turned on by the server (header.debug) or the MyPage debug gesture; shows the Debug button
	/// and error codes for the rest of the run.
	/// </summary>
	public static bool isDebug = false;

	/// <summary>
	/// Version of the server API this client speaks, sent in every request header.
	/// </summary>
	public const string apiVersion = "1.0";

	/// <summary>
	/// The client is built for Android (AndroidUtils, UrlSchemeReceiver.StartAndroidUrlScheme).
	/// </summary>
	public const string osType = "android";

	/// <summary>
	/// Seconds a request may take before the timeout dialog is shown.
	/// </summary>
	public const float connectLimitTime = 30f;

	private const string BlurKey = "BlurKey";

	/// <summary>
	/// Debug switch for the blur effect. DebugPanel sets it before PlayerPrefs.Save and then kills
	/// the app, so it is kept in PlayerPrefs to survive the restart.
	/// </summary>
	public static bool Blur {
		get {
			return PlayerPrefs.GetInt (BlurKey, 1) == 1;
		}
		set {
			PlayerPrefs.SetInt (BlurKey, value ? 1 : 0);
		}
	}

	/// <summary>
	/// The id the server knows this device by: the one typed in the Debug panel when set,
	/// otherwise the device's own id.
	/// </summary>
	public static string deviceId {
		get {
			string id = PlayerPrefs.GetString (PlayerPrefsKeys.DeviceIDDebugKey, string.Empty);
			if (string.IsNullOrEmpty (id)) {
				return NativeUtils.Instance.GetDeviceId ();
			}
			return id;
		}
	}

	/// <summary>
	/// Keys of the values kept in PlayerPrefs. Each value is the member's own name, so saved data
	/// stays readable across versions.
	/// </summary>
	public static class PlayerPrefsKeys {
		// Debug panel: server addresses and user id.
		public const string DeviceIDDebugKey = "DeviceIDDebugKey";
		public const string APIUrlDebugKey = "APIUrlDebugKey";
		public const string CDNUrlDebugKey = "CDNUrlDebugKey";
		public const string ImgSvrDebugKey = "ImgSvrDebugKey";
		public const string WebUrlDebugKey = "WebUrlDebugKey";

		// Settings: sound switches (1 = on).
		public const string BGMKey = "BGMKey";
		public const string SEKey = "SEKey";
		public const string VoiceKey = "VoiceKey";

		// Settings: local push switches (1 = on).
		public const string BattleBeforePushKey = "BattleBeforePushKey";
		public const string BattleStartPushKey = "BattleStartPushKey";
		public const string BattleEndPushKey = "BattleEndPushKey";
		public const string PvpStartPushKey = "PvpStartPushKey";
		public const string JobFullPushKey = "JobFullPushKey";
		public const string SideBizPushKey = "SideBizPushKey";
		public const string SalaryPushKey = "SalaryPushKey";
		public const string AvatarPartsEnhancePushKey = "AvatarPartsEnhancePushKey";

		// Time the salary was last received (DateTime.ToBinary as a string).
		public const string SalaryDateKey = "SalaryDateKey";

		// JSON of the asset bundle list whose files are in the cache.
		public const string CurrentAssetBundleListKey = "CurrentAssetBundleListKey";

		// Battle status: the area and route last shown.
		public const string CurrentAreaIdKey = "CurrentAreaIdKey";
		public const string CurrentRouteIdKey = "CurrentRouteIdKey";

		// The tab each list screen had open last.
		public const string TabAvatarDressUpCategory = "TabAvatarDressUpCategory";
		public const string TabAvatarPartsListCategory = "TabAvatarPartsListCategory";
		public const string TabAvatarPartsReinforcementCategory = "TabAvatarPartsReinforcementCategory";
		public const string TabCompositionMainCategory = "TabCompositionMainCategory";
		public const string TabCompositionMaterialCategory = "TabCompositionMaterialCategory";
		public const string TabGachaCategory = "TabGachaCategory";
		public const string TabGarageMainCategory = "TabGarageMainCategory";
		public const string TabLeagueRankingCategory = "TabLeagueRankingCategory";
		public const string TabLegendRanking = "TabLegendRanking";
		public const string TabPVPListCategory = "TabPVPListCategory";
		public const string TabPartsArchiveCategory = "TabPartsArchiveCategory";
		public const string TabPartsListCategory = "TabPartsListCategory";
		public const string TabSkillSettingCategory = "TabSkillSettingCategory";
	}

	/// <summary>
	/// Sound switches as the Settings screen saved them; on until switched off.
	/// </summary>
	public static class Settings {
		public static bool bgm {
			get {
				return PlayerPrefs.GetInt (PlayerPrefsKeys.BGMKey, 1) == 1;
			}
		}

		public static bool se {
			get {
				return PlayerPrefs.GetInt (PlayerPrefsKeys.SEKey, 1) == 1;
			}
		}

		public static bool voice {
			get {
				return PlayerPrefs.GetInt (PlayerPrefsKeys.VoiceKey, 1) == 1;
			}
		}
	}

	/// <summary>
	/// Server addresses. An address saved under its debug key (Debug panel) is used in place of
	/// the built-in one, and is read at each use so a saved setting takes effect at once. An address
	/// assigned here (Debug panel save) holds for the rest of the run.
	/// </summary>
	public static class Urls {
		private static string apiUrl;
		private static string cdnUrl;
		private static string usrImgSvr;
		private static string webUrl;

		public static string APIUrl {
			get {
				return apiUrl ?? saved (PlayerPrefsKeys.APIUrlDebugKey, "https://api.example/Api");
			}
			set {
				apiUrl = value;
			}
		}

		public static string CDNUrl {
			get {
				return cdnUrl ?? saved (PlayerPrefsKeys.CDNUrlDebugKey, "https://cdn.example");
			}
			set {
				cdnUrl = value;
			}
		}

		public static string UsrImgSvr {
			get {
				return usrImgSvr ?? saved (PlayerPrefsKeys.ImgSvrDebugKey, "https://img.example");
			}
			set {
				usrImgSvr = value;
			}
		}

		// The web pages are served beside the API (see NewArrivedMenu: APIUrl + "/../web/...").
		public static string WebUrl {
			get {
				return webUrl ?? saved (PlayerPrefsKeys.WebUrlDebugKey, "https://api.example/web");
			}
			set {
				webUrl = value;
			}
		}

		// The app's page in the store, opened for a forced update.
		public const string StoreUrl = "https://store.example/app";

		private static string saved(string key, string builtIn) {
			string url = PlayerPrefs.GetString (key, string.Empty);
			return string.IsNullOrEmpty (url) ? builtIn : url;
		}
	}
}
