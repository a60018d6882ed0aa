/*
 * Displays one present reward as a row showing its name, amount string, an optional notice, and an
 * image loaded from a URL. Spawn instantiates the prefab, runs the caller's setup, normally Init,
 * and then parents the row.
 */
using UnityEngine;
using UnityEngine.UI;
using static decopriBaseApi;
using static workEventApi;
using System;
using static workEventScrapDragonApi;
using game.common;

public class WorkEventGoldPresentItem : MonoBehaviour
{

    [SerializeField]
    private UrlToImage itemImage;
    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Text itemAmountText;
    [SerializeField]
    private Text noticeText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(_getGoldEventPresentsResponseBody.RewardElement reward)
    {
        itemNameText.text = reward.name;
        itemAmountText.text = reward.numString;

        // A null or empty notice hides the notice object instead of showing a blank line;
        // otherwise the object is shown with the text.
        if (!string.IsNullOrEmpty(reward.notice))
        {
            noticeText.text = reward.notice;
            noticeText.gameObject.SetActive(true);
        }
        else
        {
            noticeText.gameObject.SetActive(false);
        }


        // The image uses the same setUrl-then-excute pair as the banners, called after the text
        // fields are set.
        itemImage.setUrl(reward.imgUrl);
        itemImage.excute();
    }

    public static WorkEventGoldPresentItem Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent)
    {
        GameObject obj = UnityEngine.Object.Instantiate(prefab);
        WorkEventGoldPresentItem component = obj.GetComponent<WorkEventGoldPresentItem>();
        initComponent?.Invoke(component);
        // Parenting happens after setup with worldPositionStays false, which keeps the prefab's
        // local position and scale under the parent.
        obj.transform.SetParent(parent, false);
        return component;
    }

    public delegate void InitComponentDelegate(WorkEventGoldPresentItem c);
}
