/*
 * Declares scenario commands for the first tutorial and FirstTutorialData, a static key-value
 * store for tutorial state. Each command class overrides only GetCommandName, so a command is told
 * apart only by the string it returns. FirstTutorialData wraps each value in a Parcel under the
 * Depot group "FirstTutorial" and reads it back by the same key, falling back to a caller-given
 * default when the group is absent. Every typed accessor pairs a setter and a getter on one fixed
 * key string, so both must use the same key.
 */
using System.Collections.Generic;
using UnityEngine;
using game.common;
using game.common.delivery;
using game.scenario.commands;
using static tutorialApi;
using static mypageApi;

namespace game.scenario.commands
{
	/// <summary>
	/// ガレージにデータがある場合に遷移する強制前チュートリアル
	/// </summary>
	public class FirstTutorialGotoGarageCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			// The returned string is the only thing this class adds over ScenarioCommandBase.
			return "FirstTutorialGotoGarage";
		}
	}

	/// <summary>
	/// ガレージをシーンに表示
	/// </summary>
	public class FirstTutorialShowGarageCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialShowGarage";
		}
	}

	/// <summary>
	/// ガレージをシーンから削除
	/// </summary>
	public class FirstTutorialHideGarageCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialHideGarage";
		}
	}

	/// <summary>
	/// トラックパーツ選択
	/// </summary>
	public class FirstTutorialEquipPartsCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialEquipParts";
		}
	}

	/// <summary>
	/// 会社拠点をシーンに表示
	/// </summary>
	public class FirstTutorialShowCompanyRoomCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialShowCompanyRoom";
		}
	}

	/// <summary>
	/// 会社拠点をシーンから削除
	/// </summary>
	public class FirstTutorialHideCompanyRoomCommand : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialHideCompanyRoom";
		}
	}

	/// <summary>
	/// バトル2をシーンに表示
	/// </summary>
	public class FirstTutorialShowBattle2Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialShowBattle2";
		}
	}

	/// <summary>
	/// バトル2をシーンから削除
	/// </summary>
	public class FirstTutorialHideBattle2Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialHideBattle2";
		}
	}

	/// <summary>
	/// このゲームをプレイする上で、最も大切な項目
	/// </summary>
	public class FirstTutorialBattle2Step1Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step1";
		}
	}

	/// <summary>
	/// 「結果が良いか、悪いか。実は『いかにログを埋めていくか』もう１つ大事なルールがあるんだよ。」
	/// </summary>
	public class FirstTutorialBattle2Step2Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step2";
		}
	}

	/// <summary>
	/// 「隠されていた項目が表示されたね！」
	/// </summary>
	public class FirstTutorialBattle2Step3Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step3";
		}
	}

	/// <summary>
	/// 「次は、インパクトドライブを見てみよう。」
	/// </summary>
	public class FirstTutorialBattle2Step4Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step4";
		}
	}

	/// <summary>
	/// 「インパクト調整した様子や、そのまま動いて結果がよわかった、など各結果がそのままの<color=#56d8beff>『調整の結果』故障とは限らない項目</color>もある」
	/// </summary>
	public class FirstTutorialBattle2Step5Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step5";
		}
	}

	/// <summary>
	/// 「故障以外にも各結果が、掛け合わせでさらに隠れレアログなんて出ることもあるんだ〜！」
	/// </summary>
	public class FirstTutorialBattle2Step6Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step6";
		}
	}

	/// <summary>
	/// 「チャンス成功時のログを見てみよう！」
	/// </summary>
	public class FirstTutorialBattle2Step7Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step7";
		}
	}

	/// <summary>
	/// 「どれも高い確率じゃないけど、」
	/// </summary>
	public class FirstTutorialBattle2Step8Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step8";
		}
	}

	/// <summary>
	/// 「ちょこっと隠し報道をまとめてみたよ！これは隠し報道一覧から後で見られます。」
	/// </summary>
	public class FirstTutorialBattle2Step9Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step9";
		}
	}

	/// <summary>
	/// 「このように、調整にはさまざまなタイプの、いろんな？報道があるんだ～。」
	/// </summary>
	public class FirstTutorialBattle2Step10Command : ScenarioCommandBase
	{
		public override string GetCommandName()
		{
			return "FirstTutorialBattle2Step10";
		}
	}

	/// <summary>
	/// Unlike the other commands here, this one derives from ShowCharactersCommand and inherits its
	/// behaviour, changing only the name.
	/// </summary>
	public class FirstTutorialEndingCommand : ShowCharactersCommand
	{
		public override string GetCommandName()
		{
			return "FirstTutorialEnding";
		}
	}
}

public class FirstTutorialData
{
	/// <summary>
	/// No member has the value 0, so default(TruckType) is not a named value; getters use Unknown
	/// (-1) as the fallback instead.
	/// </summary>
	public enum TruckType
	{
		Unknown = -1,
		Speed = 1,
		Smart = 2,
		Balance = 3,
	};

	/// <summary>
	/// Every value goes into the same "FirstTutorial" group, told apart only by name.
	/// </summary>
	public static void SetFirstTutorialData<T>(string name, T data)
	{
		Parcel parcel = Parcel.create(name, data);
		ISingleton<Depot>.instance().add("FirstTutorial", parcel);
	}

	/// <summary>
	/// The default is returned directly only when the group is missing; when it exists, the
	/// parcel's obtain receives the default.
	/// </summary>
	public static T GetFirstTutorialData<T>(string name, T defaultValue)
	{
		Parcels parcels = ISingleton<Depot>.instance().get("FirstTutorial", false);
		if (parcels != null)
		{
			return parcels.get(name).obtain(defaultValue);
		}

		return defaultValue;
	}

	public static void SetTutorialStep(int step)
	{
		FirstTutorialData.SetFirstTutorialData("step", step);
	}

	public static int GetTutorialStep()
	{
		// -1 means no step has been stored.
		return FirstTutorialData.GetFirstTutorialData("step", -1);
	}

	public static void SetPrefferedTruckType(TruckType truckType)
	{
		FirstTutorialData.SetFirstTutorialData("PrefferedTruckType", truckType);
	}

	public static TruckType GetPrefferedTruckType()
	{
		return FirstTutorialData.GetFirstTutorialData("PrefferedTruckType", TruckType.Unknown);
	}

	public static void SetGachaBannerInfo(List<bannerInfo> gachaBannerInfo)
	{
		FirstTutorialData.SetFirstTutorialData("GachaBannerInfo", gachaBannerInfo);
	}

	public static List<bannerInfo> GetGachaBannerInfo()
	{
		// Returns null when nothing has been stored.
		return FirstTutorialData.GetFirstTutorialData<List<bannerInfo>>("GachaBannerInfo", default(List<bannerInfo>));
	}

	public static void SetUserTruckPartsInfo(PartsInfoList partsInfoList)
	{
		FirstTutorialData.SetFirstTutorialData("UserTruckPartsInfo", partsInfoList);
	}

	public static PartsInfoList GetUserTruckPartsInfo()
	{
		return FirstTutorialData.GetFirstTutorialData<PartsInfoList>("UserTruckPartsInfo", default(PartsInfoList));
	}

	public static void SetMaleAvatarPartsInfoList(AvatarPartsInfoList partsInfoList)
	{
		FirstTutorialData.SetFirstTutorialData("MaleAvatarPartsInfoList", partsInfoList);
	}

	public static AvatarPartsInfoList GetMaleAvatarPartsInfoList()
	{
		return FirstTutorialData.GetFirstTutorialData<AvatarPartsInfoList>("MaleAvatarPartsInfoList", default(AvatarPartsInfoList));
	}

	public static void SetFemaleAvatarPartsInfoList(AvatarPartsInfoList partsInfoList)
	{
		FirstTutorialData.SetFirstTutorialData("FemaleAvatarPartsInfoList", partsInfoList);
	}

	public static AvatarPartsInfoList GetFemaleAvatarPartsInfoList()
	{
		return FirstTutorialData.GetFirstTutorialData<AvatarPartsInfoList>("FemaleAvatarPartsInfoList", default(AvatarPartsInfoList));
	}

	public static void SetCompanyLeaderPartsInfo(PartsInfoList partsInfoList)
	{
		FirstTutorialData.SetFirstTutorialData("CompanyLeaderPartsInfo", partsInfoList);
	}

	public static PartsInfoList GetCompanyLeaderPartsInfo()
	{
		return FirstTutorialData.GetFirstTutorialData<PartsInfoList>("CompanyLeaderPartsInfo", default(PartsInfoList));
	}

	public static void SetCompanyLeaderAvatarPartsInfoList(AvatarPartsInfoList partsInfoList)
	{
		FirstTutorialData.SetFirstTutorialData("CompanyLeaderAvatarPartsInfoList", partsInfoList);
	}

	public static AvatarPartsInfoList GetCompanyLeaderAvatarPartsInfoList()
	{
		return FirstTutorialData.GetFirstTutorialData<AvatarPartsInfoList>("CompanyLeaderAvatarPartsInfoList", default(AvatarPartsInfoList));
	}

	public static void SetTruckType(TruckType truckType)
	{
		FirstTutorialData.SetFirstTutorialData("TruckType", truckType);
	}

	public static TruckType GetTruckType()
	{
		return FirstTutorialData.GetFirstTutorialData<TruckType>("TruckType", TruckType.Unknown);
	}

	public static void SetGenderType(bool maleSelected)
	{
		FirstTutorialData.SetFirstTutorialData("GenderType", maleSelected);
	}

	/// <summary>
	/// Reports whether a gender was ever stored. This check is needed because GetGenderType returns
	/// true both when male was chosen and when nothing was set.
	/// </summary>
	public static bool GetGenderSelected()
	{
		Parcels parcels = ISingleton<Depot>.instance().get("FirstTutorial", false);
		if (parcels != null)
		{
			Parcel parcel = parcels.get("GenderType");
			return parcel != null;
		}
		return false;
	}

	public static bool GetGenderType()
	{
		// true matches maleSelected in SetGenderType, and it is also the fallback.
		return FirstTutorialData.GetFirstTutorialData<bool>("GenderType", true);
	}

	public static void SetBattleLogImageUrlList(BattleLogImages url)
	{
		FirstTutorialData.SetFirstTutorialData("BattleLogImageUrlList", url);
	}

	public static BattleLogImages GetBattleLogImageUrlList()
	{
		// TutorialBattle1 reads fields of this result, so it has to be set before those battle
		// steps run.
		return FirstTutorialData.GetFirstTutorialData<BattleLogImages>("BattleLogImageUrlList", default(BattleLogImages));
	}

	public static void ClearFirstTutorialData()
	{
		// Calls Depot.get with true as its second argument, where every reader in this class
		// passes false; the result is discarded.
		ISingleton<Depot>.instance().get("FirstTutorial", true);
	}
}
