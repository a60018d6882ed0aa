/*
 * Registers AudioClips with an assigned sound system, either a single clip directly or by loading
 * each path in soundDataPathList as an asset bundle. The coroutine load walks the list in order
 * and prefixes each path with a fixed bundle folder. It then waits for
 * AssetBundleManager.getAssetBundle, takes the bundle's first asset as the clip and passes it to
 * entryClipData at volume 1. Progress and completion are reported through the two delegates, and
 * errors through onDownloadError. Nothing here plays sound, and Unload empties the system's clip
 * list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// デコプリーン用のサウンドマネージャです。
/// サウンドファイルをAssetBundleから取得し、SoundBaseSystemに登録する機能を提供しています。
/// 再生に関しては行いません。
/// </summary>
public class DecopriSoundManager : MonoBehaviour
{
	public delegate void loadedDelegate ();

	/// <summary>
	/// current counts only bundles that were registered, while total is the length of the path
	/// list.
	/// </summary>
	public delegate void downloadedDelegate(int current,int total);
	[SerializeField]
	private SoundBaseSystem soundSystem;
    
	/// <summary>
    /// 動的ロードの際、ロードするサウンドのパスを登録します。
    /// ロード時にこのパスからアセットバンドルをロードします。
    /// ロードに成功した場合、サウンドシステムにサウンドファイルが登録されます。
    /// </summary>
	[SerializeField]
    private List<string> soundDataPathList;

    /// <summary>
    /// サウンドデータパスを登録します。
    /// </summary>
    /// <param name="path">動的サウンドパス</param>
    public void addSoundDataPath(string path)
    {
        soundDataPathList.Add(path);
    }

    /// <summary>
    /// サウンドデータパスを、リストで登録します。
    /// </summary>
    /// <param name="pathList">動的サウンドパス配列</param>
    public void setSoundDataPathList(List<string> pathList)
    {
        // Keeps the caller's list object, so later changes made by the caller, by addSoundDataPath
        // or by clearSoundDataPath affect both.
        soundDataPathList = pathList;
    }

    /// <summary>
    /// サウンドデータパスをクリアします。
    /// </summary>
    public void clearSoundDataPath()
    {
        soundDataPathList.Clear();
    }

    /// <summary>
    /// サウンドデータを持っているかどうか
    /// </summary>
    /// <returns><c>true</c> サウンドデータがある <c>false</c> サウンドデータがない</returns>
    public bool hasSoundData()
    {
       return soundDataPathList != null && soundDataPathList.Count > 0;
    }

    /// <summary>
    /// 指定したサウンドが登録済みかどうか
    /// </summary>
    /// <returns><c>true</c> 指定サウンドデータがある <c>false</c> 指定サウンドデータがない</returns>
    /// <param name="soundName">サウンド名</param>
    public bool hasSoundData(string soundName)
    {
        // Compares against the stored paths, so soundName must equal a path entry exactly. Find
        // returns null when nothing matches.
        bool result = soundDataPathList != null &&  soundDataPathList.Find(s=>s.Equals(soundName)) != null;
        return result;
    }

	/// <summary>
    /// 指定したオーディオクリップをロードします。
    /// </summary>
    /// <param name="audioClip">Audio クリップ</param>
    /// <param name="isLoopPlay">If set to <c>true</c> is loop play.</param>
	public void load (
        AudioClip audioClip
    ,   bool isLoopPlay = true
    )
    {
		// The clip's own name becomes the sound name. If that name is already registered,
		// entryClipData leaves the existing entry unchanged.
		soundSystem.entryClipData (new AudioClipData(audioClip.name, audioClip, 1.0f, isLoopPlay));
	}


    /// <summary>
    /// サウンドファイルをAssetBundleをダウンロードします。
    /// ダウンロードに成功した場合、サウンドシステム側に登録される処理を行います。
    /// 
    /// ダウンロードの成否に関わらずコールバック（onDownloaded）は呼ばれます
    /// </summary>
    /// <param name="onLoaded">全体ダウンロードが完了した際のコールバック</param>
	/// <param name="onDownloaded">１つ画像のオーディオデータダウンロードした際呼ばれるコールバック</param>
	/// <param name="isLoopPlay">何もデータ情報がない場合のループ再生を行うか trueで行う。再生側でいじると成功するときもある。</param>
	/// <param name="onDownloadError">ダウンロード失敗の際のコールバック: 処理が止まることはない。</param>
    /// <param name="breakOnError">エラーが発生したらダウンロードを中止するかどうか</param>
    /// <param name="forceUnload">キャッシュされているバンドルを捨てて、改めてダウンロードする</param>
	public IEnumerator load (
        loadedDelegate onLoaded = null
    , downloadedDelegate onDownloaded = null
    , bool isLoopPlay = true
    , Action<string> onDownloadError=null
    , bool breakOnError = false
    , bool forceUnload = false
    )
    {
        //サウンドファイルを、指定されたパスすべてロードする
        int total = this.soundDataPathList.Count;
        // Only registered bundles raise current, so after failed paths current can end below
        // total.
        int current = 0;
        foreach(string path in this.soundDataPathList){
            
			//ロードパスは強制的にAndroidから取得 エディタ上はFilePathLoaderにて変更される
			string loadPath = "AssetBundles/Android/"
				+ path;
			
			//ダウンロード・ロードエラーハンドリング
			bool downloadError = false;

			//エラー時にフラグを立てて元のアクションを呼ぶ。
			Action<string> onError = delegate(string e) {
				downloadError = true;
				if(onDownloadError != null){
					onDownloadError (e);
				}
			};
			IEnumerator coroutine = AssetBundleManager.getAssetBundle (loadPath, onError, forceUnload);
			// After the nested coroutine finishes, the bundle is read from the enumerator's
			// Current, which holds the last value it yielded.
			yield return base.StartCoroutine(coroutine);
            if (downloadError){
                // With breakOnError, the coroutine ends here and onLoaded is not called. Otherwise
                // it goes on, and a null bundle is skipped without counting.
                if ( breakOnError ){
                    yield break;
                }
            }
			
            //ロードしたアセットバンドルをサウンドシステムに登録
            AssetBundle bundle = coroutine.Current as AssetBundle;
            if (bundle != null) {
                
                // Only the first asset name of each bundle is loaded. If that asset is not an
                // AudioClip, the cast yields null and the entry is registered with null in place
                // of the clip.
                AssetBundleRequest request = bundle.LoadAssetAsync (bundle.GetAllAssetNames () [0]);
                Debug.Log("bundle.LoadAssetAsync ()");
                yield return request;
                Debug.Log("bundle.LoadAssetAsync () Done");
                
                UnityEngine.Object data =	request.asset;
                
                soundSystem.entryClipData (new AudioClipData(data.name, data as AudioClip, 1.0f, isLoopPlay));
                Debug.Log("soundSystem.entryClipData Done");

				current++;
				if (onDownloaded != null)
					onDownloaded (current, total);
       		}
		}
        
        //完了通知
		if (onLoaded != null) {
			// Runs after the loop finishes, including when some paths failed and breakOnError was
			// off.
			onLoaded ();
		}
	}

	//アンロードする
	public void Unload ()
	{
		// Clears every registered clip in the system, including clips that this manager did not
		// load.
		soundSystem.clearClipData ();
	}
	
}
