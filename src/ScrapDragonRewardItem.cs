/*
 * Shows one reward item with its name, its amount and its image URL. Spawn instantiates the item,
 * runs the caller's setup on it, and parents it without changing its local layout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// 報酬アイテム情報
/// </summary>
public class ScrapDragonRewardItem : MonoBehaviour
{
    [SerializeField] private Text rewardItemName;
    [SerializeField] private Text rewardItemAmount;
    [SerializeField] private game.common.UrlToImage itemImage;

    public void Attach(workEventScrapDragonApi._getScrapDragonResultResponseBody.RewardItem reward)
    {
        rewardItemName.text = reward.rewardItemName;
        // The amount is shown with a multiplication sign, so an amount of 3 displays as "×3".
        rewardItemAmount.text = string.Format("×{0}", reward.rewardItemAmount);
        itemImage.setUrl(reward.rewardItemImgUrl);
    }

    /// <summary>
    /// initComponent runs before the item is attached to its parent; a null callback skips setup.
    /// </summary>
    public static ScrapDragonRewardItem Spawn(
            GameObject prefab,
            Transform parent,
            System.Action<ScrapDragonRewardItem> initComponent)
    {
        var go = GameObject.Instantiate<GameObject>(prefab);
        var c = go.GetComponent<ScrapDragonRewardItem>();
        if (initComponent != null)
        {
            initComponent(c);
        }
        c.transform.SetParent(parent, false);
        return c;
    }
}
