/*
 * Fetches the server's asset bundle list, where each entry carries a path, version, md5 and cache
 * flag, along with a list of removed bundle names. The list is passed to a callback from a
 * coroutine run on the given MonoBehaviour.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class assetBundleApi : decopriBaseApi
{
	public class _getAssetBundleListRequestBody : requestBase
	{
		public string getMethodName()
		{
			return "getAssetBundleList";
		}
	}
	
	public class bundleInfo
	{
		public string path;
		public int version;
		public string md5;
		public bool cache;
	}
	
	public class _getAssetBundleListResponseBody
	{
		public List<bundleInfo> assetBundleList;
		public List<string> removedAssetBundleList;
	}
	
	public static void getAssetBundleList(MonoBehaviour m, Action<error, responseBaseStruct<_getAssetBundleListResponseBody>> callback)
	{
		m.StartCoroutine(getAssetBundleListCoroutine(m, callback));
	}
	public static IEnumerator getAssetBundleListCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getAssetBundleListResponseBody>> callback)
	{
		requestBaseStruct<_getAssetBundleListRequestBody> req = new requestBaseStruct<_getAssetBundleListRequestBody>();
		
		// Unlike the area and route calls, this one passes false as the fifth argument; every
		// other setting is the same.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getAssetBundleListRequestBody>, responseBaseStruct<_getAssetBundleListResponseBody>>(req, null, null, 0f, false, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		
		responseBaseStruct<_getAssetBundleListResponseBody> result = coroutine.Current as responseBaseStruct<_getAssetBundleListResponseBody>;
		
		// The error argument is always null here. A Current of another type reaches the callback
		// as a null result.
		callback(null, result);
	}
}
