using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using System.IO;
using System;
using System.Text.RegularExpressions;

public static class AssetBundleManager {
	
    /// <summary>
    /// Per-key record whose isLoading stays true from insertion until the load finishes or fails,
    /// while assetBundle is still null.
    /// </summary>
    class AssetBundleRef {
        public AssetBundle assetBundle;
        public int version;
        public string url;
        public bool isLoading;

        public AssetBundleRef(string strUrlIn, int intVersionIn) {
            url = strUrlIn;
            version = intVersionIn;
        }
    };
	
	
	private static List<assetBundleApi.bundleInfo> _assetBundleList;
    static Dictionary<string, AssetBundleRef> dictAssetBundleRefs;
    static AssetBundleManager() {
        dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
    }	
	
    /// <summary>
    /// True while any entry is mid-load; every entry is checked on each read.
    /// </summary>
    public static bool isLoading {
        get {
            foreach(KeyValuePair<string, AssetBundleRef> item in dictAssetBundleRefs) {
                if (item.Value.isLoading) {
                    return true;
                }
            }
            return false;
        }
    }
	
	public static void SetAssetBundleList(List<assetBundleApi.bundleInfo> list) {
		_assetBundleList = list;
	}	
	
	/// <summary>
	/// Reads PlayerPrefs only when no list has been set yet, then keeps the parsed list for later
	/// calls.
	/// </summary>
	private static List<assetBundleApi.bundleInfo> GetAssetBundleList() {
		if (_assetBundleList == null) {
			// バンドル情報を[PlayerPrefs -> Json -> リストオブジェクト]
			assetBundleApi._getAssetBundleListResponseBody rspBody =
				LitJson.JsonMapper.ToObject<assetBundleApi._getAssetBundleListResponseBody>(PlayerPrefs.GetString(Constants.PlayerPrefsKeys.CurrentAssetBundleListKey));
			_assetBundleList = rspBody.assetBundleList;
		}
		return _assetBundleList;
	}
	
	
    public static AssetBundle getAssetBundle(string url, int version) {
        // The key is plain concatenation, so "a.unity3d" with version 3 gives "a.unity3d3".
        string strKeyName = url + version.ToString();
        AssetBundleRef abRef;
        // An entry that is still loading is found here but yields a null bundle.
        if (dictAssetBundleRefs.TryGetValue(strKeyName, out abRef)) {
            return abRef.assetBundle;
        } else {
            Debug.LogError(strKeyName + " is not found in dict.");
        }

        return null;
    }
	
    public static IEnumerator downloadAssetBundle(string url, int version, Action<string> onDownloadError = null, bool forceUnload = false) {

        // Dropping the cached entry first makes the code below load the bundle again.
        if (forceUnload) {
            Unload(url, version);
        }

        string strKeyName = url + version.ToString();
        AssetBundleRef abRef;
        // When the key already exists, this polls every five frames until the entry is removed or
        // no longer loading, then ends without loading; the caller reads the result from the
        // dictionary.
        if (dictAssetBundleRefs.ContainsKey (strKeyName)) {
            while (true) 
            {
                if (!dictAssetBundleRefs.TryGetValue (strKeyName, out abRef) || !abRef.isLoading) {
                    yield break;
                }
                for (int i = 0; i < 5; i++) {
                    yield return null;
                }
            }
        } 
        
        abRef = new AssetBundleRef (url, version);
        abRef.isLoading = true;
        dictAssetBundleRefs.Add (strKeyName, abRef);
        Regex r = new Regex ("^http");
        
        if (r.Match (url).Success) {
            using (WWW www = WWW.LoadFromCacheOrDownload (url, version)) {
                yield return www;
                if (www.error != null) {
                    abRef.isLoading = false;
                    // Removing the entry lets a later call retry and releases any waiters.
                    dictAssetBundleRefs.Remove(strKeyName);                       
                    if(onDownloadError != null) {
                        onDownloadError(www.error);
                    }
                    yield break;
                }
                abRef.assetBundle = www.assetBundle;
                
            }
        } else {
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(url);
            yield return bundleLoadRequest;
            abRef.assetBundle = bundleLoadRequest.assetBundle;
            // LoadFromFileAsync reports failure as a null bundle rather than an error string.
            if (abRef.assetBundle == null) {
                abRef.isLoading = false;
                dictAssetBundleRefs.Remove(strKeyName);
                if(onDownloadError != null) {
                    onDownloadError("Failed to load AssetBundle: " + url);
                }
                yield break;
            }
        }

        //set this item to dictionary
        abRef.isLoading = false;
        // The same object is put back, now with isLoading false, which ends the waiting loop of
        // other callers.
        dictAssetBundleRefs.Remove (strKeyName);
        dictAssetBundleRefs.Add (strKeyName, abRef);
    }

    public static void Unload(string url, int version) {
        string strKeyName = url + version.ToString();
        AssetBundleRef abRef;
        if (dictAssetBundleRefs.TryGetValue(strKeyName, out abRef)) {
            if (abRef.assetBundle != null) {
                // Unload(false) frees the bundle but leaves assets already loaded from it alive.
                abRef.assetBundle.Unload(false);
                abRef.assetBundle = null;
            }
            dictAssetBundleRefs.Remove(strKeyName);
        }
    }
    public static void UnloadAllAssetBundleRefs() {
        // Keys are copied first because Unload removes entries, and changing the dictionary while
        // enumerating it would throw.
        string[] arrStrKeys = new string[dictAssetBundleRefs.Keys.Count];
        dictAssetBundleRefs.Keys.CopyTo(arrStrKeys, 0);
        foreach (string strKey in arrStrKeys) {
            AssetBundleRef abRef;
            dictAssetBundleRefs.TryGetValue(strKey, out abRef);
            Unload(abRef.url, abRef.version);
        }
    }
	
	/// <summary>
	/// ベースURLからの相対パス
	/// </summary>
	/// <returns>The asset bundle info.</returns>
	/// <param name="relativePath">Relative path.</param>
	private static assetBundleApi.bundleInfo GetAssetBundleInfo(string relativePath) {
		// Leading slashes are trimmed for an exact match, so "/ui/a" matches path "ui/a"; failing
		// that, the first entry whose path contains "/" plus the file name is used.
		string path = relativePath.TrimStart(new[]{'/'});
		for(int i = 0; i < GetAssetBundleList().Count(); i++) {
			if(GetAssetBundleList()[i].path == path) {
				return GetAssetBundleList()[i];
			}
		}
		path = Path.GetFileName(relativePath);
		IEnumerable<assetBundleApi.bundleInfo> list = GetAssetBundleList().Where(rec => rec.path.Contains("/" + path));
		if(list.Count() > 0) {
			return list.First();
		}
		
		return null;
	}
	
    public static IEnumerator getAssetBundle(string relativeFilePath, Action<string> onDownloadError = null, bool forceUnload = false) {
		
		string path = string.Empty;
		string fileName = Path.GetFileName(relativeFilePath);
		// A file with the same name in temporaryCachePath wins over the CDN; the dictionary key
		// uses whichever path was chosen, so the two sources are cached separately.
		if (File.Exists(Application.temporaryCachePath + "/" + fileName)) {
			path = Application.temporaryCachePath + "/" + fileName;
		} else {
			path = Constants.Urls.CDNUrl + "/" + relativeFilePath;
		}
		assetBundleApi.bundleInfo info = GetAssetBundleInfo(relativeFilePath);
		if(info == null) {
			Debug.LogError(relativeFilePath + " not found in AssetBundleList!!");
			// An unknown path only logs and yields null; onDownloadError is not called.
			yield return null;
		} else {
			Debug.Log("AssetBundle = " + path);
			yield return downloadAssetBundle(path, info.version, onDownloadError, forceUnload);
			AssetBundle bundle = getAssetBundle(path, info.version);
			// Yielding the bundle exposes it as the coroutine's Current value to the caller.
			yield return bundle;
			if(bundle != null) {
				Debug.Log("BundleName = " + bundle.GetAllAssetNames()[0]);
			}
		}
	}	
	
	/// <summary>
	/// Always uses the temporaryCachePath copy, even if it does not exist, and never forces an
	/// unload.
	/// </summary>
	public static IEnumerator getLocalAssetBundle(string relativeFilePath, Action<string> onDownloadError = null) {
		
		string fileName = Path.GetFileName(relativeFilePath);
		string path = Application.temporaryCachePath + "/" + fileName;
		assetBundleApi.bundleInfo info = GetAssetBundleInfo(relativeFilePath);
		if(info == null) {
			Debug.LogError(relativeFilePath + " not found in AssetBundleList!!");
			yield return null;
		} else {
			Debug.Log("AssetBundle = " + path);
			yield return downloadAssetBundle(path, info.version, onDownloadError);
			AssetBundle bundle = getAssetBundle(path, info.version);
			yield return bundle;
			if(bundle != null) {
				Debug.Log("BundleName = " + bundle.GetAllAssetNames()[0]);
			}
		}
	}
}
