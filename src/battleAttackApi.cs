/*
 * Sends an attack during a match and delivers a result holding damage, combo data and a full
 * battleInfoApi battle-info body. getBattleAttack starts a coroutine on the given MonoBehaviour.
 * Unlike the avatar calls, that coroutine hands only the request to the inherited getCoroutine,
 * reads the finished coroutine's Current, and invokes the callback itself.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 試合攻撃情報取得用
/// </summary>
public class battleAttackApi : decopriBaseApi {
    public class _getBattleAttackRequestBody : decopriBaseApi.requestBase {
        public int schedule_id;     // 試合ID
        /// <summary>
        /// getCoroutine below sets only schedule_id, ex_type and atk_gauge, so vs_company_id and
        /// vs_schedule_id keep the int default of 0.
        /// </summary>
        public int vs_company_id;   // 対戦チームID
        public int vs_schedule_id;  // 対戦試合ID
        public int ex_type;         // 必殺技種別
        public int atk_gauge;       // 攻撃ゲージ
        public string getMethodName() {
            return "executeBattleAttack";
        }
    }

    public class Combo {
        public int count;           // コンボ数
        public int combo_limit;     // コンボ数限界数
        public List<string> user_id;
        public List<string> user_name;
    }

    public class _getBattleAttackResponseBody {
        public int guts;                                    // 気合
        public int ex_type;                                 // 必殺技種別
        public int damage;                                  // ダメージ
        public string combo_type;                           // コンボ種別
        public Combo combo_list;                            // コンボリスト
        public battleInfoApi._getBattleInfoResponseBody battleInfo;         // 戦闘情報
        public bool cancelFlag;                             // キャンセルフラグ（中断メッセージ表示くるかチェック用）
    }

    /// <summary>
    /// APIコール
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    public static void getBattleAttack(MonoBehaviour m, int schedule_id, int ex_type, int atk_gauge, Action<error, responseBaseStruct<_getBattleAttackResponseBody>> callback) {
        // Calls the non-generic getCoroutine declared in this class, chosen by its parameter list,
        // not the inherited generic one.
        m.StartCoroutine(getCoroutine(m, schedule_id, ex_type, atk_gauge, callback));
    }

    /// <summary>
    /// 試合攻撃実行コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="schedule_id"></param>
    /// <param name="ex_type"></param>
    /// <param name="atk_gauge"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    static IEnumerator getCoroutine(MonoBehaviour m, int schedule_id, int ex_type, int atk_gauge, Action<error, responseBaseStruct<_getBattleAttackResponseBody>> callback) {
        /* リクエスト値の設定 */
        var req = new requestBaseStruct<_getBattleAttackRequestBody>();
        req._params.body.schedule_id = schedule_id;
        req._params.body.ex_type = ex_type;
        req._params.body.atk_gauge = atk_gauge;

        // 外部コール
        var coroutine = getCoroutine<requestBaseStruct<_getBattleAttackRequestBody>, responseBaseStruct<_getBattleAttackResponseBody>>(req);

        // This line does not continue until the nested request coroutine has finished, so Current
        // is read only afterwards.
        yield return m.StartCoroutine(coroutine);

        // Current holds the last value the nested coroutine yielded. The as cast gives null if it
        // is not this response type, and the callback that follows always receives null as its
        // error argument.
        var result = coroutine.Current as responseBaseStruct<_getBattleAttackResponseBody>;

        // コールバックの実行
        callback(null, result);
    }
}
