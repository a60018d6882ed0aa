/*
 * Fills one personal reward row with its title, user name, truck and avatar image URLs, and one
 * ScrapDragonRewardItem per reward item. Scrolling is turned on only when the row has more than
 * one item. Spawn builds the row, runs the caller's setup on it, and then attaches it to the
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// 報酬リスト + プレイヤーリスト
/// </summary>
public class ScrapDragonReward : MonoBehaviour
{
    [SerializeField] private Text rewardTitleText;
    [SerializeField] private Text playerNameText;
    [SerializeField] private GameObject rewardItemPrefab; // ScrapDragonRewardItem
    [SerializeField] private Transform itemContent;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private game.common.UrlToImage truckImage;
    [SerializeField] private game.common.UrlToImage avatarImage;

    public void Attach(workEventScrapDragonApi._getScrapDragonResultResponseBody.PersonalReward reward)
    {
        rewardTitleText.text = reward.rewardTitle;
        playerNameText.text = reward.userName;
        truckImage.setUrl(reward.truckImageUrl);
        avatarImage.setUrl(reward.avatarImageUrl);

        foreach (var rewardItem in reward.rewards)
        {
            ScrapDragonRewardItem.Spawn(rewardItemPrefab, itemContent, c => c.Attach(rewardItem));
        }
        // For example, a single item turns scrolling off and two or more items turn it on.
        scrollRect.enabled = reward.rewards.Length > 1;
    }

    /// <summary>
    /// Runs initComponent before parenting, then attaches with worldPositionStays false so the
    /// prefab keeps its local layout; a null initComponent skips setup.
    /// </summary>
    public static ScrapDragonReward Spawn(
            GameObject prefab,
            Transform parent,
            System.Action<ScrapDragonReward> initComponent)
    {
        var go = GameObject.Instantiate<GameObject>(prefab);
        var c = go.GetComponent<ScrapDragonReward>();
        if (initComponent != null)
        {
            initComponent(c);
        }
        c.transform.SetParent(parent, false);
        return c;
    }
}
