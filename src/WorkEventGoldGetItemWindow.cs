/*
 * A reward popup that shows the item text and image from a gold-boss response. It is opened by the
 * boss result screen after the player's own kill. It destroys itself once its close animation
 * finishes.
 */
using System;
using game.common;
using game.common.window;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGoldGetItemWindow : WindowBase
{
	[SerializeField]
	private Text rewardItemInfo;

	[SerializeField]
	private UrlToImage itemImage;

	[SerializeField]
	private EffectAnimation effectAnimation;

	public void Init(workEventApi._executeGoldEventBossResponseBody response)
	{
		rewardItemInfo.text = response.rewardItemInfo;
		itemImage.setUrl(response.rewardItemImageUrl);
	}

	protected override void initialize()
	{
		// Deactivates and destroys the window only after the close animation has ended, so the
		// animation plays out in full.
		setOnEndCloseAnimationEvent(delegate
		{
			base.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(base.gameObject);
		});
	}

	public void onCloseButtonPressed()
	{
		// Buttons are disabled first so repeated presses cannot start the close again while it is
		// running.
		disableButtons();
		close();
	}

	public static WorkEventGoldGetItemWindow Spawn(GameObject prefab, Action<WorkEventGoldGetItemWindow> initComponent)
	{
		GameObject gameObject = WindowInstantiater.create(prefab);
		WorkEventGoldGetItemWindow component = gameObject.GetComponent<WorkEventGoldGetItemWindow>();
		if (initComponent != null)
		{
			initComponent(component);
		}
		return component;
	}
}
