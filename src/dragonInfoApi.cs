/*
 * Declares the getDragonInfo request and the reply shapes used in dragon battles, reusing request
 * fields and types such as Combo and companyInfo from battleInfoApi. It fetches the data through
 * the shared base request coroutine without the loading panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

[Serializable]
public class dragonInfoApi: battleInfoApi
{
    /// <summary>
    /// Sends the same body fields as the battle info request; only the JSON-RPC method name
    /// differs.
    /// </summary>
    public class _getDragonInfoRequestBody : _getBattleInfoRequestBody 
    {
        public override string getMethodName()
        {
            return "getDragonInfo";
        }
    }

    //対竜戦でも使うから簡単なの
    public class dUserInfo
    {
        public int taikyu;
        public int taikyu_max;
        public List<skillInfo> f_skill;
        public List<skillInfo> b_skill;
        public List<skillInfo> s_skill;
        public int dokonjyo;
        public int gauge;
        public bool ichiban_flg;
        public int ichiban_guts;
        public string ichiban_dialog;
        public bool surrender_flg;
        public string group_class_id;
    }
    public class bossInfo
    {

        public string level;
        public string name;
        public string type;
        public string boss_type;
        public int taikyu;
        public int taikyu_max;
        public bool shield;
    }

    public class gameInfo
    {
        public bool now_battle_flg;
        public int prog_end_time;
        public int remainTime;
        public string remainTimeDescription;
    }
  
    public class bossAttack
    {
        public string type;
        public int target;
    }

    /// <summary>
    /// LitJson reads this from the result body, so the field names must match the reply's JSON
    /// keys.
    /// </summary>
    public class _getDragonInfoResponseBody
    {
        public companyInfo own_company;
        public gameInfo game_info;
        public dUserInfo user;
        public List<userAction> userAction;
        public int position;
        public List<regularInfo> users;
        public Combo simple_combo;
        public Combo all_combo;
        public Combo horn_combo;
        public Combo vs_simple_combo;
        public Combo vs_all_combo;
        public Combo vs_horn_combo;
        public List<bossInfo> vs_boss;
        public int appear_id; //ドラゴンid
        public bool is_call;

        public string boss_warning;
        public List<bossAttack> boss_atk;
    }

    public static void getDragonInfo(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getDragonInfoResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }


    private static IEnumerator getCoroutine(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getDragonInfoResponseBody>> callback)
    {
        requestBaseStruct<_getDragonInfoRequestBody> req = new requestBaseStruct<_getDragonInfoRequestBody>();
        // isDrawLoading is false, so no loading panel, timeout dialog or retry dialog appears; a
        // timeout or network error simply ends the request.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getDragonInfoRequestBody>, responseBaseStruct<_getDragonInfoResponseBody>>(req, null, null, 0f, false);

        yield return m.StartCoroutine(coroutine);

        // After a failure, Current holds the error object, so this cast yields null.
        responseBaseStruct<_getDragonInfoResponseBody> result = coroutine.Current as responseBaseStruct<_getDragonInfoResponseBody>;

        // The error argument is always null; callers detect a failure by a null result.
        callback(null, result);

    }

}
