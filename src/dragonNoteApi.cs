/*
 * Fetches the dragon note data for one appearId. getDragonNote starts a coroutine on the given
 * MonoBehaviour that sets appearId in a new request body and waits for
 * decopriBaseApi.getCoroutine. It then passes the response, with its surrender text, can_surrender
 * flag and noteApi.noteInfo list, to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dragonNoteApi : decopriBaseApi {
	public class _getDragonNoteRequestBody:decopriBaseApi.requestBase{
		public int appearId;
		public virtual string getMethodName(){ return "getDragonNote";}
	}
	public class _getDragonNoteResponseBody{
        public string surrender_message;
        public bool can_surrender;
		public List<noteApi.noteInfo> note_info;
	}
	public static void getDragonNote(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonNoteApi._getDragonNoteResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, appearId, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m,int appearId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<dragonNoteApi._getDragonNoteResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<dragonNoteApi._getDragonNoteRequestBody> req = new decopriBaseApi.requestBaseStruct<dragonNoteApi._getDragonNoteRequestBody>();
		req._params.body.appearId = appearId;
		// This passes true as the fifth argument, as the exchange and friend calls do, where the
		// dragon log, relief and retire calls pass false.
		IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<dragonNoteApi._getDragonNoteRequestBody>,decopriBaseApi.responseBaseStruct<dragonNoteApi._getDragonNoteResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		// The callback receives null as its result if Current is of another type, and always null
		// as its error.
		decopriBaseApi.responseBaseStruct<dragonNoteApi._getDragonNoteResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<dragonNoteApi._getDragonNoteResponseBody>;
		callback(null, result);
	}

}
