/*
 * A ranking window with a top-100 tab and a neighbours tab. Only one tab's list is active at a
 * time, and each list loads on first display. Spawn creates the window and runs the caller's
 * callback on the new component, which is where eventType is set. initialize reads eventType for
 * both the title and the request kind, so it has to be set before initialize runs.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;
using game.common.button;
using game.common.window;
using game.common.selectTab;

public class WorkEventGoldRankingWindow : game.common.window.WindowBase
{
	/// <summary>
	/// Golden keeps the prefab's title and uses the gold event API. Ghost sets the scrap dragon
	/// title and uses the scrap dragon API.
	/// </summary>
	public enum EventType
	{
		Golden		= 0
		,Ghost		= 1
	}

	public EventType eventType = EventType.Golden;
	[SerializeField]
	private Text windowTitle;
	[SerializeField]
	private SelectTabController tabs;
	[SerializeField]
	private WorkEventGoldRankingList top100Ranking;
	[SerializeField]
	private WorkEventGoldRankingList neighborsRanking;

	/// <summary>
	/// initComponent may be null, in which case eventType keeps its default, Golden.
	/// </summary>
	public static WorkEventGoldRankingWindow Spawn(
		GameObject prefab, System.Action<WorkEventGoldRankingWindow> initComponent
	)
	{
		GameObject windowInstance = game.common.window.WindowInstantiater.create(prefab);
		WorkEventGoldRankingWindow component = windowInstance.GetComponent<WorkEventGoldRankingWindow>();

		if(initComponent != null)
			initComponent(component);
		
		return component;
	}

	// Use this for initialization
	protected override void initialize () {
		if(this.eventType == WorkEventGoldRankingWindow.EventType.Ghost)
		{
			this.windowTitle.text = "スクラップドラゴンイベントPランキング";
		}

		this.tabs.setEvent(this.onTabChanged);
		// Opens on the top-100 tab, which triggers that list's first load.
		onTabChanged("Top100Button");

		// When the close animation ends, the window is deactivated and destroyed.
		setOnEndCloseAnimationEvent(
			delegate() {
				gameObject.SetActive(false);
				Destroy(gameObject);
			}
		);
	}

	public void onCloseButtonPressed()
	{
		this.disableButtons();
		this.close ();
	}

	/// <summary>
	/// Tab names other than the two handled here are ignored. The EverActivated check stops a
	/// return to a tab from requesting the data again and adding duplicate rows.
	/// </summary>
	private void onTabChanged(string tabName)
	{
		switch(tabName)
		{
			case "Top100Button":
				this.top100Ranking.gameObject.SetActive(true);
				this.neighborsRanking.gameObject.SetActive(false);

				if(!this.top100Ranking.EverActivated)
					this.top100Ranking.Init(this.eventType);
				break;

			case "MyNeighborsButton":
				this.top100Ranking.gameObject.SetActive(false);
				this.neighborsRanking.gameObject.SetActive(true);

				if(!this.neighborsRanking.EverActivated)
					this.neighborsRanking.Init(this.eventType);
				break;
		}
	}

	/// <summary>
	/// Destroys the window immediately, without the close animation used by onCloseButtonPressed.
	/// </summary>
	public void onClose()
	{
		Destroy(this.gameObject);
	}
}
