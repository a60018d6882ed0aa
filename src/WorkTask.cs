/*
 * Groups up to three enemy trucks into one batch and passes the batch to a callback once. The
 * batch starts either when the third item is added or when a 20 ms timer, started by the first
 * item, fires. TryStartTask sets TaskStarted under a lock, so only one of those two paths runs the
 * callback. After that, every add is refused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Timers;

public class WorkTask {

	/// <summary>
    /// 1つのタスクに積み上げられるネットワークタスクの最大数
    /// </summary>
    public static int MaxItemInTask
	{
		get { return 3; }
	}

	/// <summary>
    /// ネットワークタスクの積み上げを制限するクールタイム時間
    /// </summary>
    public static int AcceptTimeMilliseconds
	{
		get { return 20; }
	}

	/// <summary>
    /// 積み上げたネットワークタスクの数
    /// </summary>
    public int ItemCount 
	{
		get { return (workItemList == null) ? 0 : workItemList.Count; }
	}

	/// <summary>
    /// 積み上げられた最初のネットワークタスクが送信された時刻
    /// </summary>
    public DateTime FirstItemPostedTime {
		get;
		private set;
	}

	/// <summary>
    /// ネットワークタスクが満杯かどうか
    /// </summary>
    public bool HasMaxWorkItems
	{
		get { return ItemCount >= MaxItemInTask; }
	}

	/// <summary>
    /// ネットワークタスクがスタートしているかどうか
    /// </summary>
    public bool TaskStarted {
		get;
		set;
	}

	/// <summary>
    /// ネットワークタスクが完了しているかどうか
    /// </summary>
    public bool TaskCompleted {
		get;
		set;
	}

	/// <summary>
    /// ワークアイテム情報 
    /// </summary>
    public class WorkItemInfo
	{
		public EnemyTruck enemyTruck;
		public bool isStockedMadonna;
	}
	
	public List<WorkItemInfo> workItemList;

	/// <summary>
    /// ネットワークタスクの実行タイミングを計測するタイマー
    /// </summary>
    private Timer timer;

	public WorkTask()
	{
		TaskStarted = false;
	}

    public delegate void EcecuteWorkItem(WorkTask workTask);

	public bool AddWorkItem(EnemyTruck enemyTruck, bool isStockedMadonna, EcecuteWorkItem callback)
	{
		if (enemyTruck == null)
		{
			return false;
		}

		if (TaskStarted)
		{
			return false;
		}

		// Duplicates are matched by workId, so a second truck sharing a work item's id is refused.
		if (ContainsWorkItem(enemyTruck.workItem))
		{
			return false;
		}

		bool isFirstItem = false;
		if (workItemList == null) {
			workItemList = new List<WorkItemInfo>();
			// The post time is recorded only when the list is first created, which happens on the
			// first accepted add.
			FirstItemPostedTime = DateTime.Now;
			isFirstItem = true;
		}

		if (HasMaxWorkItems)
		{
			return false;
		}

		workItemList.Add (new WorkItemInfo {
			enemyTruck = enemyTruck,
			isStockedMadonna = isStockedMadonna
		});

		// The count is checked again after adding. For example, the third add makes the count 3,
		// which reaches MaxItemInTask, so the batch starts at once instead of waiting for the
		// timer.
		if (HasMaxWorkItems)
		{
			if (timer != null)
			{
				timer.Stop ();
			}

			// The timer may have started the batch meanwhile.
			if (!TryStartTask())
			{
				return true;
			}
			if (callback != null)
			{
				callback.Invoke(this);
			}
			return true;
		}

		// 積み上げられたタスクが１つだけ（最初の１つ）の場合は、タイマーを作動させて一定時間後に処理を実行
		if (isFirstItem)
		{
			// The Elapsed handler keeps the first caller's callback. If items are added with
			// callbacks A and B and the timer fires, only A runs.
			timer = new Timer();
			timer.Interval = AcceptTimeMilliseconds;
			timer.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) => 
			{
				if (!TryStartTask())
				{
					return;
				}
				// The timer repeats until stopped. Any fire that arrives before this Stop fails
				// TryStartTask and returns early.
				timer.Stop();
				if (callback != null)
				{
					callback.Invoke(this);
				}
			};

			// タイマー時間経過後に end タスクを実行する
			timer.Start();
		}

		return true;
	}

	// The timer's thread and the third item's add may both try to start the batch; only the first one does.
	private bool TryStartTask()
	{
		lock (this)
		{
			if (TaskStarted)
			{
				return false;
			}
			TaskStarted = true;
			return true;
		}
	}

	public bool ContainsWorkItem(WorkItem workItem)
	{
		if (workItemList == null)
		{
			return false;
		}

		if (workItemList.Count == 0)
		{
			return false;
		}

		// The list is never empty here. Each stored truck's workItem is compared by workId.
		return workItemList.Find (obj => {
			return obj.enemyTruck.workItem.workId == workItem.workId;
		}) != null;
	}
}
