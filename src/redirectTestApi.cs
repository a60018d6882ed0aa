/*
 * Sends a scene or URL redirect request and reports the server's boolean result. Each public
 * method starts a coroutine that builds the request body, runs the inherited getCoroutine with no
 * callback, and waits for it to finish. It then reads the response from the finished enumerator's
 * Current value and hands it to a delegate that receives only the response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// シーンやURLへのリダイレクトに関するAPI
public class redirectTestApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    // シーン名にリダイレクトするリクエスト
    public class _redirectSceneRequestBody : requestBase
    {
        public string scene;
        public string getMethodName() { return "redirectScene"; }
    }
    public class _redirectSceneResponseBody
    {
        public bool result;
    }

    // URLにリダイレクトするリクエスト
    public class _redirectUrlRequestBody : requestBase
    {
        public string url;
        public string getMethodName() { return "redirectUrl"; }
    }
    public class _redirectUrlResponseBody
    {
        public bool result;
    }

    // コール成功
    public delegate void redirectSceneDelegate(responseBaseStruct<_redirectSceneResponseBody> result);
    /// <summary>
    /// These delegates take just the response struct, with no separate error argument like the
    /// Action&lt;error, ...&gt; callbacks in salaryApi and settingApi.
    /// </summary>
    public delegate void redirectUrlDelegate(responseBaseStruct<_redirectUrlResponseBody> result);

    // ==========API定義==========
    // ----------シーンにリダイレクト----------
    public static void redirectScene(MonoBehaviour m, string scene, redirectSceneDelegate callback)
    {
        m.StartCoroutine(redirectSceneCoroutine(m, scene, callback));
    }
    public static IEnumerator redirectSceneCoroutine(MonoBehaviour m, string scene, redirectSceneDelegate callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_redirectSceneRequestBody>();
        req._params.body.scene = scene;

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_redirectSceneRequestBody>, responseBaseStruct<_redirectSceneResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        // Current holds the last value the base coroutine yielded; the as cast yields null if that
        // value is not this response type, and the callback then receives null.
        var result = coroutine.Current as responseBaseStruct<_redirectSceneResponseBody>;
        // The callback is invoked without a null check, so passing a null delegate throws here.
        callback(result);

        // Waits one more frame after the callback; the URL variant below ends right after its
        // callback instead.
        yield return null;
    }

    // ----------URLにリダイレクト----------
    public static void redirectUrl(MonoBehaviour m, string url, redirectUrlDelegate callback)
    {
        m.StartCoroutine(redirectUrlCoroutine(m, url, callback));
    }
    public static IEnumerator redirectUrlCoroutine(MonoBehaviour m, string url, redirectUrlDelegate callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_redirectUrlRequestBody>();
        req._params.body.url = url;

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_redirectUrlRequestBody>, responseBaseStruct<_redirectUrlResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        var result = coroutine.Current as responseBaseStruct<_redirectUrlResponseBody>;
        callback(result);
    }
}
