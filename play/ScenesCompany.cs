// Scene arrangements of the company battle, territory, ranking and company scenes: what Unity's scene files held there
// beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Linq;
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
		if (scene == "MyPage")
		{
			// The league window's controllers: its start and end triggers lead to the start and end effects, a ranking row's
			// "my" to the own company's effect; these play once and stay on their last frame.
			EngineHost.TriggerStates["MyPage/start"] = isOn => "LeagueStartEffect";
			EngineHost.TriggerStates["MyPage/end"] = isOn => "LeagueEndEffect";
			EngineHost.TriggerStates["MyPage/my"] = isOn => "myCompany";
			foreach (string state in new[] { "LeagueStartEffect", "LeagueEndEffect", "myCompany" })
				EngineHost.HeldStates.Add("MyPage/" + state);
		}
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
			// The stamp button, and the button of the sub panel (the preset texts' window).
			WorkClick(WorkPart(panel.gameObject, "stampButton"), (UnityAction<int>)chat.onStampButtonDown, 1);
			WorkClick(WorkPart(panel.gameObject, "subPanelButton"), (UnityAction)chat.onShowSubPanel);
			CompanyBackButton(panel.gameObject);
			// The balloons and the preset texts' window are prefabs (see ArrangeCompanyPrefab).
			foreach (string field in new[] { "chatMyBalloonItem", "chatOtherBalloonItem", "staticTextWindow" })
			{
				Object.DestroyImmediate((GameObject)CompanyField(chat, field));
				CompanySetField(chat, field, Resources.Load<GameObject>(field == "staticTextWindow" ? "StaticTextWindow" : "ChatBalloonItemPanel"));
			}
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
			// The result window's controller: its win and lose triggers lead to the result effects, which play once.
			EngineHost.TriggerStates["BattleStatus/win"] = isOn => "ResultWin";
			EngineHost.TriggerStates["BattleStatus/lose"] = isOn => "ResultLose";
			EngineHost.HeldStates.Add("BattleStatus/ResultWin");
			EngineHost.HeldStates.Add("BattleStatus/ResultLose");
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
			// The league guide (its rules page), and the finished league's ranking button, a link to the league ranking.
			WorkClick((GameObject)CompanyField(league, "guidButton"), (UnityAction)league.onRuleButton);
			CompanyLink((GameObject)CompanyField(league, "rankingButton"), "LeagueRanking", "BattleStatus");
			// The event battle's rules button.
			var vendetta = (VendettaInfo)CompanyField(manager, "vendettaInfo");
			WorkClick(WorkPart(vendetta.gameObject, "eventRuleButton"), (UnityAction)vendetta.onShowEventRule);
			// The windows' close buttons: the prize list, the own prize, the battle results; the note window's.
			var prizeList = ((GameObject)CompanyField(manager, "rankingPrizeBoxPrefab")).GetComponent<RankingPrizeWindow>();
			WorkClick(WorkPart(prizeList.gameObject, "closeButton"), (UnityAction)prizeList.onCloseButtonPressed);
			WorkClick(WorkPart(prizes.gameObject, "closeButton"), (UnityAction)prizes.onCloseButtonPressed);
			foreach (string field in new[] { "resultBoxPrefab", "resultTraningBoxPrefab" })
			{
				var result = ((GameObject)CompanyField(manager, field)).GetComponent<BattleResultWindow>();
				WorkClick(WorkPart(result.gameObject, "closeButton"), (UnityAction)result.onCloseButtonPressed);
			}
			var note = ((GameObject)CompanyField(manager, "companyNoteBoxPrefab")).GetComponent<BattleNoteWindow>();
			WorkClick(WorkPart(note.gameObject, "closeButton"), (UnityAction)note.onCloseButtonPressed);
			// The notes are the content of the window's scroll view, which tells the window where it was scrolled.
			var view = (RectTransform)CompanyField(note, "scrollView");
			((RectTransform)CompanyField(note, "content")).SetParent(view, false);
			((Transform)CompanyField(note, "noteList")).SetParent((RectTransform)CompanyField(note, "content"), false);
			view.gameObject.AddComponent<ScrollRect>().onValueChanged.AddPersistentListener((UnityAction<Vector2>)note.onValueChange);
			// A member's note is a button: it closes the window and opens that member's license card.
			var member = ((GameObject)CompanyField(note, "NotePrefab")).GetComponent<NoteData>();
			WorkClick(member.gameObject, (UnityAction)member.onNode);
			CompanyLink(member.gameObject, "License", "BattleStatus");
			// The rival company's staff list window (a row without notes opens it).
			var staffWindow = (GameObject)CompanyField(manager, "companyStaffWindowPrefab");
			staffWindow.AddComponent<CompanyStaffList>();
			CompanyStaffWindow(staffWindow);
		}
		else if (scene == "KunitoriStatus")
		{
			// Each route of the map is a model whose first child holds the "Grid" mesh that takes the route's material;
			// the three gauge materials are assets of the scene.
			// The map has five routes for each of its areas (mapTargets: 関東, 中部, 関西).
			BattleStatusController controller = Object.FindObjectOfType<BattleStatusController>();
			for (int i = 3; i < controller.mapTargets.Length; i++)
				Object.DestroyImmediate(controller.mapTargets[i]);
			controller.mapTargets = controller.mapTargets.Take(3).ToArray();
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
			// Each tab's On Click entries: the group's choice and the list it shows; the previous top 10's tab is the one
			// the manager hides when there is no previous ranking.
			var tabs = new GameObject("tabGrp");
			tabs.transform.SetParent(manager.transform, false);
			var select = tabs.AddComponent<game.common.selectTab.SelectTabController>();
			string[] names = { "common_btn_tab_topTen", "common_btn_tab_nearly", "common_btn_tab_beforeTopten" };
			UnityAction[] shows = { manager.OnClickToptenListTab, manager.OnClickNearlyListTab, manager.OnClickBeforeToptenListTab };
			for (int i = 0; i < names.Length; i++)
				CompanyTab(tabs, names[i], select, shows[i]);
			Object.DestroyImmediate((GameObject)CompanyField(manager, "beforeTopTenRankingTab"));
			CompanySetField(manager, "beforeTopTenRankingTab", tabs.transform.Find("common_btn_tab_beforeTopten").gameObject);
			// A row's company button; the prize list's button and its window's close.
			var row = ((GameObject)CompanyField(manager, "rankingListItemPrefab")).GetComponent<RankingListItem>();
			WorkClick(WorkPart(row.gameObject, "companyButton"), (UnityAction)row.OnClickCompanyButton);
			WorkClick(WorkPart(manager.gameObject, "rankingPrizeButton"), (UnityAction)manager.ViewRankingPrizeWindow);
			CompanyBackButton(manager.gameObject);
			var prizeList = ((GameObject)CompanyField(manager, "rankingPrizeBoxPrefab")).GetComponent<RankingPrizeWindow>();
			WorkClick(WorkPart(prizeList.gameObject, "closeButton"), (UnityAction)prizeList.onCloseButtonPressed);
		}
		else if (scene == "LegendRanking")
		{
			// The tab group with its two tabs, found by name; each tab's On Click entries: the group's choice and the list.
			LegendRanking legend = Object.FindObjectOfType<LegendRanking>();
			var tabs = new GameObject("TabGrp");
			tabs.transform.SetParent(legend.transform, false);
			var select = tabs.AddComponent<game.common.selectTab.SelectTabController>();
			CompanyTab(tabs, "tab_yesterday", select, legend.OnClickYesterdayTab);
			CompanyTab(tabs, "tab_total", select, legend.OnClickTotalTab);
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
			CompanyStaffWindow((GameObject)CompanyField(company, "companyStaffListWindowPrefab"));
			var ranking = ((GameObject)CompanyField(company, "companyRankingWindowPrefab")).GetComponent<CompanyUserRankingWindow>();
			foreach (CompanyUserRankingWindow.Tab tab in System.Enum.GetValues(typeof(CompanyUserRankingWindow.Tab)))
				WorkClick(WorkPart(ranking.gameObject, "tab" + tab), (UnityAction<int>)ranking.OnClickTab, (int)tab);
			WorkClick(WorkPart(ranking.gameObject, "closeButton"), (UnityAction)ranking.onCloseButtonPressed);
			// The history's more and close buttons.
			var history = ((GameObject)CompanyField(company, "companyHistoryViewPanelPrefab")).GetComponent<companyHistoryViewPanel>();
			WorkClick((GameObject)CompanyField(history, "moreButton"), (UnityAction)history.onMoreButtonPressed);
			WorkClick(WorkPart(history.gameObject, "closeButton"), (UnityAction)history.onCloseButtonPressed);
			// The recruit window: an officer's edit panel holds the name and comment fields with their save buttons and
			// the recruit state's button; the apply and close buttons.
			var recruit = ((GameObject)CompanyField(company, "recruiteInfoPanelPrefab")).GetComponent<recruiteInfoPanel>();
			GameObject edit = (GameObject)CompanyField(recruit, "editPanel");
			foreach (string field in new[] { "companyNameInput", "commentInput" })
				((Component)CompanyField(recruit, field)).transform.SetParent(edit.transform, false);
			WorkClick(WorkPart(edit, "companyNameSaveButton"), (UnityAction)recruit.onCompanyNameSaveButtonPressed);
			WorkClick(WorkPart(edit, "commentSaveButton"), (UnityAction)recruit.onCommentSaveButtonPressed);
			WorkClick(WorkPart(edit, "recruitStateButton"), (UnityAction)recruit.onRecruitStateButtonPressed);
			WorkClick((GameObject)CompanyField(recruit, "applyButton"), (UnityAction)recruit.onApplyButtonPressed);
			WorkClick(WorkPart(recruit.gameObject, "closeButton"), (UnityAction)recruit.onCloseButtonPressed);
			// The back button, and the company chat's button (a link to the chat, shown for the own company).
			BackButton back = (BackButton)CompanyField(company, "backButton");
			WorkClick(back.gameObject, (UnityAction)back.OnBack);
			CompanyLink((GameObject)CompanyField(company, "companyChatButtonObject"), "CompanyChat", "CompanyData");
		}
	}

	// The company screens' prefabs made from their scripts' names.
	static void ArrangeCompanyPrefab(GameObject prefab)
	{
		// The preset texts' window: one button a phrase, showing it, and the close button.
		foreach (StaticTextWindow phrases in prefab.GetComponents<StaticTextWindow>())
		{
			foreach (Button blank in (Button[])CompanyField(phrases, "textButtons"))
				if (blank != null)
					Object.DestroyImmediate(blank.gameObject);
			string[] texts = { "よろしく！", "おつかれさまです！", "バトル行くぞ！" };
			CompanySetField(phrases, "textButtons", texts.Select((text, i) => UiButton(prefab.transform, "textButton" + (i + 1), text)).ToArray());
			if ((Button)CompanyField(phrases, "closeButton") == null)
				CompanySetField(phrases, "closeButton", UiButton(prefab.transform, "closeButton", ""));
		}
		// MyPage's league window: the digit sprites of the days left, five ranking rows for a running league and five for
		// an ended one, and the close buttons (one each) that the window enables once the own row has played.
		foreach (LeagueEffect league in prefab.GetComponents<LeagueEffect>())
		{
			CompanySetField(league, "numberImageList", CompanyDigits());
			foreach (string field in new[] { "rankingPanelAnimes", "endRankingPanelAnimes" })
				CompanySetField(league, field, Enumerable.Range(1, 5).Select(i => WorkPart(prefab, field + i).AddComponent<LeagueEffectRankingItem>()).ToList());
			foreach (string field in new[] { "closeButton", "closeButtonEnd" })
				WorkClick(((Component)CompanyField(CompanyField(league, field), "button_")).gameObject, (UnityAction)league.OnCloseButton);
		}
		// MyPage's event battle window: the digit sprites and the close button.
		foreach (VendettaEventEffect vendetta in prefab.GetComponents<VendettaEventEffect>())
		{
			CompanySetField(vendetta, "numberImageList", CompanyDigits());
			WorkClick(WorkPart(prefab, "closeButton"), (UnityAction)vendetta.OnCloseButton);
		}
		// A chat balloon's avatar icon opens that member's license card.
		foreach (ChatBalloonItemPanel balloon in prefab.GetComponents<ChatBalloonItemPanel>())
		{
			var icon = ((Image)CompanyField(balloon, "avatarImage")).gameObject;
			WorkClick(icon, (UnityAction)balloon.OnClickPanelIcon);
			CompanyLink(icon, "License", "CompanyChat");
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
		// The result list shows the panel's searches; a row is the button of its company, the more button fetches the
		// next page.
		var results = Object.FindObjectOfType<game.pages.companyRecruit.CompanySearchResultList>();
		Object.DestroyImmediate(((Component)CompanyField(results, "searchPanel")).gameObject);
		CompanySetField(results, "searchPanel", panel);
		var row = ((GameObject)CompanyField(results, "companyItemPrefab")).GetComponent<game.pages.companyRecruit.CompanySearchResultItem>();
		WorkClick(row.gameObject, (UnityAction)row.OnClickCompanyButton);
		WorkClick((GameObject)CompanyField(results, "moreButton"), (UnityAction)results.onMoreButtonPressed);
	}

	// The digits 0 to 9 (blank art).
	static System.Collections.Generic.List<Sprite> CompanyDigits()
	{
		return Enumerable.Range(0, 10).Select(i => new Sprite { name = "number" + i }).ToList();
	}

	// The screen's back button (the scenes opened by a link go back to where it was followed).
	static void CompanyBackButton(GameObject screen)
	{
		var back = WorkPart(screen, "backButton").AddComponent<BackButton>();
		WorkClick(back.gameObject, (UnityAction)back.OnBack);
	}

	// A tab of a tab group, found by name: its On Click entries tell the group and show the tab's list.
	static void CompanyTab(GameObject group, string name, game.common.selectTab.SelectTabController select, UnityAction show)
	{
		var tab = new GameObject(name);
		tab.transform.SetParent(group.transform, false);
		tab.AddComponent<Image>();
		WorkClick(tab, (UnityAction<GameObject>)select.OnClick, tab);
		WorkClick(tab, show);
	}

	// A company staff list window's buttons: a row's expel button, the more and close buttons.
	static void CompanyStaffWindow(GameObject window)
	{
		var list = window.GetComponent<CompanyStaffList>();
		var row = ((GameObject)CompanyField(list, "staffItemPrefab")).GetComponent<CompanyStaffListItem>();
		WorkClick((GameObject)CompanyField(row, "expelButton"), (UnityAction)row.onExpelButtonPressed);
		WorkClick((GameObject)CompanyField(list, "moreButton"), (UnityAction)list.onMoreButtonPressed);
		WorkClick(WorkPart(window, "closeButton"), (UnityAction)list.onCloseButtonPressed);
	}

	// A button linking to a scene, which goes back to the given one.
	static void CompanyLink(GameObject button, string scene, string back)
	{
		Own(button, null);
		var link = button.AddComponent<LinkButton>();
		link.SceneName = scene;
		link.BackSceneName = back;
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
