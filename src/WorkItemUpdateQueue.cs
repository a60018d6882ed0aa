/*
 * Holds pending work executions in registration order, each waiting for its server response.
 * Callers register with AddWorkExecute, may change flags or remove the entry while it waits, store
 * the response with SetWorkResult, and drain with GetAvailableWorkItemList, which returns one
 * merged entry and drops everything up to it.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using game.common;

public class WorkItemUpdateQueue {
    public class WorkItemUpdateInfo
    {
        public string workId;
		public workApi._getWorkItemListResponseBody responce;
		public int extraExp;
		/// <summary>
		/// Defaults to true, but AddWorkExecute overwrites it with the caller's value.
		/// </summary>
		public bool startEnemyHolderAnimation = true;
        public bool checkWorkEmpty;
        public bool rewindEnemyHolder;
    }
	/// <summary>
	/// Kept in registration order; workIds are meant to be unique, which only Debug.Assert checks.
	/// </summary>
	private List<WorkItemUpdateInfo> itemDataList = new List<WorkItemUpdateInfo>();

	/**
	 * アイテム使用を登録します。
	 */
	public void AddWorkExecute(string workId, bool checkWorkEmpty, bool startEnemyHolderAnimation, bool rewindEnemyHolder)
	{
		Debug.Assert (FindItemData (workId) == null);

		WorkItemUpdateInfo info = new WorkItemUpdateInfo ();
		info.workId = workId;
        info.checkWorkEmpty = checkWorkEmpty;
        info.startEnemyHolderAnimation = startEnemyHolderAnimation;
        info.rewindEnemyHolder = rewindEnemyHolder;
        itemDataList.Add (info);
	}

	public void RemoveWorkExecute(string workId)
	{
		Debug.Assert (FindItemData (workId) != null);

		itemDataList.Remove (FindItemData (workId));
	}

	/**
	 * 使用したアイテムのサーバ通信が完了したことを登録します。
	 */
	public void SetWorkResult(string workId, workApi._getWorkItemListResponseBody responce, int extraExp = -1)
	{
		// An unknown workId, such as one already removed or drained, is ignored; extraExp is -1
		// when the caller passes none.
		WorkItemUpdateInfo info = FindItemData (workId);
		if (info == null) {
			return;
		}

		Debug.Assert (info.responce == null);

		info.responce = responce;
		info.extraExp = extraExp;
	}

    public void setRewindEnemyHolder(string workId, bool rewindEnemyHolder)
    {
        WorkItemUpdateInfo info = FindItemData(workId);
        if (info == null)
        {
            return;
        }

        Debug.Assert(info.responce == null);

        info.rewindEnemyHolder = rewindEnemyHolder;
    }

    public void setStartEnemyHolderAnimation(string workId, bool startEnemyHolderAnimation)
    {
        WorkItemUpdateInfo info = FindItemData(workId);
        if (info == null)
        {
            return;
        }

        Debug.Assert(info.responce == null);

        info.startEnemyHolderAnimation = startEnemyHolderAnimation;
    }

    /**
	 * 通信が完了したアイテム情報を、アイテムリストの先頭から通信未完了の直前まで取得します。
	 */
    public WorkItemUpdateInfo GetAvailableWorkItemList()
	{
		// Scans from the newest entry backwards, so the returned entry is the last one with a
		// response. Example: A(done), B(pending), C(done) returns C and removes A, B and C,
		// including pending B.
		for (int i = itemDataList.Count - 1; i >= 0; i--) {
			WorkItemUpdateInfo info = itemDataList [i];
			if (info.responce != null) {
				foreach (WorkItemUpdateInfo currentData in itemDataList.GetRange(0, i + 1)) {
					if (currentData.responce == null) {
						continue;
					}
					// The range ends with the returned entry itself, so its own boss value is
					// written last and survives; subTutorialId ends as the last non-zero value in
					// range, and only when the returned entry has checkWorkEmpty set.
					info.responce.eventDragonBossCurrent = currentData.responce.eventDragonBossCurrent;
                    if (info.checkWorkEmpty && currentData.responce.subTutorialId != 0)
                    {
                        info.responce.subTutorialId = currentData.responce.subTutorialId;
                    }
				}
				// 取得した項目は削除
				itemDataList.RemoveRange (0, i + 1);
				return info;
			}
		}
		// No entry has a response yet; the list is left unchanged.
		return null;
	}

	/**
	 * 指定したワークIDのアイテム情報
	 */
	private WorkItemUpdateInfo FindItemData(string workId)
	{
		// Linear search with ordinal string equality, returning the first match or null.
		foreach (WorkItemUpdateInfo info in itemDataList) {
			if (string.Equals (info.workId, workId)) {
				return info;
			}
		}
		return null;
	}
}
