/*
 * Drives the title screen from startup to MyPage. Start sends analytics events, fades the black
 * cover out through iTween, sets up the splash truck and skeleton avatar, and runs
 * startInitializing. That coroutine asks the server whether a tutorial user exists before it
 * reveals the tap button. Tapping runs gotoMypage, which fetches the asset bundle list, downloads
 * changed bundles into the temporary cache, deletes dropped files and stores the list in
 * PlayerPrefs. It then plays the first tutorial, loads MyPage and unloads this scene. The fields
 * total, current and downloadFailed are shared between these coroutines and the progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;
using LitJson;
using UnityEngine.UI;
using game.common;
using Debug = UnityEngine.Debug;

/// <summary>
/// 実質のスプラッシュ画面
/// </summary>
public class Splash : MonoBehaviour {
	public GameObject initializingObject;
	public GameObject tapScreenButton;
	public GameObject downloadProgress;
	public GameObject debugButton;
	public UnityEngine.UI.Text info;
	public UnityEngine.UI.Image fill;
	[SerializeField]
	private Button splashButton;
	
	/// <summary>
	/// total is the number of bundles in the current list. current counts processed entries,
	/// meaning cached bundles handled plus deleted files, and together the two set fill.fillAmount.
	/// </summary>
	private int	total;
	private int	current;
	/// <summary>
	/// Set by downloadAsset on any download error and never cleared here; while it is set,
	/// processBundleList does not save the new list.
	/// </summary>
	private bool downloadFailed;

	[SerializeField]
	private Image fadePanel;

	[SerializeField]
	private TruckManager.TruckParts truckParts;

	[SerializeField]
	private AvatarManager.AvatarParts avatarParts;

	[SerializeField]
	private GameObject truckTarget;

	[SerializeField]
	private TruckController truckController;

	[SerializeField]
	private GameObject blackCanvas;

	private void Awake() {
	}

	void Start () {
		Apsalar.SetAllowAutoIAPComplete(true);
		UrlSchemeReceiver.StartAndroidUrlScheme ();
		Apsalar.SendEvent ("start");

		AppsFlyer.trackRichEvent("start", new Dictionary<string, string>());

		// The UI camera depth stays raised while the splash is shown and is set back to 1.0 once
		// MyPage is ready.
		Persistent.setUICameraDepth (2.1f);

		fill.fillAmount = 0;

		tapScreenButton.SetActive (false);
		downloadProgress.SetActive (false);

		StartCoroutine (startInitializing());

		NativeUtils nu = NativeUtils.Instance;
		info.text =
			"App version: " + nu.GetAppVersion () + "\n"
			+ "Build: "+ nu.GetBuildNumber() + "\n"
			+ "ID: " + Constants.deviceId;
		SceneManager.UnloadScene ("splashLogo");

		fadePanel.color = Color.black;
		// Fades fadePanel's alpha from 1 to 0 after half a second, calling OnUpdateAlpha at each
		// step.
		iTween.ValueTo(this.gameObject, iTween.Hash(
		   "delay", 0.5f,
		   "to", 0f,
		   "from", 1.0f,
		   "onUpdate", "OnUpdateAlpha"
		));

		// splashシーンのトラックオブジェクトを生成して骸骨アバターを用意
		truckController.initialize(truckParts);

		// スプラッシュ画面の骸骨アバターを取得する
		AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.EnemyAvatar, avatarParts, avatar => {
	    	// 骸骨アバターを生成する
			truckController.setAvatar(avatar);
		});

		// スプラッシュ専用の赤トラックを取得する
		TruckManager.Instance.GetTruckObject(TruckManager.TruckType.SplashTruck, truck => {
            // Passing false keeps the truck's local transform, placing it relative to truckTarget.
            truck.transform.SetParent (truckTarget.transform ,false);
		});
	}

	/// <summary>
	/// シーンのフェードアウト
	/// </summary>
	private void OnUpdateAlpha(float alpha) {
		if (fadePanel == null)
			return;
		fadePanel.color = new Color (0,0,0,alpha);
		// Once alpha drops below 0.1 the Image is destroyed; Unity's null comparison above then
		// makes the remaining iTween updates do nothing.
		if (alpha < 0.1f){
			Destroy (fadePanel);
		}
	}

    /// <summary>
    /// スプラッシュ開始
    /// </summary>
    /// <returns></returns>
    IEnumerator startInitializing() {
        // ここでチュートリアルユーザーが存在するかどうか取得する
        yield return StartCoroutine(checkUserExists());

		initializingObject.SetActive (false);
		tapScreenButton.SetActive (true);

        yield return null;
	}

	/// <summary>
	/// チュートリアルユーザーが存在するか
	/// </summary>
	/// <returns></returns>
	private IEnumerator checkUserExists() {
        // executeTutorialの初期化
		bool executeTutorial = false, userExists = false;

        // チュートリアルユーザーが存在するか
        yield return StartCoroutine(tutorialApi.userExistsCoroutine(this, (decopriBaseApi.responseBaseStruct<tutorialApi._userExistsResponseBody> result) => {
            // Only a response without an error sets the flags. Otherwise both stay false, so no
            // tutorial is flagged and sub-tutorial states are not fetched.
            if (result.result.error == null) {
                executeTutorial = !result.result.body.result;
                userExists = result.result.body.result;
            }
        }));

        if (userExists) 
        {
            yield return StartCoroutine(InterScenarioModeController.GetScenarioModeController().GetSubTutorialStates());
        }

        ScenarioModeController.GetScenarioModeController().SetExecuteTutorial(executeTutorial);

		//ScenarioModeSceneを破棄
		var scenarioModeScene = GameObject.Find("ScenarioModeScene");
		if(scenarioModeScene != null){
			Destroy(scenarioModeScene);
		}

		// This runs after the user check, so the analytics user ID is set before the tap button
		// appears.
		AppsFlyer.setCustomerUserID(decopriBaseApi.getUserId());
    }

	/// <summary>
	/// Raises the tap screen event.
	/// アセットバンドル読み込みといろいろ
	/// </summary>
	public void onTapScreen () {
		// 連打防止
		splashButton.enabled = false;

		tapScreenButton.SetActive (false);
		downloadProgress.SetActive (true);
		StartCoroutine (gotoMypage());
	}

	/// <summary>
	///	開始
	/// </summary>
	IEnumerator gotoMypage() {
		assetBundleApi._getAssetBundleListResponseBody response = null;
		// The callback stores the body, and the loop below keeps waiting until it has done so; a
		// response that never arrives leaves this coroutine waiting.
		yield return assetBundleApi.getAssetBundleListCoroutine(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<assetBundleApi._getAssetBundleListResponseBody> res) => {
			response = res.result.body;

			//   debugモードのときにDebugシーンへ遷移ボタン出現処理
			if (res.result.header.debug) {
					debugButton.SetActive (true);
            }
        });

		while (response == null) {
			yield return null;
		}

		UnityEngine.Debug.Log ("removed = " + response.removedAssetBundleList.Count);
		UnityEngine.Debug.Log ("assets = " + response.assetBundleList.Count);

		// Every listed bundle counts toward total, both cached ones to check or download and
		// uncached ones queued for deletion.
		total = response.assetBundleList.Count;

		AssetBundleManager.SetAssetBundleList (response.assetBundleList);

		bool complete = false;
		yield return StartCoroutine (processBundleList (response, () => {
			complete = true;
		}));
		while (!complete) {
			yield return null;
		}
		// A new user's first tutorial plays over the title before MyPage opens.
		yield return StartCoroutine (ScenarioModeController.GetScenarioModeController ().ExecuteFirstTutorial ());
		
		blackCanvas.SetActive (true);	    
		var BlackPanel = GameObject.Find ("BlackCanvas/BlackPanel");
		BlackPanel bp = BlackPanel.GetComponent<BlackPanel> ();
		bool myPageIsReady = false;
		Stopwatch sw = new Stopwatch ();
		sw.Start ();
		// Waits one second of real time, measured by the stopwatch, with BlackCanvas shown before
		// MyPage starts loading.
		while (sw.ElapsedMilliseconds < 1000) {
			yield return null;
		}
		sw.Stop ();
		// The callback sets myPageIsReady, and the depot entry, camera depth and shared-scene
		// update below run only after it has fired.
		SceneUtils.Instance.LoadScene("MyPage", SceneUtils.SceneEffectType.none, String.Empty, false, true, () => {
			myPageIsReady = true;
		});
		while (!myPageIsReady) {
			yield return null;
		}
		
		// ラストシーンとして保持しておく(リンクボタンから戻る場合に使用)
		var depot = game.common.ISingleton<game.common.delivery.Depot>.instance ();
		depot.add ("LastSceneForLinkButton", game.common.delivery.Parcel.create<string> ("sceneName", "MyPage"));
		Persistent.setUICameraDepth (1.0f);
		game.common.MonoSingleton<SharedScene>.instance().ForceUpdate("MyPage");

		TruckManager.Instance.OnLevelWasLoaded(-1);
		// Splash is unloaded last, after MyPage and the shared state are in place.
		SceneManager.UnloadScene("Splash");
	}

	public void onDebugButtonDown () {
		SceneUtils.Instance.LoadScene("Debug", SceneUtils.SceneEffectType.fade);
	}

	/// <summary>
	/// アセットバンドルのファイル名からbundleInfoオブジェクトを返す
	/// </summary>
	private assetBundleApi.bundleInfo getBundleInfoFromFilename(List<assetBundleApi.bundleInfo> list, string path){
		// Matches on file name only, ignoring directories: a/x.unity3d matches b/x.unity3d. It
		// returns the first match, or null when the file is not in the old list.
		if (list == null) {
			return null;
		}
		foreach (var item in list) {
			string filename_1 = Path.GetFileName(path);
			string filename_2 = Path.GetFileName(item.path);
			if(filename_1 == filename_2){
				return item;
			}
		}
		Debug.Log(path + " is new file!");
		return null;
	}

	/// <summary>
	/// アセットバンドルファイルが存在するかどうか
	/// </summary>
	private bool exist(string path){
		string filename = Path.GetFileName(path);
		// Cached bundles lie flat in temporaryCachePath under their file name, the same layout
		// that downloadAsset writes.
		string fullpath = Application.temporaryCachePath + "/" + filename;
		return File.Exists (fullpath);
	}

	/// <summary>
	/// アセットバンドルファイルの削除
	/// </summary>
	private void delete(string path){
		string filename = Path.GetFileName(path);
		string fullpath = Application.temporaryCachePath + "/" + filename;
		File.Delete (fullpath);
	}

	/// <summary>
	/// Processes the bundle list.
	/// </summary>
	/// <returns>The bundle list.</returns>
	IEnumerator processBundleList (assetBundleApi._getAssetBundleListResponseBody body, System.Action callback = null) {
		// This is the list saved as JSON at the end of an earlier run with no failed download. If
		// it is empty, no old versions are known, so every cached bundle is downloaded.
		var old_json_str = PlayerPrefs.GetString (Constants.PlayerPrefsKeys.CurrentAssetBundleListKey);
		assetBundleApi._getAssetBundleListResponseBody oldAssetBundleList = null;

		if (old_json_str != null && old_json_str != string.Empty) {
			oldAssetBundleList = JsonMapper.ToObject<assetBundleApi._getAssetBundleListResponseBody> (old_json_str);
		}


		float updateTime = Time.realtimeSinceStartup;
		float startTime = updateTime;

		HashSet<string> filesToDelete = new HashSet<string> ();

		foreach (var info in body.assetBundleList) {
			if (!info.cache) {
				// 削除リストに登録
				filesToDelete.Add (info.path);
			} else {
				assetBundleApi.bundleInfo old_info = null;
				if (oldAssetBundleList != null) {
					old_info = getBundleInfoFromFilename (oldAssetBundleList.assetBundleList, info.path);
				}

				bool isExist = exist (info.path);
				bool checkVersion = true;
				// A download is skipped only when the file exists and the old list has it at the
				// same or a higher version. Example: new version 5 with old 5 and the file present
				// is skipped; new version 6 downloads; a missing file downloads whatever the
				// versions.
				if (old_info != null && info.version <= old_info.version) {
					checkVersion = false;
				}

				if (!isExist || checkVersion) {
					Debug.Log("Download " + Constants.Urls.CDNUrl + info.path);
					yield return StartCoroutine (downloadAsset (Constants.Urls.CDNUrl + info.path));
					Debug.Log("Done!");
				}else{
					Debug.Log("Skip " + info.path);
				}

				++current;
			}
			// Example: 12 processed of 40 gives 0.3. Entries without cache do not advance current
			// in this loop; they are counted during deletion.
			fill.fillAmount = (float)current / (float)total;

			// block 対策
			var time = Time.realtimeSinceStartup;
			// Yields at most about once per 1/30 second of real time, so long runs of skipped
			// entries do not hold a single frame.
			if( time - updateTime > ( 1.0f / 30.0f ) )
			{
				updateTime = time;
				yield return null;
			}
		}

		bool operating = true;
		string temporaryCachePath = Application.temporaryCachePath;
		// Deletion runs on a worker thread. The cache path is read on the main thread beforehand,
		// and the loop below polls operating each frame while current keeps the bar moving.
		new Thread (
			new ParameterizedThreadStart (
				(object o) => {
			foreach (var path in filesToDelete) {
				string filename = Path.GetFileName (path);
				string fullpath = temporaryCachePath + "/" + filename;
				if (File.Exists (fullpath)) {
					Debug.Log ("deleting " + fullpath);
					File.Delete (fullpath);
				}
				++current;
			}
			operating = false;
		})).Start ();

		while (operating) {
			// block 対策
			var time = Time.realtimeSinceStartup;
			if( time - updateTime > ( 1.0f / 30.0f ) )
			{
				updateTime = time;
			}
			fill.fillAmount = (float)current / (float)total;
			yield return null;
		}

		// make sure the progress bar hits 100%
		yield return null;

		Debug.Log ("processed " + total + " files.");

		Dictionary<string,object> dic = new Dictionary<string, object> ();
		dic.Add ("event_name", "load_time");
		dic.Add ("load_time", Time.realtimeSinceStartup - startTime);
		TreasureDataManager.AddEvent (dic);

		// 不要ファイルの削除
		foreach (var filename in body.removedAssetBundleList) {
			// Each file in removedAssetBundleList is deleted by file name in the cache;
			// File.Delete does nothing when the file is absent.
			delete (filename);
		}

		// 現在のJsonの保存。                                       
		string json_str = string.Empty;
		operating = true;
		// JSON serialization of the body also runs on a worker thread, with the same polling wait
		// afterwards.
		new Thread (
			new ThreadStart(
				() => { 
					json_str = JsonMapper.ToJson (body);
					operating = false;
				}
			)
		).Start ();

		while (operating) {
			yield return null;
		}

		System.GC.Collect ();

		UnityEngine.Debug.Log ("current json = " + json_str);

		// Saved only after all downloads succeed. An interrupted or failed run keeps the old list, so bundles newer
		// than it are fetched again next time.
		if (!downloadFailed) {
			PlayerPrefs.SetString (Constants.PlayerPrefsKeys.CurrentAssetBundleListKey, json_str);
		}

		if (callback != null) {
			callback ();
		}
	}

	/// <summary>
	/// StreamingAssetsにある送信用スクリーンショット画像を
	/// 送信用ディレクトリに保存する。
	/// </summary>
	private void SaveUnsentScreenshots()
	{
		// アバター画像
		// 画像は男と女がいるけど、とりあえず適当に選択
		var avatarFileNames = new string[] {
			"male_avatar_angle1.png", "female_avatar_angle1.png"
		};
		// Picks one of the two avatar images at random, because Next(0, 2) returns 0 or 1.
		SaveUnsentScreenshotFile(avatarFileNames[new System.Random().Next(0, avatarFileNames.Length)],"avatar","angle1");

		// トラック画像
		SaveUnsentScreenshotFile("track_angle1.png","truck","angle1");
		SaveUnsentScreenshotFile("track_angle2.png","truck","angle2");

		// 送信済みフラグをリセット
		ScreenshotManager.SetAvatarScreenshotSendState("angle1",false);
		ScreenshotManager.SetTruckrScreenshotSendState("angle1",false);
		ScreenshotManager.SetTruckrScreenshotSendState("angle2",false);
	}

	/// <summary>
	/// 送信用ディレクトリにスクリーンショット画像を送信用に保存する。
	/// </summary>
	private void SaveUnsentScreenshotFile(string fileName, string category,string type)
	{
		// スクリーンショットファイル
		string path = Application.streamingAssetsPath + "/" + fileName;
		// Reads the StreamingAssets file into a buffer sized to the file's length.
		FileStream sourceStream = new FileStream(path, FileMode.Open, FileAccess.Read);
		byte[] sourceBuffer = new byte[sourceStream.Length];
		sourceStream.Read(sourceBuffer, 0, sourceBuffer.Length);
		sourceStream.Close();
		
		// 送信用ファイル名
		var sendFileName = ScreenshotManager.CreateSendFileName(decopriBaseApi.getUserId(), category, type);
		ImageCacheManager.SaveUnsentScreenshot(sendFileName, sourceBuffer);
	}

	/// <summary>
	/// Downloads the asset.
	/// </summary>
	/// <returns>The asset.</returns>
	/// <param name="url">URL.</param>
	IEnumerator downloadAsset (string url) {
		string filename = Path.GetFileName(url);
		// A download is written to a ____name____ temporary file first and moved over the real
		// name only after the write; an error exits before writing, so the previous cached copy
		// stays in place.
		string desttmppath = Application.temporaryCachePath + "/____" + filename + "____";
		string destpath = Application.temporaryCachePath + "/" + filename;

		var www = new WWW (url);
		while (!www.isDone) {
			yield return null;
		}

		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("Download error " + url + " : " + www.error);
			downloadFailed = true;
			yield break;
		}

		File.WriteAllBytes (desttmppath, www.bytes);

		// Move
		File.Delete (destpath);
		File.Move (desttmppath, destpath);
	}

	/// <summary>
	/// Md5s from file.
	/// </summary>
	/// <returns>The from file.</returns>
	/// <param name="path">Path.</param>
	private string md5_from_file(string path ){
		// Hashes the cached copy found by file name. An UnauthorizedAccessException gives an empty
		// result; other exceptions reach the caller after the finally block has closed the stream.
		string filename = Path.GetFileName (path);
		string fullpath = Application.temporaryCachePath + "/" + filename;

		FileStream fs = null;
		MD5CryptoServiceProvider cryptoProvider =new MD5CryptoServiceProvider();
		string result = string.Empty;
		try{
			fs = new FileStream (fullpath, FileMode.Open, FileAccess.Read, FileShare.Read);
			// ファイル読み込み＆ハッシュ値の計算
			byte[] hashValue = cryptoProvider.ComputeHash (fs);

			// 計算後のハッシュ値全表示
			StringBuilder sb = new StringBuilder ();
			foreach(byte b in hashValue) {
				// x2 writes each byte as two lowercase hex digits, so the 16 MD5 bytes become 32
				// characters.
				sb.Append (b.ToString ("x2"));
			}
			Debug.Log (sb);
			result = sb.ToString ();
		}catch (UnauthorizedAccessException ex) {
			System.Console.WriteLine (ex.Message);
			result = string.Empty;
		}finally {
			cryptoProvider.Clear ();
			if (fs != null) {
				fs.Close ();
			}
		}
		return result;
	}
}
