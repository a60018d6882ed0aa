/*
 * Shows the banner for an ended event and opens the event's result page in a web view, reacting to
 * commands the page sends back. A showEventPresents or showEventResult command opens the presents
 * or ranking window for the named event, gold or dragon, and then destroys the web view. Attach
 * stores the closed-event info whose result URL onViewEventResult navigates to, and loads the
 * banner image.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;
using static areaRouteApi;
using static decopriBaseApi;
using static workEventApi;
using static workEventScrapDragonApi;

public class WorkEventGoldBannerClosed : MonoBehaviour
{
    RouteEventClosed closedRouteEventInfo = null;


    [SerializeField] Button buttonPresents;
    [SerializeField] Button buttonRankingResult;
    [SerializeField] GameObject rankingWindowPrefab;

    [SerializeField] WebView webViewPrefab;

    [SerializeField] GameObject presentsWindowPrefab;
    [SerializeField] GameObject dragonPresentsWindowPrefab;

    [SerializeField] UrlToImage bannerImage;

    public bool EventClosed { get; set; }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onViewEventResult()
    {
        WebView webView = Instantiate(webViewPrefab);
        webView.SetCustomCommandHandler((UnitySchemeParser parser) =>
        {
            switch (parser.command)
            {
                case "showEventPresents":
                    // The event name comes from the page's command arguments. A non-string value
                    // becomes null through as and matches no case, so nothing opens, but the web
                    // view is still destroyed.
                    onShowPresents(parser.args["event"] as string);
                    Destroy(webView.gameObject);
                    break;
                case "showEventResult":
                    onViewRankingResult(parser.args["event"] as string);
                    Destroy(webView.gameObject);
                    break;
            }
        });

        // The WebView is looked up again on its own GameObject before navigation, and navigation
        // is skipped if none is found.
        WebView webViewComponent = webView.GetComponent<WebView>();
        if (webViewComponent != null)
        {
            webViewComponent.navigateUrl(closedRouteEventInfo.eventResultUrl);
        }
    }

    public void Attach(RouteEventClosed closedRouteEventInfo)
    {
        EventClosed = closedRouteEventInfo != null;
        this.closedRouteEventInfo = closedRouteEventInfo;

        if (closedRouteEventInfo != null)
        {
            bannerImage.setUrl(closedRouteEventInfo.bannerUrl);
            bannerImage.excute();
        }
    }

    public void onShowPresents(string eventName)
    {
        switch (eventName)
        {
            case "gold":
                // Both presents windows are filled by Init, which starts their server request.
                WorkEventGoldPresentsWindow.Spawn(presentsWindowPrefab, (c) => c.Init());
                break;
            case "dragon":
                WorkEventGhostPresentsWindow.Spawn(dragonPresentsWindowPrefab, (c) => c.Init());
                break;
        }
    }

    public void onViewRankingResult(string eventName)
    {
        switch (eventName)
        {
            case "gold":
                // The gold ranking window is created directly. Dragon uses the same prefab but
                // goes through Spawn, so the Ghost event type is set before the window is
                // returned.
                WindowInstantiater.create(rankingWindowPrefab);
                break;
            case "dragon":
                _ = WorkEventGoldRankingWindow.Spawn(rankingWindowPrefab, (c) =>
                {
                    c.eventType = WorkEventGoldRankingWindow.EventType.Ghost;
                });
                break;
        }
    }



}
