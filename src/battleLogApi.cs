/*
 * Fetches one page of battle log entries for a schedule and hands the parsed page to a
 * caller-supplied callback. getBattleLog starts a coroutine on the given MonoBehaviour; that
 * coroutine fills a _getBattleLogRequestBody, runs the shared base-class request coroutine to
 * completion and casts its last yielded value to the response type. If that MonoBehaviour is
 * destroyed or its GameObject deactivated first, Unity stops the coroutines and the callback never
 * runs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// バトルログ情報取得
/// </summary>
public class battleLogApi : decopriBaseApi
{
    //--------------------------------------------------------------------------------------------
    // リクエストボディパラメータ
    //--------------------------------------------------------------------------------------------
    public class _getBattleLogRequestBody : requestBase
    {
        public int schedule_id = 0;

        //  ログ取得場所
        public int perPage = 0;

        //  ログ最終取得場所
        public int offsetId = 0;

        /// <summary>
        /// Sent exactly as the caller passes it; nothing here checks or defaults the value, so null
        /// stays null.
        /// </summary>
        public string NewOrOld;

        public string getMethodName()
        {
            return "getBattleLog";
        }
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディのパーツ
    //--------------------------------------------------------------------------------------------
    public class battleLog
    {
        /// <summary>
        /// ログID（塗りつぶし表示のindex名として使ってよい想定）
        /// </summary>
        public int id;

        /// <summary>
        /// 社員名（削除済みユーザーへの出力時はこの値に"freeze"が入る）
        /// </summary>
        public string user_name;
        
        /// <summary>
        /// 画像URL
        /// </summary>
        public string img_url;
        
        /// <summary>
        /// AvatarテスターURL
        /// 画像URLが正しくないので置き換え
        /// </summary>
        public string avatarImageUrl;
        
        /// <summary>
        /// 時間
        /// </summary>
        public string time;
        
        /// <summary>
        /// ログ内容（削除済みユーザーへの出力時はこの値に"freeze"が入る）
        /// </summary>
        public string log_str;
        
        /// <summary>
        /// ユーザーログ（紫表示）か否か
        /// </summary>
        public bool own_flg;
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディ
    //--------------------------------------------------------------------------------------------
    public class _getBattleLogResponseBody
    {
        /// <summary>
        /// バトルログ（表示件数4件分）
        /// </summary>
        public List<battleLog> btl_logs;
        
        /// <summary>
        /// 配列要素数
        /// （成功＆403(BattleScheduleNotEntryJob)の場合のみ）
        /// </summary>
        public int maxLines;

        /// <summary>
        /// The same list as btl_logs, under the name the log window reads.
        /// </summary>
        public List<battleLog> battleLogs
        {
            // Returns the same list object, not a copy, so a change made through either name shows
            // in both; it is null whenever btl_logs is.
            get { return btl_logs; }
        }
    }
    
    
    /// <summary>
    /// Returns at once; the result arrives later through callback, whose error argument is always
    /// null from this class.
    /// </summary>
    public static void getBattleLog(MonoBehaviour m, int schedule_id, int perPage, int offsetId, string newOrOld,
        System.Action<error, responseBaseStruct<_getBattleLogResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, schedule_id, perPage, offsetId, newOrOld, callback));
    }
    
    private static IEnumerator getCoroutine(MonoBehaviour m, int schedule_id, int perPage, int offsetId, string newOrOld,
        System.Action<error, responseBaseStruct<_getBattleLogResponseBody>> callback)
    {
        requestBaseStruct<_getBattleLogRequestBody> req = new requestBaseStruct<_getBattleLogRequestBody>();
        req._params.body.schedule_id = schedule_id;
        req._params.body.perPage = perPage;
        req._params.body.offsetId = offsetId;
        req._params.body.NewOrOld = newOrOld;
        
        // The positional flags go to the base coroutine as they stand; this call passes false as
        // the fifth argument where the secrets and setting calls pass true.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattleLogRequestBody>, responseBaseStruct<_getBattleLogResponseBody>>(req, null, null, 0f, false, false, true, 0f);
        // Waiting on the nested coroutine means Current below holds its last yielded value, read
        // only after it has finished.
        yield return m.StartCoroutine( coroutine );
        // The as cast gives null instead of throwing when the last value is of another type, so
        // callers must check result for null.
        responseBaseStruct<_getBattleLogResponseBody> result = coroutine.Current as responseBaseStruct<_getBattleLogResponseBody>;

        callback(null, result);
    }

}
