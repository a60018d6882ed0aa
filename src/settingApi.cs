/*
 * Reads and writes the user's settings: a set of integer notification values plus bgm, se and
 * voice. getSettings and setSettings each start a private coroutine that runs the inherited
 * getCoroutine without a callback and waits for it. The coroutine then reads the response from the
 * finished enumerator's Current value and calls the caller's callback with a null error.
 * setSettings takes the same type that getSettings returns, so a fetched settings object can be
 * edited and sent back; its fields are copied one by one into the request body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 設定に関するAPI
public class settingApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    public class _getSettingsRequestBody : requestBase
    {
        public virtual string getMethodName() { return "getSettings"; }
    }
    public class _getSettingsResponseBody
    {
        public int notice_battle_before;
        public int notice_battle_start;
        public int notice_battle_end;
        public int notice_pvp_start;
        public int notice_stadon;
        public int notice_event_relief;
        public int notice_job_full;
        public int notice_side_biz;
        public int notice_chat;
        public int notice_c_chat;
        public int notice_avatar;
        public int notice_salary;
        public int bgm;
        public int se;
        public int voice;
    }

    /// <summary>
    /// Holds the same fifteen fields as _getSettingsResponseBody. Adding a setting means adding it
    /// here, in that class, and in the copy list of the setSettings coroutine.
    /// </summary>
    public class _setSettingsRequestBody : requestBase
    {
        public int notice_battle_before;
        public int notice_battle_start;
        public int notice_battle_end;
        public int notice_pvp_start;
        public int notice_stadon;
        public int notice_event_relief;
        public int notice_job_full;
        public int notice_side_biz;
        public int notice_chat;
        public int notice_c_chat;
        public int notice_avatar;
        public int notice_salary;
        public int bgm;
        public int se;
        public int voice;
        public virtual string getMethodName() { return "setSettings"; }
    }
    /// <summary>
    /// Inherits all fifteen fields, so the setSettings reply has the same shape as the getSettings
    /// reply.
    /// </summary>
    public class _setSettingsResponseBody : _getSettingsResponseBody
    {
    }

    // ==========API定義==========
    // 設定情報取得
    public static void getSettings(MonoBehaviour m, System.Action<error, responseBaseStruct<_getSettingsResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }
    /// <summary>
    /// Overloads the setSettings coroutine below; the extra settings parameter tells the two apart.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getSettingsResponseBody>> callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_getSettingsRequestBody>();

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_getSettingsRequestBody>, responseBaseStruct<_getSettingsResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        var result = coroutine.Current as responseBaseStruct<_getSettingsResponseBody>;
        // The error argument is always null here, so callers can detect failure only from result,
        // which is null when Current is not this response type.
        callback(null, result);
    }

    // 設定情報設定
    public static void setSettings(MonoBehaviour m, _getSettingsResponseBody settings, System.Action<error, responseBaseStruct<_setSettingsResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, settings, callback));
    }
    private static IEnumerator getCoroutine(MonoBehaviour m, _getSettingsResponseBody settings, System.Action<error, responseBaseStruct<_setSettingsResponseBody>> callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_setSettingsRequestBody>();
        // A null settings argument throws at this first copy, before any request is made.
        req._params.body.notice_battle_before = settings.notice_battle_before;
        req._params.body.notice_battle_start = settings.notice_battle_start;
        req._params.body.notice_battle_end = settings.notice_battle_end;
        req._params.body.notice_pvp_start = settings.notice_pvp_start;
        req._params.body.notice_stadon = settings.notice_stadon;
        req._params.body.notice_event_relief = settings.notice_event_relief;
        req._params.body.notice_job_full = settings.notice_job_full;
        req._params.body.notice_side_biz = settings.notice_side_biz;
        req._params.body.notice_chat = settings.notice_chat;
        req._params.body.notice_c_chat = settings.notice_c_chat;
        req._params.body.notice_avatar = settings.notice_avatar;
        req._params.body.notice_salary = settings.notice_salary;
        req._params.body.bgm = settings.bgm;
        req._params.body.se = settings.se;
        req._params.body.voice = settings.voice;

        // レスポンス取得して結果を受け渡す
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_setSettingsRequestBody>, responseBaseStruct<_setSettingsResponseBody>>(req, null, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
        var result = coroutine.Current as responseBaseStruct<_setSettingsResponseBody>;
        // Uses the same contract as getSettings: error is passed as null, and result may be null.
        callback(null, result);
    }
}
