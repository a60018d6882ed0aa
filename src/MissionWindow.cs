/*
 * Shows a window with two mission tabs, daily and normal, and fills both from one mission-info
 * request. When the open animation ends, Init fetches the data and stores one deferred build
 * action per list. onTabChanged runs the matching action the first time its tab is shown, then
 * drops it, so each list is built at most once per fetch. Either list can ask for a reload, which
 * clears both lists and fetches again. Either list can also close the window, which plays the
 * close animation and then destroys the object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using game.common.window;
using game.common.selectTab;

public class MissionWindow : WindowBase
{
	[SerializeField]
	private SelectTabController tabs;
	[SerializeField]
	private Button dailyMissionTab;
	[SerializeField]
	private Button normalMissionTab;
	[SerializeField]
	private MissionItemList dailyMission;
	[SerializeField]
	private MissionItemList normalMission;
	[SerializeField]
	private EffectAnimation windowAnimation;
	[SerializeField]
	private Text title;
	
	/// <summary>
	/// These are built by a successful Init. Each runs at most once, from onTabChanged, and stays
	/// null until the next fetch.
	/// </summary>
	private Action initDailyMission;
	private Action initNormalMission;
	
	/// <summary>
	/// callbacks
	/// </summary>
	private onMissionInfoChangeEvent onMissionInfoChange;

	public Action onWindowClose;

	public delegate void onMissionInfoChangeEvent (missionApi._getMissionInfoResponseBody info);
	
	/// <summary>
	/// public
	/// </summary>
	public void setMissionInfoChangeEvent (onMissionInfoChangeEvent e) {
		// This uses +=, so repeated calls add subscribers instead of replacing them.
		onMissionInfoChange += e;
	}

	protected override void initialize ()
	{
		dailyMission.setCloseMissionWindowEvent(
			new MissionItemList.onCloseMissionWindowEvent(
				()=>
				{
					onCloseButtonPressed();
				}
			)
		);

		normalMission.setCloseMissionWindowEvent(
			new MissionItemList.onCloseMissionWindowEvent(
				()=>
				{
					onCloseButtonPressed();
				}
			)
		);

		// A reload from either list clears both lists, because the new Init replaces both deferred
		// actions. The callback then reopens the tab that asked for the reload.
		dailyMission.setReloadMissionEvent(
			new MissionItemList.onReloadMissionEvent(
				()=>
				{
					dailyMission.resetContent();
					normalMission.resetContent();
					Init(
						()=>
						{
							onTabChanged("DairyButton");
						}
					);
				}
			)
		);

		normalMission.setReloadMissionEvent(
			new MissionItemList.onReloadMissionEvent(
				()=>
				{
					dailyMission.resetContent();
					normalMission.resetContent();
					Init(
						()=>
						{
							onTabChanged("NormalButton");
						}
					);
				}
			)
		);

		tabs.setEvent(new SelectTabController.OnChangeEvent(this.onTabChanged));
		
		// The lambda captures this flag so that the first fetch happens once. The state check
		// ignores end events while the close animation is current, and the flag ignores any later
		// ones.
		bool initialised = false;

		windowAnimation.setAnimationEndEvent(()=>
		{
			if(!windowAnimation.compareCurrentStateHash("PresentWindowUIAnim_Close", "Base Layer", 0) && !initialised)
			{
				initialised = true;
				Init(()=>
				{
					onTabChanged("DairyButton");
				});
			}
				
		},"EndState");
		
		// After the close animation, the object is deactivated and destroyed, so showing missions
		// again needs a new Spawn.
		setOnEndCloseAnimationEvent(()=>
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		});
	}

	private void onTabChanged (string tabName)
	{
		switch(tabName)
		{
			case "DairyButton":
				dailyMission.gameObject.SetActive(true);
				normalMission.gameObject.SetActive (false);
				// Example: the first switch to this tab after a fetch builds the daily list. Later
				// switches only toggle visibility until a reload recreates the action.
				if(initDailyMission != null)
				{
					this.initDailyMission();
					this.initDailyMission = null;
				}

				this.title.text = "デイリーミッション";
				break;

			case "NormalButton":
				dailyMission.gameObject.SetActive(false);
				normalMission.gameObject.SetActive (true);
				if(initNormalMission != null)
				{
					this.initNormalMission();
					this.initNormalMission = null;
				}

				this.title.text = "通常ミッション";
				break;
		}
	}

	public void onCloseButtonPressed ()
	{
		if(onWindowClose != null)
			this.onWindowClose();

		disableButtons ();
		close();
	}

	public void Init (Action onMissionLoaded = null)
	{
		// Initialise
		missionApi.getMissionInfo (
				this,
				request => {},
				response => {
					// On an error response nothing is stored and neither callback runs, so the
					// lists and tabs keep their previous state.
					if(response.result.error == null)
					{
						initDailyMission = ()=>
						{
							// Both tab buttons stay disabled while a list is built and are
							// re-enabled by the list's completion callback, which blocks tab
							// switching mid-build.
							dailyMissionTab.enabled = false;
							normalMissionTab.enabled = false;

							dailyMission.Init(
								response.result.body.dailyMissons,
								()=>
								{
									dailyMissionTab.enabled = true;
									normalMissionTab.enabled = true;
								}
							);
						};

						initNormalMission = ()=>
						{
							dailyMissionTab.enabled = false;
							normalMissionTab.enabled = false;

							normalMission.Init(
								response.result.body.normalMissons,
								()=>
								{
									dailyMissionTab.enabled = true;
									normalMissionTab.enabled = true;
								}
							);
						};
	
						if(this.onMissionInfoChange != null)
						{
							this.onMissionInfoChange(response.result.body);
						}

						if(onMissionLoaded != null)
						{
							onMissionLoaded();
						}
					}
				}
		);
	}

	public static MissionWindow Spawn (GameObject prefab, Action<MissionWindow> initComponent)
	{
		// initComponent, if given, configures the new component before it is returned.
		GameObject avatarHasnewCountWindowObject = game.common.window.WindowInstantiater.create (prefab);
		MissionWindow instance = avatarHasnewCountWindowObject.GetComponent<MissionWindow> ();
		if (initComponent != null) {
			initComponent (instance);
		}
		
		return instance;
	}
}
