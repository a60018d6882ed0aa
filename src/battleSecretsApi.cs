/*
 * Sends a schedule ID and an ex_type value to the server method named by getMethodName and
 * returns, through a callback, a reply carrying a voice name, a parts ID and a full battle-info
 * body of the same shape getBattleInfo returns. The public entry point only starts a coroutine on
 * the given MonoBehaviour; that coroutine builds the request, waits for the shared base request
 * coroutine and casts its result.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// バトル情報取得
/// </summary>
public class battleSecretsApi : decopriBaseApi
{
    //--------------------------------------------------------------------------------------------
    // リクエストボディパラメータ
    //--------------------------------------------------------------------------------------------
    public class _getBattleSecretsRequestBody : requestBase
    {
        public int schedule_id = 0;
        public int ex_type = 0;
        public string getMethodName()
        {
            return "executeBattleSecrets";
        }
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディ
    //--------------------------------------------------------------------------------------------
    public class _getBattleSecretsResponseBody
    {
        public string summongirl_parts_id;
        public string secrets_voice_name;

        /// <summary>
        /// Reuses battleInfoApi's response type, so code that reads a battle-info reply can read
        /// this one the same way.
        /// </summary>
        public battleInfoApi._getBattleInfoResponseBody battleInfo;
    }
    
    public static void getBattleSecrets(MonoBehaviour m, int schedule_id, int ex_type,
        System.Action<error, responseBaseStruct<_getBattleSecretsResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, schedule_id, ex_type, callback));
    }
    
    private static IEnumerator getCoroutine(MonoBehaviour m, int schedule_id, int ex_type,
        System.Action<error, responseBaseStruct<_getBattleSecretsResponseBody>> callback)
    {
        requestBaseStruct<_getBattleSecretsRequestBody> req = new requestBaseStruct<_getBattleSecretsRequestBody>();
        req._params.body.schedule_id = schedule_id;
        req._params.body.ex_type = ex_type;

        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattleSecretsRequestBody>, responseBaseStruct<_getBattleSecretsResponseBody>>(req, null, null, 0f, true, false, true, 0f);
        yield return m.StartCoroutine( coroutine );
        responseBaseStruct<_getBattleSecretsResponseBody> result = coroutine.Current as responseBaseStruct<_getBattleSecretsResponseBody>;

        // Error is always passed as null; a reply that cannot be cast shows up only as a null
        // result.
        callback(null, result);
    }
}
