/*
 * Drives one character slot fixed at a left, middle or right position: it shows either a static
 * sprite or a shared emote instance, depending on the attached character's type. AttachCharacter
 * sets the slot up, and then each line of dialogue goes through OnSerifUpdate. That call
 * highlights the slot whose position matches the speaker and dims the others. It also swaps camera
 * depths so the active kind of image draws on top, plays that speaker's emotion or motion
 * animation and starts their voice clips. The emote instance is held only weakly, so every access
 * goes through GetEmotePlayer, which returns null once the instance is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.scenario.commands;

public class ScenarioModeCharacter : MonoBehaviour
{
	/// <summary>
	/// The serialized characterPosition picks which serif position this slot answers to.
	/// </summary>
	enum Position
	{
		Left,
		Middle,
		Right,
	}

	[SerializeField]
	private Canvas						charactersCanvas;

	[SerializeField]
	private Position					characterPosition;

	[SerializeField]
	private ScenarioModeImages			scenarioModeImages;

	[SerializeField]
	private GameObject					emotePrefab;

	[SerializeField]
    private Camera						characterCamera;

	[SerializeField]
	private Camera						emoteCamera;

	[SerializeField]
    private UnityEngine.UI.Image		characterImage;

    [SerializeField]
    private GameObject					emotionObject;

	/// <summary>
	/// A weak reference, so the slot never keeps the emote alive; the caller's ref variable owns
	/// it.
	/// </summary>
	private System.WeakReference		emoteObject;
	private ScenarioCharacter 			character; 

	[SerializeField]
	private VoiceData					serifVoice;

	[SerializeField]
	private Animator					motionAnimator;

	[SerializeField]
	private Animator					emotionAnimator;

    [SerializeField]
    private GameObject					emotionJoy;

    [SerializeField]
    private GameObject					emotionSad;

    [SerializeField]
    private GameObject					emotionHappy;

    [SerializeField]
    private GameObject					emotionAngry;

    [SerializeField]
    private GameObject					emotionBlush;

	/// <summary>
	/// A tint applied to the sprite when dimmed, and a vertex colour for the emote when it is
	/// active or dimmed.
	/// </summary>
	private Color						colorDeactivatedCharacter = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	private Color						colorActivatedEmote = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	private Color						colorDeactivatedEmote = new Color(0.3f, 0.3f, 0.3f, 1.0f);

	// Hashes of AnimatorStates.
	static int CharaMotionStop_hash = Animator.StringToHash("CharaMotion");
	static int CharaMotionHMove_hash = Animator.StringToHash("CharaMotionHMove");
	static int CharaMotionVMove_hash = Animator.StringToHash("CharaMotion 0");
	static int Emotion_aseri_hash = Animator.StringToHash("Emotion_aseri");
	static int Emotion_ikari_hash = Animator.StringToHash("Emotion_ikari");
    static int Emotion_ikari_loop_hash = Animator.StringToHash("Emotion_ikari_loop");
    static int Emotion_kanashii_hash = Animator.StringToHash("Emotion_kanashii");
    static int Emotion_kanashii_loop_hash = Animator.StringToHash("Emotion_kanashii_loop");
    static int Emotion_suki_hash = Animator.StringToHash("Emotion_suki");
    static int Emotion_tanoshii_hash = Animator.StringToHash("Emotion_tanoshii");

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// The emote instance is passed by ref so that every slot attached with the same variable
	/// shares one instance, created on first use.
	/// </summary>
	public void AttachCharacter(ScenarioMode scenarioMode, ScenarioCharacter character, ref GameObject emoteInstance)
	{
		this.character = character;
		if (character != null)
		{
			switch (character.characterType)
			{
			case CharacterType.None:
				characterImage.sprite = null;
				characterImage.gameObject.SetActive(false);
				break;
			case CharacterType.Normal:
				characterImage.sprite = scenarioMode.GetScenarioCharacterImage(character.character);
				characterImage.gameObject.SetActive(true);
				break;
			case CharacterType.Emote:
				characterImage.gameObject.SetActive(false);

				// A new instance is parented to the characters canvas and first placed at the
				// emote camera's x and y.
				if (emoteInstance == null)
				{
					emoteInstance = GameObject.Instantiate(emotePrefab);
					emoteObject = new System.WeakReference(emoteInstance);
					emoteInstance.transform.SetParent(this.charactersCanvas.transform, false);
					Vector2 buf = emoteInstance.transform.localPosition;
					buf.x = emoteCamera.transform.localPosition.x;
					buf.y = emoteCamera.transform.localPosition.y;
					emoteInstance.transform.localPosition = buf;
	
				}
				else
				{
					// An existing instance is reused and only re-referenced weakly.
					emoteObject = new System.WeakReference(emoteInstance);
				}

				// Repositions the emote by slot; this overrides the y set above to zero.
				this.InitEmotePosition();
				emoteInstance.SetActive(true);
				break;
			}
		}
		else
		{
			characterImage.sprite = null;
			this.characterImage.gameObject.SetActive(false);
		}

		// Every attach clears any emotion left from an earlier character.
		this.UpdateCharacterEmotion(CharacterEmotions.None);
	}

	/// <summary>
	/// Hides sprite, emote and both cameras; the emote object is left alive.
	/// </summary>
	public void HideCharacter()
	{
		this.characterImage.gameObject.SetActive(false);
		EmotePlayer emotePlayer = GetEmotePlayer();
		if(emotePlayer != null)
		{
			emotePlayer.gameObject.SetActive(false);
		}
		this.characterCamera.gameObject.SetActive(false);
		this.emoteCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// X offsets are relative to the emote camera: Left sits 1.62 units to its left, Right 1.54 to
	/// its right, and Middle on it.
	/// </summary>
	void InitEmotePosition()
	{
		EmotePlayer emotePlayer = GetEmotePlayer();
		if(emotePlayer != null)
		{
			Vector2 position = Vector2.zero;
			switch(this.characterPosition)
			{
			case Position.Left:
				position.x = emoteCamera.transform.localPosition.x - 1.62f;
				break;
			case Position.Middle : 
				position.x = emoteCamera.transform.localPosition.x;
				break;
			case Position.Right : 
				position.x = emoteCamera.transform.localPosition.x + 1.54f;
				break;
			}
			// Assigning a Vector2 also sets local z to zero.
			emotePlayer.transform.localPosition = position;
		}
	}
	
	/// <summary>
	/// Every slot gets each line; only the one whose position equals serif.position is activated
	/// with the line's emotion and motion, while the others are dimmed with None.
	/// </summary>
	public void OnSerifUpdate(ShowCharactersCommand.CharacterSerif serif)
	{
		if (this.character != null)
		{
			switch (this.character.characterType)
			{
			case CharacterType.Normal:
			{
				// For a sprite character, an active slot puts the character camera above the emote
				// camera.
				switch (serif.position)
				{
				case SerifCharacterPosition.Left:
					this.SetActivateCharacter (this.characterPosition == Position.Left);
						UpdateCharacterEmotion ((this.characterPosition == Position.Left) ? serif.emotion : CharacterEmotions.None);
						UpdateCharacterMotion ((this.characterPosition == Position.Left) ? serif.motion : CharacterMotions.None);
					break;
				case SerifCharacterPosition.Middle:
					this.SetActivateCharacter (this.characterPosition == Position.Middle);
						UpdateCharacterEmotion ((this.characterPosition == Position.Middle) ? serif.emotion : CharacterEmotions.None);
						UpdateCharacterMotion ((this.characterPosition == Position.Middle) ? serif.motion : CharacterMotions.None);
					break;
				case SerifCharacterPosition.Right:
					this.SetActivateCharacter (this.characterPosition == Position.Right);
						UpdateCharacterEmotion ((this.characterPosition == Position.Right) ? serif.emotion : CharacterEmotions.None);
						UpdateCharacterMotion ((this.characterPosition == Position.Right) ? serif.motion : CharacterMotions.None);
					break;
				}
			}
				break;
				
			case CharacterType.Emote:
			{
				switch (serif.position)
				{
				case SerifCharacterPosition.Left:
					this.SetActivateEmote(this.characterPosition == Position.Left);
					UpdateCharacterEmotion ((this.characterPosition == Position.Left) ? serif.emotion : CharacterEmotions.None);
					break;
				case SerifCharacterPosition.Middle:
					this.SetActivateEmote(this.characterPosition == Position.Middle);
					UpdateCharacterEmotion ((this.characterPosition == Position.Middle) ? serif.emotion : CharacterEmotions.None);
					break;
				case SerifCharacterPosition.Right:
					this.SetActivateEmote(this.characterPosition == Position.Right);
					UpdateCharacterEmotion ((this.characterPosition == Position.Right) ? serif.emotion : CharacterEmotions.None);
					break;
				}
				// The emote camera is turned on even for a dimmed emote slot, and the emote motion
				// is applied whether or not this slot speaks.
				emoteCamera.gameObject.SetActive(true);

				UpdateEmoteMotion(serif.emoteMotion);
			}
			break;
			}


			//当該キャラクターのセリフの時は音声を鳴らす
			if ((this.characterPosition == Position.Left && serif.position == SerifCharacterPosition.Left) ||
				(this.characterPosition == Position.Middle && serif.position == SerifCharacterPosition.Middle) ||
				(this.characterPosition == Position.Right && serif.position == SerifCharacterPosition.Right)) {
				// Stops any earlier voice sequence of this slot before starting the new one, so
				// clips never overlap.
				this.StopVoice();
				playVoiceCoroutine = PlayVoice(serif);
				StartCoroutine(playVoiceCoroutine);
			}
		}
	}

	/*
		*ここからTweenVoiceで読む用の読み上げ処理
		* 引数で渡されたリストの0番目から読み上げを開始する
		* 次の読み上げは前の読み上げが完了してから0.6秒後に行う
		*/
	IEnumerator playVoiceCoroutine;

	/// <summary>
	/// Plays a list in order: with entries "first", "" and "second", it plays first, waits until
	/// playback ends plus 0.6 s, skips the empty entry, then does the same for second. Without a
	/// list, a single voiceName is started and not waited on.
	/// </summary>
	private IEnumerator PlayVoice(ShowCharactersCommand.CharacterSerif serif) {

		if (serif.voiceList != null && serif.voiceList.Count > 0) {
			WaitForSeconds wfs = new WaitForSeconds(0.6f);
			foreach (var v in serif.voiceList) {
				if (string.IsNullOrEmpty(v)) {
					//空文字の場合は読み上げを行わず次の読み上げへ
					continue;
				}
				this.serifVoice.playVoice(v);
				while(this.serifVoice.isPlaying()) {
					//音声が流れている間はループ
					yield return null;
				}
				//読み上げ完了待ち
				yield return wfs;
			}
		}else if(!string.IsNullOrEmpty(serif.voiceName)){
			// Fire-and-forget: the coroutine ends right after starting the clip.
			this.serifVoice.playVoice(serif.voiceName);
		}
    }
	/// <summary>
	/// Also stops any clip started directly, since serifVoice is stopped even when no coroutine is
	/// stored.
	/// </summary>
	public void StopVoice() {
		if(playVoiceCoroutine != null) {
			StopCoroutine(playVoiceCoroutine);
		}
		this.serifVoice.stop();
	}

	/*
		*ここまでTweenVoiceで読む用の読み上げ処理
		*/

	private void UpdateCharacterEmotion(CharacterEmotions emotion)
	{
		// Exactly one of the five emotion objects is left on, or none for None.
		this.emotionJoy.SetActive(emotion == CharacterEmotions.Joy);
		this.emotionSad.SetActive(emotion == CharacterEmotions.Sad);
		this.emotionHappy.SetActive(emotion == CharacterEmotions.Happy);
		this.emotionAngry.SetActive(emotion == CharacterEmotions.Angry);
		this.emotionBlush.SetActive(emotion == CharacterEmotions.Blush);

		// The container is activated before Play so its animator can run the state.
		switch (emotion)
		{
		case CharacterEmotions.None:
			this.emotionObject.SetActive(false);
			break;
		case CharacterEmotions.Joy:
			this.emotionObject.SetActive(true);
			this.emotionAnimator.Play(Emotion_tanoshii_hash);
			break;
		case CharacterEmotions.Sad:
			this.emotionObject.SetActive(true);
			this.emotionAnimator.Play(Emotion_kanashii_hash);
			break;
		case CharacterEmotions.Happy:
			this.emotionObject.SetActive(true);
			this.emotionAnimator.Play(Emotion_suki_hash);
			break;
		case CharacterEmotions.Angry:
			this.emotionObject.SetActive(true);
			this.emotionAnimator.Play(Emotion_ikari_hash);
			break;
		case CharacterEmotions.Blush:
			this.emotionObject.SetActive(true);
			this.emotionAnimator.Play(Emotion_aseri_hash);
			break;
		}
	}

	/// <summary>
	/// Restarts the state from normalized time 0 on the default layer even if it is already
	/// playing; None and any other value leave the animator unchanged.
	/// </summary>
	private void UpdateCharacterMotion(CharacterMotions motion)
	{
		switch (motion)
		{
		case CharacterMotions.ShakeVertical:
			motionAnimator.Play(CharaMotionVMove_hash, -1, 0.0f);
			break;
		case CharacterMotions.ShakeHorizontal:
			motionAnimator.Play(CharaMotionHMove_hash, -1, 0.0f);
			break;
		}
	}

	/// <summary>
	/// Skips the call when a timeline with the same label is already playing, so repeated lines
	/// don't restart it; an empty name does nothing.
	/// </summary>
	private void UpdateEmoteMotion(string emoteMotion)
	{
		EmotePlayer emotePlayer = GetEmotePlayer();

		if(emotePlayer != null && !string.IsNullOrEmpty(emoteMotion))
		{
			var timelineInfoList = emotePlayer.GetPlayingTimelineInfoList();
			
			foreach (var timelineInfo in timelineInfoList)
			{
				if (string.Equals(emoteMotion, timelineInfo.label))
				{
					return;
				}
			}

			emotePlayer.PlayTimeline(emoteMotion, 0);
		}
	}
	
	/// <summary>
	/// The active sprite is drawn at full white on camera depth 3, and a dimmed one is grey at
	/// depth 2.
	/// </summary>
	private void SetActivateCharacter(bool activate)
	{
		this.characterImage.color = (activate) ? Color.white : this.colorDeactivatedCharacter;
		this.characterCamera.depth = (activate) ? 3 : 2;
		this.emoteCamera.depth = (activate) ? 2 : 3;
	}

	/// <summary>
	/// Mirror of SetActivateCharacter: an active emote gets depth 3 and the brighter vertex colour.
	/// </summary>
	private void SetActivateEmote(bool activate)
	{
		EmotePlayer emotePlayer = GetEmotePlayer();
		if(emotePlayer != null)
		{
			emotePlayer.vertexColor = (activate) ? colorActivatedEmote : colorDeactivatedEmote;
		}

		this.characterCamera.depth = (activate) ? 2 : 3;
		this.emoteCamera.depth = (activate) ? 3 : 2;
	}

	/// <summary>
	/// Returns null when no instance was attached, the weak target has been collected, or the
	/// GameObject was destroyed, because Unity's overloaded comparison treats a destroyed object as
	/// null.
	/// </summary>
	EmotePlayer GetEmotePlayer()
	{
		if(emoteObject != null && emoteObject.Target != null && emoteObject.IsAlive)
		{
			GameObject emote = emoteObject.Target as GameObject;			
			if(emote != null)
				return emote.GetComponent<EmotePlayer>();
		}
		return null;
	}
}
