/*
 * Covers three side business calls: a status lookup, a start, and a result check. Each public
 * method starts a private coroutine that builds the request, runs the inherited getCoroutine with
 * no callback, and waits for it. It then passes the finished enumerator's Current, cast to the
 * response type, to a delegate that takes only the response. The nested classes mirror the shape
 * of each reply, and the status and start replies share SideBizStatus and the SideBizItem list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// サイドビジネスに関するAPIのラッパー
public class sideBizApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    // サイドビジネス状態取得API
    public class _getSideBizStatusRequestBody : requestBase
    {
        public string getMethodName() { return "getSideBizStatus"; }
    }
    public class SideBizStatus
    {
        /// <summary>
        /// An instance keeps these initial values for any field not assigned after construction;
        /// for example, sideBizType stays -1, sideBizComplete false and sideBizTime 0.
        /// </summary>
        public int sideBizType = -1;
        public string sideBizDescription;
        public bool sideBizComplete = false;
        public string endTime;
        public int sideBizTime = 0;
    }
    public class _getSideBizStatusResponseBody
    {
        public SideBizStatus sideBizStatus;
        public List<SideBizItem> sideBizList;
        /// <summary>
        /// gold is a long, while every other money amount in this file is an int.
        /// </summary>
        public long gold;
    }

    // サイドビジネス開始API
    public class _startSideBizRequestBody : requestBase
    {
        public int sideBizType;
        public string sideBizItem;
        public string getMethodName() { return "startSideBiz"; }
    }

    public class _startSideBizResponseBody
    {
        public SideBizStatus sideBizStatus;
        public List<SideBizItem> sideBizList;
    }

    /// <summary>
    /// Serializable lets Unity show this type in the inspector, and Multiline gives
    /// sideBizDescription a multi-line text box there.
    /// </summary>
    [System.Serializable]
    public class SideBizItem
    {
        public int sideBizType;
        public int sideBizCost;
        public int ticketCount;
        [Multiline]
        public string sideBizDescription;
    }

    // サイドビジネス結果確認API
    public class _resultSideBizRequestBody : requestBase
    {
        public string getMethodName() { return "resultSideBiz"; }
    }

    public class LevelupPresent
    {
        public int equipPoint;   // 獲得装備ポイント
        public string message;    // 装備ポイント獲得メッセージ
    }

    /// <summary>
    /// Numeric fields start at 0, but item starts as null rather than an empty list, so code
    /// reading it must allow for null when no list is assigned.
    /// </summary>
    public class SideBizResults
    {
        public int exp = 0;
        public int guts = 0;
        public int id = 0;
        public int money = 0;
        public List<Item> item = null;
        public int pvpGuts = 0;
        public int sideBizTime = 0;
        public int sideBizType = 0;
        public string startTime;
        public bool status;
        public class Item
        {
            // JSONの"name"をitemNameにマッピングする
            [LitJson.JsonAlias("name", false)]
            public string itemName;
        }
    }

    public class _resultSideBizResponseBody
    {
        public int frndHelpExp;
        public int frndHelpMoney;
        public bool frndHelpStatus;
        public int levelUpFrom;
        public int levelUpTo;
        public bool lvupFlg;
        public LevelupPresent lvupPresent;
        public SideBizResults sideBizResults;
    }

    // コール成功
    public delegate void getSideBizStatusDelegate(responseBaseStruct<_getSideBizStatusResponseBody> response);
    public delegate void startSideBizDelegate(responseBaseStruct<_startSideBizResponseBody> response);
    public delegate void resultSideBizDelegate(responseBaseStruct<_resultSideBizResponseBody> response);

    // ==========API定義==========
    // ----------サイドビジネス状態取得API----------
    public static void getSideBizStatus(MonoBehaviour m, getSideBizStatusDelegate callback)
    {
        m.StartCoroutine(getSideBizStatusCoroutine(m, callback));
    }
    private static IEnumerator getSideBizStatusCoroutine(MonoBehaviour m, getSideBizStatusDelegate callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_getSideBizStatusRequestBody>();

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_getSideBizStatusRequestBody>, responseBaseStruct<_getSideBizStatusResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        // Current is the last value the base coroutine yielded; the as cast gives null for any
        // other type, and the callback, called without a null check, then receives null.
        var result = coroutine.Current as responseBaseStruct<_getSideBizStatusResponseBody>;
        callback(result);
    }

    // ----------サイドビジネス開始API----------
    public static void startSideBiz(MonoBehaviour m, int sideBizType, startSideBizDelegate callback)
    {
        m.StartCoroutine(startSideBizCoroutine(m, sideBizType, callback));
    }
    private static IEnumerator startSideBizCoroutine(MonoBehaviour m, int sideBizType, startSideBizDelegate callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_startSideBizRequestBody>();
        // Only sideBizType is set; sideBizItem keeps its default of null in every request this
        // wrapper sends.
        req._params.body.sideBizType = sideBizType;

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_startSideBizRequestBody>, responseBaseStruct<_startSideBizResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        var result = coroutine.Current as responseBaseStruct<_startSideBizResponseBody>;
        callback(result);
    }

    // ----------サイドビジネス結果確認API----------
    public static void resultSideBiz(MonoBehaviour m, resultSideBizDelegate callback)
    {
        m.StartCoroutine(resultSideBizCoroutine(m, callback));
    }
    private static IEnumerator resultSideBizCoroutine(MonoBehaviour m, resultSideBizDelegate callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_resultSideBizRequestBody>();

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_resultSideBizRequestBody>, responseBaseStruct<_resultSideBizResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        var result = coroutine.Current as responseBaseStruct<_resultSideBizResponseBody>;
        // Uses the same hand-off as the other two coroutines, so callback must be non-null and may
        // receive a null response.
        callback(result);
    }
}
