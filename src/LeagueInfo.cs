/*
 * Fills the league panel of the strategy screen in one of two modes. SetLeagueInfo covers a
 * running league, which may be a practice one. SetRewardLeagueInfo covers a finished league whose
 * rewards can still be claimed; it swaps which labels and buttons are visible. Button taps are
 * forwarded to whichever single handler the owner registered through the setters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;
using game.common.window;

// 戦略画面のリーグ情報クラス
public class LeagueInfo : MonoBehaviour {
    public battleScheduleApi.leagueInfo leagueInfo;
    public battleScheduleApi.rewardLeagueInfo rewardleagueInfo;

    public delegate void OnRankingPrizeButtonPressDelegate();
    public delegate void OnMyPrizeReceiveButtonPressDelegate();

    // 表示オブジェクト
    [SerializeField] Text leagueTitle;
    [SerializeField] GameObject dateTitle;
    [SerializeField] Text date;
    [SerializeField] GameObject kosTitle;
    [SerializeField] Text kos;
    [SerializeField] GameObject practicePrize;
    [SerializeField] GameObject rewardDescription;
    [SerializeField] Text rewardText;
    [SerializeField] GameObject guidButton;
    [SerializeField] GameObject rankingButton;
    [SerializeField] GameObject prizeListButton;
    [SerializeField] GameObject myPrizeReceiveButton;
    [SerializeField] GameObject myPrizeReceiveButtonFrame;

    // WebViewプレハブ
    [SerializeField] GameObject webViewPrefab;

    string rulePageUrl;

    /// <summary>
    /// Each event holds one handler at a time because the setters assign rather than add.
    /// </summary>
    private event OnRankingPrizeButtonPressDelegate onRankingPrizeButtonPressEvent;
    private event OnMyPrizeReceiveButtonPressDelegate onMyPrizeReceiveButtonPressEvent;

    public void setOnRankingPrizeButtonPressEvent(OnRankingPrizeButtonPressDelegate e) {
        this.onRankingPrizeButtonPressEvent = e;
    }
    public void setOnMyPrizeReceiveButtonPressEvent(OnMyPrizeReceiveButtonPressDelegate e) {
        this.onMyPrizeReceiveButtonPressEvent = e;
    }

    public void OnClickRankingPrizeButton() {
        if(this.onRankingPrizeButtonPressEvent != null) {
            this.onRankingPrizeButtonPressEvent();
        }
    }

    public void OnClickMyPrizeReceiveButton() {
        if(this.onMyPrizeReceiveButtonPressEvent != null) {
            this.onMyPrizeReceiveButtonPressEvent();
        }
    }

    /// <summary>
    /// Default layout for a running league; the two Set methods then switch pieces on or off from
    /// here.
    /// </summary>
    private void Awake() {
        dateTitle.SetActive(true);
        kosTitle.SetActive(true);
        practicePrize.SetActive(false);
        rewardDescription.SetActive(false);
        guidButton.SetActive(true);
        rankingButton.SetActive(false);
        prizeListButton.SetActive(true);
        myPrizeReceiveButton.SetActive(false);
    }

    public void SetLeagueInfo(battleScheduleApi.leagueInfo info) {
        leagueInfo = info;
        rulePageUrl = info.currentLeagueUrl;

        // A real league shows its period and record; a practice league hides both labels and shows
        // its prize text instead.
        if (info.isPractice == false) {
            leagueTitle.text = info.currentLeagueName;
            var startDateTime = UnixTime.FromUnixTime(info.currentLeagueStart).ToLocalTime();
            var endDateTime =UnixTime.FromUnixTime(info.currentLeagueEnd).ToLocalTime();
            // Unix start and end times are turned into local dates, e.g. a league running 1 March
            // to 7 March shows "3月1日～3月7日".
            date.text = startDateTime.ToString("M月d日") + "～" + endDateTime.ToString("M月d日");
            // E.g. 9 points with 3 wins and 1 loss gives "勝ち点9(3勝1敗)".
            kos.text = "勝ち点" + info.currentLeaguePoint + "(" + info.currentLeagueWin + "勝" + info.currentLeagueLose + "敗)";
        } else {
            dateTitle.SetActive(false);
            kosTitle.SetActive(false);
            practicePrize.SetActive(true);
            leagueTitle.text = "練習試合開催中！";
            practicePrize.GetComponent<Text>().text = info.practicePrize;
        }
    }

    /// <summary>
    /// Reward mode hides the guide button, which is the only way to open the rule page, since
    /// rulePageUrl is only set by SetLeagueInfo.
    /// </summary>
    public void SetRewardLeagueInfo(battleScheduleApi.rewardLeagueInfo info) {
        rewardleagueInfo = info;
        dateTitle.SetActive(false);
        kosTitle.SetActive(false);
        guidButton.SetActive(false);
        rankingButton.SetActive(true);
        rewardDescription.SetActive(true);
        prizeListButton.SetActive(false);
        myPrizeReceiveButton.SetActive(true);
        // The highlight frame on the receive button only shows while the reward is enabled and not
        // yet received.
        myPrizeReceiveButtonFrame.SetActive(!info.isRecieved && info.isEnableReward);
        leagueTitle.text = info.rewardLeagueName;
        rewardText.text = info.rewardDescription + "\n" + info.rewardSpanDescription;
    }

    // ルール説明ボタンタップ
    public void onRuleButton() {

        // WebViewプレハブのインスタンス生成
        GameObject webViewInstance = (GameObject)Instantiate(webViewPrefab);

        // WebViewコンポーネント取得
        WebView webView = webViewInstance.GetComponent<WebView>();

        // 遷移
        webView.navigateUrl(rulePageUrl);
    }
}
