/*
 * Sends the dragon event relief request for one appearId and reports a result flag and a message.
 * executeDragonRelief starts getCoroutine on the caller's MonoBehaviour, which builds the request
 * and waits for decopriBaseApi.getCoroutine to finish. It then casts Current to the response type
 * and calls back with a null error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dragonReliefApi : decopriBaseApi {
	public class _getDragonReliefRequestBody:decopriBaseApi.requestBase{
		public int appearId;
		public string getMethodName(){ return "executeDragonEventRelief";}
	}
	public class _getDragonReliefResponseBody{
        public bool result;
        public String message;
    }
	public static void executeDragonRelief(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, appearId, callback));
	}
    /// <summary>
    /// This method is public, so a caller already running a coroutine can yield on it directly
    /// instead of going through executeDragonRelief; the inner request is still started on m, so m
    /// has to stay active until the callback runs.
    /// </summary>
    public static IEnumerator getCoroutine(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody>> callback){
        decopriBaseApi.requestBaseStruct<dragonReliefApi._getDragonReliefRequestBody> req = new decopriBaseApi.requestBaseStruct<dragonReliefApi._getDragonReliefRequestBody>();
		req._params.body.appearId = appearId;
        IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<dragonReliefApi._getDragonReliefRequestBody>,decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody>>(req, null, null, 0f, false, false, true, 0f);
        yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody>;
        callback(null, result);
    }
}
