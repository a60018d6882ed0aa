/*
 * Drives the event route map. onEventAreaSelected stores the route response and fills the boss
 * panel, the player's point text and up to four reward slots. onViewEventHelp and onViewRewords
 * read that stored response, so onEventAreaSelected has to run first. The other handlers open the
 * ranking window for the gold event or load the Work scene with a preset area and route.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.delivery;

public class WorkEventGoldRouteMap : MonoBehaviour {
    [SerializeField]
    private GameObject rewardWindowPrefab;
	[SerializeField]
	private GameObject rankingWindowPrefab;
	[SerializeField]
    private GameObject bossArrival;
    [SerializeField]
    private GameObject bossInfo;
	/// <summary>
	/// Keeps its prefab colour until onBossImageLoaded sets it to white.
	/// </summary>
	[SerializeField]
	private Image bossImage;
	[SerializeField]
	private Text bossAchievement;
	[SerializeField]
    private UrlToImage urlToBossImage;
    [SerializeField]
    private Text bossNameText;
    [SerializeField]
    private Text nextBossLevelText;
    [SerializeField]
    private Text userEventPointText;
    [SerializeField]
    private GameObject webViewPrefab;
    [SerializeField]
    private WorkEventReward rewardLeft1;
    [SerializeField]
    private WorkEventReward rewardLeft2;
    [SerializeField]
    private WorkEventReward rewardRight1;
    [SerializeField]
    private WorkEventReward rewardRight2;
    [SerializeField]
    private GameObject leftBgLong;
    [SerializeField]
    private GameObject leftBgShort;
    [SerializeField]
    private GameObject rightBgLong;
    [SerializeField]
    private GameObject rightBgShort;

    private workEventApi._getGoldRouteListResponseBody goldRouteListInfo;

    public void onEventAreaSelected(
        workEventApi._getGoldRouteListResponseBody response
    )
    {
        this.goldRouteListInfo = response;
        // The boss arrival object is visible only while isBossAppear is true.
        this.bossArrival.SetActive( this.goldRouteListInfo.eventGoldRouteInfo.isBossAppear);
        this.urlToBossImage.setUrl(this.goldRouteListInfo.eventGoldRouteInfo.bossImageUrl);
        this.urlToBossImage.excute();
        this.bossAchievement.text = this.goldRouteListInfo.eventGoldRouteInfo.buttonBelowText;
        this.bossNameText.text = this.goldRouteListInfo.eventGoldRouteInfo.bossName;
        this.nextBossLevelText.text = System.Convert.ToString(
            this.goldRouteListInfo.eventGoldRouteInfo.bossLevel
        );
        this.userEventPointText.text = System.Convert.ToString(
            this.goldRouteListInfo.eventGoldRouteInfo.eventPointUser
        );
        // The second slot on each side is filled only when its entry compares unequal (!=) to the
        // first. When they are equal, the slot is hidden and the short background replaces the
        // long one. The other branch never turns the slot or the long background back on.
        this.rewardLeft1.Attach(this.goldRouteListInfo.rewardDispLeft1);
        if (this.goldRouteListInfo.rewardDispLeft1 != this.goldRouteListInfo.rewardDispLeft2)
        {
            this.rewardLeft2.Attach(this.goldRouteListInfo.rewardDispLeft2);
        }
        else
        {
            this.rewardLeft2.gameObject.SetActive(false);
            this.leftBgLong.SetActive(false);
            this.leftBgShort.SetActive(true);
        }
        // Same one-or-two slot rule for the right side.
        this.rewardRight1.Attach(this.goldRouteListInfo.rewardDispRight1);
        if (this.goldRouteListInfo.rewardDispRight1 != this.goldRouteListInfo.rewardDispRight2)
        {
            this.rewardRight2.Attach(this.goldRouteListInfo.rewardDispRight2);
        }
        else
        {
            this.rewardRight2.gameObject.SetActive(false);
            this.rightBgLong.SetActive(false);
            this.rightBgShort.SetActive(true);
        }
    }

    /// <summary>
    /// Instantiates the web view even when the prefab lacks a WebView component; in that case
    /// nothing is navigated.
    /// </summary>
    public void onViewEventHelp()
    {
        GameObject webViewInstance = Instantiate(this.webViewPrefab);
        WebView webView = webViewInstance.GetComponent<WebView>();
        if (webView != null)
        {
            webView.navigateUrl(
                this.goldRouteListInfo.eventGoldRouteInfo.urlAbout
            );
        }
    }

    /// <summary>
    /// Passes the stored response to the new reward window. That window reads it when its first tab
    /// loads.
    /// </summary>
    public void onViewRewords()
    {
        GameObject windowInstance = game.common.window.WindowInstantiater.create(this.rewardWindowPrefab);
        WorkEventGoldRewardWindow window = windowInstance.GetComponent<WorkEventGoldRewardWindow>();
        window.Attach(this.goldRouteListInfo);
    }

	/// <summary>
	/// The callback sets the event type to Golden before the window's initialize reads it.
	/// </summary>
	public void onViewRanking()
	{
		WorkEventGoldRankingWindow.Spawn(
			this.rankingWindowPrefab,
			delegate(WorkEventGoldRankingWindow c) {
				c.eventType = WorkEventGoldRankingWindow.EventType.Golden;
			}
		);
	}

    /// <summary>
    /// Both parcels are added to the Depot under "arearoute" before the Work scene is loaded.
    /// </summary>
    public void onGotoGoldenWork()
    {
        ISingleton<Depot>.instance().add("arearoute", Parcel.create("areaId", 1001));
        ISingleton<Depot>.instance().add("arearoute", Parcel.create("routeId", 1));
        SceneUtils.Instance.LoadScene("Work");
    }

	/// <summary>
	/// A white tint multiplies the sprite by 1, so it is drawn in its own colours.
	/// </summary>
	public void onBossImageLoaded()
	{
		this.bossImage.color = Color.white;
	}
}
