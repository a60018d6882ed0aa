/*
 * Shows a soul picked in the tree: its image, master marker, release-condition text, learnable
 * skills and battle and PvP exp bars. It also lets the player close the window or ask to change to
 * that soul. Call open before setup, because open turns every button back on while setup can only
 * turn them off. Closing disables the buttons and starts close. When the close animation ends, the
 * close callback is raised and the object is deactivated. Skill presses from the child panel are
 * forwarded with the exp values of the soul last passed to setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;
using game.common;
using game.common.button;

public class SelectedSoulPanel : WindowBase {

	public delegate void onLearningPossibleSkillPressDelegate(SkillData data, int soulExp, int pvpExp);
	public delegate void OnCloseButtonPressDelegate();
	public delegate void OnChangeSoulButtonPressDelegate();

	/// <summary>
	/// Each setter below replaces the single handler rather than adding one, so only the latest
	/// caller is notified.
	/// </summary>
	event onLearningPossibleSkillPressDelegate onLearningPossibleSkillPressEvent;
	event OnCloseButtonPressDelegate onCloseButtonPressEvent;
	event OnChangeSoulButtonPressDelegate onChangeSoulButtonPressEvent;



	[SerializeField]
	GameObject	soulMaster;
	[SerializeField]
	UrlToImage	urlToSoulImage;
	[SerializeField]
	SoulExpBar	battleSoulExpBar;
	[SerializeField]
	SoulExpBar	pvpSoulExpBar;
	[SerializeField]
	Text		releaseConditionText;
	[SerializeField]
	LearningPossibleSkillPanel		learningPossibleSkillPanel;
	[SerializeField]
	GameObject	changeSoulButton;

	[SerializeField]
	EffectAnimation	effectAnimation;

	[SerializeField]
	ButtonController buttonController;

	SoulData	soulData;



	public void setOnLearningPossibleSkillPressEvent(onLearningPossibleSkillPressDelegate e)
	{
		onLearningPossibleSkillPressEvent = e;
	}

	public void setOnCloseButtonPressEvent(OnCloseButtonPressDelegate e)
	{
		onCloseButtonPressEvent = e;
	}

	public void setOnChangeSoulButtonPressEvent(OnChangeSoulButtonPressDelegate e)
	{
		onChangeSoulButtonPressEvent = e;
	}

	void onLearningPossibleSkillPressed(SkillData data)
	{
		if (onLearningPossibleSkillPressEvent != null)
		{
			// Reads exp from the soul stored by setup, so setup must have run before any skill
			// press arrives.
			onLearningPossibleSkillPressEvent(data, soulData.battleExp, soulData.pvpExp);
		}
	}

	public void onCloseButtonPressed()
	{
		disableButtons();
		close ();
	}

	public void onChangeSoulButtonPressed()
	{
		if (onChangeSoulButtonPressEvent != null)
		{
			onChangeSoulButtonPressEvent();
		}
	}



	protected override void initialize() 
	{
		learningPossibleSkillPanel.setOnSkillPanelPressEvent(onLearningPossibleSkillPressed);

		setOnEndCloseAnimationEvent(onEndCloseAnimation);
	}

	public void open()
	{
		// タッチ操作無効になっているボタン機能を有効にするための処理
		// これを行わないと、ウィンドウを閉じたときにボタンが反応しない
		// MEMO:上で行うやり方（disableButtons()を参照）だと、どの箇所でボタンを無効・有効にするかわからず動作確認が困難だが、
		// closeが実行された時にのみ使用するボタンを有効化し、closeされてウィンドウが閉じられた時に使用するボタンを無効にすれば
		// 無効にした後に有効にするやり方に比べて動作確認がしやすくなる
		this.gameObject.SetActive(false);	// わざとウィンドウを非アクティブにして、全ボタンを無効にする
		this.gameObject.SetActive(true);	// ボタンが無効になった後にウィンドウをアクティブにすることで、全ボタンを有効にする
		// buttonController is re-enabled here because setup may have disabled it for a previously
		// shown soul.
		buttonController.enable();

		// この書き方は処理が重たい
		List<Button> buttonList = new List<Button>();
		buttonList.AddRange(this.GetComponentsInChildren<Button>());
		foreach (Button button in buttonList)
		{
			button.enabled = true;
		}
	}



	void onEndCloseAnimation()
	{
		if (onCloseButtonPressEvent != null)
		{
			onCloseButtonPressEvent();
		}

		gameObject.SetActive(false);
	}

	public void setup(SoulData data)
	{
		soulData				= data;
		
		soulMaster.SetActive(data.isMaster);
		urlToSoulImage.setImageType((data.soulFrag && data.isPublic) ? UrlToImage.ImageType.unitFrag : UrlToImage.ImageType.unitWindow);
		urlToSoulImage.setUrl(data.imageUrl);
		urlToSoulImage.excute();

		releaseConditionText.text = data.formerJob;

		learningPossibleSkillPanel.setup(data);
		battleSoulExpBar.setup(data.battleExp, data.battleMasterExp, false);
		pvpSoulExpBar.setup(data.pvpExp, data.pvpMasterExp, false);

		// 選択状態かどうかで使用可能ボタンを制御する
		bool isAble = !(data.selectedFlag || !data.soulFrag);
		if (!isAble)
		{
			buttonController.disable();
		}
	}
}
