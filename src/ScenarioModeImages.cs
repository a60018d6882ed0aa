/*
 * Maps scenario enum values to sprites assigned in the Inspector. Each getter turns an enum case
 * into a fixed array index, so every array must be filled in the order its getter expects, and an
 * enum value with no case returns null.
 */
using UnityEngine;
using game.scenario.commands;
/// リリース用シナリオでよく使う画像を管理するクラス
public class ScenarioModeImages : MonoBehaviour {

	[SerializeField]
	Sprite[] characterImages;

	[SerializeField]
	Sprite[] guidanceCharacterImages;

	[SerializeField]
	Sprite[] backgroundImages;

	[SerializeField]
	Sprite[] serifFrames;

	[SerializeField]
	Sprite[] characterEmotionImages;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Type1 to Type4 read slots 0 to 3 of backgroundImages, so the array needs at least four
	/// entries in that order.
	/// </summary>
	public Sprite GetBackgroundImage(BackgroundType background){
		switch (background) {
		case BackgroundType.Type1:
			return backgroundImages [0];
		case BackgroundType.Type2:
			return backgroundImages [1];
		case BackgroundType.Type3:
			return backgroundImages [2];
		case BackgroundType.Type4:
			return backgroundImages [3];
		}
		return default(Sprite);
	}

	/// <summary>
	/// Normal, Emphasis and Thought read slots 0, 1 and 2 of serifFrames.
	/// </summary>
	public Sprite GetSerifFrameImage(SerifFrameType frameType){
		switch (frameType) {
		case SerifFrameType.Normal:
			return serifFrames [0];
		case SerifFrameType.Emphasis:
			return serifFrames [1];
		case SerifFrameType.Thought:
			return serifFrames [2];
		}
		return default(Sprite);
	}

	/// <summary>
	/// Navigator reads slot 0 and TutorialMobEnemy reads slot 1.
	/// </summary>
	public Sprite GetGuidanceCharacterImage(ScenarioGuidanceCharacters character){
		switch (character) {
		case ScenarioGuidanceCharacters.Navigator:
			return guidanceCharacterImages [0];
		case ScenarioGuidanceCharacters.TutorialMobEnemy:
			return guidanceCharacterImages [1];
		}
		return default(Sprite);
	}

	/// <summary>
	/// The index is the value's position in Enum.GetValues order, which is sorted by underlying
	/// value, so characterImages must follow that order; for example, the third value returned maps
	/// to characterImages[2].
	/// </summary>
	public Sprite GetCharacterImage(ScenarioCharacters character){
		int i = 0;
		foreach( ScenarioCharacters s in System.Enum.GetValues(typeof(ScenarioCharacters))){
			if( s == character ){
				return characterImages[i];
			}
			++i;
		}
		// Reached only for a value that no declared member matches, such as a cast integer.
		Debug.Assert (false);
		return default(Sprite);
	}
	/// <summary>
	/// Joy, Sad, Happy, Angry and Blush read slots 0 to 4 in that order.
	/// </summary>
	public Sprite GetCharacterEmotionImage(CharacterEmotions emotion){
		switch (emotion) {
		case CharacterEmotions.Joy:
			return characterEmotionImages [0];
		case CharacterEmotions.Sad:
			return characterEmotionImages [1];
		case CharacterEmotions.Happy:
			return characterEmotionImages [2];
		case CharacterEmotions.Angry:
			return characterEmotionImages [3];
		case CharacterEmotions.Blush:
			return characterEmotionImages [4];
		}
		return default(Sprite);
	}
}
