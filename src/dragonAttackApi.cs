/*
 * Wraps the executeDragonAttack API. The request body carries ex_type, atk_gauge and ichiban_atk,
 * and getCoroutine copies them into a request envelope. It then runs the shared base request
 * coroutine, with its default loading panel and dialog behaviour, and hands the parsed reply to
 * the caller's callback.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class dragonAttackApi : decopriBaseApi
{
    public class _getDragonAttackRequestBody : decopriBaseApi.requestBase
    {
        public int ex_type;
        public int atk_gauge;
        public bool ichiban_atk;

        public _getDragonAttackRequestBody() { }
        /// <summary>
        /// Supplies the JSON-RPC method name that requestBaseStruct copies when it is constructed.
        /// </summary>
        public virtual string getMethodName()
        {
            return "executeDragonAttack";
        }
    };
    public class _getDragonAttackResponseBody
    {
        public int guts;
        public int ex_type;
        public int damage;
        public string combo_type;
        public battleAttackApi.Combo combo_list;//_Combo_atk_info
        public dragonInfoApi._getDragonInfoResponseBody battleInfo;
        public bool cancelFlag;
    }

    public static void getDragonAttack(MonoBehaviour m, int ex_type, int atk_gauge, bool ichiban_atk, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getDragonAttackResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, ex_type, atk_gauge, ichiban_atk, callback));
    }
    private static IEnumerator getCoroutine(MonoBehaviour m, int ex_type, int atk_gauge, bool ichiban_atk, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getDragonAttackResponseBody>> callback)
    {
        requestBaseStruct<_getDragonAttackRequestBody> req = new requestBaseStruct<_getDragonAttackRequestBody>();

        req._params.body.ex_type = ex_type;
        req._params.body.atk_gauge = atk_gauge;
        req._params.body.ichiban_atk = ichiban_atk;

        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getDragonAttackRequestBody>, responseBaseStruct<_getDragonAttackResponseBody>>(req);
        yield return m.StartCoroutine(coroutine);
        responseBaseStruct<_getDragonAttackResponseBody> result = coroutine.Current as responseBaseStruct<_getDragonAttackResponseBody>;

        // The error argument is always null here; a failed request shows up as a null result,
        // because the last yielded value is then the error object.
        callback(null, result);
    }
}
