/*
 * Sends the dragon surrender request for one appearId. executeDragonRetire starts getCoroutine on
 * the caller's MonoBehaviour, which sets appearId and waits on decopriBaseApi.getCoroutine. It
 * then passes the cast response, a result flag plus a message, to the callback with a null error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dragonRetireApi : decopriBaseApi {
	public class _getDragonRetireRequestBody:decopriBaseApi.requestBase{
		public int appearId;
		public string getMethodName(){ return "executeDragonSurrender";}
	}
	public class _getDragonRetireResponseBody{
        public bool result;
        public String message;
    }
	public static void executeDragonRetire(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, appearId, callback));
	}
    /// <summary>
    /// Public like the relief version, so another coroutine can yield on it; the callback still
    /// runs only at its end, and m must stay active until then.
    /// </summary>
    public static IEnumerator getCoroutine(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody>> callback){
        decopriBaseApi.requestBaseStruct<dragonRetireApi._getDragonRetireRequestBody> req = new decopriBaseApi.requestBaseStruct<dragonRetireApi._getDragonRetireRequestBody>();
		req._params.body.appearId = appearId;
        IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<dragonRetireApi._getDragonRetireRequestBody>,decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody>>(req, null, null, 0f, false, false, true, 0f);
        // Yielding the started Coroutine suspends this method until the inner request coroutine
        // has fully finished, so Current is read only afterwards.
        yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody>;
        callback(null, result);
    }
}
