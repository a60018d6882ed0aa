/*
 * Wraps three parts composition server calls: a simulation that sends base and material parts, a
 * reset of the simulation count for one part, and a confirmed composition by ids. The three
 * private getCoroutine overloads are chosen by their parameter types (two compositionParts lists,
 * an int, or a long with a List<long>). The generic getCoroutine calls with explicit type
 * arguments are not among them. The first two read the response from the finished enumerator's
 * Current and call the callback themselves, passing no error value. The confirmed call instead
 * hands its two-argument callback to the base coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーツ合成APIクラス
/// </summary>
public class compositionApi : decopriBaseApi
{
    /// <summary>
    /// パーツ合成のシミュレーションAPIリクエスト
    /// </summary>
    // パーツ合成
    public static void getCompositionResult(MonoBehaviour m,
		List<compositionParts> base_parts,
		List<compositionParts> sozai_parts,
		System.Action<responseBaseStruct<_getCompositionResponseBody>> callback)
    {
        // The two List<compositionParts> arguments select the simulation overload of the private
        // getCoroutine.
        m.StartCoroutine(getCoroutine(m, base_parts, sozai_parts, callback));
    }

    /// <summary>
    /// 各種パーツを取得
    /// </summary>
    /// <param name="m">MonoBehaviour</param>
    /// <param name="base_parts">ベースパーツ一覧</param>
    /// <param name="sozai_parts">素材パーツ一覧</param>
    /// <param name="callback">完了時に実行する関数</param>
    private static IEnumerator getCoroutine(MonoBehaviour m,
		List<compositionParts> base_parts,
		List<compositionParts> sozai_parts,
		System.Action<responseBaseStruct<_getCompositionResponseBody>> callback)
    {
        // Because this overload receives no callback from the base call, it waits for the request
        // coroutine, then takes the result from coroutine.Current; the as cast gives null if the
        // last yielded value is not the expected response type, and the callback is still called
        // with it.
        var req = new requestBaseStruct<_getCompositionRequestBody>();

        req._params.body.base_parts = base_parts;
        req._params.body.sozai_parts = sozai_parts;

        // 通信コルーチンのインスタンスをつくる
        var coroutine = getCoroutine<requestBaseStruct<_getCompositionRequestBody>, responseBaseStruct<_getCompositionResponseBody>>(req);
        
        // yieldに<IEnumerator>が指定し、コルーチンを呼び出す。
        yield return m.StartCoroutine(coroutine);
        // IEnumeratorから結果を取り出す
        var result = coroutine.Current as responseBaseStruct<_getCompositionResponseBody>;

        // 完了時の処理を実行する
        callback(result);
    }

    /// <summary>
    /// The id defaults to 0 until the caller sets it.
    /// </summary>
    public class compositionParts {
        public long id = 0;
    }
    /// <summary>
    /// パーツ合成リクエスト
    /// </summary>
    public class _getCompositionRequestBody : requestBase
    {
        public List<compositionParts> base_parts;
        public List<compositionParts> sozai_parts;

        /// <summary>
        /// The method name executeComposition differs from the getComposition naming of this class
        /// and of its public method.
        /// </summary>
        public string getMethodName() { return "executeComposition"; }
    }

    // パーツ合成レスポンス
    public class partsData
    {
        public string parts_id;
        public string category_2;
        public string name;
        public int cost;
        public int atk;
        public int def;
        public int hissatsu_atk;
        public int hissatsu_def;
        public int secret_id;
        public int ini_secret_level;
        public int secret_level;
        public string secret_name;
        public int rarity;

        public int enhance;
        public int enhanceMax;
        public bool isAtkMax;
        public bool isDefMax;
        public bool isHissatsuAtkMax;
        public bool isHissatsuDefMax;

        public string partsSkill;
    }
    public class _getCompositionResponseBody
    {
        public partsData parts_data;
    }

    /// <summary>
    /// シミュレーション回数リセット
    /// </summary>
    public static void resetCountComposition(MonoBehaviour m,
        int resetPartsId, resetCountCompositionDelegate callback)
    {
        // The int argument selects the reset overload of getCoroutine.
        m.StartCoroutine(getCoroutine(m, resetPartsId, callback));
    }

    // シミュレーション回数リセット
    private static IEnumerator getCoroutine(MonoBehaviour m, 
        int resetPartsId, resetCountCompositionDelegate callback)
    {
        var req = new requestBaseStruct<_resetCountCompositionRequestBody>();

        // Only the part id is sent; the response type shows only a status flag.
        req._params.body.resetPartsId = resetPartsId;

        var coroutine = getCoroutine<requestBaseStruct<_resetCountCompositionRequestBody>, responseBaseStruct<_resetCountCompositionResponseBody>>(req);
        yield return m.StartCoroutine(coroutine);
        // Same as the simulation flow: the result comes from Current via an as cast, so the
        // delegate can receive null.
        var result = coroutine.Current as responseBaseStruct<_resetCountCompositionResponseBody>;
        callback(result);
    }
    
    /// <summary>
    /// シミュレーション回数リセットリクエスト
    /// </summary>
    public class _resetCountCompositionRequestBody : requestBase
    {
        public int resetPartsId;

        public string getMethodName() { return "resetCountComposition"; }
    }

    /// <summary>
    /// シミュレーション回数リセット完了時関数
    /// </summary>
    public delegate void resetCountCompositionDelegate(responseBaseStruct<_resetCountCompositionResponseBody> result);
    public class _resetCountCompositionResponseBody
    {
        /// <summary>
        /// The only value this reset response carries.
        /// </summary>
        public bool status;
    }

    /// <summary>
    /// パーツ合成
    /// </summary>
    public static void confComposition(MonoBehaviour m,
        long basePartsId,
        List<long> sozaiPartsId,
        System.Action<error, responseBaseStruct<_confCompositionResponseBody>> callback)
    {
        // The long and List<long> arguments select the confirmed-composition overload.
        m.StartCoroutine(getCoroutine(m, basePartsId, sozaiPartsId, callback));
    }

    // パーツ合成
    private static IEnumerator getCoroutine(MonoBehaviour m, 
        long basePartsId,
        List<long> sozaiPartsId,
        System.Action<error, responseBaseStruct<_confCompositionResponseBody>> callback)
    {
        var req = new requestBaseStruct<_confCompositionRequestBody>();

        req._params.body.basePartsId = basePartsId;
        // Materials are sent as plain long ids here, unlike the simulation request, which wraps
        // each id in compositionParts.
        req._params.body.sozaiPartsId = sozaiPartsId;

        // The callback is passed into the base coroutine, so any error value reaches the caller
        // from there.
        var coroutine = getCoroutine<requestBaseStruct<_confCompositionRequestBody>, responseBaseStruct<_confCompositionResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// パーツ合成リクエスト
    /// </summary>
    public class _confCompositionRequestBody : requestBase
    {
        public long basePartsId;
        public List<long> sozaiPartsId;

        public string getMethodName() { return "confComposition"; }
    }
    /// <summary>
    /// Has the same shape as the simulation response, a single partsData under parts_data, so
    /// callers can read both with the same code.
    /// </summary>
    public class _confCompositionResponseBody
    {
        public partsData parts_data;
    }

}
