using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// バトルスケジュール取得
/// </summary>
public class battleScheduleApi : decopriBaseApi
{
    /// <summary>
    /// Values of scheduleInfo.game_status; 3 is a match already played (試合済み).
    /// </summary>
    public enum SCHEDULE_STATUS
    {
        GAME_END = 3,
    }

    //--------------------------------------------------------------------------------------------
    // リクエストボディパラメータ
    //--------------------------------------------------------------------------------------------
    public class _getBattleScheduleRequestBody : requestBase
    {
        /// <summary>
        /// The schedule request sends no body fields of its own, only this method name.
        /// </summary>
        public string getMethodName()
        {
            return "getBattleSchedule";
        }
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディのパーツ
    //--------------------------------------------------------------------------------------------
    public class ownCompany
    {
        /// <summary>
        /// ティア（会社ID）
        /// </summary>
        public int company_id;
        
        /// <summary>
        /// ランク（クラスID）
        /// </summary>
        public string class_id;
        
        /// <summary>
        /// リーグ（ブロック）
        /// </summary>
        public string block;
        
        /// <summary>
        /// 社名
        /// </summary>
        public string c_name;

        /// <summary>
        /// 今週の勝利数
        /// </summary>
        public int win_count;

        /// <summary>
        /// 今週の敗北数
        /// </summary>
        public int lose_count;

        /// <summary>
        /// 現在のリーグ順位
        /// </summary>
        public int currentLeagueRank;

        /// <summary>
        /// 前回のリーグ順位
        /// </summary>
        public int currentLeagueRankBefore;

        /// <summary>
        /// true:バトル 、false:集計だった場合の時間
        /// </summary>
        public bool is_in_time_battle;

        /// <summary>
        /// true:集計 、false:バトルだった場合の時間
        /// </summary>
        public bool is_in_time_aggregate;

        /// <summary>
        /// インフォメーション文言
        /// </summary>
        public string time_description;

        /// <summary>
        /// 集計終了予定時刻(unixtime)
        /// </summary>
        public int prog_end_time;
    }
    
    /// <summary>
    /// One entry per match in schedule_info. game_status runs from 0 to 4, and screens switch on
    /// it, so any new status needs handling there.
    /// </summary>
    public class scheduleInfo
    {
        /// <summary>
        /// 試合消化状況
        /// 0:試合なし
        /// 1:試合までの時間
        /// 2:試合進行中&アクション実施可能（集計前）
        /// 3:集計
        /// 4:アクション不可能
        /// </summary>
        public int game_status;

        /// <summary>
        /// Status text from the server, shown with game_status.
        /// </summary>
        public string message;
        
        /// <summary>
        /// 試合が消化されたか否か
        /// </summary>
        public bool is_setting_miss_battle;

        /// <summary>
        /// たまに使われる意味っぽいがよくわからない
        /// </summary>
        public bool note_flg;

        /// <summary>
        /// スケジュールID
        /// </summary>
        public int schedule_id;
        
        /// <summary>
        /// ゲーム情報
        /// </summary>
        public gameInfo game_info;

        /// <summary>
        /// 勝敗
        /// </summary>
        public string victory_or_defeat;

        /// <summary>
        /// 自社の会社ID
        /// </summary>
        public int company_id;

        /// <summary>
        /// 対戦相手の会社のID
        /// </summary>
        public int vs_company_id;

        /// <summary>
        /// 対戦相手の会社名
        /// </summary>
        public string vs_company_name;

        /// <summary>
        /// 対戦相手のティア
        /// </summary>
        public string vs_class;

        /// <summary>
        /// 対戦相手のリーグ
        /// </summary>
        public string vs_block;

        /// <summary>
        /// 対戦相手の順位
        /// </summary>
        public int vs_rank;

        /// <summary>
        /// 相手が自分へ攻撃するスケジュールID
        /// </summary>
        public int vs_schedule_id;

        /// <summary>
        /// リーグ勝利点
        /// </summary>
        public int win_point;

        /// <summary>
        /// バトルカウント
        /// </summary>
        public int game_count;

        /// <summary>
        /// Sent beside game_count. game_count is what the schedule carries, while
        /// game_count_display is the number meant for showing.
        /// </summary>
        public int game_count_display;
        
        /// <summary>
        /// 出店料
        /// </summary>
        public int deko_p;

        /// <summary>
        /// 対戦相手の出店料
        /// </summary>
        public int vs_deko_p;
    }

    /// <summary>
    /// This gameInfo is separate from battleInfoApi.gameInfo. It holds display strings, not a flag
    /// and a unixtime, so the two do not convert.
    /// </summary>
    public class gameInfo
    {
        /// <summary>
        /// バトル開始時刻
        /// </summary>
        public string start_disp;

        /// <summary>
        /// バトル終了時刻
        /// </summary>
        public string end_disp;

        /// <summary>
        /// バトル開始まで残り時間
        /// </summary>
        public string note_disp;
    }
    
    /// <summary>
    /// Details of the current league, such as its name, start and end, points and record.
    /// </summary>
    public class leagueInfo
    {
        /// <summary>
        /// リーグID
        /// </summary>
        public int currentLeagueId;

        /// <summary>
        /// true:練習モードリーグ
        /// false:練習モードではない通常のリーグ
        /// </summary>
        public bool isPractice;

        /// <summary>
        /// 練習モードリーグに関する報酬
        /// </summary>
        public string practicePrize;

        /// <summary>
        /// 現在のリーグ名
        /// </summary>
        public string currentLeagueName;

        /// <summary>
        /// リーグ開始時刻
        /// </summary>
        public int currentLeagueStart;

        /// <summary>
        /// リーグ終了時刻
        /// </summary>
        public int currentLeagueEnd;

        /// <summary>
        /// リーグのポイント
        /// </summary>
        public int currentLeaguePoint;

        /// <summary>
        /// リーグの勝ち数
        /// </summary>
        public int currentLeagueWin;

        /// <summary>
        /// リーグの負け数
        /// </summary>
        public int currentLeagueLose;

        /// <summary>
        /// currentLeagueInfoId and currentLeagueUrl are carried as the server sends them; nothing
        /// in this file reads them.
        /// </summary>
        public int currentLeagueInfoId;
        public string currentLeagueUrl;
    }

    /// <summary>
    /// Separate from battleInfoApi.EventInfo, which holds ruleId only. This one adds the rule's
    /// name, text, image and links.
    /// </summary>
    public class EventInfo
    {
        public int id;
        /// <summary>
        /// Days left in the event, as the server reports them.
        /// </summary>
        public int remainDay;
        public string period;
        public int ruleId;
        public string rule_name;
        public string rule_description;
        public string rule_image_url;
        public string info_url;
    }
    
    /// <summary>
    /// Holds the league reward state that decides whether the reward can be claimed.
    /// </summary>
    public class rewardLeagueInfo
    {
        /// <summary>
        /// リーグID
        /// （ただし-1人権代表リーグを除く）
        /// </summary>
        public int rewardLeagueId;
        
        /// <summary>
        /// リーグ名
        /// </summary>
        public string rewardLeagueName;
        
        /// <summary>
        /// 報酬内容
        /// （「3連ボーナス成功」「4連ボーナス成功」または「リーグ昇格」などシーズンバトルの場合は値が入る）
        /// </summary>
        public string rewardDescription;
        
        /// <summary>
        /// 報酬条件の詳細
        /// （取得済みなどのステータスに応じて、それぞれの条件文言が固定で入る）
        /// </summary>
        public string rewardSpanDescription;
        
        /// <summary>
        /// 期間ボーナス可否
        /// （シーズンバトルの場合は値が入る）
        /// </summary>
        public bool isSpanReward;
        
        /// <summary>
        /// 報酬受取可能か
        /// （true:可能 false:不可能）
        /// </summary>
        public bool isEnableReward;
        
        /// <summary>
        /// 報酬受取済みか
        /// （true:済 false:未）
        /// </summary>
        public bool isRecieved;
    }

    /// <summary>
    /// 勝敗画面情報
    /// </summary>
    public class dialogInfo
    {
        /// <summary>
        /// Fields for the win/loss screen. The names match scheduleInfo so the same values can be
        /// shown.
        /// </summary>
        public int id;
        public string victory_or_defeat;
        public gameInfo game_info;
        public int game_count;
        public int game_count_display;
        public string company_name;
        public string vs_company_name;
        public int deko_p;
        public int vs_deko_p;
        
        /// <summary>
        /// 勝敗報酬
        /// </summary>
        public List<Reward> reward;
    }

    /// <summary>
    /// 勝敗報酬
    /// </summary>
    public class Reward
    {
        /// <summary>
        /// 画像URL
        /// </summary>
        public string imgUrl;
        
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        
        /// <summary>
        /// 数量
        /// </summary>
        public int count;
    }

    /// <summary>
    /// A single row of the league table. Per the response comment, the list is null in practice
    /// mode, so check it for null before iterating.
    /// </summary>
    public class leagueRankingList
    {
        /// <summary>
        /// 自分の会社ならtrue
        /// </summary>
        public bool isMyCompany;
        
        /// <summary>
        /// 順位
        /// </summary>
        public int rank;
        
        /// <summary>
        /// 前回の順位
        /// </summary>
        public int rankBefore;
        
        /// <summary>
        /// 会社ID
        /// </summary>
        public int companyId;
        
        /// <summary>
        /// 会社名
        /// </summary>
        public string companyName;
        
        /// <summary>
        /// 今週の勝ち数
        /// </summary>
        public int win;
        
        /// <summary>
        /// 今週の負け数
        /// </summary>
        public int lose;
        
        /// <summary>
        /// ポイント
        /// </summary>
        public int point;
    }
    
    //--------------------------------------------------------------------------------------------
    // レスポンスボディ
    //--------------------------------------------------------------------------------------------
    public class _getBattleScheduleResponseBody
    {
        /// <summary>
        /// ユーザー所有のguts
        /// </summary>
        public int guts;
        
        /// <summary>
        /// 自社の締め時間情報？
        /// </summary>
        public ownCompany own_company;

        /// <summary>
        /// 3戦分のゲーム情報
        /// </summary>
        public List<scheduleInfo> schedule_info;
        
        /// <summary>
        /// リーグに関するデータ
        /// </summary>
        public leagueInfo league_info;

        /// <summary>
        /// RushHour用
        /// イベント情報
        /// </summary>
        public EventInfo event_info;
        
        /// <summary>
        /// リーグ報酬用データ
        /// </summary>
        public rewardLeagueInfo reward_league_info;

        /// <summary>
        /// 勝敗画面情報
        /// </summary>
        public dialogInfo dialogInfo;
        
        /// <summary>
        /// リーグ順位表
        /// （通常のリーグのみ格納、練習モードではnullを入れる）
        /// </summary>
        public List<leagueRankingList> leagueRankingList;
    }
    
    
    /// <summary>
    /// Starts the schedule request on m. There are no arguments, so each call fetches the full
    /// schedule.
    /// </summary>
    public static void getBattleSchedule(MonoBehaviour m,
        System.Action<error, responseBaseStruct<_getBattleScheduleResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }
    
    private static IEnumerator getCoroutine(MonoBehaviour m,
        System.Action<error, responseBaseStruct<_getBattleScheduleResponseBody>> callback)
    {
        // A fresh request with no body fields besides the method name.
        requestBaseStruct<_getBattleScheduleRequestBody> req = new requestBaseStruct<_getBattleScheduleRequestBody>();

        // Passes true as the fifth flag, unlike the info and log calls.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattleScheduleRequestBody>, responseBaseStruct<_getBattleScheduleResponseBody>>(req, null, null, 0f, true, false, true, 0f);
        yield return m.StartCoroutine( coroutine );
        // The result is null when the base coroutine's last value is not this response type.
        responseBaseStruct<_getBattleScheduleResponseBody> result = coroutine.Current as responseBaseStruct<_getBattleScheduleResponseBody>;

        // The error is always null here. Callers must check the result.
        callback(null, result);
    }

}
