/*
 * Drives the strategy-management screen: it fetches the week's battle schedule and picks one of
 * four layouts from the response: grudge match, running league, reward-only league or normal. It
 * then fills the own-company and schedule-list panels and wires their buttons back to handlers
 * here. Many handlers end by calling GetBattleSchedule again, so closing a window, receiving a
 * prize or a countdown ending rebuilds the whole screen from a fresh response. Result dialogs and
 * a prize window opened from a banner are chained after each fetch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;
using game.common.window;
using game.common.selectTab;

// 戦略管理シーンを制御するクラス
public class BattleStatusManager : MonoBehaviour {

    /// <summary>
    /// Only used as the denominator of the guts display, e.g. guts 40 shows "根性P:40/100".
    /// </summary>
    const int gutsMax = 100;

    // 今週のスケジュール
    battleScheduleApi._getBattleScheduleResponseBody schedule;

    // 自社情報の表示オブジェクト
    [SerializeField] GameObject ownCompanyNormal;
    [SerializeField] GameObject ownCompanyLeague;
    // 通常戦略管理のリストオブジェクト
    [SerializeField] GameObject scheduleListNormal;
    [SerializeField] GameObject scheduleListLeague;
    // リーグ情報の表示オブジェクト
    [SerializeField] GameObject leagueInfoObj;

    // 遺恨戦略管理のリストオブジェクト
    [SerializeField] GameObject scheduleListVendetta;
    // 遺恨戦情報の表示オブジェクト
    [SerializeField] VendettaInfo vendettaInfo;

    // 会社メモ表示Windowのプレハブ
    [SerializeField] GameObject companyNoteBoxPrefab;
    // 欠場者一覧Windowのプレハブ
    [SerializeField] GameObject missConfBoxPrefab;
    // バトルログWindowのプレハブ
    [SerializeField] GameObject battleLogWindowPrefab;

    // ランキング報酬Windowのプレハブ
    [SerializeField] GameObject rankingPrizeBoxPrefab;
    // マイ報酬Windowのプレハブ
    [SerializeField] GameObject myPrizeBoxPrefab;
    // 記者会見結果Windowのプレハブ
    [SerializeField] GameObject resultBoxPrefab;
    // 記者会見結果Windowのプレハブ(練習試合)
    [SerializeField] GameObject resultTraningBoxPrefab;

    // バトル開始ボタン
    [SerializeField] GameObject battleButton;

    // スタッフ一覧ウィンドウのプレハブ
    [SerializeField] GameObject companyStaffWindowPrefab;

    // 根性Pテキスト
    [SerializeField] Text gutsPoint;

    // バナー起動コマンド
    string bannerCommand;

    // The own company's and the schedule's panels of every mode, hidden until a schedule picks its own.
    private void HideSchedulePanels() {
        ownCompanyNormal.SetActive(false);
        ownCompanyLeague.SetActive(false);
        scheduleListNormal.SetActive(false);
        scheduleListLeague.SetActive(false);
        scheduleListVendetta.SetActive(false);
        leagueInfoObj.SetActive(false);
    }

    private void Awake() {
        // 会社情報を非表示
        HideSchedulePanels();

        // 戦略ボタン非表示
        battleButton.SetActive(false);

        // バナー起動の場合はコマンドを取得
        Parcels parcels = ISingleton<Depot>.instance().get("BannerCommand");
        // The banner command is only present when the scene was opened from a banner; otherwise
        // bannerCommand stays null and the auto-open of the prize window below never fires. The
        // value is kept for the life of this component, so every later refresh re-checks it.
        if(parcels != null) {
            Parcel parcel = parcels.get("command");
            bannerCommand = parcel.obtain(string.Empty);
        }

    }

    // Use this for initialization
    void Start() {
        GetBattleSchedule();
		// Registers the same fetch as the shared scene's countdown-end callback, so the schedule
		// reloads when the remaining time runs out.
		MonoSingleton<SharedScene> .instance().setRemainingTimeCountEndEvent(this.GetBattleSchedule);
    }

    private void OnApplicationPause(bool pauseStatus) {
        // Only on resume (pauseStatus false) is the schedule refetched; the battle button is
        // hidden first so it cannot be pressed against stale data while the request is in flight.
        if (pauseStatus == false) {
            // 戦略取得前に非表示
            battleButton.SetActive(false);

            // 週スケジュール取得
            GetBattleSchedule();
        }
    }

    // 週スケジュール取得
    private void GetBattleSchedule() {
        battleScheduleApi.getBattleSchedule(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<battleScheduleApi._getBattleScheduleResponseBody> res) => {
            // On error only a log is written; the panels and button keep whatever state they had,
            // which after a resume means the battle button stays hidden.
            if(error != null) {
                Debug.LogError("error = " + error.message);
            } else if (res != null) {
                // Stored in the field because SetOwnCompany and SetScheduleList read schedule
                // directly, so it must be assigned before either is called.
                schedule = res.result.body;

                // 前回表示分を非表示
                HideSchedulePanels();

                // 遺恨戦チェック
                if (schedule.event_info != null) {
                    // 遺恨戦情報を取得
                    vendettaInfo.Attach(schedule.event_info);
                    // A non-null event_info takes priority over any league state: grudge mode uses
                    // the normal own-company panel with the grudge schedule list.
                    vendettaInfo.gameObject.SetActive(true);

                    // 遺恨戦
                    SetOwnCompany(ownCompanyNormal);
                    SetScheduleList(scheduleListVendetta);
                } else {
                    // The league panel is only shown by the two league branches below;
                    // HideSchedulePanels has already turned it off for the other cases.
                    vendettaInfo.gameObject.SetActive(false);

                    // リーグチェック
                    if (schedule.league_info.currentLeagueId != -1) {
                        // リーグ情報を設定
                        SetOwnCompany(ownCompanyLeague);
                        SetScheduleList(scheduleListLeague);
                        // In this branch event_info is already known to be null, so this always
                        // shows the panel.
                        this.leagueInfoObj.SetActive(schedule.event_info == null);
                        this.leagueInfoObj.GetComponent<LeagueInfo>().SetLeagueInfo(schedule.league_info);
                        // The setters replace the previous handler, so re-running this on every
                        // refresh does not stack duplicate callbacks.
                        this.leagueInfoObj.GetComponent<LeagueInfo>().setOnRankingPrizeButtonPressEvent(() => {
                            this.OnclickRankingPrizeButton();
                        });
                        this.leagueInfoObj.GetComponent<LeagueInfo>().setOnMyPrizeReceiveButtonPressEvent(() => {
                            this.OnClickMyPrizeButton();
                        });
                    } else if (schedule.reward_league_info.rewardLeagueId != -1) {
                        // 報酬受取のみのリーグ情報を設定
                        SetOwnCompany(ownCompanyNormal);
                        // Reward-only mode pairs the normal own-company panel with the league
                        // schedule list, and fills the league panel through SetRewardLeagueInfo
                        // instead of SetLeagueInfo.
                        SetScheduleList(scheduleListLeague);
                        this.leagueInfoObj.SetActive(schedule.event_info == null);
                        this.leagueInfoObj.GetComponent<LeagueInfo>().SetRewardLeagueInfo(schedule.reward_league_info);
                        this.leagueInfoObj.GetComponent<LeagueInfo>().setOnRankingPrizeButtonPressEvent(() => {
                            this.OnclickRankingPrizeButton();
                        });
                        this.leagueInfoObj.GetComponent<LeagueInfo>().setOnMyPrizeReceiveButtonPressEvent(() => {
                            this.OnClickMyPrizeButton();
                        });
                    } else {
                        // 通常戦
                        SetOwnCompany(ownCompanyNormal);
                        // No grudge match, no current league and no league rewards (both ids -1)
                        // falls back to the normal layout.
                        SetScheduleList(scheduleListNormal);
                    }
                }

                // 戦略ボタン表示
                battleButton.SetActive(true);

                // 戦略ボタンenableFlg
                this.battleButton.GetComponent<Button>().interactable = schedule.own_company.is_in_time_battle;

                // 記者会見ウィンドウ表示チェック
                if (schedule.dialogInfo != null && schedule.dialogInfo.id != -1) {
                    // Dialog id 1 opens the practice-match result window and id 2 the regular one
                    // with the league ranking list; any other id other than -1 opens nothing.
                    if (schedule.dialogInfo.id == 1) {
                        BattleResultWindow.showWindow(this.resultTraningBoxPrefab, schedule.dialogInfo);
                    } else if (schedule.dialogInfo.id == 2) {
                        BattleResultWindow.showWindow(this.resultBoxPrefab, schedule.dialogInfo, schedule.leagueRankingList);
                    }

                    // 報酬受取のみのリーグ情報を
                    if (schedule.reward_league_info.rewardLeagueId != -1 && schedule.reward_league_info.isEnableReward && !schedule.reward_league_info.isRecieved && this.bannerCommand == "open_prize_window") {
                        // When a result window is open, the prize window is deferred until that
                        // window's close animation ends so the two do not overlap.
                        BattleResultWindow.setOnEndCloseAnimationEvent(() => {
                            this.OnClickMyPrizeButton();
                        });
                    }
                } else if(schedule.reward_league_info.rewardLeagueId != -1 && schedule.reward_league_info.isEnableReward && !schedule.reward_league_info.isRecieved && this.bannerCommand == "open_prize_window") {
                    // With no result dialog to wait for, the prize window opens straight away
                    // under the same four conditions: reward league present, reward enabled, not
                    // yet received, and the banner command asking for it.
                    this.OnClickMyPrizeButton();
                }
                // 根性P情報更新
                gutsPoint.text = "根性P:" + schedule.guts + "/" + gutsMax;
            }
        });
    }

    /// <summary>
    /// Shows the given own-company panel and hooks it up; when its countdown ends it triggers a
    /// refetch, which rebuilds the screen.
    /// </summary>
    private void SetOwnCompany(GameObject obj) {
        obj.SetActive(true);
        var ownCompany = obj.GetComponent<OwnCompany>();

        ownCompany.setCountEndEvent(() => {
            this.GetBattleSchedule();
        });

        ownCompany.SetOwnCompanyInfo(schedule.own_company);
        ownCompany.setOnCompanyButtonPressEvent((int companyId) => {
            this.OnClickCompanyRoomButton(companyId);
        });
        ownCompany.setOnKetsujoButtonPressEvent(() => {
            this.OnClickKetsujoButton();
        });
    }

    /// <summary>
    /// Shows the given schedule list and fills it from schedule.schedule_info; the three button
    /// callbacks route note, enemy-company and log taps to the handlers below.
    /// </summary>
    private void SetScheduleList(GameObject obj) {
        obj.SetActive(true);
        var scheduleList = obj.GetComponent<ScheduleList>();
        scheduleList.SetScheduleList(schedule.schedule_info);
        scheduleList.setOnNoteButtonPressEvent((battleScheduleApi.scheduleInfo scheduleInfo, bool isMyCompany) => {
            this.OnClickNoteButton(scheduleInfo, isMyCompany);
        });
        scheduleList.setOnEnemyCompanyButtonPressEvent((int companyID) => {
            this.OnClickCompanyStaffButton(companyID);
        });
        scheduleList.setOnLogButtonPressEvent((battleScheduleApi.scheduleInfo scheduleInfo) => {
            this.OnClickLogButton(scheduleInfo);
        });
    }

    // バトルシーン遷移ボタンタップ
    public void OnClickBattleSceneButton() {
        SceneUtils.Instance.LoadScene("Battle");
    }

    // 会社室遷移ボタンタップ
    private void OnClickCompanyRoomButton(int companyId) {
        // Depotに会社IDを保存
        Parcels parcels = new Parcels();
        // The company id travels to the next scene through the Depot under "Company"/"companyID",
        // since scene loads do not carry arguments.
        parcels.add(Parcel.create<int>("companyID", companyId));
        ISingleton<Depot>.instance().add("Company", parcels);

        // 会社情報シーンに遷移
        String callerSceneName = SceneManager.GetActiveScene().name;
        // The current scene name is passed along so the company screen knows which scene it was
        // opened from.
        SceneUtils.Instance.LoadScene("CompanyData", SceneUtils.SceneEffectType.fade, callerSceneName);
    }

    // 会社メモ確認ボタンタップ
    private void OnClickNoteButton(battleScheduleApi.scheduleInfo scheduleInfo, bool isMyCompany) {
        // Your own company's note is looked up by schedule_id and the opponent's by
        // vs_schedule_id; the bool tells the window which side it is showing.
        if (isMyCompany) {
            BattleNoteWindow.showWindow(companyNoteBoxPrefab, scheduleInfo.schedule_id, true);
        } else {
            BattleNoteWindow.showWindow(companyNoteBoxPrefab, scheduleInfo.vs_schedule_id, false);
        }
    }

    // スタッフ一覧ボタンタップ
    private void OnClickCompanyStaffButton(int companyId) {
        GameObject window = WindowInstantiater.create(this.companyStaffWindowPrefab);
        CompanyStaffList staffList =  window.GetComponent<CompanyStaffList>();
        staffList.setup(companyId);
    }

    // 欠場者一覧ボタンタップ
    private void OnClickKetsujoButton() {
        GameObject window = WindowInstantiater.create(this.missConfBoxPrefab);
        BattleSettingManager battleSettingManager = window.GetComponent<BattleSettingManager>();
        // Closing the absentee window triggers a refetch, so changes made there show up on this
        // screen.
        battleSettingManager.setOnCloseButtonPressEvent(()=>{
            this.GetBattleSchedule();
        });
        battleSettingManager.setup();
    }

    // ログ確認ボタンタップ
    public void OnClickLogButton(battleScheduleApi.scheduleInfo scheduleInfo) {
        BattleLogManager.showWindow(battleLogWindowPrefab, scheduleInfo.schedule_id, false);
    }

    // ランキング報酬確認ボタンタップ
    private void OnclickRankingPrizeButton() {
        RankingPrizeWindow.showWindow(rankingPrizeBoxPrefab);
    }

    private void OnClickMyPrizeButton() {
        RankingMyPrizeWindow.showWindow(myPrizeBoxPrefab);
        // Receiving a prize triggers a refetch, which updates the reward state and the prize
        // button frame.
        RankingMyPrizeWindow.setOnReceivedPrizeEvent(() => {
            this.GetBattleSchedule();
        });
    }

}
