/*
 * Fetches the dragon event's presents from the server, shows one present item per reward and lets
 * the player claim them. Spawn creates the window through WindowInstantiater and runs the caller's
 * setup, which is expected to call Init. Init's response callback builds the item list and
 * disables the receive button if the server says the rewards were already claimed.
 * onRecievePresents sends the claim request and reports the outcome in a message box placed under
 * this window's parent.
 */
using static decopriBaseApi;
using UnityEngine.UI;
using UnityEngine;
using Live2D.Cubism.Framework.Json;
using game.common.window;
using game.common;
using static workEventScrapDragonApi;
using System;

public class WorkEventGhostPresentsWindow : WindowBase
{



    [SerializeField] GameObject rewardItemPrefab;
    [SerializeField] GameObject rewardItemList;
    [SerializeField] Button recieveButton;

    [SerializeField] GameObject messageBoxPrefab;

    public void Init()
    {

        // The request callback leaves the body as it is. Items are built only in the asynchronous
        // response callback, so the list stays empty until the server answers.
        workEventScrapDragonApi.getDragonEventPresents(this, (workEventScrapDragonApi._getDragonEventPresentsRequestBody request) =>
        {
        }, (response) =>
        {
            if (response.result.body != null)
            {
                // The button is enabled only while the rewards are unclaimed: received false gives
                // interactable true, and received true gives interactable false.
                recieveButton.interactable = !response.result.body.recieved;
                foreach (workEventApi._getGoldEventPresentsResponseBody.RewardElement reward in response.result.body.rewardList)
                {
                    // Each item is instantiated, filled by its Init and only then parented under
                    // the list with local layout kept.
                    _ = WorkEventGoldPresentItem.Spawn(rewardItemPrefab, rewardItemList.transform, (c) =>
                    {
                        c.Init(reward);
                    });
                }
            }
        });


    }

    public static WorkEventGhostPresentsWindow Spawn(GameObject prefab, Action<WorkEventGhostPresentsWindow> initComponent)
    {

        GameObject obj = WindowInstantiater.create(prefab);
        var component = obj.GetComponent<WorkEventGhostPresentsWindow>();
        initComponent?.Invoke(component);
        return component;
    }

    public void onCloseButtonPressed()
    {
        // Buttons are disabled first, then the window is closed, hidden and destroyed in the same
        // call, without waiting for any close animation.
        this.disableButtons();
        this.close();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void onRecievePresents()
    {

        workEventScrapDragonApi.recieveDragonEventPresents(this, (workEventScrapDragonApi._recieveDragonEventPresentsRequestBody request) =>
        {
        }, (response) =>
        {

            if (response.result.body != null)
            {
                // A body whose result is false is shown as a failure with the server's message
                // appended. A response with no body shows no box.
                if (response.result.body.result == true)
                {
                    onRecievePresentsSucceeded();
                }
                else
                {
                    onRecievePresentsFailed(response.result.body.message);
                }
            }
        });
    }

    void onRecievePresentsSucceeded()
    {
        // The box is parented to transform.parent rather than to this window, so it is not a child
        // of this window.
        MessageBox.ShowMessageBox(
            messageBoxPrefab,
            transform.parent,
            "報酬受け取り完了",
            "ランキング報酬を受け取りました\nプレゼントにてご確認ください",
            "閉じる",
            string.Empty,
            string.Empty,
            true, false, false, null, null, null
        );
    }

    void onRecievePresentsFailed(string message)
    {
        MessageBox.ShowMessageBox(
            messageBoxPrefab,
            transform.parent,
            "報酬受け取り失敗",
            "報酬の受け取りに失敗しました。\n\n" + message,
            "閉じる",
            string.Empty,
            string.Empty,
            true, false, false, null, null, null
        );
    }
}
