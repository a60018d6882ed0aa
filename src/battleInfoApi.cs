using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// バトル情報取得
/// </summary>
[System.Serializable] // DebugGetComponent 対応
public class battleInfoApi : decopriBaseApi
{
    //--------------------------------------------------------------------------------------------
    // リクエストボディパラメータ
    //--------------------------------------------------------------------------------------------
    public class _getBattleInfoRequestBody : requestBase
    {
        /// <summary>
        /// Identifies which match to read. The field initializer leaves it 0 until getCoroutine
        /// copies the caller's value in.
        /// </summary>
        public int schedule_id = 0;

        /// <summary>
        /// Returns the server method name this request body is sent under. It must match the
        /// server's name exactly, so renaming the class does not change what is called.
        /// </summary>
        public virtual string getMethodName()
        {
            return "getBattleInfo";
        }
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディのパーツ
    //--------------------------------------------------------------------------------------------
    /// <summary>
    /// 自社、相手社の会社データ
    /// </summary>
    public class companyInfo
    {
        /// <summary>
        /// 社名
        /// </summary>
        public string name;

        /// <summary>
        /// 出店料（デコP）
        /// ※期間中は変化する。バトル開始時から終了時時点の数値が見える。
        /// </summary>
        public int deko_p;

        /// <summary>
        /// 文書名
        /// </summary>
        public string secrets_name;

        /// <summary>
        /// 文書画像URL
        /// </summary>
        public string secrets_img_url;

        /// <summary>
        /// 使用回数
        /// </summary>
        public int secrets_limit;

        /// <summary>
        /// 文書効果値減少系
        /// </summary>
        public int secrets_effect;

        /// <summary>
        /// 文書効果値増加系
        /// </summary>
        public int secrets_ex_type;

        /// <summary>
        /// 文書レベル
        /// </summary>
        public int secrets_level;

        /// <summary>
        /// Rarity
        /// </summary>
        public int summongirl_rarity;

        /// <summary>
        /// 秘書差分パーツID
        /// </summary>
        public string summongirl_parts_id;

        /// <summary>
        /// ボイス鍵
        /// </summary>
        public string secrets_voice_name;

        /// <summary>
        /// 秘書IDディレクトリ
        /// </summary>
        public int summongirl_id;
    }
    /// <summary>
    /// ゲーム情報
    /// </summary>
    public class gameInfo
    {
        /// <summary>
        /// true:進行中 false:終了
        /// </summary>
        public bool now_battle_flg;

        /// <summary>
        /// 進捗終了時間（unixtime）
        /// </summary>
        public int prog_end_time;
    }

    /// <summary>
    /// 社員スキル情報
    /// </summary>
    public class skillInfo
    {
        /// <summary>
        /// 社員スキルID
        /// </summary>
        public int id;

        /// <summary>
        /// スキルタイプ
        /// this.skillInfo.ex_type == 0の場合はスキル発動なし
        /// this.skillInfo.ex_type == 1の場合はスキル発動対象
        /// </summary>
        public int ex_type;

        /// <summary>
        /// スキル名
        /// </summary>
        public string name;

        /// <summary>
        /// スキル発動のため必要ガッツ
        /// </summary>
        public int guts;

        /// <summary>
        /// 使用可能ならば "use"、
        /// ガッツ不足ならば "nouse_guts"
        /// 使用済みならば "already"
        /// </summary>
        public string flg_name;

        /// <summary>
        /// 使用可能であれば残数が1以上入る
        /// </summary>
        public int remaining;
    }

    /// <summary>
    /// ユーザーコマンド情報
    /// </summary>
    public class userInfo
    {
        /// <summary>
        /// 自党社のみ
        /// 複数ヒット時は合算されている想定
        /// 
        /// デコキャン緊急回復手術発動で回復
        /// 敵ログインでは回復しない
        /// </summary>
        public int taikyu;

        /// <summary>
        /// 参加者に該当しない場合は0返却
        /// 所属社タイプのみの場合は300返却
        /// 現在のタイプを含む全タイプの場合は700返却
        /// </summary>
        public int taikyu_max;

        /// <summary>
        /// Guts the user has now. Compare it with skillInfo.guts to see why a skill shows
        /// "nouse_guts".
        /// </summary>
        public int guts;

        /// <summary>
        /// Carried as the server sends it; nothing in this file reads it.
        /// </summary>
        public int soul_exp;

        /// <summary>
        /// Carried as the server sends it; nothing in this file reads it.
        /// </summary>
        public int master_soul_exp;

        /// <summary>
        /// 前衛社員（スキル）
        /// </summary>
        public List<skillInfo> f_skill;

        /// <summary>
        /// 後衛社員（スキル）
        /// </summary>
        public List<skillInfo> b_skill;

        /// <summary>
        /// 文書発動
        /// 文書と所属秘書が重複はしない
        /// </summary>
        public List<skillInfo> s_skill;
    }
    
    /// <summary>
    /// ユーザーアクション
    /// </summary>
    public class userAction
    {
        /// <summary>
        /// this.userAction.ex_type == 0の場合は文書未所持・使用済み
        /// this.userAction.ex_type == 1の場合は文書使用可能
        /// </summary>
        public int ex_type;

        /// <summary>
        /// this.userAction.action_type == "attack"の場合は攻撃
        /// this.userAction.action_type == "defence"の場合は防御
        /// this.userAction.action_type == "skip"の場合は自軍送り
        /// </summary>
        public string action_type;

        /// <summary>
        /// this.userAction.combo_type == "random"の場合はランダム
        /// this.userAction.combo_type == "straight"の場合はストレート
        /// this.userAction.combo_type == "triad"の場合はトライアド
        /// this.userAction.combo_type == "quadra"の場合はクアドラ
        /// this.userAction.combo_type == "penta"の場合はペンタ
        /// this.userAction.combo_type == "horn"の場合はホーン
        /// this.userAction.combo_type == "switching"の場合はスイッチング
        /// this.userAction.combo_type == "whole_random"の場合はオールランダム
        /// this.userAction.combo_type == "whole_straight"の場合はオールストレート
        /// this.userAction.combo_type == "whole_triad"の場合はオールトライアド
        /// this.userAction.combo_type == "whole_quadra"の場合はオールクアドラ
        /// this.userAction.combo_type == "whole_penta"の場合はオールペンタ
        /// this.userAction.combo_type == "whole_switching"の場合はオールスイッチング
        /// this.userAction.combo_type == "critical_hit_random"の場合はクリティカルランダム
        /// this.userAction.combo_type == "critical_hit_straight"の場合はクリティカルストレート
        /// this.userAction.combo_type == "critical_hit_triad"の場合はクリティカルトライアド
        /// this.userAction.combo_type == "critical_hit_quadra"の場合はクリティカルクアドラ
        /// this.userAction.combo_type == "critical_hit_penta"の場合はクリティカルペンタ
        /// this.userAction.combo_type == "critical_hit_switching"の場合はクリティカルスイッチング
        /// this.userAction.combo_type == "skip"の場合はスキップ
        /// </summary>
        public string combo_type;

        /// <summary>
        /// Display name of the action, shown alongside voice_name and guts for the same entry.
        /// </summary>
        public string name;

        /// <summary>
        /// Voice key for the action, kept as a string just like companyInfo.secrets_voice_name.
        /// </summary>
        public string voice_name;

        /// <summary>
        /// Guts this action costs.
        /// </summary>
        public int guts;

        /// <summary>
        /// this.userAction.remaining == 0以上の場合は自らの所持文書
        /// this.userAction.remaining == 0の場合は全体文書
        /// this.userAction.remaining == -2の場合はスキップ（CPU対戦限定）
        /// </summary>
        public int remaining;

        /// <summary>
        /// When false, the action cannot be taken, and no_action_text holds the text to show in its
        /// place.
        /// </summary>
        public bool action_flg;
        public string no_action_text;

        /// <summary>
        /// Whether a gauge is shown for this action.
        /// </summary>
        public bool gauge_flg;

        /// <summary>
        /// 説明文（全体文書のみ使用）
        /// </summary>
        public string description;

        /// <summary>
        /// 画像URL（全体文書のみ使用）
        /// </summary>
        public string img_url;

        /// <summary>
        /// 1	       枠なし
        /// 2	       赤枠
        /// 3	       青枠
        /// </summary>
        public int skillPanelImageType;

        /// <summary>
        /// Rush Hour 1stピーク稼働 CPU対戦限定
        /// 攻撃一致発動可能（+2%トリガー）
        /// </summary>
        public bool isUnionFlg;
    }

    /// <summary>
    /// ユーザー文書情報
    /// </summary>
    public class userSecrets
    {
        /// <summary>
        /// 0	使用不可(アクション済み)
        /// 1	使用可能文書
        /// 2	使用中
        /// 3	開催可能
        /// </summary>
        public int type;

        /// <summary>
        /// 文書名
        /// </summary>
        public string name;

        /// <summary>
        /// 説明文
        /// </summary>
        public string description;

        /// <summary>
        /// レベル
        /// </summary>
        public int level;

        /// <summary>
        /// 文書画像URL
        /// </summary>
        public string imgUrl;

        /// <summary>
        /// 使用回数
        /// </summary>
        public int limit;
        /// <summary>
        /// Effect value of the document, kept as an int just like companyInfo.secrets_effect.
        /// </summary>
        public int secrets_effect;

        /// <summary>
        /// 0: 未使用
        /// 1: 使用中
        /// </summary>
        public int use_flg;

        /// <summary>
        /// 秘書名
        /// </summary>
        public string girlName;

        /// <summary>
        /// 秘書画像URL
        /// </summary>
        public string imgGirlUrl;

        /// <summary>
        /// アクション可否 true:可能 false:アクション済みでアクション不可能
        /// </summary>
        public bool action_flg;
    }

    /// <summary>
    /// レギュラーメンバー情報
    /// </summary>
    public class regularInfo
    {
        /// <summary>
        /// このユーザーの社員ID
        /// </summary>
        public string user_id;

        /// <summary>
        /// このユーザーの社員名
        /// </summary>
        public string nickname;

        /// <summary>
        /// このユーザーの社員名の会社ID
        /// </summary>
        public int company_id;

        /// <summary>
        /// このユーザーの社員名の会社のクラスID
        /// </summary>
        public int company_class_id;

        /// <summary>
        ///  0	所属社のみ(デフォルト）
        /// 1	Rush Hourでの全タイプ
        /// </summary>
        public int type;

        /// <summary>
        /// 現在の体久力
        /// </summary>
        public int taikyu;

        /// <summary>
        /// 体久力上限
        /// </summary>
        public int taikyu_max;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public int atk;

        /// <summary>
        /// 防御力
        /// </summary>
        public int def;

        /// <summary>
        /// 必殺攻撃力（Rush Hour用）
        /// </summary>
        public int hissatsu_atk;

        /// <summary>
        ///  必殺防御力（Rush Hour用）
        /// </summary>
        public int hissatsu_def;

        /// <summary>
        /// 肉体強化の係数（Rush Hour用）
        /// </summary>
        public int trans;

        /// <summary>
        /// 出店料
        /// </summary>
        public int deko_p;

        /// <summary>
        /// 拘束時間
        /// </summary>
        public int bind_limit;

        /// <summary>
        /// シールド効果の有無
        /// </summary>
        public bool shield;
    }

    /// <summary>
    /// Only Combo carries this attribute among the nested types. The outer class's Serializable
    /// attribute does not reach nested classes, so removing this one drops Combo from Unity
    /// serialization.
    /// </summary>
    [System.Serializable]
    public class Combo
    {
        /// <summary>
        /// Current combo count. combo_limit is the cap it is shown against.
        /// </summary>
        public int count;
        public int combo_limit;
        public string action_name;
        public int combo_id;
        /// <summary>
        /// user_id and user_name are separate lists. Entries are taken to line up by index, so one
        /// must never be reordered without the other.
        /// </summary>
        public List<string> user_id;
        public List<string> user_name;

        /// <summary>
        /// Rush Hour 1stピーク稼働 社員スキル
        /// 技術チャンスコンボ効果状態
        /// </summary>
        public bool is_combo_chance;

        /// <summary>
        /// Rush Hour 1stピーク稼働 社員スキル
        /// コンボ追撃可能状態
        /// </summary>
        public bool is_enable_chase;
    }

    /// <summary>
    /// Rush Hour用
    /// イベント情報
    /// </summary>
    public class EventInfo
    {
        /// <summary>
        /// バトルルールID
        /// </summary>
        public int ruleId;
    }

    //--------------------------------------------------------------------------------------------
    // レスポンスボディ
    //--------------------------------------------------------------------------------------------
    public class _getBattleInfoResponseBody
    {
        /// <summary>
        /// 自社データ
        /// </summary>
        public companyInfo own_company;

        /// <summary>
        /// 相手社データ（仮制）
        /// </summary>
        public companyInfo ptr_company;

        /// <summary>
        /// ゲーム情報
        /// </summary>
        public gameInfo game_info;

        /// <summary>
        /// ユーザーコマンド情報
        /// </summary>
        public userInfo user;

        /// <summary>
        /// 文書可否
        /// </summary>
        public bool secrets_action_flg;

        /// <summary>
        /// ユーザーアクション
        /// </summary>
        public List<userAction> userAction;

        /// <summary>
        /// ユーザー文書情報
        /// </summary>
        public List<userSecrets> user_secrets;

        /// <summary>
        /// 拘束時間
        /// </summary>
        public int bind_time;

        /// <summary>
        /// 試合種別
        /// 3:3vs3 5:5vs5
        /// </summary>
        public int b_count;

        /// <summary>
        /// 何戦目に試合を行っているか
        /// </summary>
        public int position;

        /// <summary>
        /// レギュラーメンバー（自分の所属会社）
        /// </summary>
        public List<regularInfo> users;

        /// <summary>
        /// ライバル社員（相手の所属会社）
        /// </summary>
        public List<regularInfo> vs_users;

        /// <summary>
        /// コンボ情報
        /// </summary>
        public Combo simple_combo;
        /// <summary>
        /// all_combo, horn_combo and critical_combo follow the same Combo shape as simple_combo.
        /// The vs_ fields are the same four for the opposing company.
        /// </summary>
        public Combo all_combo;
        public Combo horn_combo;
        public Combo critical_combo;
        public Combo vs_simple_combo;
        public Combo vs_all_combo;
        public Combo vs_horn_combo;
        public Combo vs_critical_combo;

        /// <summary>
        /// 相手が自分へ攻撃するスケジュールID
        /// </summary>
        public int vs_schedule_id;

        /// <summary>
        /// Rush Hour用
        /// イベント情報
        /// </summary>
        public EventInfo event_info;
    }


    /// <summary>
    /// Starts the getBattleInfo request on m. The coroutine is tied to m, so if m is destroyed or
    /// disabled first, the callback never runs.
    /// </summary>
    public static void getBattleInfo(MonoBehaviour m, int schedule_id,
        System.Action<error, responseBaseStruct<_getBattleInfoResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, schedule_id, callback));
    }

    /// <summary>
    /// The request body carries only schedule_id. Everything else is filled in by the shared
    /// request struct.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, int schedule_id,
        System.Action<error, responseBaseStruct<_getBattleInfoResponseBody>> callback)
    {
        requestBaseStruct<_getBattleInfoRequestBody> req = new requestBaseStruct<_getBattleInfoRequestBody>();
        req._params.body.schedule_id = schedule_id;

        // This call passes false as the fifth flag to the base getCoroutine, while schedule,
        // secrets and setting pass true. Keep that difference if the call is copied.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattleInfoRequestBody>, responseBaseStruct<_getBattleInfoResponseBody>>(req, null, null, 0f, false, false, true, 0f);
        yield return m.StartCoroutine( coroutine );
        // If the base coroutine's last value is not this response type, "as" yields null. The
        // callback then gets a null result rather than an exception.
        responseBaseStruct<_getBattleInfoResponseBody> result = coroutine.Current as responseBaseStruct<_getBattleInfoResponseBody>;

        // The error argument here is always null. Callers have to judge success from the result
        // itself.
        callback(null, result);
    }
}
