/*
 * Plays one character scene described by a ShowCharactersCommand. The ShowCharacters coroutine
 * starts optional BGM, downloads any character images not yet registered, attaches the three
 * character slots and one dialogue panel, and runs the start transition. It then waits until a
 * dialogue panel reports completion, runs the end transition and tears everything down. The panels
 * call back into OnSerifComplete, which ends that wait, and into OnSerifUpdate, which hands each
 * new line to all three characters and moves the speaker in front of the other two. The emote
 * instance is filled in while characters are attached and destroyed at the end of the same call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine.UI;
using System;
using game.scenario.commands;


//*********************************************************
// キャラクターとセリフの表示を行うクラス
//*********************************************************
public class ScenarioModeCharacters : MonoBehaviour
{	
	//---------------------------------------------
	// ヘッダメニュー
	//---------------------------------------------

	// シナリオモード用画像リソース
	[SerializeField]
	private ScenarioModeImages scenarioModeImages;
	
	// キャラクター表示時のキャンバス
	[SerializeField]
	private Canvas charactersCanvas;

	// キャラクター下部にセリフを表示させるためのキャンバス
	[SerializeField]
	private Canvas serifCanvas;
	
	// キャラクター群
	[SerializeField]
	private GameObject characters;
	
	// 左側のキャラクター
	[SerializeField]
	private ScenarioModeCharacter characterLeft;
	
	// 中央のキャラクター
	[SerializeField]
	private ScenarioModeCharacter characterMiddle;
	
	// 右側のキャラクター
	[SerializeField]
	private ScenarioModeCharacter characterRight;
	
	// 表情差分表示用のGameObject
	private GameObject emoteInstance;
	
	// 表情差分表示用のデータ
	[SerializeField]
	private M2PSBFile emoteData;
	
	// キャラクター表示用カメラ
	[SerializeField]
	private Camera characterCamera;
	
	// セリフ表示用カメラ
	[SerializeField]
	private Camera serifCamera;
	
	// Emote表示用カメラ
	[SerializeField]
	private Camera emoteCamera;
	
	// 上部セリフ
	[SerializeField]
	private ScenarioModeSerif serifAbove;
	
	// 下部セリフ
	[SerializeField]
	private ScenarioModeSerif serifBottom;
	
	// 背景画像
	[SerializeField]
	private Image backgroundImage;
	
	// 半透明背景
	[SerializeField]
	private Image translucentPanel;

	// セリフ表示完了待ち
	private bool waitForSerifComplete = false;

	//---------------------------------------------
	// メソッド
	//---------------------------------------------

	//**********************************
	
	void Start ()
	{
		return;
	}
	
	//**********************************

	private void SetScenarioModeBackground(BackgroundType backgroundType)
	{
		switch (backgroundType)
		{
			// Translucent covers the scene with black at 0.7 alpha and hides the image background.
			case BackgroundType.Translucent:
				translucentPanel.color = new Color(0.0f, 0.0f, 0.0f, 0.7f);
				translucentPanel.gameObject.SetActive(true);
				backgroundImage.gameObject.SetActive(false);
				break;
			
			case BackgroundType.Black:
			case BackgroundType.White:
				// Black and White share one branch and differ only in the panel colour, which is
				// fully opaque in both cases.
				translucentPanel.color = (backgroundType == BackgroundType.Black) ? Color.black : Color.white;
				translucentPanel.gameObject.SetActive(true);
				backgroundImage.gameObject.SetActive(false);
				break;
			
			default:
				// Every other value counts as an image background, so its sprite is looked up from
				// scenarioModeImages and the colour panel is hidden.
				backgroundImage.sprite = scenarioModeImages.GetBackgroundImage(backgroundType);
				translucentPanel.gameObject.SetActive(false);
				backgroundImage.gameObject.SetActive(true);
				break;
		}
	}

	//**********************************
	
	public IEnumerator ShowCharacters(
		ScenarioMode scenarioMode,
		ScenarioCommandBase scenarioCommand
		)
	{
		//*****
		
		charactersCanvas.gameObject.SetActive(true);
		serifCanvas.gameObject.SetActive(true);

		// Both panels get the same callbacks, so completion from whichever panel is active ends
		// the wait further down, and every line update reaches OnSerifUpdate.
		serifAbove.onSerifComplete = OnSerifComplete;
		serifAbove.onSerifUpdate = OnSerifUpdate;
		serifBottom.onSerifComplete = OnSerifComplete;
		serifBottom.onSerifUpdate = OnSerifUpdate;
		
		// Before the upper panel moves to its next line, its object is switched off and on again,
		// so its disable and enable handling runs once more.
		serifAbove.onPreNextSerif += delegate(string serif)
		{
			serifAbove.gameObject.SetActive(false);  
			serifAbove.gameObject.SetActive(true);  
		};
		
		//*****

		ShowCharactersCommand command = (ShowCharactersCommand)scenarioCommand;
		
		// The BGM change needs a non-empty name, and it is skipped without error when no BgmSystem
		// object or component is found; 1.0 is passed as the cross-fade argument.
		if (command.scenarioBgm != null && command.scenarioBgm.bgmName != null && command.scenarioBgm.bgmName != string.Empty)
		{
			GameObject bgmObject = GameObject.Find("BgmSystem");
			if (bgmObject != null)
			{
				BgmSystem bs = bgmObject.GetComponent<BgmSystem>();
				if (bs != null)
				{
					bs.playCrossFade(command.scenarioBgm.bgmName, 1.0f);
				}
			}
		}
		
		// The character camera stays off from here until the background has been set, either by
		// the transition callback or by the no-transition branch.
		characterCamera.gameObject.SetActive(false);
		
		//****************************************
		// アセットバンドルの取得
		
		ScenarioCharacter[] scenarioCharacters = new ScenarioCharacter[3]
		{
			command.characterLeft,
			command.characterMiddle,
			command.characterRight
		};
		
		// Only slots that are non-null, of type Normal and without a registered image are
		// downloaded, and each download is awaited before the next starts, so at most three run
		// one after another.
		for (int i = 0; i < scenarioCharacters.Length; ++i)
		{
			ScenarioCharacter scenarioCharacter = scenarioCharacters[i];
			
			if ((scenarioCharacter != null) &&
				(scenarioCharacter.characterType == CharacterType.Normal) && 
				(scenarioMode.GetScenarioCharacterImage(scenarioCharacter.character) == null))
			{
				// For example, SummonGirl3 gives the path
				// "AssetBundles/Android/Scenario/scenariomode_summongirl_03.unity3d".
				string platform = "AssetBundles/Android/";
				string filename = platform + "Scenario/" + ScenarioCharacter.getScenarioCharacterAssetBundleName(scenarioCharacter.character);
				
				yield return StartCoroutine(
					scenarioMode.downloadScenrioCharacterAssetBundle(
						scenarioCharacter.character,
						filename, 
						delegate(Texture2D t)
						{
							// The sprite covers the whole texture, with its pivot at the
							// bottom-left corner (0,0) and 100 pixels per unit; registering it
							// lets later commands skip the download for this character.
							Sprite sprite = Sprite.Create(t, new UnityEngine.Rect(0.0f, 0.0f, t.width, t.height), new Vector2(0.0f, 0.0f), 100.0f);
							
							if (sprite != null)
							{
								scenarioMode.RegistScenarioCharacterImage(scenarioCharacter.character, sprite);
							}
						}
						)
					);
			}
		}

		//****************************************
		// キャラクターの表示設定
		
		characterLeft.AttachCharacter(scenarioMode, command.characterLeft, ref emoteInstance);
		// All three slots are given the same emoteInstance field by ref, so this class keeps track
		// of a single emote object for initialisation and cleanup.
		characterMiddle.AttachCharacter(scenarioMode, command.characterMiddle, ref emoteInstance);
		characterRight.AttachCharacter(scenarioMode, command.characterRight, ref emoteInstance);
		
		// The emote camera stays off until the emote player has been initialised and the
		// background has been set.
		emoteCamera.gameObject.SetActive(false);
		if (emoteInstance != null)
		{
			// This local emoteData shadows the field of the same name: the local is the player
			// component, and this.emoteData is the serialized data passed to the initializer.
			EmotePlayer emoteData = emoteInstance.GetComponent<EmotePlayer>();
			yield return StartCoroutine(EmoteInitializer.InitEmotePlayer(emoteData, this.emoteData, null));
		}
		
		//****************************************
		// セリフの表示設定
		
		if (command.serifList != null)
		{
			// Only the panel that matches serifPosition is activated, so a position other than
			// Above or Bottom leaves both panels off; the dialogue camera turns on only when a
			// list exists.
			serifAbove.gameObject.SetActive(command.serifPosition == SerifPosition.Above);
			serifBottom.gameObject.SetActive(command.serifPosition == SerifPosition.Bottom);
			serifCamera.gameObject.SetActive(true);
		}
		
		// For any position other than Above or Bottom, no panel receives the list.
		switch (command.serifPosition)
		{
			case SerifPosition.Above:
				serifAbove.AttachSerif(command.serifList);
				break;
			
			case SerifPosition.Bottom:
				serifBottom.AttachSerif(command.serifList);
				break;
		}
		
		//****************************************
		
		if (command.startTransition != null)
		{
			// This callback is handed to whichever fade runs, and it is what sets the background
			// and turns on the character and emote cameras.
			Action actionAfterFadeComplete = delegate()
			{
				SetScenarioModeBackground(command.backgroundType);
				characterCamera.gameObject.SetActive(true);
				emoteCamera.gameObject.SetActive(true);
			};
			
			switch (command.startTransition.transitionType)
			{
				case TransitionType.FadeInBlack:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeInBlack(command.startTransition.transitionTime, actionAfterFadeComplete));
					break;
				
				case TransitionType.FadeOutBlack:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeOutBlack(command.startTransition.transitionTime, actionAfterFadeComplete));
					break;
				
				case TransitionType.FadeInWhite:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeInWhite(command.startTransition.transitionTime, actionAfterFadeComplete));
					break;
				
				case TransitionType.FadeOutWhite:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeOutWhite(command.startTransition.transitionTime, actionAfterFadeComplete));
					break;
			}
		}
		else
		{
			// With no start transition, the background and both cameras are set up at once.
			SetScenarioModeBackground(command.backgroundType);
			characterCamera.gameObject.SetActive(true);
			emoteCamera.gameObject.SetActive(true);
		}
		
		// The flag is polled once per frame and cleared only by OnSerifComplete, so the coroutine
		// stays here until a panel reports that its lines are finished.
		waitForSerifComplete = true;
		while (waitForSerifComplete)
		{
			yield return null;
		}
		
		// The end fade gets no callback, and the cleanup below waits until the fade coroutine has
		// finished.
		if (command.endTransition != null)
		{
			switch (command.endTransition.transitionType)
			{
				case TransitionType.FadeInBlack:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeInBlack(command.endTransition.transitionTime, null));
					break;
				
				case TransitionType.FadeOutBlack:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeOutBlack(command.endTransition.transitionTime, null));
					break;
				
				case TransitionType.FadeInWhite:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeInWhite(command.endTransition.transitionTime, null));
					break;
				
				case TransitionType.FadeOutWhite:
					yield return scenarioMode.StartCoroutine(scenarioMode.ExecFadeOutWhite(command.endTransition.transitionTime, null));
					break;
			}
		}

		// Voices are stopped before the characters are hidden.
		characterLeft.StopVoice();
		characterMiddle.StopVoice();
		characterRight.StopVoice();

		characterLeft.HideCharacter();
		characterMiddle.HideCharacter();
		characterRight.HideCharacter();
		
		if (emoteInstance != null)
		{
			// The emote object is destroyed and the field set back to null, so the next call does
			// not start with an instance left over from this one.
			GameObject.Destroy(emoteInstance);
			emoteInstance = null;
		}
		
		serifCamera.gameObject.SetActive(false);
		charactersCanvas.gameObject.SetActive(false);
		serifCanvas.gameObject.SetActive(false);
		translucentPanel.gameObject.SetActive(false);
		backgroundImage.gameObject.SetActive(false);
	}

	//**********************************

	private void OnSerifComplete()
	{
		waitForSerifComplete = false;
	}

	//**********************************

	private void OnSerifUpdate(ShowCharactersCommand.CharacterSerif serif)
	{
		// Every slot receives each line, whether or not that slot is speaking.
		characterLeft.OnSerifUpdate(serif);
		characterMiddle.OnSerifUpdate(serif);
		characterRight.OnSerifUpdate(serif);

		// Moving the other two slots to sibling index 0 leaves the speaker after both of them. For
		// example, with Left speaking and the order Left, Middle, Right, the order becomes Middle,
		// Left, Right and then Right, Middle, Left. For canvas UI, later siblings are drawn in
		// front.
		switch (serif.position)
		{
			case SerifCharacterPosition.Left:
				characterMiddle.transform.SetSiblingIndex(0);
				characterRight.transform.SetSiblingIndex(0);
				break;
			
			case SerifCharacterPosition.Middle:
				characterLeft.transform.SetSiblingIndex(0);
				characterRight.transform.SetSiblingIndex(0);
				break;
			
			case SerifCharacterPosition.Right:
				characterLeft.transform.SetSiblingIndex(0);
				characterMiddle.transform.SetSiblingIndex(0);
				break;
		}
	}

}
