/*
 * Displays one scrap-dragon route reward as a row showing its name, count and percentage text.
 * Spawn instantiates the prefab, lets the caller fill it, usually through Attach, and then parents
 * it under the given transform, keeping its local layout.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.window;
using static areaRouteApi;
using static decopriBaseApi;
using static workEventApi;
using static workEventScrapDragonApi;
using System;

public class WorkEventGhostRewardItem : MonoBehaviour
{

    [SerializeField]
    private Text rewardItemName;
    [SerializeField]
    private Text rewardItemAmount;
    [SerializeField]
    private Text rewardItemPercent;

    public void Attach(_getScrapDragonRouteInfoResponseBody.RewardListElement reward)
    {
        rewardItemName.text = reward.name;
        // The count gets a multiplication-sign prefix, so a count of 3 shows as ×3. per is shown
        // exactly as received, with no formatting.
        rewardItemAmount.text = string.Format("×{0}", reward.count);
        rewardItemPercent.text = reward.per;

    }

    public static WorkEventGhostRewardItem Spawn(GameObject prefab, Transform parent, Action<WorkEventGhostRewardItem> initComponent)
    {
        GameObject obj = UnityEngine.Object.Instantiate(prefab);
        WorkEventGhostRewardItem component = obj.GetComponent<WorkEventGhostRewardItem>();
        initComponent?.Invoke(component);
        Transform itemTransform = obj.GetComponent<Transform>();
        itemTransform.SetParent(parent, false);

        return component;
    }


}
