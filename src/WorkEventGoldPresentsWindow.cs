/*
 * Fetches the gold event's presents, lists them as present items, and lets the player claim them
 * once. Spawn creates the window through WindowInstantiater and passes it to the caller's
 * delegate, which normally calls Init. Init asks the gold presents API for the reward list and
 * whether it was already claimed. onRecievePresents sends the claim and reports success or the
 * server's failure message in a message box under the window's parent.
 */
using static decopriBaseApi;
using UnityEngine.UI;
using UnityEngine;
using Live2D.Cubism.Framework.Json;
using game.common.window;
using game.common;
using static workEventApi;

public class WorkEventGoldPresentsWindow : WindowBase
{



    [SerializeField] GameObject rewardItemPrefab;
    [SerializeField] GameObject rewardItemList;
    [SerializeField] Button recieveButton;

    [SerializeField] GameObject messageBoxPrefab;

    public void Init()
    {

        // The request callback leaves the body untouched. Item creation waits for the response
        // callback, so the list starts empty.
        workEventApi.getGoldEventPresents(this, (workEventApi._getGoldEventPresentsRequestBody request) =>
        {
        }, (response) =>
        {
            if (response.result.body != null)
            {
                // An already-claimed response turns the receive button off; an unclaimed one turns
                // it on.
                recieveButton.interactable = !response.result.body.recieved;
                foreach (workEventApi._getGoldEventPresentsResponseBody.RewardElement reward in response.result.body.rewardList)
                {
                    // Each reward gets its own item, filled through Init before it is parented
                    // under the list.
                    _ = WorkEventGoldPresentItem.Spawn(rewardItemPrefab, rewardItemList.transform, (c) =>
                    {
                        c.Init(reward);
                    });
                }
            }
        });


    }

    public static WorkEventGoldPresentsWindow Spawn(GameObject prefab, InitComponentDelegate initComponent)
    {
        GameObject obj = WindowInstantiater.create(prefab);
        var component = obj.GetComponent<WorkEventGoldPresentsWindow>();
        initComponent?.Invoke(component);
        return component;
    }

    public void onCloseButtonPressed()
    {
        // Closing disables buttons, closes, hides and destroys the window at once, with no
        // close-animation callback.
        this.disableButtons();
        this.close();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void onRecievePresents()
    {

        workEventApi.recieveGoldEventPresents(this, (workEventApi._recieveGoldEventPresentsRequestBody request) =>
        {
        }, (response) =>
        {

            if (response.result.body != null)
            {
                // Only an explicit true result counts as success. Any other result shows the
                // failure box, and a missing body shows nothing.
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
        // The box goes under transform.parent, not under this window.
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


    /// <summary>
    /// This is the setup callback type for Spawn; it receives the new window before Spawn returns
    /// it.
    /// </summary>
    public delegate void InitComponentDelegate(WorkEventGoldPresentsWindow c);
}
