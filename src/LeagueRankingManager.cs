/*
 * Runs the league ranking screen. After the window's opening animation ends it fetches the ranking
 * once, fills the header and builds three lists: top ten, the rows near your own rank, and last
 * term's top ten. It then restores the tab that was last chosen, remembered in PlayerPrefs. The
 * first time the nearly tab is shown, the list scrolls to your own company's row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;
using game.common.selectTab;

public class LeagueRankingManager : MonoBehaviour {

    // ランキング情報
    private leagueRankingApi._getLeagueRankingResponseBody response;

    // タイトル
    [SerializeField] Text sceneTitle;

    // ヘッダー部
    [SerializeField] Text leagueName;
    [SerializeField] Text companyName;
    [SerializeField] UrlToImage avatarImage;
    [SerializeField] UrlToImage truckImage;
    [SerializeField] Text vod;
    [SerializeField] Text dp;
    
    // ランキングリスト取得先
    [SerializeField] Transform toptenRankingList;
    [SerializeField] Transform nearlyRankingList;
    [SerializeField] Transform beforeTopTenRankingList;

    // ランキングリストアイテム
    [SerializeField] GameObject rankingListItemPrefab;

    // ランキング報酬Windowのプレハブ
    [SerializeField] GameObject rankingPrizeBoxPrefab;

    // ニアリーランキングリストのスクロールエリア
    [SerializeField] ScrollRect scrollRectNearly;
    // 前期トップ10リストのタブ
    [SerializeField] GameObject beforeTopTenRankingTab;
    // ウィンドウのアニメーション
    [SerializeField] EffectAnimation windowAnimation;

    /// <summary>
    /// Set only when your company appears in the nearly list; cleared after its first use, so the
    /// scroll happens once.
    /// </summary>
    private Action scrollToMyPositionEvent = null;
    private RankingListItem myRankingListItem = null;

    /// <summary>
    /// Removes any children already under the three list containers before entries are built from
    /// the response.
    /// </summary>
    void Awake() {
        // リストの初期化
        foreach (Transform child in toptenRankingList) {
            GameObject.Destroy(child.gameObject);
        }

        foreach (Transform child in nearlyRankingList) {
            GameObject.Destroy(child.gameObject);
        }

        foreach (Transform child in beforeTopTenRankingList) {
            GameObject.Destroy(child.gameObject);
        }
    }

    void Start() {
        // The handler clears itself before fetching so the ranking request is made once, after the
        // "EndState" animation state is reached.
        windowAnimation.setAnimationEndEvent(()=>{
            this.windowAnimation.clearAnimationEndEvent();
            this.GetLeagueRankingTop();
        },"EndState");
    }

    /// <summary>
    /// Restores the last tab from PlayerPrefs; an unknown saved name shows the top-ten list without
    /// moving the tab controller's selection.
    /// </summary>
    private void InitTab() {
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabLeagueRankingCategory)) {
            string tabName = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory);

            SelectTabController tabController = GameObject.Find("tabGrp").GetComponent<SelectTabController>();
            GameObject toptenTab = GameObject.Find("common_btn_tab_topTen");
            GameObject nearlyListTab = GameObject.Find("common_btn_tab_nearly");
            GameObject beforeTopTab = GameObject.Find("common_btn_tab_beforeTopten");

            switch (tabName) {
                case "Topten":
                    tabController.change(toptenTab);
                    OnClickToptenListTab();
                    break;
                case "NearlyList":
                    tabController.change(nearlyListTab);
                    OnClickNearlyListTab();
                    break;
                case "BeforeTopten":
                    // GameObject.Find only returns active objects, and CreateRankingList hides the
                    // previous-term tab when there is no such ranking, so a null here falls back
                    // to top ten.
                    if (beforeTopTab != null) {
                        tabController.change(beforeTopTab);
                        OnClickBeforeToptenListTab();
                    } else {
                        tabController.change(toptenTab);
                        OnClickToptenListTab();
                    }
                    break;
                default:
                    OnClickToptenListTab();
                    break;
            }
        } else {
            OnClickToptenListTab();
        }
    }

    // リーグランキング取得
    private void GetLeagueRankingTop() {
        leagueRankingApi.getLeagueRankingTop(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<leagueRankingApi._getLeagueRankingResponseBody> res) => {
            if (error != null) {
                Debug.LogError("error = " + error.message);
            } else if (res != null) {
                response = res.result.body;

                // ヘッダー部の情報設定
                SetLeagueRankingInfo();

                // ランキングリストの表示
                CreateRankingList();
            }
            // Runs on error too, so a tab is still selected even when no data arrived.
            InitTab();
        });
    }

    // ランキンググリストの作成
    private void CreateRankingList() {
        // トップ10リスト
        foreach (leagueRankingApi.rankingInfo ranking in response.topTenRankingList) {
            GameObject rankingListItem = (GameObject)Instantiate(rankingListItemPrefab);
            RankingListItem item = rankingListItem.GetComponent<RankingListItem>();
            item.SetRankingInfo(ranking);
            // After reparenting, the scale is reset to one so each row keeps its prefab size in
            // the list layout.
            rankingListItem.transform.SetParent(toptenRankingList);
            rankingListItem.transform.localScale = Vector3.one;
        }

        // ニアリーリスト
        foreach (leagueRankingApi.rankingInfo ranking in response.nearlyRankingList) {
            GameObject rankingListItem = (GameObject)Instantiate(rankingListItemPrefab);
            RankingListItem item = rankingListItem.GetComponent<RankingListItem>();
            item.SetRankingInfo(ranking);
            rankingListItem.transform.SetParent(nearlyRankingList);
            rankingListItem.transform.localScale = Vector3.one;

            // Matching your own company id in the nearly list arms the one-time scroll and
            // remembers which row to scroll to.
            if (response.ownCompany.companyId.Equals(ranking.companyId)) {
                scrollToMyPositionEvent = scrollToMyPosition;
                myRankingListItem = rankingListItem.GetComponent<RankingListItem>();
            }
        }

        // 前期トップ10リスト
        if (response.beforeTopTenRankingList != null && response.isExistBeforeRanking) {
            foreach (leagueRankingApi.rankingInfo ranking in response.beforeTopTenRankingList) {
                GameObject rankingListItem = (GameObject)Instantiate(rankingListItemPrefab);
                RankingListItem item = rankingListItem.GetComponent<RankingListItem>();
                item.SetRankingInfo(ranking);
                rankingListItem.transform.SetParent(beforeTopTenRankingList);
                rankingListItem.transform.localScale = Vector3.one;
            }
        } else {
            this.beforeTopTenRankingTab.SetActive(false);
        }
    }

    // ランキング情報の表示
    private void SetLeagueRankingInfo() {

        // SceneTitle
        sceneTitle.text = response.leagueName + "　ランキング";

        // リーグ情報
        if(response.leagueId != -1) {
            leagueName.text = response.leagueName + "　開催中！";
        } else {
            // ランキングがないときは、前リーグ名へ(200以下サーバエラーが発生しないように)
            leagueName.text = response.leagueNamePrevious + "　終了";
        }

        // 自社情報
        if(response.ownCompany.rank != -1) {
            companyName.text = response.ownCompany.rank + "位　" + response.ownCompany.name;
        } else {
            // 順位がないときは集計中と表示
            companyName.text = "集計中　" + response.ownCompany.name;
        }

        // Win rate is wins over total battles, e.g. 3 wins and 1 loss gives 4 battles, 0.75 and
        // "75%"; with no battles it is 0% instead of dividing by zero.
        float battleCount = (float)response.ownCompany.winCount + (float)response.ownCompany.loseCount;
        float vodPar = battleCount > 0f ? response.ownCompany.winCount / battleCount : 0f;
        vod.text = "勝点　" + response.ownCompany.winPoint + "\n" + response.ownCompany.winCount + "勝　" + response.ownCompany.loseCount + "敗　勝率" + vodPar.ToString("0%");
        dp.text = response.ownCompany.dp.ToString();
        truckImage.setUrl(response.ownCompany.truckImageUrl);
        truckImage.excute();
        avatarImage.setUrl(response.ownCompany.imgUrl);
        avatarImage.excute();
    }

    // 全体リストボタンタップ
    public void OnClickToptenListTab() {
        // Each tab shows its list's parent container and hides the other two, then saves its name
        // for InitTab.
        toptenRankingList.parent.gameObject.SetActive(true);
        nearlyRankingList.parent.gameObject.SetActive(false);
        this.beforeTopTenRankingList.parent.gameObject.SetActive(false);
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory, "Topten");
    }

    // ニアリーリスト
    public void OnClickNearlyListTab() {
        toptenRankingList.parent.gameObject.SetActive(false);
        nearlyRankingList.parent.gameObject.SetActive(true);
        this.beforeTopTenRankingList.parent.gameObject.SetActive(false);
        // The scroll is run here and not when the list is built, so it happens when the nearly
        // list is first shown.
        if (scrollToMyPositionEvent != null) {
            scrollToMyPositionEvent();
            scrollToMyPositionEvent = null;
        }
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory, "NearlyList");
    }

    // ニアリーリストのハイライト位置へスクロール
    private void scrollToMyPosition() {
        if (myRankingListItem == null) {
            // ①自社の情報が取れていない場合
            return;
        }

        RectTransform scrollRT = myRankingListItem.GetComponent<RectTransform>();

        // The row's sibling index over the child count gives its place in the list; vertical
        // normalized position 1 is the top, so e.g. row 5 of 20 gives 1 - 5/20 = 0.75, and row 0
        // gives 1.
        int contentCount = nearlyRankingList.childCount;
        int myCount = scrollRT.GetSiblingIndex();

        float scrollNormalizedPosition = 1 - ((float)myCount / (float)contentCount);
        scrollRectNearly.verticalNormalizedPosition = scrollNormalizedPosition;
    }

    // 前期リストボタンタップ
    public void OnClickBeforeToptenListTab() {
        toptenRankingList.parent.gameObject.SetActive(false);
        nearlyRankingList.parent.gameObject.SetActive(false);
        this.beforeTopTenRankingList.parent.gameObject.SetActive(true);
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabLeagueRankingCategory, "BeforeTopten");
    }

    // ランキング報酬確認ボタンタップ
    public void ViewRankingPrizeWindow() {
        RankingPrizeWindow.showWindow(rankingPrizeBoxPrefab);
    }

}
