/*
 * Builds one Schedule row per scheduleInfo under the battleSchedule container. Each row's note,
 * enemy-company and log button events are forwarded to the one handler the owner set for that
 * kind. For every finished game, the schedule id is filed in the Depot. The container is then
 * scrolled back to y = 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using game.common;
using game.common.delivery;
using live2d;
using live2d.framework;
using static companyApi;
using game.common.window;

public class ScheduleList : MonoBehaviour
{
    public delegate void OnNoteButtonPressDelegate(battleScheduleApi.scheduleInfo scheduleInfo, bool isMyCompany);
    /// <summary>
    /// Each setter replaces any earlier handler rather than adding to it.
    /// </summary>
    private event OnNoteButtonPressDelegate onNoteButtonPressEvent;
    public delegate void OnEnemyCompanyButtonPressDelegate(int companyId);
    private event OnEnemyCompanyButtonPressDelegate onEnemyCompanyButtonPressEvent;
    public delegate void OnLogButtonPressDelegate(battleScheduleApi.scheduleInfo scheduleInfo);
    private event OnLogButtonPressDelegate onLogButtonPressEvent;

    [SerializeField]
    GameObject schedulePrefab;
    [SerializeField]
    GameObject battleSchedule;

    public void setOnNoteButtonPressEvent(OnNoteButtonPressDelegate e)
    {
        onNoteButtonPressEvent = e;
    }
    public void setOnEnemyCompanyButtonPressEvent(OnEnemyCompanyButtonPressDelegate e)
    {
        onEnemyCompanyButtonPressEvent = e;
    }
    public void setOnLogButtonPressEvent(OnLogButtonPressDelegate e)
    {
        onLogButtonPressEvent = e;
    }

    /// <summary>
    /// Presses with no handler set are ignored.
    /// </summary>
    void OnNoteButtonPressed(battleScheduleApi.scheduleInfo scheduleInfo, bool isMyCompany)
    {
        if(onNoteButtonPressEvent != null)
        {
            onNoteButtonPressEvent(scheduleInfo, isMyCompany);
        }
    }

    void OnEnemyCompanyButtonPressed(int companyId)
    {
        if (onEnemyCompanyButtonPressEvent != null)
        {
            onEnemyCompanyButtonPressEvent(companyId);
        }
    }

    void OnLogButtonPressed(battleScheduleApi.scheduleInfo scheduleInfo)
    {
        if (onLogButtonPressEvent != null)
        {
            onLogButtonPressEvent(scheduleInfo);
        }
    }

    void Awake()
    {
        // Clears any rows present in the container before the first SetScheduleList.
        ClearScheduleList();
    }

    private void ClearScheduleList()
    {
        foreach (Transform t in battleSchedule.transform)
        {
            GameObject.Destroy(t.gameObject);
        }
    }

    public void SetScheduleList(List<battleScheduleApi.scheduleInfo> info)
    {
        // Clearing first stops repeated calls from stacking old rows under new ones.
        ClearScheduleList();

        foreach(battleScheduleApi.scheduleInfo scheduleInfo in info)
        {
            GameObject ScheduleObject = Instantiate(schedulePrefab);
            Schedule schedule = ScheduleObject.GetComponent<Schedule>();
            schedule.SetSchedule(scheduleInfo);
            schedule.setOnNoteButtonPressEvent(OnNoteButtonPressed);
            schedule.setOnEnemyCompanyButtonPressEvent(OnEnemyCompanyButtonPressed);
            schedule.setOnLogButtonPressEvent(OnLogButtonPressed);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            ScheduleObject.transform.SetParent(battleSchedule.transform, false);
            ScheduleObject.transform.localScale = Vector3.one;
            // With several finished games, Depot.add runs once per game under the same
            // "BattleSchedule" key.
            if(scheduleInfo.game_status == (int)battleScheduleApi.SCHEDULE_STATUS.GAME_END)
            {
                // Attach scheduleID to depot
                Parcels parcels = new Parcels();
                parcels.add(Parcel.create("scheduleID", scheduleInfo.schedule_id));
                ISingleton<Depot>.instance().add("BattleSchedule", parcels);
            }
        }
        RectTransform scheduleContainerRectTransform = battleSchedule.GetComponent<RectTransform>();
        // Only y is reset; x and z keep their current values.
        scheduleContainerRectTransform.localPosition = new Vector3(scheduleContainerRectTransform.localPosition.x, 0, scheduleContainerRectTransform.localPosition.z);
    }

}
