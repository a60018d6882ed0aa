/*
 * Sends an exception report as an API request. sendException starts a coroutine on the given
 * MonoBehaviour that puts the class name, method name and message into a request body and waits
 * for decopriBaseApi.getCoroutine. It then returns the result flag and msg through the callback
 * with a null error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class exceptionSendApi : decopriBaseApi {

	public class _sendExceptionRequestBody:decopriBaseApi.requestBase{
		public string exceptionMsg;
		public string className;
		public string methodName;
		public virtual string getMethodName(){ return "sendException";}
	}

	public class _sendExceptionResponseBody{
		public bool result;
		public string msg;
	}

	/// <summary>
	/// Arguments arrive as className, methodName, exceptionMsg, which differs from the body's field
	/// order; all three are strings, so a swapped positional call still compiles and sends the
	/// values in the wrong fields.
	/// </summary>
	public static void sendException(MonoBehaviour m,string className,string methodName,string exceptionMsg,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exceptionSendApi._sendExceptionResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, className,methodName,exceptionMsg, callback));
	}

	private static IEnumerator getCoroutine(MonoBehaviour m,string className,string methodName,string exceptionMsg,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exceptionSendApi._sendExceptionResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<exceptionSendApi._sendExceptionRequestBody> req = new decopriBaseApi.requestBaseStruct<exceptionSendApi._sendExceptionRequestBody>();
		req._params.body.exceptionMsg = exceptionMsg;
		req._params.body.className = className;
		req._params.body.methodName = methodName;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_sendExceptionRequestBody>,responseBaseStruct<_sendExceptionResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<exceptionSendApi._sendExceptionResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<exceptionSendApi._sendExceptionResponseBody>;
		callback(null, result);
	}
}
