using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Status of the companion being strengthened: name, area, secret skill, level image and the exp bar.
/// addExp animates the bar; each time it fills the level rises and the level-up event runs (its
/// handler sets the next requirement), and the end event runs when the step is over.
/// </summary>
public class SummonGirlReinforcementStatusPanel : MonoBehaviour {

	/// <summary>
	/// Seconds one addExp step takes on the bar.
	/// </summary>
	private const float kAddExpTime = 0.2f;

	/// <summary>
	/// Seconds the fake animation shows, the same time the controller keeps its button disabled.
	/// </summary>
	private const float kFakeAnimationTime = 1.3f;

	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text areaNameText;

	[SerializeField]
	private Text skillNameText;

	[SerializeField]
	private Text skillDescriptionText;

	[SerializeField]
	private Text expText;

	[SerializeField]
	private Image expGauge;

	[SerializeField]
	private Image levelImage;

	/// <summary>
	/// Level number images; index is the level, so the list must reach the max level.
	/// </summary>
	[SerializeField]
	private List<Sprite> levelSprites;

	[SerializeField]
	private GameObject fakeAnimationEffect;

	private int exp;
	private int nextExp;
	private int level;
	private int maxLevel;

	private Action onEndAnim;
	private Action<int> onLevelUp;

	public void setup(SummonGirlReinforcementStatusData data) {
		nameText.text = data.name;
		areaNameText.text = data.areaName;
		skillNameText.text = data.skillName;
		skillDescriptionText.text = data.skillDescription;
		setupExpBar(data.exp, data.nextFullExp, data.skillLevel, data.maxSkillLevel);
	}

	public void setEndAnimEvent(Action e) {
		onEndAnim = e;
	}

	public void setLevelUpEvent(Action<int> e) {
		onLevelUp = e;
	}

	/// <summary>
	/// exp is the amount within the current level and nextExp that level's requirement.
	/// </summary>
	public void setupExpBar(int exp, int nextExp, int level, int maxLevel) {
		StopAllCoroutines();
		this.exp = exp;
		this.nextExp = nextExp;
		this.level = level;
		this.maxLevel = maxLevel;
		setLevelImage(level);
		drawExp(exp);
	}

	public void setNextExp(int nextExp) {
		this.nextExp = nextExp;
		drawExp(exp);
	}

	public void setLevelImage(int level) {
		if (level >= 0 && level < levelSprites.Count && levelSprites[level] != null) {
			levelImage.sprite = levelSprites[level];
		}
	}

	public void addExp(int exp) {
		StartCoroutine(addExpAnimation(exp));
	}

	public void startFakeAnimation() {
		StartCoroutine(fakeAnimation());
	}

	/// <summary>
	/// Moves the bar up by the added exp. Crossing the requirement raises the level and carries the
	/// rest over, e.g. 90 of 100 plus 30 gives the next level with 20. Reaching the max level ends the
	/// step at once without the end event, since the level-up handler finishes the hold itself.
	/// </summary>
	private IEnumerator addExpAnimation(int add) {
		int from = exp;
		int to = exp + add;
		float time = 0f;
		while (time < kAddExpTime) {
			time += Time.deltaTime;
			int shown = from + (int)((to - from) * Mathf.Clamp01(time / kAddExpTime));
			while (nextExp > 0 && shown >= nextExp && level < maxLevel) {
				shown -= nextExp;
				from -= nextExp;
				to -= nextExp;
				levelUp();
				if (level >= maxLevel) {
					exp = 0;
					drawExp(exp);
					yield break;
				}
			}
			exp = shown;
			drawExp(exp);
			yield return null;
		}
		exp = to;
		drawExp(exp);

		if (onEndAnim != null) {
			onEndAnim();
		}
	}

	private void levelUp() {
		level++;
		setLevelImage(level);
		if (onLevelUp != null) {
			onLevelUp(level);
		}
	}

	private IEnumerator fakeAnimation() {
		fakeAnimationEffect.SetActive(true);
		yield return new WaitForSeconds(kFakeAnimationTime);
		fakeAnimationEffect.SetActive(false);
	}

	/// <summary>
	/// A requirement of 0 fills the bar instead of dividing by zero.
	/// </summary>
	private void drawExp(int exp) {
		expText.text = exp.ToString() + "/" + nextExp.ToString();
		expGauge.fillAmount = (nextExp <= 0) ? 1f : Mathf.Clamp01((float)exp / nextExp);
	}
}
