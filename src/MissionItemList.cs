/*
 * Fills a scroll list with one MissionItem per mission, spread across frames by a coroutine. It
 * forwards each item's reload and close events to the handlers registered on the list. Items are
 * spawned first and get delayedInit and a scroll listener only after all of them exist, and
 * onInitCompleted runs last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionItemList : MonoBehaviour
{
    public delegate void onReloadMissionEvent();
    private event onReloadMissionEvent onReloadMission;
    public delegate void onCloseMissionWindowEvent();
    private event onCloseMissionWindowEvent onCloseMissionWindow;

    [SerializeField]
    GameObject content;
    [SerializeField]
    VerticalLayoutGroup verticalLayoutGroup;
    [SerializeField]
    ScrollRect scrollRect;
    [SerializeField]
    GameObject missionItemPrefab;

    public void setReloadMissionEvent(onReloadMissionEvent e)
    {
        onReloadMission += e;
    }

    public void setCloseMissionWindowEvent(onCloseMissionWindowEvent e)
    {
        onCloseMissionWindow += e;
    }

    public void Init(List<missionApi.MissionInfo> missons, System.Action onInitCompleted)
    {
        StartCoroutine(InitMissionItem(missons, onInitCompleted));
    }

    public void resetContent()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same and indexing
        // by i visits every child. Children without a MissionItem are kept.
        for (int i = 0; i < content.transform.childCount; ++i)
        {
            GameObject childObj = content.transform.GetChild(i).gameObject;
            MissionItem mission = childObj.GetComponent<MissionItem>();
            if (mission != null)
            {
                Destroy(childObj);
            }
        }
    }

    IEnumerator InitMissionItem(List<missionApi.MissionInfo> missons, System.Action onInitCompleted)
    {
        List<MissionItem> missionItems = new List<MissionItem>();

        foreach (var mission in missons)
        {
            missionItems.Add(
                MissionItem.Spawn(
                missionItemPrefab,
                content.transform,
                (c) =>
                {
                    c.setContainer(content);
                    c.setScrollView(scrollRect);
                    c.setVerticalLayoutGroup(verticalLayoutGroup);
                    c.Init(mission);
                    // The forwarding lambdas read the list's events when they fire, so handlers
                    // added to the list after Init still receive them.
                    c.setCloseMissionWindowEvent(() =>
                        {
                            if (onCloseMissionWindow != null) onCloseMissionWindow();
                        });
                    c.setReloadMissionEvent(() =>
                    {
                        if (onReloadMission != null) onReloadMission();
                    });
                }));
            // Yielding after each spawn spreads instantiation over one frame per mission.
            yield return null;
        }
        yield return null;

        // The second pass starts one frame after the last spawn. Each item runs delayedInit and
        // starts receiving scrollRect position changes, again one item per frame.
        foreach (var mission in missionItems)
        {
            mission.delayedInit();
            scrollRect.onValueChanged.AddListener(mission.onScrollPosChange);
            yield return null;
        }

        // With an empty mission list, this runs after a single frame.
        onInitCompleted();

    }
}
