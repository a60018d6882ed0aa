/*
 * A window that lists pending relief requests and accepts one. Init spawns a row for each relief
 * user and records their ids in the same order. onRecieveRelief sends a receive request and
 * reports the result through one of the two public callbacks. The window destroys itself after the
 * response or when it is closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorkEventReriefWindow : MonoBehaviour
{
	public delegate void InitComponentDelegate(WorkEventReriefWindow c);

	public delegate void onRecieveReliefSucceededDelegate();

	public delegate void onRecieveReliefFailedDelegate(string message);

	[SerializeField]
	private GameObject reliefUserPrefab;

	[SerializeField]
	private GameObject reliefUserContainer;

	public onRecieveReliefSucceededDelegate onRecieveReliefSucceeded;

	public onRecieveReliefFailedDelegate onRecieveReliefFailed;

	/// <summary>
	/// Ids kept in the order of reliefedUserList; it is filled by Init.
	/// </summary>
	private List<string> recieveUserIdList;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Init must run before onRecieveRelief, since the request reads the list built here.
	/// </summary>
	public void Init(workEventApi.GoldEventWorkInfo.Relief relief)
	{
		recieveUserIdList = new List<string>();
		workEventApi.GoldEventWorkInfo.Relief.ReliefedUser[] reliefedUserList = relief.reliefedUserList;
		foreach (workEventApi.GoldEventWorkInfo.Relief.ReliefedUser reliefedUser in reliefedUserList)
		{
			WorkEventReriefUser.Spawn(reliefUserPrefab, reliefUserContainer.transform, reliefedUser);
			recieveUserIdList.Add(reliefedUser.userId);
		}
	}

	public static WorkEventReriefWindow Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
		WorkEventReriefWindow component = gameObject.GetComponent<WorkEventReriefWindow>();
		if (initComponent != null)
		{
			initComponent(component);
		}
		gameObject.transform.SetParent(parent, false);
		return component;
	}

	public void onCloseRecieveReliefWindow()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void onRecieveRelief()
	{
		workEventApi.executeGoldEventRecieve(this, delegate(workEventApi._executeGoldEventRecieveRequestBody request)
		{
			// Only the first collected id is sent. An empty list would make this index throw,
			// though the status screen opens the window only when the list is non-empty.
			request.recieveUserId = recieveUserIdList[0];
		}, delegate(decopriBaseApi.responseBaseStruct<workEventApi._executeGoldEventRecieveResponseBody> response)
		{
			if (response.result.body.result)
			{
				if (onRecieveReliefSucceeded != null)
				{
					onRecieveReliefSucceeded();
				}
			}
			else if (onRecieveReliefFailed != null)
			{
				onRecieveReliefFailed(response.result.body.message);
			}
			// The window is destroyed after either outcome; each callback is invoked only if one
			// was assigned.
			UnityEngine.Object.Destroy(base.gameObject);
		});
	}
}
