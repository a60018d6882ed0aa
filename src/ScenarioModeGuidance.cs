/*
 * Shows a guidance character with dialogue lines that advance one at a time. ShowGuidance chooses
 * the sprite and background, copies the command's lines into a local queue, shows the first line
 * at once and sets the waiting flag. Each call to OnNextSerif shows and removes the next queued
 * line. The call that finds the queue empty clears the waiting flag, and it deactivates this
 * object when the command turned off auto-hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine.UI;
using game.scenario.commands;

//*********************************************************
// 誘導テキストを表示するクラス
//*********************************************************
public class ScenarioModeGuidance : MonoBehaviour
{	
	//---------------------------------------------
	// ヘッダメニュー
	//---------------------------------------------
	
	// 誘導キャラクター画像
	[SerializeField]
	private Image characterImage;
	
	// 半透明背景
	[SerializeField]
	private Image translucentBackground;

	// 透明背景
	[SerializeField]
	private Image transprentBackground;

	// ナビゲータ
	[SerializeField]
	private Sprite characterImageNavigator;

	// チュートリアルの雑魚
	[SerializeField]
	private Sprite characterImageTutorialMobEnemy;

	//*****

	// セリフテキスト送りSE
	[SerializeField]
	private SEData serifSe = null;

	// セリフボイス
	[SerializeField]
	private VoiceData serifVoice = null;
	
	// セリフテキスト
	[SerializeField]
	private Text characterSerif;

	//*****

	private List<ShowGuidanceCommand.CharacterSerif> serifList;
	
	// セリフ表示完了待ち
	private bool waitForSerifComplete = false;

	/// <summary>
	/// This is the inverse of the command's autoHideOnSerifFinish: when it is true, the last
	/// OnNextSerif call deactivates this object itself.
	/// </summary>
	private bool hideOnSerifFinished = false;
	
	//---------------------------------------------
	// メソッド
	//---------------------------------------------

	//**********************************
	
	void Start ()
	{
		return;
	}
	
	//**********************************

	void Update ()
	{
		return;
	}
	
	//**********************************

	public IEnumerator ShowGuidance(ScenarioCommandBase scenarioCommand)
	{
		ShowGuidanceCommand command = (ShowGuidanceCommand)scenarioCommand;
	
		// A character value not handled by this switch leaves the previous sprite in place.
		switch (command.character)
		{
			case ScenarioGuidanceCharacters.Navigator:
				characterImage.sprite = characterImageNavigator;
				break;
			
			case ScenarioGuidanceCharacters.TutorialMobEnemy:
				characterImage.sprite = characterImageTutorialMobEnemy;
				break;
		}

		switch (command.backgroundType)
		{
			// Translucent turns on only the translucent image; the transparent image keeps
			// whatever state it had before.
			case ShowGuidanceCommand.BackgroundType.Translucent:
				translucentBackground.gameObject.SetActive(true);
				break;
			
			case ShowGuidanceCommand.BackgroundType.Transparent:
				translucentBackground.gameObject.SetActive(false);
				transprentBackground.gameObject.SetActive(true);
				break;
			
			case ShowGuidanceCommand.BackgroundType.None:
				translucentBackground.gameObject.SetActive(false);
				transprentBackground.gameObject.SetActive(false);
				break;
		}
		
		if (command.serifList != null)
		{
			// The list is copied, so removing lines as they are shown leaves the command's own
			// list intact.
			this.serifList = new List<ShowGuidanceCommand.CharacterSerif>(command.serifList);
			if (serifList.Count > 0)
			{
				characterSerif.text = serifList[0].GetWholeSerif();
				// The previous voice is stopped before each line, and a voice plays only when the
				// line names one.
				serifVoice.stop();
				if (!string.IsNullOrEmpty(serifList[0].voiceName))
					serifVoice.playVoice(serifList[0].voiceName);
				serifList.RemoveAt(0);
			}
			else
			{
				characterSerif.text = string.Empty;
			}
		}
		else
		{
			this.serifList = new List<ShowGuidanceCommand.CharacterSerif>();
			characterSerif.text = string.Empty;
		}
		
		waitForSerifComplete = true;
		// When auto-hide is on, the ShowGuidance coroutine itself waits for the lines to end, and
		// this object is not deactivated here.
		hideOnSerifFinished = !command.autoHideOnSerifFinish;
		
		// The coroutine waits only when a background is shown and auto-hide is on; otherwise it
		// returns at once and the lines advance without blocking the caller. For example, with
		// three lines the first is shown here, two OnNextSerif calls show the others, and the
		// third call ends the wait.
		if (command.backgroundType != ShowGuidanceCommand.BackgroundType.None)
		{
			while (command.autoHideOnSerifFinish && waitForSerifComplete)
			{
				yield return null;
			}
		}
	}

	//**********************************
	
	public void OnNextSerif()
	{
		Debug.Log("OnNextSerif");
		// serifList is empty when the command had no list.
		if (serifList.Count > 0)
		{
			characterSerif.text = serifList[0].GetWholeSerif();
			// The advance sound plays on every OnNextSerif call, but not for the first line, which
			// ShowGuidance shows.
			serifSe.play();
			serifVoice.stop();
			if (!string.IsNullOrEmpty(serifList[0].voiceName))
				serifVoice.playVoice(serifList[0].voiceName);
			serifList.RemoveAt(0);
		}
		else
		{
			// The call that finds no lines left ends the wait, and it still plays the advance
			// sound.
			waitForSerifComplete = false;
			serifSe.play();
			if (hideOnSerifFinished)
			{
				gameObject.SetActive(false);
			}
		}
	}

}
