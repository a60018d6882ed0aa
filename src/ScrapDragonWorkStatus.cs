/*
 * Shows the player's work-screen figures: event guts as current and maximum, plus battle guts, PvP
 * guts and DM, all taken from the work item list response.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ワーク画面・ワーク箱に表示するスクラップドラゴン情報
/// </summary>
public class ScrapDragonWorkStatus : MonoBehaviour
{

    [SerializeField] private Text eventGuts;
    [SerializeField] private Text pvpGuts;
    [SerializeField] private Text battleGuts;
    [SerializeField] private Text dm;
    
    public void UpdateScrapDragonStatus(workEventScrapDragonApi.ScrapDragonWorkInfo.ScrapDragonRouteInfo info)
    {
        // Missing route info shows "-/-"; for example, dokonjyo 3 with dokonjyoMax 10 shows
        // "3/10".
        var text = "-/-";
        if (info != null)
        {
            text = string.Format("{0}/{1}", info.dokonjyo, info.dokonjyoMax);
        }
        this.eventGuts.text = text;
    }
    public void UpdateWorkStatus(workApi._getWorkItemListResponseBody info)
    {
        // The event guts text is filled through the same method as a separate route-info update,
        // so both paths format it the same way.
        UpdateScrapDragonStatus(info.eventDragonRouteInfo);

        this.battleGuts.text = info.guts.ToString();
        this.pvpGuts.text = info.pvpGuts.ToString();
        this.dm.text = info.userDm.ToString();
    }
}
