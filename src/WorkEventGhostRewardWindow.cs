/*
 * A tabbed window for the dragon event's rewards switches between a boss-crushing rewards panel
 * and a personal event-point rewards panel. Attach hands the three boss-crushing reward sets to
 * the boss panel right away and stores the personal panel's setup for later. initialize wires the
 * tab handler, opens the boss tab once the open animation ends, and destroys the window when its
 * close animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using game.common.window;
using static decopriBaseApi;
using game.common;
using Random = System.Random;
using static workEventApi;
using static workEventScrapDragonApi;
using game.common.selectTab;

public class WorkEventGhostRewardWindow : WindowBase
{

    [SerializeField] SelectTabController tabs;

    [SerializeField] WorkEventGhostBossBeatRewards bossBeatRewards;

    [SerializeField] WorkEventGoldPersonalRewards personalRewards;
    [SerializeField] RectTransform rewardContent;
    [SerializeField] EffectAnimation windowAnimation;
    /// <summary>
    /// Holds the deferred setup for the personal panel. Attach sets it, and it is cleared after its
    /// first run.
    /// </summary>
    Action initPersonalRewards;

        protected override void initialize()
    {
        tabs.setEvent(onTabChanged);

        // The lambda captures this flag, so only the first end event that is not the close
        // animation opens the boss tab.
        bool initialised = false;
        windowAnimation.setAnimationEndEvent(() =>
        {
            // Fix for double trigger

            if (!windowAnimation.compareCurrentStateHash("WorkEventGoldRewardWindowUIAnim_Close", "Base Layer", 0) && !initialised)
            {
                initialised = true;
                onTabChanged("CrushingRewardsButton");
            }
        }, "EndState");


        this.setOnEndCloseAnimationEvent(() => 
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        });
    }
    void onTabChanged(string tabName)
    {
        switch (tabName)
        {
            case "CrushingRewardsButton":
                bossBeatRewards.gameObject.SetActive(true);
                personalRewards.gameObject.SetActive(false);
                // Init runs on every switch to this tab, not only the first.
                bossBeatRewards.Init();
                break;
            case "PersonalRewardsButton":
                bossBeatRewards.gameObject.SetActive(false);
                personalRewards.gameObject.SetActive(true);
                // The personal list is built only on the first activation, because the panel's
                // Attach sets EverActivated. Attach on this window must have run before this tab
                // is first chosen.
                if (personalRewards.EverActivated == false)
                {
                    initPersonalRewards();
                    initPersonalRewards = null;
                }
                break;
        }
    }

    public void onCloseButtonPressed()
    {
        this.disableButtons();
        // Destruction happens in the close-animation callback set in initialize; onClose also
        // destroys the window directly.
        this.close();
    }
    public void onClose()
    {
        Destroy(gameObject);
    }

    public void Attach(_getScrapDragonRouteInfoResponseBody scrapDragon)
    {
        // The boss rewards are passed in the fixed order 1, 2, 3.
        bossBeatRewards.Attach(new _getScrapDragonRouteInfoResponseBody.RewardBossCrushing[] {
            scrapDragon.rewardBossCrushing1,
            scrapDragon.rewardBossCrushing2,
            scrapDragon.rewardBossCrushing3
        });

        initPersonalRewards = () =>
        {
            personalRewards.Attach(scrapDragon.eventDragonRouteInfo.eventPointUser, scrapDragon.rewardEvePList);
        };
    }

    public static WorkEventGhostRewardWindow Spawn(GameObject prefab, Action<WorkEventGhostRewardWindow> initComponent)
    {

        GameObject obj = WindowInstantiater.create(prefab);
        var component = obj.GetComponent<WorkEventGhostRewardWindow>();
        initComponent?.Invoke(component);
        return component;
    }
}
