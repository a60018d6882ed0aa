/*
 * One row in the relief window, showing a requesting user's name, level, class text and truck
 * thumbnail. Rows are created only through Spawn, which fills them before parenting.
 */
using System;
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventReriefUser : MonoBehaviour
{
	[SerializeField]
	private UrlToImage avatarImage;

	[SerializeField]
	private UrlToImage truckImage;

	[SerializeField]
	private Text playerNameText;

	[SerializeField]
	private Text playerLevelText;

	[SerializeField]
	private Text playerPositionText;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Init(workEventApi.GoldEventWorkInfo.Relief.ReliefedUser reliefedUser)
	{
		playerNameText.text = reliefedUser.name;
		playerLevelText.text = Convert.ToString(reliefedUser.level);
		playerPositionText.text = reliefedUser.classString;
		truckImage.setUrl(reliefedUser.thumbnailUrl);
		// setUrl only stores the address; excute is then called to start loading the image.
		truckImage.excute();
	}

	public static WorkEventReriefUser Spawn(GameObject prefab, Transform parent, workEventApi.GoldEventWorkInfo.Relief.ReliefedUser reliefedUser)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
		WorkEventReriefUser component = gameObject.GetComponent<WorkEventReriefUser>();
		component.Init(reliefedUser);
		gameObject.transform.SetParent(parent, false);
		return component;
	}
}
