/*
 * Shows the banner for a running route event. Attach loads the banner image from the event's URL.
 * onEventEntry calls the event's start API and, on success, loads the data for the event's area
 * id. The gold route list or the scrap-dragon route info then goes to whichever selection delegate
 * is subscribed.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;
using static areaRouteApi;
using static decopriBaseApi;
using static workEventApi;
using static workEventScrapDragonApi;

public class WorkEventGoldBanner : MonoBehaviour
{
    /// <summary>
    /// This is null when no event is running. onEventEntry reads it without a check, so Attach must
    /// first be given a non-null event.
    /// </summary>
    RouteEvent routeEventInfo = null;


    [SerializeField] UrlToImage bannerImage;

    public bool EventAvailable { get; set; }

    public delegate void onEventAreaSelectedDelegate(_getGoldRouteListResponseBody response);
    public delegate void onScrapDragonEventAreaSelectedDelegate(_getScrapDragonRouteInfoResponseBody response);

    public onEventAreaSelectedDelegate onEventAreaSelected;
    public onScrapDragonEventAreaSelectedDelegate onScrapDragonEventAreaSelected;

    System.Action getEventRouteListEvent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Attach(RouteEvent routeEventInfo)
    {
        // EventAvailable only records whether an event was passed. A null event leaves the current
        // banner image unchanged.
        EventAvailable = routeEventInfo != null;
        this.routeEventInfo = routeEventInfo;

        if (routeEventInfo != null)
        {
            bannerImage.setUrl(routeEventInfo.bannerUrl);
            bannerImage.excute();
        }
    }

    public void onEventEntry()
    {
        workEventApi.setEventInit(this, routeEventInfo.startApiUrl, (response) =>
        {
            if (response.result.body.isSuccess)
            {
                // Area id 1001 loads the gold route list and 2001 the scrap-dragon route info; any
                // other id does nothing.
                switch (routeEventInfo.areaId)
                {
                    case 1001:
                        GetEventRouteList();
                        break;
                    case 2001:
                        GetScrapDragonEventInfo();
                        break;
                }
            }
        });
    }

    public void GetEventRouteList()
    {
        workEventApi.getGoldRouteList(this, null, (response) =>
        {
            // With no subscriber, the response is dropped.
            if (onEventAreaSelected != null)
            {
                onEventAreaSelected(response.result.body);
            }
        });
    }

    public void GetScrapDragonEventInfo()
    {
        workEventScrapDragonApi.getScrapDragonRouteInfo(this, null, (response) =>
        {
            if (onScrapDragonEventAreaSelected != null)
            {
                onScrapDragonEventAreaSelected(response.result.body);
            }
        });
    }
}
