/*
 * Shows the outcome of a PvP battle in one of two modes: "new", just after fighting, or "history",
 * when reopened from the PvP list. Start picks the mode from the back-scene name in the Depot
 * parcel, requests the result for that mode and appearId, fills in the images, names, powers and
 * experience texts, and enables the buttons. In new mode a chain follows: the win/loss animation
 * ends in OnEndAnim, which starts the experience count-up; OnEndTotalTaimanPointCountAnimation
 * then shows a title-change window once, guarded by isExecAnimEndEvent. The screen also opens a
 * paged battle-log window and sends friend requests to opponents that are not NPCs.
 */
using System;
using System.Collections.Generic;
using game.common;
using game.common.button;
using game.common.delivery;
using UnityEngine;
using UnityEngine.UI;
using window = game.common.window;

public class pvp_result : MonoBehaviour
{
    /// <summary>
    /// Page size for the battle-log window; each press of the more button asks for this many more
    /// entries.
    /// </summary>
    private const int kMoreLoadCount = 10;

    [SerializeField] private UrlToImage truckMyselfUrlToImage;
    [SerializeField] private UrlToImage avatarMyself;

    [SerializeField] private UrlToImage truckOpponentUrlToImage;
    [SerializeField] private UrlToImage avatarOpponent;

    [SerializeField] private GameObject winImage;
    [SerializeField] private GameObject loseImage;

    [SerializeField] private Text userNameMyselfText;
    [SerializeField] private Text userNameOpponentText;

    [SerializeField] private Text totalPowerMyselfText;
    [SerializeField] private Text totalPowerOpponentText;

    [SerializeField] private Text titleConditionText;
    [SerializeField]private Text costTaimanPointText;
    [SerializeField] private Text taimanExpText;
    [SerializeField] private Text totalTaimanExpText;

    [SerializeField] private GameObject canvas;
    [SerializeField] private GameObject historyWindowPrefab;
    [SerializeField] private GameObject messageBoxPrefab;
    [SerializeField] private GameObject promotionWindowPrefab;
    
    [SerializeField] private GameObject pvpTopButton;
    [SerializeField] private GameObject pvpListButton;   
    [SerializeField] private GameObject pvpHistoryButton;
    
    [SerializeField] private Image friendButtonEffect;
    [SerializeField] private Button friendButton;
    
    [SerializeField] private EffectAnimation effectAnimation;
    [SerializeField] private GameObject windowFrame;
    [SerializeField] private GameObject resultPanel;
    [SerializeField] private SEData winSeData;
    [SerializeField] private SEData loseSeData;
    [SerializeField] private NumericTextCountAnimation totalTaimanExpTextCountAnimation = null;

    [SerializeField] private GameObject pvpEventResultWindow;

    private PvpResultData resultData;
    /// <summary>
    /// Id of the battle to show, or -1 when none was passed in; it is sent both with the result
    /// request and with the battle-log request.
    /// </summary>
    private int appearId;    
    [SerializeField]private ButtonManager buttonManager;


    /// <summary>
    /// Total number of log entries requested so far; reset to kMoreLoadCount each time the history
    /// window opens.
    /// </summary>
    private int historyWindowLogCount = kMoreLoadCount;
    /// <summary>
    /// Set once the end-of-count-up handling has run, so the count-up is not restarted or skipped
    /// afterwards and the title window is not shown a second time.
    /// </summary>
    private bool isExecAnimEndEvent;

    private bool pvpEventResultAvailable;

    /// <summary>
    /// 試合履歴ボタンを押した際のイベント
    /// </summary>
    public void onHistoryButtonPressed()
    {
        // Resetting here means a reopened window starts again from the first page, not from the
        // size reached last time.
        historyWindowLogCount = kMoreLoadCount;
        
        GameObject instance = window.WindowInstantiater.create(historyWindowPrefab);
        PvpHistoryWindow historyWindow = instance.GetComponent<PvpHistoryWindow>();

        connectToGetPvpBattleLog(historyWindowLogCount,
        (datas, max) =>
        {
            // The second argument is true while fewer entries came back than body.maxLines
            // reports, for example 10 of 25.
            historyWindow.setup(datas, datas.Count < max);
            historyWindow.setOnMoreButtonPressEvent(() =>
            {
                // The list is refetched from offset 0 with the larger count (for example 10, then
                // 20), and the window is set up again with the whole list, not just the new
                // entries.
                historyWindowLogCount += kMoreLoadCount;
                connectToGetPvpBattleLog(historyWindowLogCount,
                (moreDatas, moreMax) =>
                {
                    historyWindow.setup(moreDatas, moreDatas.Count < moreMax);
                });
            });
        });

    }

    private void connectToGetPvpBattleLog(int logCount, Action<List<PvpHistoryData>, int> callback)
    {
        // On error the failure is only logged and the callback is not invoked, so the window keeps
        // its previous contents.
        pvpApi.getPvpBattleLog(this, logCount, 0, "old", (error, res) =>
        {
            if (error != null)
            {
                Debug.LogError("error = " + error.message);
            }
            else if (res != null)
            {
                var body = res.result.body;
                var datas = body.btlLogs.ConvertAll(d => new PvpHistoryData(d));
                if (datas != null && callback != null)
                {
                    callback(datas, body.maxLines);
                }
            }

        }, this.appearId);
    }
    
    public void onFriendRequestButtonPressed()
    {
        //フレンド勧誘メッセージボックス
        string message = resultData.getUserNameOpponent() + " さんに\nデコ友申請を送りますか？";
        string subTitle = "申請確認";

        MessageBox.ShowMessageBox
        (
            messageBoxPrefab,
            canvas.transform,
            subTitle,
            message,
            "申請",
            string.Empty,
            "閉じる",
            true, false,
            true,
            () =>
                {
                friendApi.execOffer(this, resultData.getUserIdOpponent(), res =>
                    {
                        // A failed request returns here without showing any message box.
                        if (res.result.error != null)
                        {
                            return;
                        }

                        // message and subTitle are the locals captured from the confirmation step.
                        // subTitle stays "申請確認" unless the request succeeds, and a flag other than
                        // 1, 2 or 3 shows the box with an empty message.
                        message = string.Empty;
                        //申請成功
                        if (res.result.body.res_offer.result)
                        { 
                            message = "申請が完了しました。";
                            subTitle = "申請完了";

                            // Hiding the effect is the only visible change on success; the friend
                            // button itself stays active.
                            friendButtonEffect.gameObject.SetActive(false);
                        }
                        else
                        {
                            switch (res.result.body.res_offer.flag)
                            {
                                //コードが１の場合、ステータスがFriendstatus::OpFullの場合
                                case 1:
                                    message = "フレンド枠がいっぱいのため\n申請できません。";

                                    break;
                                //コードが２の場合、ステータスがFriendstatus::OwerFullの場合
                                case 2:
                                    message = "相手のフレンド枠がいっぱいのため\n申請できません。";

                                    break;
                                //コードが３の場合、ステータスがFriendstatus::Requestingの場合
                                case 3:
                                    message = "既に申請中のユーザーです";

                                    break;
                                default:
                                    break;
                            }
                        }
                       
                        MessageBox.ShowMessageBox
                        (
                            messageBoxPrefab,
                            canvas.transform,
                            subTitle,
                            message,
                            "閉じる",
                            string.Empty,
                            string.Empty,
                            true, false
                        );
                    });
                },
                null,
                null
            );
        

    }

    public void onHistoryBackButton()
    {
        //現在の情報を保存

        Parcels parcels = new Parcels();
        // pvp_list's Start reads this tabName from the "PvpList" parcel, so going back opens the
        // battle-history tab.
        parcels.add(Parcel.create("tabName", "BattleHistory"));
        ISingleton<Depot>.instance().add("PvpList", parcels);
    }

    void Start()
    {
        //遷移前のシーンから値を受け取る
        string type = "new";
        // Defaults for when no parcel arrives: new mode and an appearId of -1.
        appearId     = -1;
        
        Parcels parcels = ISingleton<Depot>.instance().get("PvpResult",false);
        if(parcels != null)
        {
            Parcel parcel = parcels.get("backSceneName");
            // Only a return to "PvP_list" selects history mode; any other back-scene name is
            // treated as a freshly finished battle.
            type = parcel.obtain<string>() != "PvP_list" ? "new" : "history";

            parcel = parcels.get("appearID");
            appearId = parcel.obtain<int>();
        }
        // New mode offers the PvP top and list buttons, while history mode offers only the history
        // button.
        pvpTopButton.SetActive(type == "new");
        pvpListButton.SetActive(type == "new");
        pvpHistoryButton.SetActive(type != "new");
        
        if (type == "history")
        {
            // History mode skips the entrance animation and sets the frame's local x to 0
            // directly; resultPanel takes the frame's whole local position, not only its x.
            effectAnimation.setEnabled(false);
            var pos = windowFrame.transform.localPosition;
            pos.x = 0.0f;
            windowFrame.transform.localPosition = pos;
            resultPanel.transform.localPosition = pos;
        }
   
        //PVP対戦リザルト要求
        pvpApi.getPvpResult(this, type, appearId, (error, res) =>
        {
            if (error != null)
            {
                Debug.LogError("error = " + error.message);
            }
            else if (res != null)
            {
                var body = res.result.body;
                resultData = new PvpResultData(body);
                
                truckMyselfUrlToImage.setUrl(resultData.getTruckImageUrlMyself());
                truckMyselfUrlToImage.excute();

                avatarMyself.setUrl(resultData.getAvatarImageUrlMyself());
                avatarMyself.excute();
                
                truckOpponentUrlToImage.setUrl(resultData.getTruckImageUrlOpponent());
                truckOpponentUrlToImage.excute();
                
                avatarOpponent.setUrl(resultData.getAvatarImageUrlOpponent());
                avatarOpponent.excute();
                
                userNameMyselfText.text = resultData.getUserNameMyself();
                userNameOpponentText.text = resultData.getUserNameOpponent();
                
                totalPowerMyselfText.text = resultData.getTotalBattlePointMyself().ToString();
                // An opponent power of -1 is shown as "????" instead of a number.
                totalPowerOpponentText.text = resultData.getTotalBattlePointOpponent() == -1 ? "????" : resultData.getTotalBattlePointOpponent().ToString();
                
                titleConditionText.text = resultData.getTitleCondition();
                costTaimanPointText.text = resultData.getCostPvpPoint().ToString() + "P";
                taimanExpText.text = "+" + resultData.getPvpExp().ToString() + "獲得";

                //値が変わる前の値を表示する
                if (type == "new")
                {
                    // The display starts at the pre-battle total: with a total of 150 and 30
                    // gained it shows 120, then counts up to 150 once OnEndAnim plays the
                    // count-up.
                    int beforeTaimanExp = resultData.getTotalPvpExp() - resultData.getPvpExp();
                    totalTaimanExpText.text = beforeTaimanExp.ToString();

                    //経験値カウントアップ
                    totalTaimanExpTextCountAnimation.setup(NumericTextCountAnimation.CountType.CountUp, beforeTaimanExp, resultData.getTotalPvpExp());

                    //勝ち負け時のアニメーション再生
                    this.startWinLossAnimation();
                }
                else
                {
                    // History mode shows the win or lose image and the final total directly, with
                    // no animation or sound.
                    winImage.SetActive(resultData.getIsWin());
                    loseImage.SetActive(!resultData.getIsWin());

                    totalTaimanExpText.text = resultData.getTotalPvpExp().ToString();
                }
                pvpEventResultAvailable = body.pvpEventResultAvailable;
                if (pvpEventResultAvailable)
                { 
                    // The window is only filled with data here; OnEndPvpResultAnimation activates
                    // it later.
                    pvpEventResultWindow.GetComponent<PvpEventResultWindow>().setData(body.pvpEventResult, body.vsUserIsNpc);
                    this.pvpEventResultAvailable = true;
                }

                //敵がNPCの場合はフレンドリクエストを出さない
                if(body.vsUserIsNpc == true)
                {
                    friendButton.gameObject.SetActive(false);
                }
                // Buttons are enabled only after a successful response; on error this call is
                // never made.
                buttonManager.enableInitializeConnectedDisableButtons();
            }
        });

        

    }

    /// <summary>
    /// 勝敗アニメーションを開始する
    /// </summary>
    private void startWinLossAnimation()
    {
        // The end event is registered before the trigger fires, so OnEndAnim is already attached
        // when the animation reaches "EndState".
        this.effectAnimation.setAnimationEndEvent(this.OnEndAnim, "EndState");
        //アニメーションの情報を渡す
        this.effectAnimation.setBool("isWin", resultData.getIsWin());
        
        this.effectAnimation.setTrigger("actionFlag");

        if (resultData.getIsWin())
        {
            winSeData.play();
        }
        else
        {
            loseSeData.play();
        }
    }

    private void OnEndAnim()
    {
        //カウントアップが動いていない状態＆カウントアップ終了時イベントが発生していない
        if (totalTaimanExpTextCountAnimation.IsAnimation == false && this.isExecAnimEndEvent == false)
        {
            // The count-up starts only if it is not already running and the end handling has not
            // yet run, so repeated end events do not restart it.
            totalTaimanExpTextCountAnimation.play();
        }
    }

    public void SkipTotalTaimanPointCountAnimation()
    {
        //カウントアップが動作中
        if (totalTaimanExpTextCountAnimation.IsAnimation == true && this.isExecAnimEndEvent == false)
        {
            // Jumps to the final value; does nothing before the count-up has started or after the
            // end handling has run.
            this.totalTaimanExpTextCountAnimation.skip();
        }
    }

    public void OnEndTotalTaimanPointCountAnimation()
    {
        //カウントアップ終了 or カウントアップが動いていない状態＆カウントアップ終了時イベントが発生していない
        if (this.isExecAnimEndEvent == false)
        {
            //アニメーションの値が進んでいるかチェック
            if (effectAnimation.compareCurrentStateHash("ResultAnimation_Win", "Base Layer", 0) || effectAnimation.compareCurrentStateHash("ResultAnimation_Lose", "Base Layer", 0))
            {
                // The title-change window appears only when the before and after title ids differ;
                // the promotion flag is passed to it along with both ids.
                if(resultData.getBeforeTitleId() != resultData.getAfterTitleId())
                {
                    //称号アップメッセージの表示
                    PvpTitleChangeProductionWindowData windowData = new PvpTitleChangeProductionWindowData(
                        resultData.getIsPromotionTitle(), resultData.getBeforeTitleId(), resultData.getAfterTitleId()
                        );
                    GameObject instance = window.WindowInstantiater.create(promotionWindowPrefab);
                    PvpTitleChangeProductionWindow windowScript = instance.GetComponent<PvpTitleChangeProductionWindow>();
                    windowScript.setup(windowData);
                }
                this.isExecAnimEndEvent = true;
            }
        }
    }

    public void OnEndPvpResultAnimation()
    {
        // The event result window is shown only when the result response reported one as
        // available.
        if (pvpEventResultAvailable)
        {
            pvpEventResultWindow.SetActive(true);
        }
    }
}
