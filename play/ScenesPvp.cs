// The duel scenes' arrangement: what Unity's scene files held beyond the controllers and the engine's wiring rules,
// where the code relies on it.
using System.Reflection;
using game.common;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangePvp(string scene)
	{
		if (scene == "PvP_list")
		{
			// The two tab buttons, found by name when a saved tab is restored; a press selects its tab.
			SelectTabController tabs = Object.FindObjectOfType<pvp_list>().transform.Find("tabController").GetComponent<SelectTabController>();
			foreach (string name in new[] { "Pvp", "BattleHistory" })
			{
				var tab = new GameObject(name);
				tab.transform.SetParent(tabs.transform, false);
				tab.AddComponent<Image>();
				tab.AddComponent<Button>().onClick.AddListener(() => tabs.OnClick(tab));
			}
			// A row's duel button; its result button hands the past duel to the result screen, which it opens (a scene
			// link). The confirmation window's duel and shop buttons.
			pvp_list list = Object.FindObjectOfType<pvp_list>();
			var row = ((GameObject)HomeField(HomeField(list, "userPanelView"), "nodePrefab")).GetComponent<PvpUserPanelNode>();
			WorkClick((GameObject)HomeField(row, "battleButton"), (UnityAction)row.onPvpBattleButtonPressed);
			var result = (GameObject)HomeField(row, "resultViewButton");
			WorkClick(result, (UnityAction)row.onResultViewButton);
			result.AddComponent<LinkButton>().SceneName = "PvP_result";
			var window = ((GameObject)HomeField(list, "pvpConfirmationWindowPrefab")).GetComponent<PvpUserConfirmationWindow>();
			WorkClick((GameObject)HomeField(window, "pvpBattleButton"), (UnityAction)window.onPvpBattleButtonPressed);
			WorkClick((GameObject)HomeField(window, "shopButton"), (UnityAction)window.onShopButtonPressed);
		}
		else if (scene == "PvP_top")
		{
			pvp_top top = Object.FindObjectOfType<pvp_top>();
			WorkClick((GameObject)HomeField(top, "pvpButton"), (UnityAction)top.onPvpButton);
		}
		else if (scene == "PvP_battle")
		{
			// The attack buttons (a normal and a special attack) and the surrender button.
			pvp_battle battle = Object.FindObjectOfType<pvp_battle>();
			for (int exType = 0; exType < 2; exType++)
				WorkClick(WorkPart(battle.gameObject, exType == 0 ? "attackButton" : "specialAttackButton"), (UnityAction<int>)battle.onAttackButton, exType);
			WorkClick((GameObject)HomeField(battle, "surrenderButton"), (UnityAction)battle.onSurrenderButton);
			// The rival's truck runs as the enemy truck; only the user's is the player's own.
			((TruckController)HomeField(battle, "rivalTruckController")).truckType = TruckManager.TruckType.EnemyTruck;
		}
		else if (scene == "Pvp_event_ranking" || scene == "PvPEventRanking")
		{
			// The two tabs; a row's avatar opens that player's license.
			var ranking = Object.FindObjectOfType<PvPEventRanking>();
			WorkClick(WorkPart(ranking.gameObject, "topTab"), (UnityAction)ranking.OnClickTopTab);
			WorkClick(WorkPart(ranking.gameObject, "userTab"), (UnityAction)ranking.OnClickUserTab);
			var item = ((GameObject)HomeField(ranking, "itemPrefab")).GetComponent<PvPEventRankingItem>();
			WorkClick(((Component)HomeField(item, "avatarImageUrl")).gameObject, (UnityAction)item.OnClickAvatar);
		}
		else if (scene == "PvP_result")
		{
			// The total's count-up counts on the total's own text and, when it ends, tells the result screen
			// (which then shows a title change).
			pvp_result result = Object.FindObjectOfType<pvp_result>();
			var count = result.transform.Find("totalTaimanExpTextCountAnimation").GetComponent<NumericTextCountAnimation>();
			const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
			typeof(NumericTextCountAnimation).GetField("target_", field).SetValue(count, result.transform.Find("totalTaimanExpText").GetComponent<Text>());
			((UnityEvent)typeof(NumericTextCountAnimation).GetField("onEndCount_", field).GetValue(count)).AddListener(result.OnEndTotalTaimanPointCountAnimation);
			// The event result window stays hidden until the result animation's end opens it.
			result.transform.Find("pvpEventResultWindow").gameObject.SetActive(false);
			// The history button and the history window's "more" button.
			WorkClick((GameObject)HomeField(result, "pvpHistoryButton"), (UnityAction)result.onHistoryButtonPressed);
			var history = ((GameObject)HomeField(result, "historyWindowPrefab")).GetComponent<PvpHistoryWindow>();
			WorkClick((GameObject)HomeField(history, "moreButton"), (UnityAction)history.onMoreButtonPressed);
		}
	}
}
