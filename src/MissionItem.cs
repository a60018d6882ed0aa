/*
 * Shows one mission as a row in a scrolling list: its title, its reward name and count, a progress
 * gauge, and a button that opens a MissionDetailWindow. Spawn creates the row from a prefab and
 * runs the caller's setup callback before attaching it to the parent. Init fills in the row and
 * prepares two deferred actions. delayedInit then loads the reward image and tries the completion
 * animation at scroll position 0. onScrollPosChange tries the animation again as the list moves,
 * so an achieved but unclaimed row animates once, the first time it lands in the estimated visible
 * range.
 */
using game.common;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static missionApi;

public class MissionItem : MonoBehaviour
{
    public delegate void onCloseMissionWindowEvent();

    public delegate void onReloadMissionEvent();


    private Canvas canvas;

    private RectTransform rectTransform;

    private RectTransform scrollView;

    private VerticalLayoutGroup verticalLayoutGroup;

    private RectTransform container;

    [SerializeField]
    private Text missionTitle;

    [SerializeField]
    private Text rewardItemName;

    [SerializeField]
    private UrlToImage itemImage;

    [SerializeField]
    private GameObject rewardExpiredDate;

    [SerializeField]
    private Text rewardExpiredText;

    [SerializeField]
    private Image progressGauge;

    [SerializeField]
    private GameObject progressText;

    [SerializeField]
    private Text progressValue;

    [SerializeField]
    private Button viewMissionDetailButton;

    [SerializeField]
    private Button missionCompletedButton;

    [SerializeField]
    private Animator missionCompletedEffectAnimator;

    [SerializeField]
    private Image missionCompletedButtonEffect;

    [SerializeField]
    private EffectAnimation effectAnimation;

    [SerializeField]
    private EffectAnimation missionCompletedButtonAnimation;

    [SerializeField]
    private GameObject missionDetailWindowPrefab;

    [SerializeField]
    private GameObject staticStamp;

    /// <summary>
    /// Set by Init and called by delayedInit without a null check, so Init must run before
    /// delayedInit.
    /// </summary>
    private Action delayedInitEvent;

    /// <summary>
    /// Only non-null for achieved missions whose reward is not yet received. It is cleared after it
    /// runs, so the animation plays at most once.
    /// </summary>
    private Action missionCompletedAnimationEvent;


    /// <summary>
    /// Handlers are added with +=, so every call to the setter adds another handler, and all of
    /// them are invoked.
    /// </summary>
    private MissionItem.onReloadMissionEvent onReloadMission;

    private MissionItem.onCloseMissionWindowEvent onCloseMissionWindow;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void setContainer(GameObject container)
    {
        this.container = container.GetComponent<RectTransform>();
    }

    public void setVerticalLayoutGroup(VerticalLayoutGroup verticalLayoutGroup)
    {
        this.verticalLayoutGroup = verticalLayoutGroup;
    }

    public void setScrollView(ScrollRect scrollView)
    {
        this.scrollView = scrollView.GetComponent<RectTransform>();
    }

    public void setReloadMissionEvent(MissionItem.onReloadMissionEvent e)
    {
        this.onReloadMission += e;
    }

    public void setCloseMissionWindowEvent(MissionItem.onCloseMissionWindowEvent e)
    {
        this.onCloseMissionWindow += e;
    }

    public void Init(MissionInfo info)
    {
        canvas = GetComponentInParent<Canvas>();

        missionTitle.text = info.missionTitle;
        // For example, name "Gem" with amount 5 gives "Gemx5".
        rewardItemName.text = string.Format("{0}x{1}", info.rewardItemName, info.rewardItemAmount);

        if (info.isAchieved) // mission completed
        {
            missionCompletedButton.gameObject.SetActive(true);
            viewMissionDetailButton.gameObject.SetActive(false);
            progressGauge.gameObject.SetActive(false);
            progressText.gameObject.SetActive(false);

            missionCompletedButton.onClick.AddListener(delegate
            {
                MissionDetailWindow.Spawn(missionDetailWindowPrefab, delegate (MissionDetailWindow c)
                {
                    c.Init(info);

                    // An achieved row passes the detail window a reload callback that forwards to
                    // onReloadMission. An unachieved row passes a close callback instead.
                    c.setReloadMissionEvent(delegate ()
                    {
                        if (onReloadMission != null)
                        {
                            onReloadMission();
                        }
                    });
                });
            });

            if (info.isRewardRecieved) // reward recieved
            {
                missionCompletedEffectAnimator.enabled = false;
                missionCompletedButtonEffect.gameObject.SetActive(false);

                rewardExpiredDate.SetActive(false);
                staticStamp.SetActive(true);

                // Hides the gauge's parent, so the whole progress area disappears for claimed
                // rewards.
                progressGauge.transform.parent.gameObject.SetActive(false);
            }
            else // reward not recieved
            {
                rewardExpiredText.text = info.expiredDate;
            }
        }
        else // mission not completed
        {
            missionCompletedButton.gameObject.SetActive(false);
            viewMissionDetailButton.gameObject.SetActive(true);
            rewardExpiredDate.SetActive(false);

            // For example, 3 of 4 gives 0.75: the gauge is three-quarters full and the text reads
            // "75%". The int cast truncates, so 2 of 3 shows "66%". With progressMax 0, float
            // division yields Infinity or NaN rather than throwing.
            float percentagePoint = (float)info.progressCurrent / (float)info.progressMax;
            progressGauge.fillAmount = percentagePoint;
            progressValue.text = string.Format("{0}%", (int)(percentagePoint * 100.0f));

            viewMissionDetailButton.onClick.AddListener(delegate
            {
                MissionDetailWindow.Spawn(missionDetailWindowPrefab, delegate (MissionDetailWindow c)
                {
                    c.Init(info);

                    c.setCloseMissionWindowEvent(delegate ()
                    {
                        if (onCloseMissionWindow != null)
                        {
                            onCloseMissionWindow();
                        }
                    });
                }
                );
            }
            );
        }

        // The image load waits until delayedInit, not Init.
        delayedInitEvent = delegate
        {
            itemImage.setUrl(info.rewardItemImgUrl);
            itemImage.excute();
        };

        if (info.isAchieved && !info.isRewardRecieved)
        {
            missionCompletedAnimationEvent = delegate
            {
                // If the animator is still in MissionListItemUIAnim on layer 0, the code waits for
                // that state to reach EndState before firing Complete. After Complete reaches
                // EndState, the effect is disabled. Otherwise Complete fires immediately.
                if (effectAnimation.compareCurrentStateHash("MissionListItemUIAnim", "Base Layer", 0))
                {
                    effectAnimation.setAnimationEndEvent(delegate
                    {
                        effectAnimation.clearAnimationEndEvent();

                        effectAnimation.setTrigger("Complete");

                        effectAnimation.setAnimationEndEvent(delegate
                        {
                            effectAnimation.clearAnimationEndEvent();
                            effectAnimation.setEnabled(false);
                        }, "EndState");
                    }, "EndState");
                }
                else
                {
                    effectAnimation.setTrigger("Complete");

                    effectAnimation.setAnimationEndEvent(delegate
                    {
                        effectAnimation.clearAnimationEndEvent();
                        effectAnimation.setEnabled(false);
                    }, "EndState");
                }

                // Hides the progress area as soon as the completion animation is started.
                progressGauge.transform.parent.gameObject.SetActive(false);
            };
        }
        else
        {
            // Rows with no pending completion disable their effect once it first reaches EndState.
            effectAnimation.setAnimationEndEvent(delegate
            {
                effectAnimation.clearAnimationEndEvent();
                effectAnimation.setEnabled(false);
            }, "EndState");
        }
    }

    public void delayedInit()
    {
        delayedInitEvent();

        tryMissionCompletedAnimation(0.0f);
    }

    public static MissionItem Spawn(GameObject prefab, Transform parent, Action<MissionItem> initComponent)
    {
        // The setup callback runs before SetParent, so the row is still unparented when it runs.
        // Passing false to SetParent keeps the row's local layout values rather than its world
        // position.
        GameObject go = Instantiate(prefab) as GameObject;
        MissionItem component = go.GetComponent<MissionItem>();

        if (initComponent != null)
        {
            initComponent(component);
        }

        go.transform.SetParent(parent, false);

        return component;
    }

    public void onScrollPosChange(Vector2 value)
    {
        // A ScrollRect's vertical normalized position is 1 at the top and 0 at the bottom.
        // Inverting it gives 0 at the top and 1 at the bottom, which is the order of the sibling
        // indices.
        tryMissionCompletedAnimation(1.0f - value.y);
    }

    private void tryMissionCompletedAnimation(float scrollPos)
    {
        if (missionCompletedAnimationEvent != null)
        {
            // Reads the layout group, scroll view and container, so the setters must have been
            // called before an animation is pending here.
            float spacing = verticalLayoutGroup.spacing;
            Vector2 sizeDelta = rectTransform.sizeDelta;

            float itemHeightPlusSpace = sizeDelta.y + spacing;

            // Estimates the visible rows by assuming every row is as tall as this one.
            int maxVisibleItems = (int)Mathf.Ceil(scrollView.rect.height / itemHeightPlusSpace);

            int childCount = container.childCount;

            // For example, a 500-high viewport with 90-high rows and spacing 10 gives 100 per row
            // and 5 visible rows. With 12 children at scrollPos 0.5, first is ceil(7 × 0.5) = 4
            // and last is 8.
            int firstVisibleIdx = Mathf.CeilToInt((childCount - maxVisibleItems) * scrollPos);
            int lastVisibleIdx = firstVisibleIdx + maxVisibleItems - 1;

            int siblingIdx = rectTransform.GetSiblingIndex();

            if (firstVisibleIdx <= siblingIdx && siblingIdx <= lastVisibleIdx)
            {
                missionCompletedAnimationEvent();
                // Cleared so that later scroll events do not replay the animation.
                missionCompletedAnimationEvent = null;
            }
        }
    }

}
