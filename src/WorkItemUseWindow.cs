/*
 * Reuses the exchange shop item window to show an owned work item and let the user use it.
 * AttachWorkItem fills the inherited fields from the item info, enables the use button only when
 * at least one item is owned, and loads the banner and icon. Pressing use passes the item id and
 * the window's close action to the registered listeners. Pressing the banner closes the window
 * and, when the close animation ends, stores a tab name in the Depot and loads the item shop
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using game.common.button;
using game.common;
using game.common.window;
using game.common.delivery;

public class WorkItemUseWindow : ExchangeShopItem
{
    [SerializeField]
    private ButtonController useItemButton;
    [SerializeField]
    private GameObject banner;
    [SerializeField]
    private game.common.UrlToImage bannerImage;

    /// <summary>
    /// Multicast: every added listener receives the item id and OnClose, so each listener decides
    /// whether and when the window closes.
    /// </summary>
    private Action<int, Action> onUseItemListener;

    //--- Method ---

    public void addOnUseItemListener(Action<int, Action> listener)
    {
        onUseItemListener += listener;
    }

    public void onUseItem()
    {
        if (onUseItemListener != null)
        {
            onUseItemListener(itemId, OnClose);
        }
    }

    public void onBannerImagePressed()
    {
        // The Depot write, scene load and destroy are deferred to the end of the close animation;
        // buttons are disabled first so no other action starts while it closes.
        setOnEndCloseAnimationEvent(() => {
            game.common.delivery.Parcels parcels = new Parcels();
            parcels.add(Parcel.create<string>("TabName", "WorkTab"));
            // The parcel is stored under the "ItemShop" key before that scene loads, so it is
            // already in the Depot when the next scene starts.
            ISingleton<Depot>.instance().add("ItemShop", parcels);

            string next = "ItemShop";
            string current = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            SceneUtils.Instance.LoadScene(next, SceneUtils.SceneEffectType.fade, current, false);

            GameObject.Destroy(gameObject);
        });

        disableButtons();
        close();
    }

    public void AttachWorkItem(Transform parentTransform, workApi._getWorkItemInfoResponseBody workItemInfo, int itemId, int[] amounts)
    {
        this.itemId = itemId;
        itemName = workItemInfo.itemName;
        ownGold = workItemInfo.gold;
        title.text = workItemInfo.itemName;
        count.text = "所持数：" + workItemInfo.count + "個";
        description.text = workItemInfo.description;

        // 所持DM
        UpdateGold(workItemInfo.gold);
        // 必要DM
        UpdatePrice(workItemInfo.price);
        // 個数
        exchangeAmount.text = "個数";

        // 1つずつの交換は対応しないので、交換ボタンを操作することはない
        exchangeButton.interactable = false;

        // A count of zero or below leaves the use button disabled.
        if (workItemInfo.count > 0)
        {
            useItemButton.enable();
        }
        else
        {
            useItemButton.disable();
        }

        if (!string.IsNullOrEmpty(workItemInfo.bannerImageUrl))
        {
            banner.SetActive(true);
            bannerImage.setUrl(workItemInfo.bannerImageUrl);
            bannerImage.excute();
        }
        else
        {
            banner.SetActive(false);
        }

        // The icon path always gets the Android asset bundle folder prefix, whatever platform this
        // runs on.
        string baseUrl = "AssetBundles/Android/";
        StartCoroutine(DownLoadItemIcon(baseUrl + workItemInfo.imageUrl3D));

        // Gold is cast to int before it reaches the exchange container.
        InitExchangeContainer((int)workItemInfo.gold, workItemInfo.price, amounts);
    }
}
