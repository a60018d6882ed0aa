/*
 * Submits a serial code together with a target string and passes the server's reply to the caller.
 * postSerialCode starts a private coroutine that fills both body fields and runs the inherited
 * getCoroutine with the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// シリアルコード入力に関するAPIのラッパー
public class serialCodeApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    // シリアルコード入力
    public class _postSerialCodeRequestBody : requestBase
    {
        public string serialCode;
        public string target;
        public virtual string getMethodName() { return "postSerialCode"; }
    }
    public class _postSerialCodeResponseBody
    {
        public string result;
    }

    // ==========API定義==========
    // ----------シリアルコード入力----------
    public static void postSerialCode(MonoBehaviour m, string serialCode, string target, System.Action<error, responseBaseStruct<_postSerialCodeResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, serialCode, target, callback));
    }
    /// <summary>
    /// Shares the name getCoroutine with the base method; the qualified decopriBaseApi.getCoroutine
    /// call below reaches the base generic method, not this private one.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, string serialCode, string target, System.Action<error, responseBaseStruct<_postSerialCodeResponseBody>> callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_postSerialCodeRequestBody>();
        req._params.body.serialCode = serialCode;
        req._params.body.target = target;

        // レスポンス
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_postSerialCodeRequestBody>, responseBaseStruct<_postSerialCodeResponseBody>>(req, callback, null, 0, false, false, true);
        // The base coroutine receives the caller's callback directly and has false as its fifth
        // argument, where the other wrappers in these files pass true.
        yield return m.StartCoroutine(coroutine);
    }
}
