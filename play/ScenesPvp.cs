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
			var row = ((GameObject)Field(Field(list, "userPanelView"), "nodePrefab")).GetComponent<PvpUserPanelNode>();
			WorkClick((GameObject)Field(row, "battleButton"), (UnityAction)row.onPvpBattleButtonPressed);
			var result = (GameObject)Field(row, "resultViewButton");
			WorkClick(result, (UnityAction)row.onResultViewButton);
			Link(result, "PvP_result");
			var window = ((GameObject)Field(list, "pvpConfirmationWindowPrefab")).GetComponent<PvpUserConfirmationWindow>();
			WorkClick((GameObject)Field(window, "pvpBattleButton"), (UnityAction)window.onPvpBattleButtonPressed);
			WorkClick((GameObject)Field(window, "shopButton"), (UnityAction)window.onShopButtonPressed);
			PvpWindowButtons(window);
			// The list's update button.
			WorkClick(Part(list.gameObject, "updateButton"), (UnityAction)list.onUpdateButtonPressed);
			Back(list.transform);
		}
		else if (scene == "PvP_top")
		{
			// The duel button; during an event the event's entry button leads the same way.
			pvp_top top = Object.FindObjectOfType<pvp_top>();
			WorkClick((GameObject)Field(top, "pvpButton"), (UnityAction)top.onPvpButton);
			WorkClick((GameObject)Field(top, "pvpEventButton"), (UnityAction)top.onPvpButton);
			// The battle power window is a prefab, as the other windows.
			Object.DestroyImmediate((GameObject)Field(top, "pvpBattlePowerWindow"));
			SetField(top, "pvpBattlePowerWindow", Resources.Load<GameObject>("PvpBattlePowerWindow"));
			// The lobby's buttons: titles, rewards, battle power, skills and the rules page; on the event panel the
			// event's ranking and rules.
			WorkClick(Part(top.gameObject, "titleButton"), (UnityAction)top.onTitleShowButton);
			WorkClick(Part(top.gameObject, "rewardListButton"), (UnityAction)top.onRewardListButton);
			WorkClick(Part(top.gameObject, "battlePowerButton"), (UnityAction)top.onBattlePowerButton);
			WorkClick(Part(top.gameObject, "skillConfirmationButton"), (UnityAction)top.onSkillConfirmationButton);
			WorkClick(Part(top.gameObject, "ruleButton"), (UnityAction<string>)top.onRuleButton, "pvp/rule");
			var eventPanel = (GameObject)Field(top, "eventRankingInfo");
			WorkClick(Part(eventPanel, "eventRankingButton"), (UnityAction)top.OnClickPvpEventRankingButton);
			WorkClick(Part(eventPanel, "eventRuleButton"), (UnityAction)top.OnClickEventRuleButton);
			Back(top.transform);
		}
		else if (scene == "PvP_battle")
		{
			// The attack buttons (a normal and a special attack) and the surrender button.
			pvp_battle battle = Object.FindObjectOfType<pvp_battle>();
			for (int exType = 0; exType < 2; exType++)
				WorkClick(Part(battle.gameObject, exType == 0 ? "attackButton" : "specialAttackButton"), (UnityAction<int>)battle.onAttackButton, exType);
			WorkClick((GameObject)Field(battle, "surrenderButton"), (UnityAction)battle.onSurrenderButton);
			// The attack gauge's range, the one the attack request takes.
			SetField(Field(battle, "attackGauge"), "m_MaxValue", 100f);
			// The guts shortage window, and the salary window its salary button opens (its close button, unless the home
			// windows' arrangement gave it one).
			PvpWindowButtons(((GameObject)Field(battle, "transitionWindowPrefab")).GetComponent<PvpTransitionWindow>());
			var salary = ((GameObject)Field(battle, "salaryWindowPrefab")).GetComponent<SalaryWindow>();
			if (salary.transform.Find("closeButton") == null)
				PvpWindowButtons(salary);
			// The rival's truck runs as the enemy truck; only the user's is the player's own.
			((TruckController)Field(battle, "rivalTruckController")).truckType = TruckManager.TruckType.EnemyTruck;
		}
		else if (scene == "Pvp_event_ranking" || scene == "PvPEventRanking")
		{
			// The two tabs; a row's avatar opens that player's license.
			var ranking = Object.FindObjectOfType<PvPEventRanking>();
			WorkClick(Part(ranking.gameObject, "topTab"), (UnityAction)ranking.OnClickTopTab);
			WorkClick(Part(ranking.gameObject, "userTab"), (UnityAction)ranking.OnClickUserTab);
			var item = ((GameObject)Field(ranking, "itemPrefab")).GetComponent<PvPEventRankingItem>();
			WorkClick(((Component)Field(item, "avatarImageUrl")).gameObject, (UnityAction)item.OnClickAvatar);
			Back(ranking.transform);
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
			// The event result window stays hidden until the result animation's end opens it; its close button.
			var eventResult = result.transform.Find("pvpEventResultWindow").gameObject;
			eventResult.SetActive(false);
			WorkClick(Part(eventResult, "closeButton"), (UnityAction)eventResult.GetComponent<PvpEventResultWindow>().onCloseButtonPressed);
			// A new result's links to the list and the lobby; the back button (to the list's history tab), the friend
			// request, and a tap on the result panel that skips the count-up.
			Link((GameObject)Field(result, "pvpListButton"), "PvP_list");
			Link((GameObject)Field(result, "pvpTopButton"), "PvP_top");
			var back = Part(result.gameObject, "historyBackButton");
			WorkClick(back, (UnityAction)result.onHistoryBackButton);
			back.AddComponent<LinkButton>().SceneName = "PvP_list";
			WorkClick(((Button)Field(result, "friendButton")).gameObject, (UnityAction)result.onFriendRequestButtonPressed);
			WorkClick((GameObject)Field(result, "resultPanel"), (UnityAction)result.SkipTotalTaimanPointCountAnimation);
			// The history button and the history window's "more" button.
			WorkClick((GameObject)Field(result, "pvpHistoryButton"), (UnityAction)result.onHistoryButtonPressed);
			var history = ((GameObject)Field(result, "historyWindowPrefab")).GetComponent<PvpHistoryWindow>();
			WorkClick((GameObject)Field(history, "moreButton"), (UnityAction)history.onMoreButtonPressed);
			PvpWindowButtons(history);
			PvpWindowButtons(((GameObject)Field(result, "promotionWindowPrefab")).GetComponent<PvpTitleChangeProductionWindow>());
		}
	}

	// The lobby's window prefabs (those carrying their scripts): each one's close button.
	static void ArrangePvpPrefab(GameObject prefab)
	{
		foreach (MonoBehaviour window in prefab.GetComponents<MonoBehaviour>())
			if (window is TitleListWindow || window is PvpRewardListWindow || window is PvpBattlePowerWindow || window is SkillConfirmationWindow
				|| window is PvpTitleChangeProductionWindow)
				PvpWindowButtons(window);
	}

	// A duel window's close button, and the guts shortage window's ways out (its salary button is a button controller's).
	static void PvpWindowButtons(MonoBehaviour window)
	{
		WorkClick(Part(window.gameObject, "closeButton"), System.Delegate.CreateDelegate(typeof(UnityAction), window, "onCloseButtonPressed"));
		if (window is PvpTransitionWindow transition)
		{
			WorkClick(((Button)Field(Field(transition, "salaryButton"), "button_")).gameObject, (UnityAction)transition.onSalaryButtonPressed);
			WorkClick(Part(window.gameObject, "workButton"), (UnityAction)transition.onWorkButtonPressed);
			WorkClick(Part(window.gameObject, "sideBizButton"), (UnityAction)transition.onSideBizButtonPressed);
			WorkClick(Part(window.gameObject, "chatButton"), (UnityAction)transition.onChatButtonPressed);
		}
	}
}
