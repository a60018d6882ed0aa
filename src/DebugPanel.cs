/*
 * Lets a tester edit server URLs, the debug device ID and the blur setting, and toggle boss-event
 * debugging. Start fills the fields from PlayerPrefs, falling back to Constants.Urls. It also
 * wires the boss toggles, whose state is kept in Depot under the "bossDebug" key. onSave persists
 * the fields, updates Constants in memory, shows a restart popup and calls onKillMyself. The
 * static boss-debug accessors read and write that same Depot entry for other code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;

public class DebugPanel : MonoBehaviour
{
	public InputField userId;
	public InputField APIUrl;
	public InputField CDNUrl;
	public InputField UsrImgSvrUrl;
	public InputField WebUrl;
	public Text version;
	public Text defaultUserId;
	public GameObject popupPrefab;
	public GameObject loadingPrefab;

	[SerializeField]
	private Toggle bossDebug;
	[SerializeField]
	private Toggle[] bossDebugAreaId;
	[SerializeField]
	private Toggle blur;

	private void Start () {
		NativeUtils nativeUtils = new NativeUtils ();

		userId.text = PlayerPrefs.GetString( Constants.PlayerPrefsKeys.DeviceIDDebugKey, string.Empty);
		APIUrl.text = PlayerPrefs.GetString( Constants.PlayerPrefsKeys.APIUrlDebugKey, Constants.Urls.APIUrl);
		CDNUrl.text = PlayerPrefs.GetString( Constants.PlayerPrefsKeys.CDNUrlDebugKey, Constants.Urls.CDNUrl);
		UsrImgSvrUrl.text = PlayerPrefs.GetString ( Constants.PlayerPrefsKeys.ImgSvrDebugKey, Constants.Urls.UsrImgSvr);
		WebUrl.text = PlayerPrefs.GetString( Constants.PlayerPrefsKeys.WebUrlDebugKey, Constants.Urls.WebUrl);
		blur.isOn = Constants.Blur;
		
		// waterBossイベントデバッグスイッチ.
		this.bossDebug.onValueChanged.AddListener (
			delegate(bool bossDebugIsOn) {
				// waterBossデバッグのスイッチがONになったら、
				if(bossDebugIsOn == true) {
					DebugPanel.setBossDebugFlag (bossDebugIsOn);
					// Area IDs here are 1-based positions: if the second toggle in bossDebugAreaId
					// is the first one on, 2 is stored; if none is on, no area ID is written.
					int idx = 1;
					foreach(var obj in this.bossDebugAreaId) {
						if(obj.isOn) {
							DebugPanel.setBossDebugAreaId (idx);
							break;
						}
						++idx;
					}
				}
				else {
					DebugPanel.clearBossDebug ();
				}
			}
		);

		// Setting isOn fires onValueChanged only when the value changes, so a stored true flag
		// reruns the listener above and rewrites the area ID from the toggles' current state; this
		// is why it comes after AddListener.
		this.bossDebug.isOn = DebugPanel.getBossDebugFlag ();

		for(int idx=0; idx < this.bossDebugAreaId.Length; ++idx ) {
			// obj is declared inside the loop, so each closure captures its own toggle. These
			// listeners store the ID parsed from the toggle's label rather than its position, and
			// they do so even while the boss switch is off.
			var obj = this.bossDebugAreaId[idx];
			obj.onValueChanged.AddListener (
				delegate(bool b) {
					if(obj.isOn == true) {
						DebugPanel.setBossDebugAreaId (obj);
					}
				}
			);
		}
		
		version.text = "App version: " + nativeUtils.GetAppVersion () + "    Build: " + nativeUtils.GetBuildNumber () + "    API version: " + Constants.apiVersion;
		defaultUserId.text = NativeUtils.Instance.GetDeviceId ();
	}

	public void onSave()
	{
		PlayerPrefs.SetString( Constants.PlayerPrefsKeys.DeviceIDDebugKey, userId.text );
		PlayerPrefs.SetString( Constants.PlayerPrefsKeys.APIUrlDebugKey, APIUrl.text );
		PlayerPrefs.SetString( Constants.PlayerPrefsKeys.CDNUrlDebugKey, CDNUrl.text );
		PlayerPrefs.SetString( Constants.PlayerPrefsKeys.ImgSvrDebugKey, UsrImgSvrUrl.text );
		PlayerPrefs.SetString( Constants.PlayerPrefsKeys.WebUrlDebugKey, WebUrl.text );
		
		Constants.Blur = blur.isOn;

		// Save flushes the prefs before onKillMyself runs, so the edited values are kept for the
		// restart the popup asks for.
		PlayerPrefs.Save();
		
		// Constants.Urls is also updated in memory, so the new URLs apply from now until then.
		Constants.Urls.APIUrl = APIUrl.text;
		Constants.Urls.CDNUrl = CDNUrl.text;
		Constants.Urls.UsrImgSvr = UsrImgSvrUrl.text;
		Constants.Urls.WebUrl = WebUrl.text;

		// 再起動してください
		 GameObject o =(GameObject.Instantiate (popupPrefab));
		o.transform.SetParent(GameObject.Find("Canvas").transform, false);
		o.GetComponent<Popup>().text.text = "設定を保存しました。アプリを再起動してください";

		// 自殺核弾頭
		this.onKillMyself();
	}

	public void onKillMyself()
	{
		NativeUtils natUtil = new NativeUtils ();
		natUtil.KillMyself();
	}

	public void onCopyDomainFromAPI()
	{
		CDNUrl.text = APIUrl.text;
	}

	public void onSetCDNUrl(string url)
	{
		CDNUrl.text = url;
	}

	public void onSetImgSvrUrl(string url)
	{
		UsrImgSvrUrl.text = url;
	}

	public void onSetWebUrl(string url)
	{
		WebUrl.text = url;
	}

	// キャッシュのクリア.
	public void onClearImageCacheFiles() {
		// キャッシュ画像ファイルの削除.
		ImageCacheManager.DeleteAllCacheFiles ();
	}

	/// <summary>
	/// Calls Depot.get on "bossDebug" with true, the same form EvolutionProduction.Start uses to
	/// take its entry, and discards the result.
	/// </summary>
	static public void clearBossDebug() {
		// 保存しているデバッグのフラグをクリア.
		Depot.instance ().get (
			"bossDebug",
			true
		);
	}

	static public void setBossDebugFlag(bool Flag) {
		Depot.instance ().add (
			"bossDebug",
			Parcel.create<bool> (
				"bossDebugFlag",
				Flag
			)
		); 
	}

	// waterBossイベントデバッグフラグの取得.
	static public bool getBossDebugFlag() {
		// Both getters fall back to a default (false here, -1 for the area ID) when no "bossDebug"
		// entry exists, and they pass the same value to obtain as its default.
		var parcels = Depot.instance ().get(
			"bossDebug",
			false
		);
		if (parcels != null) {
			return parcels.get (
				"bossDebugFlag"
			).obtain<bool> (false);
		}
		return false;
	}

	// waterBossイベントデバッグのエリアIDの取得.
	static public int getBossDebugAreaId() {
		var parcels = Depot.instance ().get(
			"bossDebug",
			false
		);
		if (parcels != null) {
			return parcels.get (
				"bossDebugAreaId"
			).obtain<int> (-1);
		}
		return -1;
	}

	// waterBossイベントデバッグのエリアIDの設定.
	static public void setBossDebugAreaId(Toggle t) {
		// デバッグのトグル情報を取得し、それを整数化して保存.
		if (t.isOn == true) {
			Text value = t.GetComponentInChildren<Text>();
			// Convert.ToInt32 throws FormatException when the label is not a whole number, and
			// returns 0 for a null string.
			int areaId = System.Convert.ToInt32(value.text);

			Depot.instance ().add (
				"bossDebug",
				Parcel.create<int> (
					"bossDebugAreaId", areaId
				)
			);
		}
	}

	static public void setBossDebugAreaId(int areaId) {
		Depot.instance ().add (
			"bossDebug",
			Parcel.create<int> (
				"bossDebugAreaId", areaId
			)
		);
	}
}
