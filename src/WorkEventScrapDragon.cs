/*
 * Drives the scrap dragon event panel of the work scene. Attach subscribes to a Work's scene
 * events and builds closures that call back into that Work. An init event starts a five-second
 * poll of the event work info API. Both the polled event info and the work item list responses go
 * through UpdateEventWorkStatus, which switches between the boss and info views, shows the last
 * battle result, passes current boss data to WorkScrapDragonBoss and spawns a beat result popup.
 * The battle button runs whatever gotoBossBattleEvent the latest successful poll stored, so it
 * does nothing until a poll has returned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventScrapDragon : MonoBehaviour
{
    [SerializeField]
    private GameObject bossContainer; 
    [SerializeField]
    private Image bossInfoImage;
    [SerializeField]
    private WorkScrapDragonBoss scrapDragonBoss;
    [SerializeField]
    private ScrapDragonWorkStatus scrapDragonWorkStatus;
    [SerializeField]
    private GameObject lastBattleResult;
    [SerializeField]
    private Text lastBattleResultWin;
    [SerializeField]
    private Text lastBattleResultLose;
    [SerializeField]
    private Button lastBattleResultButton;
    [SerializeField]
    private Button gotoBossBattleButton;
    [SerializeField]
    private GameObject bossResultPrefab;
    System.Action forceUpdateWorkScene;

    /// <summary>
    /// Closures built in Attach that reach the attached Work; they stay null until Attach runs and
    /// are handed to the boss view on every update with a current boss.
    /// </summary>
    System.Action onBeforeGotoGhostBattleEvent;
    System.Action onGotoBossBattleEvent;
    /// <summary>
    /// Rebuilt by every successful poll so it carries that poll's boss appearId and isJoin; null
    /// before the first poll returns.
    /// </summary>
    System.Action gotoBossBattleEvent;

    // Use this for initialization
    void Start()
    {
        // The button goes through onGotoBossBattle, which reads gotoBossBattleEvent at click time
        // instead of binding one fixed action.
        gotoBossBattleButton.onClick.AddListener(onGotoBossBattle);
    }

    /// <summary>
    /// Must run before any scene event fires, because UpdateEventWorkStatus passes the closures
    /// built here to the boss view; execute events reuse the scene update handler, so they only
    /// refresh status.
    /// </summary>
    public void Attach(Work work)
    {
        work.onInitWorkSceneEvent += onInitWorkScene; 
        work.onUpdateWorkSceneEvent += onUpdateWorkScene;
        work.onUpdateWorkStatusEvent += onUpdateWorkStatus;
        work.onExecuteWorkEvent += onUpdateWorkScene;

        forceUpdateWorkScene = () => {
            work.ForceUpdateWorkScene();
        };
        onBeforeGotoGhostBattleEvent = () =>
        {
            work.onBeforeGotoGhostBattle();
        };
        onGotoBossBattleEvent = () =>
        {
            work.onGotoGhostBattle();
        };
    }

    void onInitWorkScene(workApi._getWorkItemListResponseBody response)
    {
        // Unity calls FetchEventWorkInfo by name at once and then every 5 seconds while this
        // component is enabled; each further init event schedules another repeat alongside the
        // existing ones.
        InvokeRepeating("FetchEventWorkInfo", 0f, 5f);
    }

    void onUpdateWorkScene(workApi._getWorkItemListResponseBody response)
    {
        UpdateWorkStatus(response); 
    }

    void onUpdateWorkStatus(workApi._getWorkItemListResponseBody response)
    {
        UpdateWorkStatus(response);
    }

    #region Private method

    private void FetchEventWorkInfo()
	{
        // The request lambda sets nothing, so no extra fields are sent; the response handler
        // refreshes the event views, the route status and the battle action in that order.
        workEventScrapDragonApi.getDragonEventWorkInfo(this,
            (workEventScrapDragonApi._getDragonEventWorkInfoRequestBody request) =>
            {
            },
            (decopriBaseApi.responseBaseStruct<workEventScrapDragonApi._getDragonEventWorkInfoResponseBody> response) =>
            {
                UpdateEventWorkStatus(response.result.body);
                scrapDragonWorkStatus.UpdateScrapDragonStatus(response.result.body.eventDragonRouteInfo);
                gotoBossBattleEvent = () =>
                {
                    // The captured response is read when the button is pressed, so the action uses
                    // the boss data from the poll that built it.
                    gotoBossBattle(response.result.body.eventDragonBossCurrent.appearId, response.result.body.eventDragonBossCurrent.isJoin);
                };
            }
        );
    }

    /// <summary>
    /// A user who already joined goes straight to the GhostBattle scene; otherwise the user is
    /// first registered for the given appearance and the scene loads only in the success callback.
    /// </summary>
    private void gotoBossBattle(int appearId, bool isJoin)
    {
        if (isJoin)
        {
            SceneUtils.Instance.LoadSceneWithFade("GhostBattle", string.Empty, false);
        }
        else
        {
            workEventScrapDragonApi.setUserToDragonBattle(this,
                (workEventScrapDragonApi._setUserToDragonBattleRequestBody request) =>
                {
                    request.appearId = appearId;
                },
                (decopriBaseApi.responseBaseStruct<workEventScrapDragonApi._setUserToDragonBattleResponseBody> response) =>
                {
                    SceneUtils.Instance.LoadSceneWithFade("GhostBattle", string.Empty, false);
                }
            );
        }
    }

    private void onGotoBossBattle()
    {
        if(gotoBossBattleEvent != null)
        {
            gotoBossBattleEvent();
        }
    }

    /// <summary>
    /// Copies the three dragon fields of the work item list response into a ScrapDragonWorkInfo so
    /// one view routine serves both this response and the polled one; bossBeatInfo is not copied
    /// here.
    /// </summary>
    private void UpdateWorkStatus(workApi._getWorkItemListResponseBody info)
    {
        workEventScrapDragonApi.ScrapDragonWorkInfo eventInfo = new workEventScrapDragonApi.ScrapDragonWorkInfo();
        eventInfo.eventDragonRouteInfo = info.eventDragonRouteInfo;
        eventInfo.eventDragonBossCurrent = info.eventDragonBossCurrent;
        eventInfo.eventDragonBossPrevious = info.eventDragonBossPrevious;
        UpdateEventWorkStatus(eventInfo);

        scrapDragonWorkStatus.UpdateWorkStatus(info);
    }

    private void UpdateEventWorkStatus(workEventScrapDragonApi.ScrapDragonWorkInfo info)
    {
        // Read before the SetActive below, so it holds whether the boss container was already
        // active before this update.
        var oldBossIsVacant = bossContainer.activeSelf;
        // Exactly one of the boss container and the info image is shown: the container when a
        // current boss exists, the image otherwise.
        bossContainer.SetActive(info.eventDragonBossCurrent != null);
        bossInfoImage.gameObject.SetActive(info.eventDragonBossCurrent == null);

        if (info.eventDragonBossPrevious != null)
        {
            lastBattleResult.SetActive(true);
            // resultFlag 1 shows the win text and 2 the lose text; any other value hides both
            // while the result panel itself stays visible.
            switch (info.eventDragonBossPrevious.resultFlag)
            {
                case 1:
                    lastBattleResultWin.gameObject.SetActive(true);
                    lastBattleResultLose.gameObject.SetActive(false);
                    break;
                case 2:
                    lastBattleResultWin.gameObject.SetActive(false);
                    lastBattleResultLose.gameObject.SetActive(true);
                    break;
                default:
                    lastBattleResultWin.gameObject.SetActive(false);
                    lastBattleResultLose.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            lastBattleResult.SetActive(false);
        }

        if (info.eventDragonBossCurrent != null)
        {
            // True only on the update where the container goes from hidden to shown, e.g. the
            // previous update had no boss and this one has one; the boss view uses it to choose an
            // appearance animation.
            bool becameBossVisible = (oldBossIsVacant == false) && bossContainer.activeSelf;
            scrapDragonBoss.UpdateBossInfo(info.eventDragonBossCurrent, becameBossVisible, onBeforeGotoGhostBattleEvent, onGotoBossBattleEvent);
        }

        // ボス撃破結果状態の更新
        if (info.bossBeatInfo != null)
        {
            // Each update carrying bossBeatInfo spawns a new popup; tapping a popup destroys only
            // that popup.
            WorkEventGoldBossResult.Spawn(bossResultPrefab, (WorkEventGoldBossResult c) => {
                c.Attach(info);
                c.setOnTapEvent(() => {
                    Destroy(c.gameObject);
                });
            });
        }
    }

    #endregion
}
