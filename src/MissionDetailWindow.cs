/*
 * Runs the detail window for one mission. Spawn instantiates and configures it, and Init fills the
 * texts, gauge and image from a MissionInfo and shows either a challenge button or a reward
 * button. Claiming a reward calls missionApi.recieveMissionReward, and every response with an
 * error or a body ends by closing the window and raising the reload event. After the close
 * animation ends, the window destroys itself.
 */
using game.common.window;
using UnityEngine;
using UnityEngine.UI;

public class MissionDetailWindow : WindowBase
{
    public delegate void onReloadMissionEvent();
    /// <summary>
    /// Both events are multicast, since the set methods add handlers with += instead of replacing
    /// earlier ones.
    /// </summary>
    private event onReloadMissionEvent onReloadMission;
    public delegate void onCloseMissionWindowEvent();
    private event onCloseMissionWindowEvent onCloseMissionWindow;

    [SerializeField]
    Text missionTitle;
    [SerializeField]
    private game.common.UrlToImage itemImage;
    [SerializeField]
    private Text rewardItemName;
    [SerializeField]
    private Text rewardItemAmount;
    [SerializeField]
    Image progressGauge;
    [SerializeField]
    Text progressValue;
    [SerializeField]
    Button recieveRewardButton;
    [SerializeField]
    Button charengeMissionButton;
    [SerializeField]
    LinkButton charengeMissionLinkButton;
    [SerializeField]
    GameObject acievedStamp;
    [SerializeField]
    GameObject rewardExpiredDate;
    [SerializeField]
    Text rewardExpiredText;
    [SerializeField]
    EffectAnimation windowAnimation;
    [SerializeField]
    private GameObject messageBoxPrefab;

    protected override void initialize()
    {
        // The window is removed only after its close animation ends, so close() leaves it on
        // screen until then.
        setOnEndCloseAnimationEvent(delegate
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        });

    }


    public void onCloseButtonPressed()
    {
        // The buttons are disabled first so that no further taps land while the close animation
        // plays.
        disableButtons();
        close();
    }

    public void setReloadMissionEvent(onReloadMissionEvent e)
    {
        onReloadMission += e;
    }

    public void setCloseMissionWindowEvent(onCloseMissionWindowEvent e)
    {
        onCloseMissionWindow += e;
    }

    public static MissionDetailWindow Spawn(GameObject prefab, System.Action<MissionDetailWindow> initComponent)
    {
        var obj = WindowInstantiater.create(prefab);
        var component = obj.GetComponent<MissionDetailWindow>();

        // The caller's setup runs before the component is returned, so Init and the event handlers
        // can be wired in one call.
        if (null != initComponent) initComponent(component);

        return component;
    }

    public void Init(missionApi.MissionInfo info)
    {
        missionTitle.text = info.missionTitle;
        rewardItemName.text = info.rewardItemName;
        rewardItemAmount.text = string.Format("x {0}", info.rewardItemAmount);

        // Both counts are cast to float to avoid integer division. 3 of 4 gives a fill of 0.75 and
        // "75%", and 2 of 3 shows "66%" because the cast to int truncates.
        float progressPer = (float)info.progressCurrent / (float)info.progressMax;
        progressGauge.fillAmount = progressPer;
        progressValue.text = string.Format("{0}%", (int)(progressPer * 100));
        itemImage.setUrl(info.rewardItemImgUrl);
        itemImage.excute();
        // Achieved missions show the stamp and hide the challenge button. The reward button and
        // the expiry date appear only while the reward is still unclaimed.
        if (info.isAchieved)
        {
            acievedStamp.SetActive(true);
            charengeMissionButton.gameObject.SetActive(false);
            if (info.isRewardRecieved)
            {
                recieveRewardButton.gameObject.SetActive(false);
                rewardExpiredDate.SetActive(false);
            }
            else
            {
                recieveRewardButton.gameObject.SetActive(true);
                rewardExpiredDate.SetActive(true);
                rewardExpiredText.text = info.expiredDate;
                // The missionId is captured here so the click claims exactly the mission that is
                // shown.
                recieveRewardButton.onClick.AddListener(() =>
                {
                    onRecieveReward(info.missionId);
                });
            }
        }
        else
        {
            acievedStamp.SetActive(false);
            charengeMissionButton.gameObject.SetActive(true);
            recieveRewardButton.gameObject.SetActive(false);
            // The link button gets the target scene, and the click handler then closes this window
            // and raises onCloseMissionWindow for outer listeners.
            charengeMissionLinkButton.SceneName = info.sceneName;
            charengeMissionButton.onClick.AddListener(() =>
            {
                onCloseButtonPressed();
                if (onCloseMissionWindow != null)
                {
                    onCloseMissionWindow();
                }
            });
        }

    }

    void onRecieveReward(int missionId)
    {
        // Disabling the button blocks repeated claims while the request is in flight. It is
        // re-enabled only when a body comes back.
        recieveRewardButton.enabled = false;
        missionApi.recieveMissionReward(this,
            (missionApi._recieveMissionRewardRequestBody request) =>
            {
                // Fills the request body with the mission to claim before the request is sent.
                request.missionId = missionId;
            },
            (decopriBaseApi.responseBaseStruct<missionApi._recieveMissionRewardResponseBody> response) =>
            {
                // An error response shows no message; it just closes the window and asks for a
                // reload. If neither an error nor a body is set, no branch runs and the button
                // stays disabled.
                if (response.result.error != null)
                {
                    onCloseButtonPressed();
                    if (onReloadMission != null)
                    {
                        onReloadMission();
                    }
                }
                else if (response.result.body != null)
                {
                    recieveRewardButton.enabled = true;
                    // body.result chooses between the fixed success message and the message from
                    // the server. Both boxes get the same callback, which closes this window and
                    // raises the reload.
                    if (response.result.body.result)
                    {
                        MessageBox.ShowMessageBox(
                           messageBoxPrefab,
                           null,
                           "ミッション報酬受け取り",
                           string.Format("ミッション報酬を受け取りました\nプレゼントにてご確認ください"),
                           "閉じる",
                           "",
                           "",
                           true,
                           false,
                           false,
                           () =>
                           {
                               onCloseButtonPressed();
                               if (onReloadMission != null)
                               {
                                   onReloadMission();
                               }
                           },
                           null,
                           null);
                    }
                    else
                    {
                        MessageBox.ShowMessageBox(
                            messageBoxPrefab,
                            null,
                           "ミッション報酬受け取り",
                           response.result.body.message,
                           "閉じる",
                           "",
                           "",
                           true,
                           false,
                           false,
                           () =>
                           {
                               onCloseButtonPressed();
                               if (onReloadMission != null)
                               {
                                   onReloadMission();
                               }
                           },
                           null,
                           null);
                    }
                }
            });
    }

}
