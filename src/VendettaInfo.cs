/*
 * Shows the current league's date range and the event rule title and period. Attach stores a
 * closure that opens a web view at the event's info URL, and onShowEventRule invokes it. Attach
 * must therefore run before onShowEventRule, or the delegate is null.
 */
using UnityEngine;
using System;

public class VendettaInfo : MonoBehaviour {
    public battleScheduleApi.leagueInfo leagueInfo;

    [SerializeField]
    UnityEngine.UI.Text date;
    [SerializeField]
    UnityEngine.UI.Text ruleTitleText;
    [SerializeField]
    UnityEngine.UI.Text eventSpanText;
    [SerializeField]
    GameObject webViewPrefab;

    Action onShowEventRuleEvent;

    public void Attach(battleScheduleApi.EventInfo eventInfo) {
        ruleTitleText.text = eventInfo.rule_name;
        eventSpanText.text = eventInfo.period;
        onShowEventRuleEvent = () => {
                GameObject obj = Instantiate(webViewPrefab);
                WebView wv = obj.GetComponent<WebView>();
                wv.navigateUrl(eventInfo.info_url);
        };

    }
    public void onShowEventRule() {
        onShowEventRuleEvent();
    }

    public void SetLeagueInfo(battleScheduleApi.leagueInfo info)
    {
        leagueInfo = info;
        // Unix timestamps are converted to local time before only their month and day are
        // formatted.
        DateTime s = UnixTime.FromUnixTime(info.currentLeagueStart).ToLocalTime();
        DateTime e = UnixTime.FromUnixTime(info.currentLeagueEnd).ToLocalTime();

        date.text = s.ToString("M月d日") + "～" + e.ToString("M月d日");
    }
}
