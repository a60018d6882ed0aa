/*
 * Builds the participation reward block. It adds one playerPrefab instance per participant name to
 * playersContent and one ScrapDragonRewardItem per reward to itemContent. Spawn creates the block,
 * runs the caller's setup on it, and then attaches it to the parent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 報酬リスト + プレイヤーリスト
/// </summary>
public class ScrapDragonReward2 : MonoBehaviour
{
    [SerializeField] private Text rewardTitleText;
    [SerializeField] private Transform itemContent;
    [SerializeField] private Transform playersContent;
    [SerializeField] private GameObject rewardItemPrefab; // ScrapDragonRewardItem
    [SerializeField] private GameObject playerPrefab;

    public void Attach(workEventScrapDragonApi._getScrapDragonResultResponseBody.ParticipationReward reward)
    {
        foreach(var userName in reward.participations)
        {
            // Names are added in array order, and each one is written into the first Text found on
            // the new object or its children.
            var go = GameObject.Instantiate<GameObject>(playerPrefab);
            var text = go.GetComponentInChildren<Text>();
            text.text = userName;
            go.transform.SetParent(playersContent, false);
        }

        foreach (var rewardItem in reward.rewards)
        {
            ScrapDragonRewardItem.Spawn(rewardItemPrefab, itemContent, c => c.Attach(rewardItem));
        }
    }

    /// <summary>
    /// Same pattern as the other Spawn methods: setup runs before SetParent, which keeps the
    /// prefab's local layout.
    /// </summary>
    public static ScrapDragonReward2 Spawn(
            GameObject prefab,
            Transform parent,
            System.Action<ScrapDragonReward2> initComponent)
    {
        var go = GameObject.Instantiate<GameObject>(prefab);
        var c = go.GetComponent<ScrapDragonReward2>();
        if (initComponent != null)
        {
            initComponent(c);
        }
        c.transform.SetParent(parent, false);
        return c;
    }
}
