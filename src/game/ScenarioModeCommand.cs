/*
 * Declares the data types for scenario commands: characters to load, transitions, BGM, dialogue
 * lines, guidance, guidance icons, story text, boss attacks and fades. The classes are plain
 * public fields with defaults, read by the scenario players; for example, ShowCharactersCommand is
 * consumed by ScenarioModeCharacters. Each concrete command overrides GetCommandName with its own
 * identifier string. The XmlType attributes give nested types distinct XML names for XML
 * serialization.
 */
using UnityEngine;
using System.Collections.Generic;


namespace game
{
namespace scenario
{
namespace commands
{
//*********************************************************
// ロード時にダウンロードするキャラクター

public class ScenarioCharacter
{
	/// <summary>
	/// Only characters of type Normal are downloaded by ShowCharacters before they are shown.
	/// </summary>
	public CharacterType characterType;
	public ScenarioCharacters character;
	
	//***************
	
	public static string getScenarioCharacterAssetBundleName(ScenarioCharacters character)
	{
		// Maps each listed character to its asset bundle file name, which ShowCharacters appends
		// to its "Scenario/" path; any value not listed returns an empty string.
		switch (character)
		{
			// チュートリアル
			case ScenarioCharacters.TutorialMobEnemy:		return	"scenariomode_tutorial_mob_enemy.unity3d";		// チュートリアルの雑魚敵

			// 共通キャラクター
			case ScenarioCharacters.DonShadowed:			return	"scenariomode_chara_01.unity3d";				// ドン君 (影差分)
			case ScenarioCharacters.DonFull:				return	"scenariomode_chara_02.unity3d";				// ドン君 (通常)

			// 召喚娘
			case ScenarioCharacters.SummonGirl1:			return	"scenariomode_summongirl_01.unity3d";			// 1col召喚娘
			case ScenarioCharacters.SummonGirl2:			return	"scenariomode_summongirl_02.unity3d";			// 2col召喚娘
			case ScenarioCharacters.SummonGirl3:			return	"scenariomode_summongirl_03.unity3d";			// 3col召喚娘
			case ScenarioCharacters.SummonGirl4:			return	"scenariomode_summongirl_04.unity3d";			// 4col召喚娘
			case ScenarioCharacters.SummonGirl5:			return	"scenariomode_summongirl_05.unity3d";			// 5col召喚娘
			case ScenarioCharacters.SummonGirl6:			return	"scenariomode_summongirl_06.unity3d";			// 6col召喚娘
			case ScenarioCharacters.SummonGirl7:			return	"scenariomode_summongirl_07.unity3d";			// 7col召喚娘
			case ScenarioCharacters.SummonGirl8:			return	"scenariomode_summongirl_08.unity3d";			// 8col召喚娘
			case ScenarioCharacters.SummonGirl9:			return	"scenariomode_summongirl_09.unity3d";			// 9col召喚娘
			case ScenarioCharacters.SummonGirl10:			return	"scenariomode_summongirl_10.unity3d";			// 10col召喚娘

			// エリアボス1～10
			case ScenarioCharacters.AreaBoss1:				return	"scenariomode_araeboss_01.unity3d";				// チュートリアル

			case ScenarioCharacters.AreaBoss2:				return	"scenariomode_araeboss_02.unity3d";				// 毎週デコル

			case ScenarioCharacters.AreaBoss3:				return	"scenariomode_araeboss_03.unity3d";				// 般若坂

			case ScenarioCharacters.AreaBoss4:				return	"scenariomode_araeboss_04.unity3d";				// しばしのまごころ

			case ScenarioCharacters.AreaBoss5:				return	"scenariomode_araeboss_05.unity3d";				// かみしものたたりぢゃ

			case ScenarioCharacters.AreaBoss6:				return	"scenariomode_araeboss_06.unity3d";				// 屍舞

			case ScenarioCharacters.AreaBoss7:				return	"scenariomode_araeboss_07.unity3d";				// はて？見失いました

			case ScenarioCharacters.AreaBoss8:				return	"scenariomode_araeboss_08.unity3d";				// お家でサイレントニゲール

			case ScenarioCharacters.AreaBoss9:				return	"scenariomode_araeboss_09.unity3d";				// 無間ウラスディア

			case ScenarioCharacters.AreaBoss10:				return	"scenariomode_araeboss_10.unity3d";				// 黒薔薇と骸

			//*****

			default:										return	string.Empty;
		}
	}
}

//*********************************************************
// トランジション

public class Transition
{
	public TransitionType transitionType;
	/// <summary>
	/// The default of 2.0 stays in effect whenever the scenario data sets no time of its own.
	/// </summary>
	public float transitionTime = 2.0f;
}

//*********************************************************
// BGM

public class ScenarioBgm
{
	/// <summary>
	/// ShowCharacters changes the BGM only when bgmName is non-empty.
	/// </summary>
	public string bgmName;
	public bool crossFadePlay;
}

//*********************************************************
// 画面表示タイプB/C/D

[System.ComponentModel.Description("画面表示タイプB/C/D")]
public class ShowCharactersCommand : ScenarioCommandBase
{
	/// <summary>
	/// One dialogue line in a character scene; position says which slot is speaking, and
	/// OnSerifUpdate uses it to bring that slot to the front.
	/// </summary>
	public class CharacterSerif
	{
		public SerifFrameType frameType;
		public SerifCharacterPosition position;
		public string characterName;
		public CharacterEmotions emotion;
		public CharacterMotions motion;
		public string emoteMotion;
		public string serif1;
		public string serif2;
		public string voiceName;
		public List<string> voiceList;

		public bool usePlainText;

		public string GetWholeSerif()
		{
			// The two halves are joined with a newline; for example, "A" and "B" give "A\nB", and
			// a null serif2 gives "A\n", because string concatenation treats null as empty.
			return (serif1 + '\n' + serif2);
		}
	}
	
	/// <summary>
	/// A slot may be null, and the download step in ShowCharacters skips null slots.
	/// </summary>
	public ScenarioCharacter characterLeft;
	public ScenarioCharacter characterMiddle;
	public ScenarioCharacter characterRight;
	
	public List<CharacterSerif> serifList;
	public SerifPosition serifPosition;
	
	public BackgroundType backgroundType;
	/// <summary>
	/// A null transition means no fade: the start setup then happens at once, and the end step is
	/// skipped.
	/// </summary>
	public Transition startTransition;
	public Transition endTransition;

	public ScenarioBgm scenarioBgm;

	//***************

	public override string GetCommandName()
	{
		return "ShowCharacters";
	}
}

//*********************************************************
// 誘導テキスト

public class ShowGuidanceCommand : ScenarioCommandBase
{
	/// <summary>
	/// Gives this type an XML name different from ShowCharactersCommand.CharacterSerif, which has
	/// the same short name.
	/// </summary>
	[System.Xml.Serialization.XmlType("GuidanceSerif")]
	public class CharacterSerif
	{
		public string serif1;
		public string serif2;
		public string voiceName;

		public string GetWholeSerif()
		{
			return (serif1 + '\n' + serif2);
		}
	}

	/// <summary>
	/// Gives this enum an XML name different from the BackgroundType used by ShowCharactersCommand.
	/// </summary>
	[System.Xml.Serialization.XmlType("GuidanceBackgroundType")]
	public enum BackgroundType
	{
		Translucent = 0,
		Transparent,
		None,
	}
	
	public BackgroundType backgroundType;
	public ScenarioGuidanceCharacters character;

	/// <summary>
	/// When true, ShowGuidance waits for the last line itself; when false, the guidance object
	/// hides itself after the last line instead.
	/// </summary>
	public bool autoHideOnSerifFinish = true;
	/// <summary>
	/// A null list is allowed: ShowGuidance then uses an empty queue and shows empty text.
	/// </summary>
	public List<CharacterSerif> serifList = null;
}

//*********************************************************
// 誘導テキスト(上)

[System.ComponentModel.Description("画面表示タイプE（上）")]
public class ShowGuidanceACommand : ShowGuidanceCommand
{
	/// <summary>
	/// ShowGuidanceACommand and ShowGuidanceCCommand reuse every field of ShowGuidanceCommand and
	/// differ only in the name they return.
	/// </summary>
	public override string GetCommandName()
	{
		return "ShowGuidanceA";
	}
}

//*********************************************************
// 誘導テキスト(下)

[System.ComponentModel.Description("画面表示タイプE（下）")]
public class ShowGuidanceCCommand : ShowGuidanceCommand
{
	public override string GetCommandName()
	{
		return "ShowGuidanceC";
	}
}

//*********************************************************
// 誘導アイコン

[System.ComponentModel.Description("画面上にボタン押下誘導アイコンを表示します")]
public class ShowGuidanceIconCommand : ScenarioCommandBase
{
	/// <summary>
	/// Each member has an explicit number, so stored numeric values keep their meaning even if
	/// members are reordered.
	/// </summary>
	public enum AlignType
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		BottomLeft = 6,
		BottomCenter = 7,
		BottomRight = 8,
		TopHStretch = 9,
		MiddleHStretch = 10,
		BottomHStretch = 11,
		VStretchHStretch = 12,
		VStretchLeft = 13,
		VStretchCenter = 14,
		VStretchRight = 15,
	}

	public class GuidanceIcon
	{
		public Vector2 position;
		public AlignType alignType;
	}

	public List<GuidanceIcon> guidanceIcons;
	public bool hideOnTap;
	public bool showBackground;

	//***************

	public override string GetCommandName()
	{
		return "ShowGuidanceIcon";
	}
}

//*********************************************************
// 誘導アイコンの非表示

[System.ComponentModel.Description("画面上に表示したボタン押下誘導アイコンを非表示にします")]
public class HideGuidanceIconCommand : ScenarioCommandBase
{
	//***************

	public override string GetCommandName()
	{
		return "HideGuidanceIcon";
	}
}

//*********************************************************
// 物語タイプ

[System.ComponentModel.Description("画面表示タイプA")]
public class ShowAreaStoryCommand : ScenarioCommandBase
{
	public class StoryText
	{
		public List<string> storyText;
		public string voiceName;
		public List<string> voiceList;
		public float intervalSeconds;
		/// <summary>
		/// Unless set, each story entry has a duration of 4.0 and an interval of 0.
		/// </summary>
		public float durationSeconds = 4.0f;
	}
	
	public List<StoryText> storyTextList;

	//***************

	public override string GetCommandName()
	{
		return "ShowAreaStory";
	}
}

//*********************************************************
// 敵ボス攻撃名表示タイプ

public class ShowAreaBossAttackCommand : ScenarioCommandBase
{
	public class BossSerif
	{
		public SerifFrameType frameType;
		public string characterName;
		public CharacterEmotions emotion;
		public CharacterMotions motion;
		public string serif1;
		public string serif2;
		public string voiceName;

		public string GetWholeSerif()
		{
			return (serif1 + '\n' + serif2);
		}
	}
	
	/// <summary>
	/// The boss is named with the same ScenarioCharacters values that the asset bundle mapping
	/// above takes.
	/// </summary>
	public ScenarioCharacters bossCharacter;
	public BossSerif bossSerif;

	public Transition startTransition;
	public Transition endTransition;

	//***************

	public override string GetCommandName()
	{
		return "ShowAreaBossAttack";
	}
}

//*********************************************************
// フェードアウト演出

[System.ComponentModel.Description("フェードアウトさせます")]
public class ExecFadeoutCommand : ScenarioCommandBase
{
	//***************

	public override string GetCommandName()
	{
		// The fade commands carry no data; only their names tell them apart.
		return "ExecFadeout";
	}
}

//*********************************************************
// フェードイン演出

[System.ComponentModel.Description("フェードインさせます")]
public class ExecFadeinCommand : ScenarioCommandBase
{
	//***************

	public override string GetCommandName()
	{
		return "ExecFadein";
	}
}

} // namespace commands
} // namespace scenario
} // namespace game
