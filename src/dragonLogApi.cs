/*
 * Fetches one page of dragon battle log entries. getDragonLog starts a coroutine on the caller's
 * MonoBehaviour. That coroutine copies the four arguments into a request body, waits for
 * decopriBaseApi.getCoroutine to finish and passes the typed response to the callback; the
 * response's entries reuse battleLogApi.battleLog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dragonLogApi : battleLogApi{

    public class _getDragonLogRequestBody:decopriBaseApi.requestBase{
		public int appearId;
		public int perPage;
		public int offsetId;
		public string NewOrOld;
		public virtual string getMethodName(){ return "getDragonBattleLog";}
	}
	public class _getDragonLogResponseBody{
		public List<battleLogApi.battleLog> btl_logs;
        public int maxLines;
	}
	/// <summary>
	/// Returns at once, and the callback fires later; it never fires if m is destroyed or its
	/// GameObject is deactivated first, because Unity stops the coroutine then.
	/// </summary>
	public static void getDragonLog(MonoBehaviour m,int appearId,int perPage,int offsetId,string newOrOld,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonLogApi._getDragonLogResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, appearId,perPage,offsetId,newOrOld, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m,int appearId,int perPage,int offsetId,string newOrOld,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonLogApi._getDragonLogResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<dragonLogApi._getDragonLogRequestBody> req = new decopriBaseApi.requestBaseStruct<dragonLogApi._getDragonLogRequestBody>();
		req._params.body.appearId = appearId;
		req._params.body.perPage = perPage;
		req._params.body.offsetId = offsetId;
		req._params.body.NewOrOld = newOrOld;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<dragonLogApi._getDragonLogRequestBody>,decopriBaseApi.responseBaseStruct<dragonLogApi._getDragonLogResponseBody>>(req, null, null, 0f, false, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		// The as cast gives null when Current is not this response type, and the error argument
		// below is passed as null, so callers must test result itself.
		decopriBaseApi.responseBaseStruct<dragonLogApi._getDragonLogResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<dragonLogApi._getDragonLogResponseBody>;
		callback(null, result);
	}
}
