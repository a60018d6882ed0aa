/*
 * Wraps two territory calls: reading the current status and starting an area. Like the gacha
 * wrappers and unlike the garage ones, each coroutine runs decopriBaseApi's getCoroutine without a
 * callback. It then reads back the last yielded value as the typed response and calls the caller's
 * callback with a null error. Failures therefore show up only as a null or server-filled response
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class kunitoriApi : decopriBaseApi
{
    // webサーバへのアクセス　-- 縄張り状況取得
    // リクエスト
    public class _getKunitoriStatusRequestBody : requestBase
    {
        public virtual string getMethodName()
        {
            return "getKunitoriStatus";
        }
    }

    // ステージ情報
    public class stageInfo
    {
        public int stageId;
        public string stageName;
        public bool suppressed;
    }

    // レスポンス
    public class _getKunitoriStatusResponseBody
    {
        /// <summary>
        /// Kept as the raw status string from the server.
        /// </summary>
        public string kunitoriStatus;
        public bool isShoukaku;
        public bool isShoukakuTomorrow;
        public bool isShoukakuFalse;
        public List<stageInfo> stageList;
        public int currentStageId;
        public string currentStageName;
        public int currentStagePoint;
        public int currentStageClearPoint;
        public int currentAreaId;
        public string currentAreaName;
        public int currentAreaRasedWinCount;
        public int shokakuBattleCount;
        public int shokakuRemainWinBattleCount;
    }

    public static void getKunitoriStatus(MonoBehaviour m, Action<error, responseBaseStruct<_getKunitoriStatusResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }

    // 縄張り状況取得
    static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getKunitoriStatusResponseBody>> callback)
    {
        // The request has no body fields; only its type selects the method name.
        requestBaseStruct<_getKunitoriStatusRequestBody> req = new requestBaseStruct<_getKunitoriStatusRequestBody>();

        var coroutine = getCoroutine<
            requestBaseStruct<_getKunitoriStatusRequestBody>,
            responseBaseStruct<_getKunitoriStatusResponseBody>
        >(req);

        yield return m.StartCoroutine(coroutine);
        // A failed `as` cast gives a null result, and the error argument passed next is always
        // null.
        responseBaseStruct<_getKunitoriStatusResponseBody> result = coroutine.Current as responseBaseStruct<_getKunitoriStatusResponseBody>;

        // コールバックで戻す
        callback(null, result);

        yield break;
    }

    // webサーバへのアクセス　-- 縄張り開始
    // リクエスト
    public class _setStartAreaRequestBody : requestBase
    {
        /// <summary>
        /// The only parameter of the start request.
        /// </summary>
        public int areaId;

        public virtual string getMethodName()
        {
            return "setStartArea";
        }
    }

    // レスポンス
    public class _setStartAreaResponseBody : _getKunitoriStatusResponseBody
    {
    }

    public static void setStartArea(MonoBehaviour m, int areaId, Action<error, responseBaseStruct<_setStartAreaResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, areaId, callback));
    }

    // 縄張り開始
    static IEnumerator getCoroutine(MonoBehaviour m, int areaId, Action<error, responseBaseStruct<_setStartAreaResponseBody>> callback)
    {
        requestBaseStruct<_setStartAreaRequestBody> req = new requestBaseStruct<_setStartAreaRequestBody>();
        // areaId is copied into the body unchecked.
        req._params.body.areaId = areaId;

        var coroutine = getCoroutine<
            requestBaseStruct<_setStartAreaRequestBody>,
            responseBaseStruct<_setStartAreaResponseBody>
        >(req);

        // Waits for the request to finish so the result below reflects the server reply.
        yield return m.StartCoroutine(coroutine);
        responseBaseStruct<_setStartAreaResponseBody> result = coroutine.Current as responseBaseStruct<_setStartAreaResponseBody>;

        // コールバックで戻す
        callback(null, result);

        yield break;
    }
}
