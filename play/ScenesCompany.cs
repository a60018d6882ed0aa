// Scene arrangements of the company battle, territory, ranking and company scenes: what Unity's scene files held there
// beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeCompany(string scene)
	{
		if (scene == "CompanyRecruit")
			ArrangeCompanyRecruit();
		if (scene == "CompanyChat")
		{
			// CompanyChat sits on the list of balloons, which it clears before each rebuild; the balloon templates, the
			// input field and the buttons are beside it on the chat panel.
			CompanyChat chat = Object.FindObjectOfType<CompanyChat>();
			var panel = new GameObject("CompanyChatPanel").transform;
			var parts = new System.Collections.Generic.List<Transform>();
			foreach (Transform part in chat.transform)
				parts.Add(part);
			foreach (Transform part in parts)
				part.SetParent(panel, false);
			chat.transform.SetParent(panel, false);
			// The input field tells the chat of each change; the send button's On Click entry.
			chat.inputFiled.onValueChanged.AddPersistentListener((UnityAction<string>)chat.onValueChangeInInputField);
			WorkClick(((Component)CompanyField(CompanyField(chat, "sendMessageButton"), "button_")).gameObject, (UnityAction)chat.OnPostButtonDown);
		}
		// The screens are drawn on a canvas at the controller's root; windows open under it.
		foreach (System.Type type in new[] { typeof(BattleStatusManager), typeof(LeagueRankingManager), typeof(companyData), typeof(CompanyChat) })
		{
			var screen = (Component)Object.FindObjectOfType(type);
			if (screen != null && screen.transform.root.GetComponent<Canvas>() == null)
				screen.transform.root.gameObject.AddComponent<Canvas>();
		}
		if (scene == "BattleStatus")
		{
			BattleStatusManager manager = Object.FindObjectOfType<BattleStatusManager>();
			// Each schedule row holds one label per match of the day, "match 1" to "match 5" (game_count_display 1..5).
			foreach (string field in new[] { "scheduleListNormal", "scheduleListLeague", "scheduleListVendetta" })
			{
				var list = ((GameObject)CompanyField(manager, field)).GetComponent<ScheduleList>();
				var row = ((GameObject)CompanyField(list, "schedulePrefab")).GetComponent<Schedule>();
				var labels = new GameObject[5];
				for (int i = 0; i < labels.Length; i++)
				{
					labels[i] = new GameObject("match" + (i + 1));
					labels[i].transform.SetParent(row.transform, false);
				}
				CompanySetField(row, "battleTextMatch", labels);
				// The row's note, opponent, battle log and details buttons.
				WorkClick((GameObject)CompanyField(row, "noteButtonOn"), (UnityAction)row.OnClickNoteButton);
				WorkClick(WorkPart(row.gameObject, "enemyCompanyButton"), (UnityAction)row.OnclickEnemyCompanyButton);
				WorkClick((GameObject)CompanyField(row, "historyButton"), (UnityAction)row.OnClickLogButton);
				WorkClick((GameObject)CompanyField(row, "accordionButton"), (UnityAction)row.OnClickAccordionButton);
			}
			// The absentee window holds one slot per battle of the day (two, at 12:00 and 21:00).
			var window = ((GameObject)CompanyField(manager, "missConfBoxPrefab")).GetComponent<BattleSettingManager>();
			var slots = (GameObject[])CompanyField(window, "ketsujo");
			for (int i = 2; i < slots.Length; i++)
				Object.DestroyImmediate(slots[i]);
			CompanySetField(window, "ketsujo", new[] { slots[0], slots[1] });
			// Each slot's "do" and "don't" buttons (the lit one of each pair is only a mark), the window's close button.
			foreach (GameObject slot in new[] { slots[0], slots[1] })
			{
				var setting = slot.GetComponent<BattleSetting>();
				WorkClick((GameObject)CompanyField(setting, "doButtonOff"), (UnityAction<bool>)setting.OnClickKetsujoButton, true);
				WorkClick((GameObject)CompanyField(setting, "dontButtonOff"), (UnityAction<bool>)setting.OnClickKetsujoButton, false);
			}
			WorkClick(WorkPart(window.gameObject, "closeButton"), (UnityAction)window.OnClickCloseButton);
			// The battle log window's close button (its page buttons are the paging's own).
			var log = ((GameObject)CompanyField(manager, "battleLogWindowPrefab")).GetComponent<BattleLogManager>();
			WorkClick(WorkPart(log.gameObject, "closeButton"), (UnityAction)log.onCloseButtonPressed);
			var prizes = ((GameObject)CompanyField(manager, "myPrizeBoxPrefab")).GetComponent<RankingMyPrizeWindow>();
			WorkClick((GameObject)CompanyField(prizes, "receiveButton"), (UnityAction)prizes.OnClickReceiveButton);
			// The On Click entries: the battle button, each own-company panel's company and sit-out buttons, the league
			// panel's prize list and prize receipt buttons.
			WorkClick((GameObject)CompanyField(manager, "battleButton"), (UnityAction)manager.OnClickBattleSceneButton);
			foreach (string field in new[] { "ownCompanyNormal", "ownCompanyLeague" })
			{
				var own = ((GameObject)CompanyField(manager, field)).GetComponent<OwnCompany>();
				WorkClick(WorkPart(own.gameObject, "companyButton"), (UnityAction)own.OnClickCompanyButton);
				WorkClick(WorkPart(own.gameObject, "ketsujoButton"), (UnityAction)own.OnClickKetsujoButton);
			}
			var league = ((GameObject)CompanyField(manager, "leagueInfoObj")).GetComponent<LeagueInfo>();
			WorkClick((GameObject)CompanyField(league, "prizeListButton"), (UnityAction)league.OnClickRankingPrizeButton);
			WorkClick((GameObject)CompanyField(league, "myPrizeReceiveButton"), (UnityAction)league.OnClickMyPrizeReceiveButton);
		}
		else if (scene == "KunitoriStatus")
		{
			// Each route of the map is a model whose first child holds the "Grid" mesh that takes the route's material;
			// the three gauge materials are assets of the scene.
			// The map has five routes for each of its areas (mapTargets).
			BattleStatusController controller = Object.FindObjectOfType<BattleStatusController>();
			foreach (GameObject blank in controller.routes)
				Object.Destroy(blank);
			controller.routes = new GameObject[controller.mapTargets.Length * 5];
			for (int i = 0; i < controller.routes.Length; i++)
			{
				GameObject route = controller.routes[i] = new GameObject("route" + i);
				route.transform.SetParent(controller.map.transform, false);
				var model = new GameObject("model");
				model.transform.SetParent(route.transform, false);
				var grid = new GameObject("Grid");
				grid.transform.SetParent(model.transform, false);
				grid.AddComponent<MeshRenderer>();
			}
			controller.bendedProgressBar_animation = new Material();
			controller.bendedProgressBar_red = new Material();
			controller.bendedProgressBar_black = new Material();
			// The area choice: one button per area of the map (ids from 1); a match row opens its popup on the scene's
			// "Canvas" when tapped.
			for (int i = 0; i < controller.mapTargets.Length; i++)
				WorkClick(WorkPart(controller.areaSelectPanel, "areaButton" + (i + 1)), (UnityAction<int>)controller.onSelectArea, i + 1);
			WorkClick(controller.itemPrefab, (UnityAction)controller.itemPrefab.GetComponent<BattleStatusListItem>().onTap);
			new GameObject("Canvas").AddComponent<Canvas>();
		}
		else if (scene == "LeagueRanking")
		{
			// Each list sits in its own scroll view (the nearby one in scrollRectNearly), which its tab shows; the tab
			// group "tabGrp" holds the three tabs, found by name.
			LeagueRankingManager manager = Object.FindObjectOfType<LeagueRankingManager>();
			string[] lists = { "toptenRankingList", "nearlyRankingList", "beforeTopTenRankingList" };
			foreach (string field in lists)
			{
				Transform list = (Transform)CompanyField(manager, field);
				Transform view = field == "nearlyRankingList" ? ((ScrollRect)CompanyField(manager, "scrollRectNearly")).transform
					: new GameObject(field.Replace("List", "View")).transform;
				view.SetParent(manager.transform, false);
				list.SetParent(view, false);
			}
			var tabs = new GameObject("tabGrp");
			tabs.transform.SetParent(manager.transform, false);
			foreach (string name in new[] { "common_btn_tab_topTen", "common_btn_tab_nearly", "common_btn_tab_beforeTopten" })
			{
				var tab = new GameObject(name);
				tab.transform.SetParent(tabs.transform, false);
				tab.AddComponent<Image>();
				tab.AddComponent<Button>();
			}
			tabs.AddComponent<game.common.selectTab.SelectTabController>();
			// A row's company button.
			var row = ((GameObject)CompanyField(manager, "rankingListItemPrefab")).GetComponent<RankingListItem>();
			WorkClick(WorkPart(row.gameObject, "companyButton"), (UnityAction)row.OnClickCompanyButton);
		}
		else if (scene == "LegendRanking")
		{
			// The tab group with its two tabs, found by name.
			var tabs = new GameObject("TabGrp");
			tabs.transform.SetParent(Object.FindObjectOfType<LegendRanking>().transform, false);
			foreach (string name in new[] { "tab_yesterday", "tab_total" })
			{
				var tab = new GameObject(name);
				tab.transform.SetParent(tabs.transform, false);
				tab.AddComponent<Image>();
				tab.AddComponent<Button>();
			}
			tabs.AddComponent<game.common.selectTab.SelectTabController>();
			LegendRanking legend = Object.FindObjectOfType<LegendRanking>();
			WorkClick((GameObject)CompanyField(legend, "yesterdayRankingReloadButton"), (UnityAction)legend.OnClickYesterdayRankingReloadButton);
			WorkClick((GameObject)CompanyField(legend, "totalRankingReloadButton"), (UnityAction)legend.OnClickTotalRankingReloadButton);
		}
		else if (scene == "CompanyData")
		{
			// The profile's buttons: the staff list, the company's history, its ranking and the recruit information.
			companyData company = Object.FindObjectOfType<companyData>();
			WorkClick(WorkPart(company.gameObject, "staffListButton"), (UnityAction)company.OnStaffListButtonPressed);
			WorkClick(WorkPart(company.gameObject, "companyTrendButton"), (UnityAction)company.onCompanyTrendButtonPressed);
			WorkClick(WorkPart(company.gameObject, "companyRankingButton"), (UnityAction)company.onCompanyRankingButtonPressed);
			WorkClick(WorkPart(company.gameObject, "recruiteInfoButton"), (UnityAction)company.onRecruiteInfoButtonPressed);
			// The windows' buttons: a staff row's expel button, the ranking's tabs (one per CompanyUserRankingWindow.Tab)
			// and the recruit state's button.
			var staff = ((GameObject)CompanyField(((GameObject)CompanyField(company, "companyStaffListWindowPrefab")).GetComponent<CompanyStaffList>(), "staffItemPrefab")).GetComponent<CompanyStaffListItem>();
			WorkClick((GameObject)CompanyField(staff, "expelButton"), (UnityAction)staff.onExpelButtonPressed);
			var ranking = ((GameObject)CompanyField(company, "companyRankingWindowPrefab")).GetComponent<CompanyUserRankingWindow>();
			foreach (CompanyUserRankingWindow.Tab tab in System.Enum.GetValues(typeof(CompanyUserRankingWindow.Tab)))
				WorkClick(WorkPart(ranking.gameObject, "tab" + tab), (UnityAction<int>)ranking.OnClickTab, (int)tab);
			var recruit = ((GameObject)CompanyField(company, "recruiteInfoPanelPrefab")).GetComponent<recruiteInfoPanel>();
			WorkClick(WorkPart(recruit.gameObject, "recruitStateButton"), (UnityAction)recruit.onRecruitStateButtonPressed);
		}
	}

	// The recruit search reads each choice from its picker button's label; the pickers open their windows on the system UI
	// (no parent of their own). The search button's On Click entry.
	static void ArrangeCompanyRecruit()
	{
		var panel = Object.FindObjectOfType<game.pages.companyRecruit.CompanySearchPanel>();
		foreach (string choice in new[] { "culture", "carrier", "chat", "progress", "userCount" })
		{
			var picker = (Component)CompanyField(panel, choice + "SelectButton");
			Object.DestroyImmediate(((Component)CompanyField(panel, choice + "Text")).gameObject);
			CompanySetField(panel, choice + "Text", picker.GetComponentInChildren<Text>());
			Object.DestroyImmediate(((Component)CompanyField(picker, "parentTransform")).gameObject);
			CompanySetField(picker, "parentTransform", null);
		}
		WorkClick(((Component)CompanyField(CompanyField(panel, "searchButtonController"), "button_")).gameObject, (UnityAction)panel.OnClickSearchButton);
	}

	static object CompanyField(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	static void CompanySetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
