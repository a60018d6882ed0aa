/*
 * Reads the list of battle settings and writes one per-flag value, each through the same steps: a
 * public method starts a coroutine on the caller's MonoBehaviour, the coroutine fills a request
 * body, waits for the shared base request coroutine, casts its last value and passes it to the
 * callback with a null error. The two private getCoroutine overloads differ only in parameters, so
 * the argument list decides which request is sent.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// バトルスケジュール取得
/// </summary>
public class battleSettingApi : decopriBaseApi
{
    //--------------------------------------------------------------------------------------------
    // リクエストボディパラメータ
    //--------------------------------------------------------------------------------------------
    public class _getBattleSettingRequestBody : requestBase
    {
        public string getMethodName()
        {
            return "getBattleSetting";
        }
    }

    public class settings
    {
        public int game_count;
        public int game_count_display;
        public string start_disp;
        public string end_disp;
        public bool isKetujo;
    }

    public class _setKetsujoRequestBody : requestBase
    {
        /// <summary>
        /// Passed through unchecked from setKetsujo; no range is enforced on the client.
        /// </summary>
        public int flgNumber;
        public bool isKetujo;

        public string getMethodName()
        {
            return "setKetujo";
        }
    }

    public class _getBattleSettingResponseBody
    {
        public List<settings> settings;
    }

    public class _setKetsujoResponseBody
    {
        public bool isSuccess;
    }

    public static void getBattleSetting(MonoBehaviour m,
        System.Action<error, responseBaseStruct<_getBattleSettingResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }
    
    private static IEnumerator getCoroutine(MonoBehaviour m,
        System.Action<error, responseBaseStruct<_getBattleSettingResponseBody>> callback)
    {
        requestBaseStruct<_getBattleSettingRequestBody> req = new requestBaseStruct<_getBattleSettingRequestBody>();

        // Same flag values as the setKetujo call below, so both requests go through the base
        // coroutine identically.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattleSettingRequestBody>, responseBaseStruct<_getBattleSettingResponseBody>>(req, null, null, 0f, true, false, true, 0f);
        yield return m.StartCoroutine( coroutine );
        responseBaseStruct<_getBattleSettingResponseBody> result = coroutine.Current as responseBaseStruct<_getBattleSettingResponseBody>;

        callback(null, result);
    }

    public static void setKetsujo(MonoBehaviour m, int flgNumber, bool isKetujo,
        System.Action<error, responseBaseStruct<_setKetsujoResponseBody>> callback)
    {
        // Resolves to the (int, bool, callback) overload below, not the settings one, because of
        // the argument types.
        m.StartCoroutine(getCoroutine(m, flgNumber, isKetujo, callback));
    }

    private static IEnumerator getCoroutine(MonoBehaviour m, int flgNumber, bool isKetujo,
        System.Action<error, responseBaseStruct<_setKetsujoResponseBody>> callback)
    {
        requestBaseStruct<_setKetsujoRequestBody> req = new requestBaseStruct<_setKetsujoRequestBody>();
        req._params.body.flgNumber = flgNumber;
        req._params.body.isKetujo = isKetujo;

        IEnumerator coroutine = getCoroutine<requestBaseStruct<_setKetsujoRequestBody>, responseBaseStruct<_setKetsujoResponseBody>>(req, null, null, 0f, true, false, true, 0f);
        yield return m.StartCoroutine( coroutine );
        // Null when the reply cannot be cast, so isSuccess may be read only after a null check.
        responseBaseStruct<_setKetsujoResponseBody> result = coroutine.Current as responseBaseStruct<_setKetsujoResponseBody>;

        callback(null, result);
    }
}
