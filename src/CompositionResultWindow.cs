/*
 * Shows a part's stats before and after composition, with max badges, enhance progress and, for
 * "girl" parts, a skill-level row. setup fills the window and links the animation's "EndState"
 * event to the close handler. The close button starts the "Close" animation and informs its
 * listener right away; when the animation reports its end while in the close state, the end
 * listener runs and the window destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompositionResultWindow : MonoBehaviour {

	public delegate void OnEndCloseAnimationDelegate();
	/// <summary>
	/// Each setter assigns rather than adds, so only the most recently set handler is kept.
	/// </summary>
	private event OnEndCloseAnimationDelegate onEndCloseAnimationEvent;
	public delegate void OnCloseButtonDelegate();
	private event OnCloseButtonDelegate onCloseButtonEvent;

	/// Window内の項目
	[SerializeField]
	private Text nameText;

	[SerializeField]
	private Text rarityText;

	[SerializeField]
	private Text beforeAtk;

	[SerializeField]
	private Text beforeDef;

	[SerializeField]
	private Text beforeHissatsuAtk;

	[SerializeField]
	private Text beforeHissatsuDef;

	[SerializeField]
	private Text afterAtk;

	[SerializeField]
	private Text afterDef;

	[SerializeField]
	private Text afterHissatsuAtk;

	[SerializeField]
	private Text afterHissatsuDef;

	[SerializeField]
	private Text beforeEnhance;

	[SerializeField]
	private Text afterEnhance;

	[SerializeField]
	private Text beforeSkillLevel;

	[SerializeField]
	private Text afterSkillLevel;

	[SerializeField]
	private GameObject skillLevelField;

	[SerializeField]
	private Image partsImage;

	[SerializeField]
	private GameObject atkMaxBadge;

	[SerializeField]
	private GameObject defMaxBadge;

	[SerializeField]
	private GameObject hissatsuAtkMaxBadge;

	[SerializeField]
	private GameObject hissatsuDefMaxBadge;

	[SerializeField]
	private EffectAnimation animation;

	[SerializeField]
	private Text partsSkilltext;

	// 設定
	public void setup(
		PartsItemData beforeData, 
		compositionApi.partsData afterData, 
		Sprite image
	) 
	{
		// The skill-level row is shown only for parts whose subcategory is "girl"; the after value
		// is shown as "after/max", for example "3/5".
		if (beforeData.subCategory == "girl") {
			skillLevelField.SetActive (true);
			beforeSkillLevel.text = beforeData.secretLevel.ToString ();
			afterSkillLevel.text = afterData.secret_level.ToString () + "/" + beforeData.secretMaxLevel.ToString ();
		} else {
			skillLevelField.SetActive (false);
		}

		nameText.text = afterData.name;
		rarityText.text = string.Empty;
		int num = beforeData.viewRarity ();
		for (int i = 0; i < num; ++i) {
			rarityText.text += "★";
		}
		// Whether a stat row is shown depends on the before value: a zero before value shows "-"
		// on both sides and hides the badge, whatever the after data holds.
		if (beforeData.atk != 0) {
			beforeAtk.text = beforeData.atk.ToString ();
			afterAtk.text = afterData.atk.ToString ();
			atkMaxBadge.SetActive (afterData.isAtkMax);
		} else {
			beforeAtk.text = "-";
			afterAtk.text = "-";
			atkMaxBadge.SetActive (false);
		}
		if (beforeData.def != 0) {
			beforeDef.text = beforeData.def.ToString ();
			afterDef.text = afterData.def.ToString ();
			defMaxBadge.SetActive (afterData.isDefMax);
		} else {
			beforeDef.text = "-";
			afterDef.text = "-";
			defMaxBadge.SetActive (false);
		}
		if (beforeData.hissatuAtk != 0) {
			beforeHissatsuAtk.text = beforeData.hissatuAtk.ToString ();
			afterHissatsuAtk.text = afterData.hissatsu_atk.ToString ();
			hissatsuAtkMaxBadge.SetActive (afterData.isHissatsuAtkMax);
		} else {
			beforeHissatsuAtk.text = "-";
			afterHissatsuAtk.text = "-";
			hissatsuAtkMaxBadge.SetActive (false);
		}
		if (beforeData.hissatuDef != 0) {
			beforeHissatsuDef.text = beforeData.hissatuDef.ToString ();
			afterHissatsuDef.text = afterData.hissatsu_def.ToString ();
			hissatsuDefMaxBadge.SetActive (afterData.isHissatsuDefMax);
		} else {
			beforeHissatsuDef.text = "-";
			afterHissatsuDef.text = "-";
			hissatsuDefMaxBadge.SetActive (false);
		}
		beforeEnhance.text = beforeData.enhanceCount.ToString ();
		// Enhance after composition is shown as "current/max", for example "5/10", while the
		// before side shows only the count.
		afterEnhance.text = afterData.enhance.ToString () + "/" + afterData.enhanceMax.ToString ();
		partsImage.sprite = image;
		// Must be registered here so the close sequence in OnEndCloseAnimation can run when the
		// animation raises "EndState".
		animation.setAnimationEndEvent (OnEndCloseAnimation, "EndState");
		partsSkilltext.text = afterData.partsSkill;
	}

	public void setEvent(OnEndCloseAnimationDelegate e) {
		this.onEndCloseAnimationEvent = e;
	}

	public void setOnCloseButtonEvent(OnCloseButtonDelegate e) {
		this.onCloseButtonEvent = e;
	}

	/// <summary>
	/// The close listener runs right away, before the animation finishes; the window is destroyed
	/// later, in OnEndCloseAnimation.
	/// </summary>
	public void OnCloseButton() {
		animation.setTrigger ("Close");
			if (onCloseButtonEvent != null) {
				onCloseButtonEvent ();
			}
	}

	private void OnEndCloseAnimation() {
		// "EndState" may fire in other states too; the window is torn down only when the close
		// state is current.
		if (animation.compareCurrentStateHash("GaragePartsDetailWindowUIAnim_Close", "Base Layer", 0)) {
			if (onEndCloseAnimationEvent != null) {
				onEndCloseAnimationEvent ();
			}
			gameObject.SetActive (false);
			Destroy (this.gameObject);
		}
	}
}
