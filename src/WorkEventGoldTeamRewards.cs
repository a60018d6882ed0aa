/*
 * Fills a gold event reward panel from a gold route list response. It shows the boss level already
 * beaten, adds one special reward item per special entry into a shared list container, and places
 * one normal reward item into each preassigned slot by index. Attach also sets EverActivated,
 * which other code can read or reset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGoldTeamRewards : MonoBehaviour
{

    [SerializeField]
    private Text beatBossLevelText;
    [SerializeField]
    private GameObject specialRewardItemPrefab;
    [SerializeField]
    private GameObject normalRewardItemPrefab;
    [SerializeField]
    private GameObject specialRewardListContainer;
    [SerializeField]
    private GameObject[] normalRewardContainers;

    /// <summary>
    /// Becomes true on the first Attach and stays true until something assigns the property.
    /// </summary>
    private bool everActivated = false;

    public bool EverActivated { 
        get
        {
            return everActivated;
        }
        set
        {
            everActivated = value;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Attach(workEventApi._getGoldRouteListResponseBody response)
    {
        EverActivated = true;

        // The beaten boss level is shown as plain digits, e.g. 12 becomes "12".
        beatBossLevelText.text = Convert.ToString(response.eventGoldRouteInfo.bossLevelDone);

        if (response.rewardBossLevelSpecialList != null)
        {
            foreach (var rewardBossLevelSpecial in response.rewardBossLevelSpecialList)
            {
                GameObject rewardItemObject = Instantiate(specialRewardItemPrefab);
                WorkEventGoldRewardItem rewardItem = rewardItemObject.GetComponent<WorkEventGoldRewardItem>();

                rewardItem.Attach(rewardBossLevelSpecial);

                // Passing false keeps the prefab's local layout relative to the container instead
                // of preserving its world position.
                rewardItemObject.transform.SetParent(specialRewardListContainer.transform, false);
            }
        }

        if (response.rewardBossLevelNormalList != null)
        {
            // Normal entries pair with containers by index, so 5 entries with 3 containers show
            // only the first three.
            for (int i = 0; i < response.rewardBossLevelNormalList.Length; i++)
            {
                if (i >= normalRewardContainers.Length)
                {
                    break;
                }
                GameObject container = normalRewardContainers[i];

                // An empty slot skips its entry without moving later entries into other
                // containers.
                if(container == null)
                {
                    continue;
                }
                workEventApi.GoldEventRewardList normalReward = response.rewardBossLevelNormalList[i];
                // The three reward lists are merged in order, and only the first merged element is
                // displayed.
                var rewardItemArray = normalReward.reward1List.Concat(normalReward.reward2List).Concat(normalReward.reward3List).ToArray();

                GameObject rewardItemObject = Instantiate(normalRewardItemPrefab);
                WorkEventGoldRewardItemContent rewardItem = rewardItemObject.GetComponent<WorkEventGoldRewardItemContent>();
                // Only a statusReceived of 1 marks the reward as received.
                rewardItem.Attach(rewardItemArray[0], normalReward.statusReceived == 1);

                rewardItemObject.transform.SetParent(container.transform, false);
            }
        }
    }
}
