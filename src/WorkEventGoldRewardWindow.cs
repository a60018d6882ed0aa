/*
 * Reward window with team and personal tabs, both filled from the route response passed in through
 * Attach. Loading the first tab is deferred until the window animation reaches "EndState" in a
 * state other than the close animation. The response therefore has to be attached before that
 * point.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class WorkEventGoldRewardWindow : game.common.window.WindowBase {
	[SerializeField]
	private game.common.selectTab.SelectTabController tabs;
	[SerializeField]
	private GameObject teamRewardsTitle;
	[SerializeField]
	private GameObject personalRewardsTitle;
	[SerializeField]
	private WorkEventGoldTeamRewards teamRewards;
	[SerializeField]
	private WorkEventGoldPersonalRewards personalRewards;
	[SerializeField]
	private RectTransform rewardContent;
	[SerializeField]
	private EffectAnimation windowAnimation;

	/// <summary>
	/// Null until Attach is called, and passed unchanged to whichever rewards tab is shown.
	/// </summary>
	private workEventApi._getGoldRouteListResponseBody goldRouteListInfo;
	
	
	// Use this for initialization
	protected override void initialize () {
		this.tabs.setEvent(this.onTabChanged);
		// Captured by the animation-end callback, which may fire on every "EndState". The flag
		// limits the automatic team-tab load to the first time.
		bool initialised = false;
		this.windowAnimation.setAnimationEndEvent(
			delegate() {
				// Checks the close animation's state hash so that reaching "EndState" while
				// closing does not start a content load.
				if(
					(!this.windowAnimation.compareCurrentStateHash("WorkEventGoldRewardWindowUIAnim_Close", "Base Layer", 0))
					&& (!initialised)
				)
				{
					initialised = true;
					this.onTabChanged("TeamRewardsButton");
				}
			},
			"EndState"
		);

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
	/// Both tabs are built from the same stored response. A tab is attached only while its
	/// EverActivated is false.
	/// </summary>
	private void onTabChanged(string tabName)
	{
		switch(tabName)
		{
			case "TeamRewardsButton":
				this.teamRewardsTitle.SetActive(true);
				this.teamRewards.gameObject.SetActive(true);
				this.personalRewardsTitle.SetActive(false);
				this.personalRewards.gameObject.SetActive(false);

				if(!this.teamRewards.EverActivated)
					this.teamRewards.Attach(this.goldRouteListInfo);
				break;

			case "PersonalRewardsButton":
				this.teamRewardsTitle.SetActive(false);
				this.teamRewards.gameObject.SetActive(false);
				this.personalRewardsTitle.SetActive(true);
				this.personalRewards.gameObject.SetActive(true);

				if(!this.personalRewards.EverActivated)
					this.personalRewards.Attach(this.goldRouteListInfo);
				break;
		}
	}

	public void Attach(
		workEventApi._getGoldRouteListResponseBody response
	)
	{
		this.goldRouteListInfo = response;
	}

	/// <summary>
	/// Destroys the window immediately, without the close animation.
	/// </summary>
	public void onClose()
	{
		Destroy(this.gameObject);
	}
}
