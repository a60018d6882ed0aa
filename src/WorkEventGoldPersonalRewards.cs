/*
 * Lists event-point rewards along with the player's current points, for either the gold event or
 * the scrap-dragon event, through two Attach overloads. Each overload marks the panel as
 * activated, writes the points, and adds one reward item per list entry under the container. The
 * parent window checks EverActivated so that it builds the list only once.
 */
using static decopriBaseApi;
using Live2D.Cubism.Framework.Json;
using UnityEngine;
using UnityEngine.UI;
using static workEventScrapDragonApi;

public class WorkEventGoldPersonalRewards : MonoBehaviour
{

    [SerializeField] Text myEventPointsText;
    [SerializeField] GameObject rewardItemPrefab;
    [SerializeField] GameObject rewardListContainer;
    private bool everActivated = false;

    public bool EverActivated { get => everActivated; set => everActivated = value; }

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Attach(workEventApi._getGoldRouteListResponseBody response)
    {
        EverActivated = true;
        myEventPointsText.text = System.Convert.ToString(response.eventGoldRouteInfo.eventPointUser);

        // A null gold reward list still shows the points but adds no items.
        if (response.rewardEvePList != null)
        {
            foreach (workEventApi.GoldEventRewardList eventReward in response.rewardEvePList)
            {

                // Items are appended, so calling Attach again adds a second copy of every row.
                GameObject rewardItem = Instantiate(rewardItemPrefab);
                WorkEventGoldRewardItem newComponent = rewardItem.GetComponent<WorkEventGoldRewardItem>();
                newComponent.Attach(eventReward);
                rewardItem.transform.SetParent(rewardListContainer.transform, false);

            }
        }
    }

    public void Attach(int eventPoints, _getScrapDragonRouteInfoResponseBody.RewardEvePElement[] rewardEvePList)
    {
        EverActivated = true;
        myEventPointsText.text = System.Convert.ToString(eventPoints);

        foreach (var eventReward in rewardEvePList)
        {

            GameObject rewardItem = Instantiate(rewardItemPrefab);
            WorkEventGoldRewardItem newComponent = rewardItem.GetComponent<WorkEventGoldRewardItem>();
            // The dragon item also receives the player's points, which the gold overload does not
            // pass.
            newComponent.Attach(eventPoints, eventReward);
            rewardItem.transform.SetParent(rewardListContainer.transform, false);

        }
    }
}
