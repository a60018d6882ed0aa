/*
 * Sends two ranking requests for a PvP event: one for a page of the top list and one for the
 * caller's own ranking list. Each public method starts a coroutine on the given MonoBehaviour.
 * That coroutine runs the inherited generic getCoroutineT with the matching request and response
 * body types and passes the caller's callback straight through. Callers set request fields such as
 * type and pageNo through the initRequestBody delegate rather than through parameters.
 * PvpEventTop100UserRanking and PvpEventNeighborUserRanking only define data shapes and are not
 * filled in this file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pvpEventApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    // ランキングTOP100
    public class _getPvpEventRankListUserTopRequestBody : requestBase
    {
        public string type;                     // ランキングの種類（"weekly"：週間、"total"：総合）
        public int pageNo;                     // ページ番号
        /// <summary>
        /// Gives the method name string for this request body; each request body class in this file
        /// pairs its fields with one such name.
        /// </summary>
        public string getMethodName() { return "getPvpEventRankListUserTop"; }
    }
    public class _getPvpEventRankListUserTopResponseBody
    {
        public string type;                     // ランキングの種類（"weekly"：週間、"total"：総合）
        public string rankListMessage;         // ランキング情報メッセージ
        public List<PvpEventPersonalRankingItem> rankListUserTop;      // ランキングリスト
        public bool nextPage;                   // 次ページを表示するか
    }

    // 自分のランキング
    public class _getPvpEventRankListUserRequestBody : requestBase
    {
        public string type;                     // ランキングの種類（"weekly"：週間、"total"：総合）
        public string getMethodName() { return "getPvpEventRankListUser"; }
    }
    public class _getPvpEventRankListUserResponseBody
    {
        public string type;                     // ランキングの種類（"weekly"：週間、"total"：総合）
        public string rankListMessage;         // ランキング情報メッセージ
        public List<PvpEventPersonalRankingItem> rankListUser;      // ランキングリスト
    }

    /// <summary>
    /// Inherits every field of workEventApi's gold-event ranking item and adds only the power-up
    /// icon URL, so both response lists and both holder classes share this one item type.
    /// </summary>
    public class PvpEventPersonalRankingItem : workEventApi.GoldEventPersonalRankingItem
    {
        public string urlPowerupImg;              // 最大パワーアップレアリティアイコンURL
    }

    // ランキングTOP100のデータ型
    public class PvpEventTop100UserRanking
    {
        public bool rankListDisp;                 // ランキング表示フラグ
        public bool nextPage;                     // 次ページを表示するか
        public List<PvpEventPersonalRankingItem> rankListUserTop;      // ランキングリスト
    }

    // 自分のランキングのデータ型
    public class PvpEventNeighborUserRanking
    {
        public bool rankListDisp;                 // ランキング表示フラグ
        public bool myDataDisp;                   // 自分のランキング表示フラグ
        public List<PvpEventPersonalRankingItem> rankListUser;      // ランキングリスト
    }

    // ==========API定義==========
    // ----------ランキングTOP100取得----------
    public static void getPvpEventRankListUserTop(MonoBehaviour m, initRequestBody<_getPvpEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getPvpEventRankListUserTopResponseBody> callback)
    {
        // The coroutine runs on m, so Unity stops it if that object is destroyed or deactivated
        // before the response arrives.
        m.StartCoroutine(getgetPvpEventRankListUserTopCoroutine(m, initRequestBody, callback));
    }

    public static IEnumerator getgetPvpEventRankListUserTopCoroutine(MonoBehaviour m, initRequestBody<_getPvpEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getPvpEventRankListUserTopResponseBody> callback)
    {
        // 成功した場合は、そのまま結果返却
        yield return m.StartCoroutine(getCoroutineT<_getPvpEventRankListUserTopRequestBody, _getPvpEventRankListUserTopResponseBody>(m, callback, (requestBaseStruct<_getPvpEventRankListUserTopRequestBody> request) => { if (initRequestBody != null) initRequestBody(request._params.body); }, null, 0, true, false));
    }

    // ----------自分のランキング取得----------
    public static void getPvpEventRankListUser(MonoBehaviour m, initRequestBody<_getPvpEventRankListUserRequestBody> initRequestBody, apiCallback<_getPvpEventRankListUserResponseBody> callback)
    {
        m.StartCoroutine(getgetPvpEventRankListUserCoroutine(m, initRequestBody, callback));
    }

    public static IEnumerator getgetPvpEventRankListUserCoroutine(MonoBehaviour m, initRequestBody<_getPvpEventRankListUserRequestBody> initRequestBody, apiCallback<_getPvpEventRankListUserResponseBody> callback)
    {
        // 成功した場合は、そのまま結果返却
        yield return m.StartCoroutine(getCoroutineT<_getPvpEventRankListUserRequestBody, _getPvpEventRankListUserResponseBody>(m, callback, (requestBaseStruct<_getPvpEventRankListUserRequestBody> request) => { if (initRequestBody != null) initRequestBody(request._params.body); }, null, 0, true, false));
    }
}
