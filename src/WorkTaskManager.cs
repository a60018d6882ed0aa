/*
 * Spreads posted work items over at most three WorkTask batches. PostWorkItem rejects an item any
 * batch already holds, then adds it to the first open batch (not full, not started, not completed)
 * or to a new batch when fewer than three exist. It returns that batch, or null when the item was
 * rejected or every slot is taken. Batches stay listed until RemoveWorkTask takes them out, so a
 * finished batch keeps its slot until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Timers;

public class WorkTaskManager {

    /// <summary>
    /// ビルドイン可能なネットワークタスク総数
    /// </summary>
    public static int MaxTaskCount {
		get { return 3; }
	}

	/// <summary>
    /// 現在管理しているネットワークタスク総数
    /// </summary>
    public int WorkTaskCount {
		get { return (workTaskList == null) ? 0 : workTaskList.Count; }
	}
	
	private List<WorkTask> workTaskList;

	public WorkTaskManager()
	{
	}

	// 渡されたワークアイテムがネットワークタスクとして上積み可能であれば上積みして、そのネットワークタスクを返す
	public WorkTask PostWorkItem(EnemyTruck enemyTruck, bool isStockedMadonna, WorkTask.EcecuteWorkItem callback)
	{
		 // enemyTruck must not be null here, since its workItem is read before WorkTask's own null
		 // check.
		 if (ContainsWorkItem(enemyTruck.workItem)) 
		 {
			 return null;
		 }

		WorkTask workTask = GetCurrentWorkTask();
		if (workTask == null)
		{
			return null;
		}

		bool posted = workTask.AddWorkItem(enemyTruck, isStockedMadonna, callback);
		if (posted)
		{
			return workTask;
		}

		return null;
	}

	// ネットワークタスクを管理から削除する
	public bool RemoveWorkTask(WorkTask workTask) {

		if (workTaskList == null || workTaskList.Count == 0)
        {
            return false;
        }

		if (workTaskList.Find(obj =>
		{
			// WorkTask does not override Equals, so this matches by reference.
			return obj.Equals(workTask);
		}) != null)
        {
            workTaskList.Remove(workTask);
		}
		return false;
	}

	// 上積み可能なネットワークタスクを返す
	private WorkTask GetCurrentWorkTask()
	{
		if (workTaskList == null)
		{
			workTaskList = new List<WorkTask> ();
		}

		// Returns the earliest open batch in list order, so one batch fills before another is
		// used.
		foreach (WorkTask task in workTaskList)
		{
			if (!task.HasMaxWorkItems && !task.TaskStarted && !task.TaskCompleted)
			{
				return task;
			}	
		}

		// A new batch is created only while fewer than MaxTaskCount exist; with three open or busy
		// batches the item is refused.
		if (workTaskList.Count < MaxTaskCount) {
			var task = new WorkTask ();
			workTaskList.Add (task);
			return task;
		}
		return null;
	}

    // 指定されたワークを含むタスクがビドルインされているかどうか
    public bool ContainsWorkItem(WorkItem workItem)
	{
		if (workTaskList == null)
		{
			return false;
		}

		if (workTaskList.Count == 0)
		{
			return false;
		}

		foreach (WorkTask task in workTaskList)
		{
			if (task.ContainsWorkItem(workItem))
			{
				return true;
			}
		}

		return false;
	}
}
