/*
 * Runs the PvP opponent list screen. On start it wires up the tab and battle-button events, picks
 * up values that the previous scene left in the Depot, and fetches the list from the server.
 * updatePvpUserList fills the opponent list, the battle-history list and the ticket and
 * free-battle counts, then setupUserPanelView draws whichever list tabName selects. tabName is
 * shared state, changed by tab presses, by the incoming parcel and by the saved PlayerPrefs
 * choice; the saved choice is applied once, after the first successful fetch, through
 * initTabEvent. Picking an opponent either resumes a battle already in progress or opens a
 * confirmation window that passes the rival id on to the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.common;
using game.common.button;
using game.common.delivery;
using game.common.selectTab;
using game.common.window;
using UnityEngine;

using window = game.common.window;

public class pvp_list : MonoBehaviour
{
    [SerializeField]private SelectTabController tabController;
    [SerializeField]private PvpUserPanelView userPanelView;
    [SerializeField]private GameObject canvas;
    [SerializeField]private GameObject pvpConfirmationWindowPrefab;
    [SerializeField]private GameObject messageBoxPrefab;
    [SerializeField]private ButtonManager buttonManager;
    [SerializeField]private List<GameObject> tabButtonList;

    private List<PvpUserData> pvpUserDataList;
    private List<PvpUserData> battleHistoryUserDataList;

    private int pvpTicketNum;
    private int freePvpNum;
    /// <summary>
    /// Selects which list the panel shows; setupUserPanelView handles only "Pvp" and
    /// "BattleHistory" and draws nothing for any other value.
    /// </summary>
    private string tabName = "Pvp";

    [SerializeField]private EffectAnimation uiEffectAnimation;
    /// <summary>
    /// One-shot hook set by initScene and cleared after its first run in updatePvpUserList, so the
    /// saved tab is restored on the first load while later manual refreshes keep the current tab.
    /// </summary>
    private Action initTabEvent = null;

    /// <summary>
    /// タブボタンを選択した際のイベント
    /// </summary>
    /// <param name="buttonName">選択したタブボタンの名称</param>
    private void onTabButtonPressed(string buttonName)
    {
        //保存
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabPVPListCategory, buttonName);
        
        // The choice is saved even when it is unchanged, but the panel is rebuilt only when the
        // tab actually changes, so pressing the active tab again does no redraw.
        if(tabName != buttonName)
        {
            tabName = buttonName;
            StartCoroutine(setupUserPanelView());
        }
        return; 
    }

    public void onUpdateButtonPressed()
    {
        // Refetches from the server and redraws the current tab; initTabEvent is already null
        // after the first load, so the tab is not reset.
        StartCoroutine(updatePvpUserList());
    }

    /// <summary>
    /// PVP対戦を選択した際のイベント
    /// </summary>
    private void onPvpBattleButtonPressed(PvpUserData data)
    {
        // A user with a battle already in progress goes straight to the battle scene, with no
        // confirmation window and no rival parcel.
        if(data.getIsBattleExistData())
        {
            string sceneName = "PvP_battle";          
            string backSceneName = "PvP_list";
            SceneUtils.Instance.LoadScene(sceneName, SceneUtils.SceneEffectType.fade, backSceneName);
            return;
        }

        GameObject instance = WindowInstantiater.create(pvpConfirmationWindowPrefab);
        PvpUserConfirmationWindow window = instance.GetComponent<PvpUserConfirmationWindow>();

        window.setOnPvpBattleButtonPressEvent
        (() =>
            {
            //処理
            Parcels parcels = new Parcels();
            parcels.add(Parcel.create("pvpRivalUserId", data.getUserId()));
            // The rival id is stored under "PvpBattle" before the scene load, so it is already in
            // the Depot when the next scene starts.
            ISingleton<Depot>.instance().add("PvpBattle", parcels); 

            string sceneName = "PvP_battle";          
            string backSceneName = "PvP_list";
            SceneUtils.Instance.LoadScene(sceneName, SceneUtils.SceneEffectType.fade, backSceneName);
            }
        );

        // Both counts come from the most recent successful fetch in updatePvpUserList; until one
        // completes they hold their default of zero.
        PvpUserConfirmationWindowData windowData = new PvpUserConfirmationWindowData
        (
            data.getUserName(),
            freePvpNum,
            pvpTicketNum
        );

        window.setup(windowData);
    }
    
	// Use this for initialization
	void Start ()
    {
        tabController.setEvent(onTabButtonPressed);
        userPanelView.setOnPvpBattleButtonPressEvent(onPvpBattleButtonPressed);

        //遷移前のシーンから値を受け取る
        Parcels parcels = ISingleton<Depot>.instance().get("PvpList", true);
        // Parcel from the previous scene; for example, pvp_result's onHistoryBackButton stores
        // tabName "BattleHistory" here. InitTab may later override it with the saved PlayerPrefs
        // choice.
        if(parcels != null)
        {
            Parcel parcel = parcels.get("tabName");
            tabName = parcel.obtain<string>();
        }

        //イベントシナリオ
        Parcels scenarioParcels = ISingleton<Depot>.instance().get("PvpEventScenario", true);
        if(scenarioParcels != null)
        {
            InterScenarioModeController.StartScenarioIfNotCompleted(scenarioParcels.get("scenarioName").obtain<string>());
        }
   

        //取得開始
        StartCoroutine(initScene());
    }

    private IEnumerator initScene()
    {

        // -------------------------------------------------------------------------------------------
        //各タブ表示セットアップ
        // -------------------------------------------------------------------------------------------
        initTabEvent = () =>
        {
            InitTab();
        };


        //取得
        yield return StartCoroutine(updatePvpUserList());

    }

    private void InitTab()
    {
        // Without a saved key the tab controller is left as it is, and tabName keeps its default
        // or the value from the incoming parcel.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabPVPListCategory))
        {
            var buttonName = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabPVPListCategory);
            var pvp_ui = GameObject.Find("Pvp");
            var history_ui = GameObject.Find("BattleHistory");

        
            switch (buttonName)
            {
                case "Pvp":
                    tabName = "Pvp";
                    tabController.change(pvp_ui.gameObject);
                    break;
                case "BattleHistory":
                    tabName = "BattleHistory";
                    tabController.change(history_ui.gameObject);
                    break;
                // Any unknown saved value falls back to the Pvp tab.
                default:
                    tabName = "Pvp";
                    tabController.change(pvp_ui.gameObject);
                    break;
            }
        }

    }
    
    	// Update is called once per frame
	void Update ()
    {
       
    }

    /// <summary>
    /// ユーザーパネルを対応した内容に変更する
    /// </summary>
    private IEnumerator setupUserPanelView()
    {
        switch(tabName)
        {
            case "Pvp":
                yield return userPanelView.setup(pvpUserDataList, false);
                break;
            case "BattleHistory":
                yield return userPanelView.setup(battleHistoryUserDataList, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// PVPユーザーリストを更新する
    /// </summary>
    private IEnumerator updatePvpUserList()
    {
        // The API callback may run after the yield returns, so its results are passed out through
        // these locals and polled in the loop below.
        bool apiError = false;
        pvpApi._getPvpListResponseBody body = null;
        yield return pvpApi.getPvpListCoroutine(this, (error, res) =>
        {
            if (error != null)
            {
                apiError = true;
                Debug.LogError("error = " + error.message);
            }
            else if (res != null)
            {
                body = res.result.body;
                
            }
        });
        
        //取得するまで待機
        while(body == null)
        {
            // On error the coroutine ends here and leaves the previous lists, the counts and the
            // panel unchanged; initTabEvent stays set, so the saved tab is still restored on the
            // next successful fetch.
            if (apiError)
            {
                yield break;
            }

            yield return null;
        }

        pvpTicketNum = body.pvpTicket;
        freePvpNum = body.freePvp;
        
        //取得データ整形
        pvpUserDataList = body.pvpUserList.ConvertAll(d => new PvpUserData(d));
        battleHistoryUserDataList = body.pvpHistoryUserList.ConvertAll(d => new PvpUserData(d, false, false));        

        //戦闘中のユーザーが存在する場合、（履歴ではなく）戦闘中になるのでnewUserがtrueになる
        PvpUserData pvpExistUser = new PvpUserData(body.battleExist, true, false);
        // An appearId of -1 means there is no ongoing battle; otherwise that battle is appended to
        // the end of the history list.
        if(pvpExistUser.getAppearId() != -1)
        {
            battleHistoryUserDataList.Add(pvpExistUser);
        }

        //タブの初期化
        buttonManager.enableInitializeConnectedDisableButtons();
        // InitTab runs before drawing so that setupUserPanelView uses the restored tabName.
        if (initTabEvent != null)
        {
            initTabEvent();
            initTabEvent = null;
        }

        //PvPユーザー一覧を描画させる
        yield return StartCoroutine(setupUserPanelView());
    }
}
