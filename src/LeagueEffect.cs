/*
 * Plays a league result window. setup shows the remaining days and the period, then triggers the
 * start or end animation. When that animation ends, a coroutine fills the matching ranking panels
 * one by one and then plays the own company's row effect. The end of that effect, or the lack of
 * an own-company row, enables the close buttons. Closing raises the closed event and destroys the
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LeagueEffect : MonoBehaviour
{
	private const float kRankingAnimFrame = 5f;

	[SerializeField]
	private EffectAnimation leagueEffectAnimation;

	[SerializeField]
	private List<LeagueEffectRankingItem> rankingPanelAnimes;

	[SerializeField]
	private List<LeagueEffectRankingItem> endRankingPanelAnimes;

	[SerializeField]
	private Image remainDayTens;

	[SerializeField]
	private Image remainDayOnes;

	[SerializeField]
	private List<Sprite> numberImageList;

	[SerializeField]
	private Text periodText;

	[SerializeField]
	private game.common.button.ButtonController closeButton;

	[SerializeField]
	private game.common.button.ButtonController closeButtonEnd;

	private LeagueEffectData effectData;

	private bool isLeagueEnd;

	private LeagueEffectRankingItem myRankingItem;

	private bool isAnim;

	private event Action onWindowInitializedEvent;

	private event Action onWindowClosedEvent;

	public void setup(LeagueEffectData data)
	{
		// The close buttons stay disabled until the ranking effect finishes.
		this.closeButton.disable();
		this.closeButtonEnd.disable();
		this.effectData = data;
		this.leagueEffectAnimation.setAnimationEndEvent(new EffectAnimation.OnAnimationEndDelegate(this.onEndAnimation), "EndState");
		// RemainDay must be from 0 to 99 for both digits to fall in 0–9; for example, 27 shows
		// tens 2 and ones 7.
		int num = data.RemainDay / 10;
		int num2 = data.RemainDay % 10;
		this.remainDayTens.sprite = this.numberImageList[num];
		this.remainDayOnes.sprite = this.numberImageList[num2];
		this.periodText.text = data.Period;
		// Zero remaining days selects the end animation and the end panel list.
		if (data.RemainDay > 0)
		{
			this.isLeagueEnd = false;
			this.leagueEffectAnimation.setTrigger("start");
		}
		else
		{
			this.isLeagueEnd = true;
			this.leagueEffectAnimation.setTrigger("end");
		}
	}

	private void onEndAnimation()
	{
		// isAnim is set even when neither state matches, so the coroutine can start at most once
		// per window.
		if (this.isAnim)
		{
			return;
		}
		if (this.leagueEffectAnimation.compareCurrentStateHash("LeagueStartEffect", "Base Layer", 0) || this.leagueEffectAnimation.compareCurrentStateHash("LeagueEndEffect", "Base Layer", 0))
		{
			base.StartCoroutine("rankingItemEffect");
		}
		this.isAnim = true;
	}

	private IEnumerator rankingItemEffect()
	{
		List<LeagueEffectRankingItem> rankingList = (!this.isLeagueEnd) ? this.rankingPanelAnimes : this.endRankingPanelAnimes;
		if (rankingList != null && rankingList.Count > 0)
		{
			int effectCount = 0;
			while (rankingList.Count > effectCount && this.effectData.RankingList.Count > effectCount)
			{
				// The own company's row is set up without a wait and recorded, then the next row
				// is set up in the same step; with the own company at index 2, rows 2 and 3 appear
				// together.
				if (this.effectData.RankingList.Count > effectCount && this.effectData.RankingList[effectCount].IsMyCompany)
				{
					rankingList[effectCount].setup(this.effectData.RankingList[effectCount]);
					rankingList[effectCount].setEvent(new LeagueEffectRankingItem.onEndMyRankingEffect(this.onEndOwnRankingEffect));
					this.myRankingItem = rankingList[effectCount];
					effectCount++;
					if (effectCount >= rankingList.Count || effectCount >= this.effectData.RankingList.Count)
					{
						break;
					}
				}
				// Rows are filled only while both the panels and the ranking data have entries.
				rankingList[effectCount].setup(this.effectData.RankingList[effectCount]);
				rankingList[effectCount].setEvent(new LeagueEffectRankingItem.onEndMyRankingEffect(this.onEndOwnRankingEffect));
				effectCount++;
				// Waits as long as five frames at the target frame rate, e.g. 5 / 60 ≈ 0.083 s at
				// 60.
				yield return new WaitForSeconds(5f / (float)Application.targetFrameRate);
			}
			yield return new WaitForSeconds(5f / (float)Application.targetFrameRate);
			// Without an own-company row, the close buttons are enabled right away.
			if (this.myRankingItem != null)
			{
				this.myRankingItem.playMyRankEffect();
			}
			else
			{
				this.onEndOwnRankingEffect();
			}
		}
		// Fires after the rows are filled, or at once when the panel list is empty.
		if (this.onWindowInitializedEvent != null)
		{
			this.onWindowInitializedEvent();
		}
		yield break;
	}

	private void onEndOwnRankingEffect()
	{
		this.closeButton.enable();
		this.closeButtonEnd.enable();
	}

	public void OnCloseButton()
	{
		if (this.onWindowClosedEvent != null)
		{
			this.onWindowClosedEvent();
		}
		// The object is deactivated before Destroy, which takes effect at the end of the frame.
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Replaces any handler set earlier rather than adding to it.
	/// </summary>
	public void setWindowInitializedEvent(Action e)
	{
		this.onWindowInitializedEvent = e;
	}

	public void setWindowClosedEvent(Action e)
	{
		this.onWindowClosedEvent = e;
	}
}
