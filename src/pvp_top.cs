/*
 * Drives the PvP top screen. Awake hides every optional frame, cursor, banner and button. Start
 * registers a "PvpResult" Depot entry and requests top info from the server; its callback fills
 * the normal or event frame, ranks, records, ticket and match text, and the 3D truck and avatar.
 * The appearId and isExistPvp values stored from that response decide whether the PvP button
 * confirms a running match or opens the opponent list. Dialog and web view buttons disable the 3D
 * camera while open and re-enable it on close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static Constants;
using game.common;
using game.common.delivery;
using game.common.window;
using game.common.button;

public class pvp_top : MonoBehaviour
{    
    // ダイアログPrefab.
	[SerializeField] private GameObject titleListWindowPrefab;
	[SerializeField] private GameObject pvpRewardListWindowPrefab;
    [SerializeField] private GameObject pvpBattlePowerWindow;
	[SerializeField] private GameObject skillConfirmationWindowPrefab;
    [SerializeField] private GameObject pvpTitleChangeProductionWindowPrefab;
    [SerializeField] private GameObject messageBoxPrefab;

    // フィールドオブジェクト.
    [SerializeField] private Text totalPvpExp;
    [SerializeField] private GameObject userTicketTextObject;
    [SerializeField] private Text userTicketText;
    [SerializeField] private GameObject existPvpTextObject;
    [SerializeField] private Text existPvpText;
    [SerializeField] private Text pvpPoint;
    [SerializeField] private Text totalBattlePoint;
    [SerializeField] private Text continueWinCount;
    [SerializeField] private Text winLoseCount;
    [SerializeField] private Text attackWinLoseCount;
    [SerializeField] private Text gurdWinLoseCount;    
    
    /// <summary>
    /// Set from the top info response and sent by confPvpBattle; it holds 0 until that response
    /// arrives.
    /// </summary>
    private int appearId;
    /// <summary>
    /// Stays false until a response reports a match, so an early PvP button press goes to the list
    /// scene.
    /// </summary>
    private bool isExistPvp;

    [SerializeField] private ButtonManager buttonManager;
    [SerializeField] private pvp_top3d pvpTop3d;
    [SerializeField] private Camera camera3d;
    [SerializeField] private GameObject webViewPrefab;

    [SerializeField] private GameObject normalPvpFrame;
    [SerializeField] private GameObject eventPvpFrame;

    [SerializeField] private GameObject eventRankingInfo;
    [SerializeField] private Text userRank;
    [SerializeField] private Text eventPoint;
    [SerializeField] private GameObject rankCorsorUp;
    [SerializeField] private GameObject rankCorsorDown;
    [SerializeField] private GameObject rankCorsorNochange;

    [SerializeField] private Text dailyUserRank;
    [SerializeField] private Text dailyEventPoint;
    [SerializeField] private GameObject dailyRankCorsorUp;
    [SerializeField] private GameObject dailyRankCorsorDown;
    [SerializeField] private GameObject dailyRankCorsorNochange;
    /// <summary>
    /// Relative rule path from the event info; OnClickEventRuleButton prefixes it with
    /// Constants.Urls.WebUrl.
    /// </summary>
    private string eventRuleUrl;

    [SerializeField] private GameObject topBanner;

    [SerializeField] private GameObject pvpButton;
    [SerializeField] private GameObject pvpEventButton;
    
    /// <summary>
    /// Every optional element starts hidden, so only the parts that the server response turns on
    /// become visible.
    /// </summary>
    private void Awake()
    {
        normalPvpFrame.SetActive(false);
        eventPvpFrame.SetActive(false);
        eventRankingInfo.SetActive(false);
        rankCorsorUp.SetActive(false);
        rankCorsorDown.SetActive(false);
        rankCorsorNochange.SetActive(false);
        topBanner.SetActive(false);
        pvpButton.SetActive(false);
        pvpEventButton.SetActive(false);
    }

    private void Start()
	{
		Parcels contentInfoParcels = new Parcels();
		contentInfoParcels.add(Parcel.create("appearID", -1));
		contentInfoParcels.add(Parcel.create("backSceneName", SceneManager.GetActiveScene().name));
		Depot.instance().add("PvpResult", contentInfoParcels);

        // ボーナスメッセージ表示のためオブジェクトを検索する
        GameObject go_pvpBonus = GameObject.Find("PvpPointUpEvent"); 
        if (null != go_pvpBonus) {
            go_pvpBonus.SetActive(false);
        }      

        // 最新情報取得
        pvpApi.getPvpTopInfo(
            this, 
            (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<pvpApi._getPvpTopInfoResponseBody> res) =>
            {
                // On error only a log entry is written, and the screen keeps the hidden state set
                // in Awake.
                if (error != null)
                {
                    Debug.LogError("Error = " + error.message);
                }
                else
                {
                    // A null response skips every update below.
                    if (res != null)
                    {
                        var body = res.result.body;
                        if (null != body) 
                        {
                            // Only "none" and "normal" are handled; any other eventType shows
                            // neither frame nor PvP button, but the record fields below are still
                            // filled.
                            if (body.eventType == "none")
                            {
                                pvpButton.SetActive(true);
                                normalPvpFrame.SetActive(true);
                                normalPvpFrame.GetComponent<PvpTopInfo>().setInfo(body);
                            }
                            else if (body.eventType == "normal")
                            {
                                // In event mode pvpButton stays hidden; the event button appears
                                // only when buttonImageUrl is not empty.
                                eventPvpFrame.SetActive(true);
                                eventPvpFrame.GetComponent<PvpTopInfo>().setInfo(body);

                                /* 視点カメラ位置を変更 */
                                pvpTop3d.setEventCamera();

                                // All six cursors are reset so that at most one of each set is
                                // shown.
                                eventRankingInfo.SetActive(true);
                                rankCorsorUp.SetActive(false);
                                rankCorsorDown.SetActive(false);
                                rankCorsorNochange.SetActive(false);
                                dailyRankCorsorUp.SetActive(false);
                                dailyRankCorsorDown.SetActive(false);
                                dailyRankCorsorNochange.SetActive(false);

                                // A rank of -1 shows the 集計中 text with no cursor. With no previous
                                // rank the up cursor is shown. Otherwise a lower number means a
                                // climb: rank 3 after 5 shows the up cursor, and 5 after 3 shows
                                // the down one.
                                if (body.normalEventInfo.rank != -1)
                                {
                                    userRank.text = body.normalEventInfo.rank + "位";
                                    if (body.normalEventInfo.rankBefore != -1)
                                    {
                                        if (body.normalEventInfo.rank < body.normalEventInfo.rankBefore)
                                        {
                                            rankCorsorUp.SetActive(true);
                                        }
                                        else if(body.normalEventInfo.rank > body.normalEventInfo.rankBefore)
                                        {
                                            rankCorsorDown.SetActive(true);
                                        }
                                        else
                                        {
                                            rankCorsorNochange.SetActive(true);
                                        }
                                    }
                                    else
                                    {
                                        rankCorsorUp.SetActive(true);
                                    }
                                }
                                else
                                {
                                    userRank.text = "集計中";
                                }
                                eventPoint.text = body.normalEventInfo.eventPoint.ToString();

                                // The daily rank follows the same rules as the overall rank above.
                                if (body.normalEventInfo.dailyRank != -1)
                                {
                                    dailyUserRank.text = body.normalEventInfo.dailyRank + "位";
                                    if (body.normalEventInfo.dailyRankBefore != -1)
                                    {
                                        if (body.normalEventInfo.dailyRank < body.normalEventInfo.dailyRankBefore)
                                        {
                                            dailyRankCorsorUp.SetActive(true);
                                        }
                                        else if(body.normalEventInfo.dailyRank > body.normalEventInfo.dailyRankBefore)
                                        {
                                            dailyRankCorsorDown.SetActive(true);
                                        }
                                        else
                                        {
                                            dailyRankCorsorNochange.SetActive(true);
                                        }
                                    }
                                    else
                                    {
                                        dailyRankCorsorUp.SetActive(true);
                                    }
                                }
                                else
                                {
                                    dailyUserRank.text = "集計中";
                                }
                                dailyEventPoint.text = body.normalEventInfo.dailyEventPoint.ToString();
                                eventRuleUrl = body.normalEventInfo.ruleUrl;

                                // Only an empty string skips the banner; any other value shows it
                                // and hands the URL to its UrlToImage before running it.
                                if(body.normalEventInfo.topBannerImageUrl != string.Empty)
                                {
                                    topBanner.SetActive(true);
                                    UrlToImage topBannerImage = topBanner.GetComponent<UrlToImage>();
                                    topBannerImage.setUrl(body.normalEventInfo.topBannerImageUrl);
                                    topBannerImage.excute();
                                }

                                if(body.normalEventInfo.buttonImageUrl != string.Empty)
                                {
                                    pvpEventButton.SetActive(true);
                                    UrlToImage topButtonImage = pvpEventButton.GetComponent<UrlToImage>();
                                    topButtonImage.setUrl(body.normalEventInfo.buttonImageUrl);
                                    topButtonImage.excute();
                                }
                            }

                            // Record fields are filled for every non-null body, whatever the
                            // eventType.
                            totalPvpExp.text = "累計獲得タイマン魂Exp　" + body.totalPvpExp.ToString();
                            totalBattlePoint.text = body.totalPvpTrans.ToString();
                            continueWinCount.text = "最高" + body.continueWinCount.ToString() + "連勝";
                            winLoseCount.text = body.winCount + "勝" + body.loseCount + "敗";
                            attackWinLoseCount.text = body.attackWinCount + "勝" + body.attackLoseCount + "敗";
                            gurdWinLoseCount.text = body.gurdWinCount + "勝" + body.gurdLoseCount + "敗";

                            // Free attempts take priority; the ticket count appears only when
                            // freePvp is 0 or below.
                            if (body.freePvp > 0)
                            {
                                userTicketText.text = "無料タイマン<color=red>あと" + body.freePvp + "回</color>";
                            }
                            else
                            {
                                userTicketText.text = "所持タイマンチケット" + body.pvpTicket + "枚";
                            }
                            
                            pvpPoint.text = "タイマンP:" + body.pvpGuts + "/" + body.pvpGutsMax;

                            isExistPvp = body.isExistPvp;
                            appearId = body.appearId;

                            // A running match swaps the ticket text for the opponent text. When
                            // the user has not joined, the text is overwritten to say the opponent
                            // has issued a challenge.
                            if(body.isExistPvp){
                                existPvpText.text = body.vsUserName + "とタイマン中！";
                                existPvpTextObject.SetActive(true);
                                userTicketTextObject.SetActive(false);
                                if(!body.isJoinPvp){
                                    existPvpText.text = body.vsUserName + "にタイマンを挑まれています！";
                                }
                            }
                            else
                            {
                                existPvpTextObject.SetActive(false);
                                userTicketTextObject.SetActive(true);
                            }

                            //--------------------
                            // タイマン称号ランクアップ/ダウン
                            //--------------------
                            if (body.dialogInfoRankUpOrDown != null && !string.IsNullOrEmpty(body.dialogInfoRankUpOrDown.type))
                            {
                                GameObject window = WindowInstantiater.create(pvpTitleChangeProductionWindowPrefab);
                                var pvpTitleChangeProductionWindow = window.GetComponent<PvpTitleChangeProductionWindow>();
                                pvpTitleChangeProductionWindow.setup(new PvpTitleChangeProductionWindowData(body.dialogInfoRankUpOrDown.type == "up", body.dialogInfoRankUpOrDown.rankBefore, body.dialogInfoRankUpOrDown.rankAfter));
                            }

                            // Buttons and 3D parts are set up only after a non-null body arrives.
                            buttonManager.enableInitializeConnectedDisableButtons();
                            pvpTop3d.setTruckPartsInfo(body.partsInfoList);
                            pvpTop3d.setAvatarPartsInfo(body.avatarPartsInfoList);
                        }

                        // Checked outside the body block, so a null body leaves the bonus object
                        // hidden.
                        if (null != body && body.isExpBonus && null != go_pvpBonus) {
                            go_pvpBonus.SetActive(true);
                        }
                    }
                }
            }
        );

        // Runs right after the request is sent, without waiting for its response.
        InterScenarioModeController.StartScenarioIfNotCompleted("FirstPvP");
    }

    // 称号ダイアログ表示ボタン.
    public void onTitleShowButton()
    {
        // The 3D camera is disabled while the window is open, and the close handler re-enables it.
        camera3d.enabled = false;
		TitleListWindow.showWindow(titleListWindowPrefab).onWindowClose += 
            () => {
                camera3d.enabled = true;
            };
    }

    // 報酬確認ボタン.
    public void onRewardListButton()
    {
		// Unlike the other windows, the reward list leaves the 3D camera enabled.
		PvpRewardListWindow.showWindow(pvpRewardListWindowPrefab);
    }

    // 戦力プロフィールボタン.
    public void onBattlePowerButton()
    {
        camera3d.enabled = false;
		PvpBattlePowerWindow.showWindow(pvpBattlePowerWindow).onWindowClose += 
            () => {
                camera3d.enabled = true;
            };
    }

    // スキル確認ボタン.
    public void onSkillConfirmationButton()
    {
		camera3d.enabled = false;
        SkillConfirmationWindow.showWindow(skillConfirmationWindowPrefab).onWindowClose += 
            () => {
                camera3d.enabled = true;
        };
    }
    
    //对战
    public void onPvpButton()
    {
		// A running match is confirmed with the server before entering battle; otherwise the
		// opponent list scene loads directly.
		if(isExistPvp){
			confPvpBattle();
		}else{
			preparePvpEventScenario();
			
			SceneUtils.Instance.LoadScene("PvP_list", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
		}
    }

    /// <summary>
    /// Queues the "PvPEvent1" scenario in the Depot only when the event button is visible and that
    /// scenario has not been completed.
    /// </summary>
    private void preparePvpEventScenario()
    {
        if(pvpEventButton.gameObject.activeSelf && !InterScenarioModeController.GetScenarioCompleted("PvPEvent1"))
        {
            Depot.instance().add("PvpEventScenario", Parcel.create("scenarioName", "PvPEvent1"));
        }
    }

    /// <summary>
    /// Loads the battle scene only when the server returns a true status; errors and false statuses
    /// leave the user on this screen.
    /// </summary>
    private void confPvpBattle(){
		pvpApi.confPvpBattle(
            this, 
            appearId,
            (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<pvpApi._confPvpBattleResponseBody> res) =>
            {
                if (error != null)
                {
                    Debug.LogError("Error = " + error.message);
                }
                else
                {
					if(res != null){
						if(res.result.body.status){
                            preparePvpEventScenario();
							SceneUtils.Instance.LoadScene("PvP_battle", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
						}
					}
                }
            }
        );
	}

    public void OnClickPvpEventRankingButton()
    {
        SceneUtils.Instance.LoadScene("Pvp_event_ranking", SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The given path is appended to Constants.Urls.WebUrl, and the web view re-enables the 3D
    /// camera when it closes.
    /// </summary>
    public void onRuleButton(string url)
    {
        GameObject webView = Instantiate(webViewPrefab);
        WebView webViewComponent = webView.GetComponent<WebView>();

        camera3d.enabled = false;
        webViewComponent.onCloseEvent += () => {
            camera3d.enabled = true;
        };

        string tmpURL = Constants.Urls.WebUrl + url;

        webViewComponent.navigateUrl(tmpURL);
    }

    public void OnClickEventRuleButton()
    {
        GameObject webView = Instantiate(webViewPrefab);
        WebView webViewComponent = webView.GetComponent<WebView>();

        camera3d.enabled = false;
        webViewComponent.onCloseEvent += () => {
            camera3d.enabled = true;
        };

        // Until an event response sets eventRuleUrl it is null, and concatenating null yields just
        // the base WebUrl.
        string tmpURL = Constants.Urls.WebUrl + eventRuleUrl;

        webViewComponent.navigateUrl(tmpURL);
    }
}
