// Scene arrangements of the company battle, territory, ranking and company scenes: what Unity's scene files held there
// beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Linq;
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
			WorkClick(((Component)Field(Field(chat, "sendMessageButton"), "button_")).gameObject, (UnityAction)chat.OnPostButtonDown);
			// The stamp button, and the button of the sub panel (the preset texts' window).
			WorkClick(Part(panel.gameObject, "stampButton"), (UnityAction<int>)chat.onStampButtonDown, 1);
			WorkClick(Part(panel.gameObject, "subPanelButton"), (UnityAction)chat.onShowSubPanel);
			Back(panel.transform);
			// The balloons and the preset texts' window are prefabs (see ArrangeCompanyPrefab).
			foreach (string field in new[] { "chatMyBalloonItem", "chatOtherBalloonItem", "staticTextWindow" })
			{
				Object.DestroyImmediate((GameObject)Field(chat, field));
				SetField(chat, field, Resources.Load<GameObject>(field == "staticTextWindow" ? "StaticTextWindow" : "ChatBalloonItemPanel"));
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
				var list = ((GameObject)Field(manager, field)).GetComponent<ScheduleList>();
				var row = ((GameObject)Field(list, "schedulePrefab")).GetComponent<Schedule>();
				var labels = new GameObject[5];
				for (int i = 0; i < labels.Length; i++)
				{
					labels[i] = new GameObject("match" + (i + 1));
					labels[i].transform.SetParent(row.transform, false);
				}
				SetField(row, "battleTextMatch", labels);
				// The row's note, opponent, battle log and details buttons.
				WorkClick((GameObject)Field(row, "noteButtonOn"), (UnityAction)row.OnClickNoteButton);
				WorkClick(Part(row.gameObject, "enemyCompanyButton"), (UnityAction)row.OnclickEnemyCompanyButton);
				WorkClick((GameObject)Field(row, "historyButton"), (UnityAction)row.OnClickLogButton);
				WorkClick((GameObject)Field(row, "accordionButton"), (UnityAction)row.OnClickAccordionButton);
			}
			// The absentee window holds one slot per battle of the day (two, at 12:00 and 21:00).
			var window = ((GameObject)Field(manager, "missConfBoxPrefab")).GetComponent<BattleSettingManager>();
			var slots = (GameObject[])Field(window, "ketsujo");
			for (int i = 2; i < slots.Length; i++)
				Object.DestroyImmediate(slots[i]);
			SetField(window, "ketsujo", new[] { slots[0], slots[1] });
			// Each slot's "do" and "don't" buttons (the lit one of each pair is only a mark), the window's close button.
			foreach (GameObject slot in new[] { slots[0], slots[1] })
			{
				var setting = slot.GetComponent<BattleSetting>();
				WorkClick((GameObject)Field(setting, "doButtonOff"), (UnityAction<bool>)setting.OnClickKetsujoButton, true);
				WorkClick((GameObject)Field(setting, "dontButtonOff"), (UnityAction<bool>)setting.OnClickKetsujoButton, false);
			}
			WorkClick(Part(window.gameObject, "closeButton"), (UnityAction)window.OnClickCloseButton);
			// The battle log window's close button (its page buttons are the paging's own).
			var log = ((GameObject)Field(manager, "battleLogWindowPrefab")).GetComponent<BattleLogManager>();
			WorkClick(Part(log.gameObject, "closeButton"), (UnityAction)log.onCloseButtonPressed);
			var prizes = ((GameObject)Field(manager, "myPrizeBoxPrefab")).GetComponent<RankingMyPrizeWindow>();
			WorkClick((GameObject)Field(prizes, "receiveButton"), (UnityAction)prizes.OnClickReceiveButton);
			// The On Click entries: the battle button, each own-company panel's company and sit-out buttons, the league
			// panel's prize list and prize receipt buttons.
			WorkClick((GameObject)Field(manager, "battleButton"), (UnityAction)manager.OnClickBattleSceneButton);
			foreach (string field in new[] { "ownCompanyNormal", "ownCompanyLeague" })
			{
				var own = ((GameObject)Field(manager, field)).GetComponent<OwnCompany>();
				WorkClick(Part(own.gameObject, "companyButton"), (UnityAction)own.OnClickCompanyButton);
				WorkClick(Part(own.gameObject, "ketsujoButton"), (UnityAction)own.OnClickKetsujoButton);
			}
			var league = ((GameObject)Field(manager, "leagueInfoObj")).GetComponent<LeagueInfo>();
			WorkClick((GameObject)Field(league, "prizeListButton"), (UnityAction)league.OnClickRankingPrizeButton);
			WorkClick((GameObject)Field(league, "myPrizeReceiveButton"), (UnityAction)league.OnClickMyPrizeReceiveButton);
			// The league guide (its rules page), and the finished league's ranking button, a link to the league ranking.
			WorkClick((GameObject)Field(league, "guidButton"), (UnityAction)league.onRuleButton);
			Link((GameObject)Field(league, "rankingButton"), "LeagueRanking", "BattleStatus");
			// The event battle's rules button.
			var vendetta = (VendettaInfo)Field(manager, "vendettaInfo");
			WorkClick(Part(vendetta.gameObject, "eventRuleButton"), (UnityAction)vendetta.onShowEventRule);
			// The windows' close buttons: the prize list, the own prize, the battle results; the note window's.
			var prizeList = ((GameObject)Field(manager, "rankingPrizeBoxPrefab")).GetComponent<RankingPrizeWindow>();
			WorkClick(Part(prizeList.gameObject, "closeButton"), (UnityAction)prizeList.onCloseButtonPressed);
			WorkClick(Part(prizes.gameObject, "closeButton"), (UnityAction)prizes.onCloseButtonPressed);
			foreach (string field in new[] { "resultBoxPrefab", "resultTraningBoxPrefab" })
			{
				var result = ((GameObject)Field(manager, field)).GetComponent<BattleResultWindow>();
				WorkClick(Part(result.gameObject, "closeButton"), (UnityAction)result.onCloseButtonPressed);
			}
			var note = ((GameObject)Field(manager, "companyNoteBoxPrefab")).GetComponent<BattleNoteWindow>();
			WorkClick(Part(note.gameObject, "closeButton"), (UnityAction)note.onCloseButtonPressed);
			// The notes are the content of the window's scroll view, which tells the window where it was scrolled.
			var view = (RectTransform)Field(note, "scrollView");
			((RectTransform)Field(note, "content")).SetParent(view, false);
			((Transform)Field(note, "noteList")).SetParent((RectTransform)Field(note, "content"), false);
			view.gameObject.AddComponent<ScrollRect>().onValueChanged.AddPersistentListener((UnityAction<Vector2>)note.onValueChange);
			// A member's note is a button: it closes the window and opens that member's license card.
			var member = ((GameObject)Field(note, "NotePrefab")).GetComponent<NoteData>();
			WorkClick(member.gameObject, (UnityAction)member.onNode);
			Link(member.gameObject, "License", "BattleStatus");
			// The rival company's staff list window (a row without notes opens it).
			var staffWindow = (GameObject)Field(manager, "companyStaffWindowPrefab");
			staffWindow.AddComponent<CompanyStaffList>();
			CompanyStaffWindow(staffWindow);
			Back(manager.transform);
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
				WorkClick(Part(controller.areaSelectPanel, "areaButton" + (i + 1)), (UnityAction<int>)controller.onSelectArea, i + 1);
			WorkClick(controller.itemPrefab, (UnityAction)controller.itemPrefab.GetComponent<BattleStatusListItem>().onTap);
			new GameObject("Canvas").AddComponent<Canvas>();
			Back(controller.transform);
		}
		else if (scene == "LeagueRanking")
		{
			// Each list sits in its own scroll view (the nearby one in scrollRectNearly), which its tab shows; the tab
			// group "tabGrp" holds the three tabs, found by name.
			LeagueRankingManager manager = Object.FindObjectOfType<LeagueRankingManager>();
			string[] lists = { "toptenRankingList", "nearlyRankingList", "beforeTopTenRankingList" };
			foreach (string field in lists)
			{
				Transform list = (Transform)Field(manager, field);
				Transform view = field == "nearlyRankingList" ? ((ScrollRect)Field(manager, "scrollRectNearly")).transform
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
			Object.DestroyImmediate((GameObject)Field(manager, "beforeTopTenRankingTab"));
			SetField(manager, "beforeTopTenRankingTab", tabs.transform.Find("common_btn_tab_beforeTopten").gameObject);
			// A row's company button; the prize list's button and its window's close.
			var row = ((GameObject)Field(manager, "rankingListItemPrefab")).GetComponent<RankingListItem>();
			WorkClick(Part(row.gameObject, "companyButton"), (UnityAction)row.OnClickCompanyButton);
			WorkClick(Part(manager.gameObject, "rankingPrizeButton"), (UnityAction)manager.ViewRankingPrizeWindow);
			Back(manager.transform);
			var prizeList = ((GameObject)Field(manager, "rankingPrizeBoxPrefab")).GetComponent<RankingPrizeWindow>();
			WorkClick(Part(prizeList.gameObject, "closeButton"), (UnityAction)prizeList.onCloseButtonPressed);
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
			WorkClick((GameObject)Field(legend, "yesterdayRankingReloadButton"), (UnityAction)legend.OnClickYesterdayRankingReloadButton);
			WorkClick((GameObject)Field(legend, "totalRankingReloadButton"), (UnityAction)legend.OnClickTotalRankingReloadButton);
			Back(legend.transform);
		}
		else if (scene == "CompanyData")
		{
			// The profile's buttons: the staff list, the company's history, its ranking and the recruit information.
			companyData company = Object.FindObjectOfType<companyData>();
			WorkClick(Part(company.gameObject, "staffListButton"), (UnityAction)company.OnStaffListButtonPressed);
			WorkClick(Part(company.gameObject, "companyTrendButton"), (UnityAction)company.onCompanyTrendButtonPressed);
			WorkClick(Part(company.gameObject, "companyRankingButton"), (UnityAction)company.onCompanyRankingButtonPressed);
			WorkClick(Part(company.gameObject, "recruiteInfoButton"), (UnityAction)company.onRecruiteInfoButtonPressed);
			// The windows' buttons: a staff row's expel button, the ranking's tabs (one per CompanyUserRankingWindow.Tab)
			// and the recruit state's button.
			CompanyStaffWindow((GameObject)Field(company, "companyStaffListWindowPrefab"));
			var ranking = ((GameObject)Field(company, "companyRankingWindowPrefab")).GetComponent<CompanyUserRankingWindow>();
			foreach (CompanyUserRankingWindow.Tab tab in System.Enum.GetValues(typeof(CompanyUserRankingWindow.Tab)))
				WorkClick(Part(ranking.gameObject, "tab" + tab), (UnityAction<int>)ranking.OnClickTab, (int)tab);
			WorkClick(Part(ranking.gameObject, "closeButton"), (UnityAction)ranking.onCloseButtonPressed);
			// The history's more and close buttons.
			var history = ((GameObject)Field(company, "companyHistoryViewPanelPrefab")).GetComponent<companyHistoryViewPanel>();
			WorkClick((GameObject)Field(history, "moreButton"), (UnityAction)history.onMoreButtonPressed);
			WorkClick(Part(history.gameObject, "closeButton"), (UnityAction)history.onCloseButtonPressed);
			// The recruit window: an officer's edit panel holds the name and comment fields with their save buttons and
			// the recruit state's button; the apply and close buttons.
			var recruit = ((GameObject)Field(company, "recruiteInfoPanelPrefab")).GetComponent<recruiteInfoPanel>();
			GameObject edit = (GameObject)Field(recruit, "editPanel");
			foreach (string field in new[] { "companyNameInput", "commentInput" })
				((Component)Field(recruit, field)).transform.SetParent(edit.transform, false);
			WorkClick(Part(edit, "companyNameSaveButton"), (UnityAction)recruit.onCompanyNameSaveButtonPressed);
			WorkClick(Part(edit, "commentSaveButton"), (UnityAction)recruit.onCommentSaveButtonPressed);
			WorkClick(Part(edit, "recruitStateButton"), (UnityAction)recruit.onRecruitStateButtonPressed);
			WorkClick((GameObject)Field(recruit, "applyButton"), (UnityAction)recruit.onApplyButtonPressed);
			WorkClick(Part(recruit.gameObject, "closeButton"), (UnityAction)recruit.onCloseButtonPressed);
			// The back button, and the company chat's button (a link to the chat, shown for the own company).
			BackButton back = (BackButton)Field(company, "backButton");
			WorkClick(back.gameObject, (UnityAction)back.OnBack);
			Link((GameObject)Field(company, "companyChatButtonObject"), "CompanyChat", "CompanyData");
		}
	}

	// The company screens' prefabs made from their scripts' names.
	static void ArrangeCompanyPrefab(GameObject prefab)
	{
		// The preset texts' window: one button a phrase, showing it, and the close button.
		foreach (StaticTextWindow phrases in prefab.GetComponents<StaticTextWindow>())
		{
			foreach (Button blank in (Button[])Field(phrases, "textButtons"))
				if (blank != null)
					Object.DestroyImmediate(blank.gameObject);
			string[] texts = { "よろしく！", "おつかれさまです！", "バトル行くぞ！" };
			SetField(phrases, "textButtons", texts.Select((text, i) => UiButton(prefab.transform, "textButton" + (i + 1), text)).ToArray());
			if ((Button)Field(phrases, "closeButton") == null)
				SetField(phrases, "closeButton", UiButton(prefab.transform, "closeButton", ""));
		}
		// MyPage's league window: the digit sprites of the days left, five ranking rows for a running league and five for
		// an ended one, and the close buttons (one each) that the window enables once the own row has played.
		foreach (LeagueEffect league in prefab.GetComponents<LeagueEffect>())
		{
			SetField(league, "numberImageList", CompanyDigits());
			foreach (string field in new[] { "rankingPanelAnimes", "endRankingPanelAnimes" })
				SetField(league, field, Enumerable.Range(1, 5).Select(i => Part(prefab, field + i).AddComponent<LeagueEffectRankingItem>()).ToList());
			foreach (string field in new[] { "closeButton", "closeButtonEnd" })
				WorkClick(((Component)Field(Field(league, field), "button_")).gameObject, (UnityAction)league.OnCloseButton);
		}
		// MyPage's event battle window: the digit sprites and the close button.
		foreach (VendettaEventEffect vendetta in prefab.GetComponents<VendettaEventEffect>())
		{
			SetField(vendetta, "numberImageList", CompanyDigits());
			WorkClick(Part(prefab, "closeButton"), (UnityAction)vendetta.OnCloseButton);
		}
		// A chat balloon's avatar icon opens that member's license card.
		foreach (ChatBalloonItemPanel balloon in prefab.GetComponents<ChatBalloonItemPanel>())
		{
			var icon = ((Image)Field(balloon, "avatarImage")).gameObject;
			WorkClick(icon, (UnityAction)balloon.OnClickPanelIcon);
			Link(icon, "License", "CompanyChat");
		}
	}

	// The recruit search reads each choice from its picker button's label; the pickers open their windows on the system UI
	// (no parent of their own). The search button's On Click entry.
	static void ArrangeCompanyRecruit()
	{
		var panel = Object.FindObjectOfType<game.pages.companyRecruit.CompanySearchPanel>();
		foreach (string choice in new[] { "culture", "carrier", "chat", "progress", "userCount" })
		{
			var picker = (Component)Field(panel, choice + "SelectButton");
			Object.DestroyImmediate(((Component)Field(panel, choice + "Text")).gameObject);
			SetField(panel, choice + "Text", picker.GetComponentInChildren<Text>());
			Object.DestroyImmediate(((Component)Field(picker, "parentTransform")).gameObject);
			SetField(picker, "parentTransform", null);
		}
		WorkClick(((Component)Field(Field(panel, "searchButtonController"), "button_")).gameObject, (UnityAction)panel.OnClickSearchButton);
		// The result list shows the panel's searches; a row is the button of its company, the more button fetches the
		// next page.
		var results = Object.FindObjectOfType<game.pages.companyRecruit.CompanySearchResultList>();
		Object.DestroyImmediate(((Component)Field(results, "searchPanel")).gameObject);
		SetField(results, "searchPanel", panel);
		var row = ((GameObject)Field(results, "companyItemPrefab")).GetComponent<game.pages.companyRecruit.CompanySearchResultItem>();
		WorkClick(row.gameObject, (UnityAction)row.OnClickCompanyButton);
		WorkClick((GameObject)Field(results, "moreButton"), (UnityAction)results.onMoreButtonPressed);
		Back(panel.transform);
	}

	// The digits 0 to 9 (blank art).
	static System.Collections.Generic.List<Sprite> CompanyDigits()
	{
		return Enumerable.Range(0, 10).Select(i => new Sprite { name = "number" + i }).ToList();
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
		var row = ((GameObject)Field(list, "staffItemPrefab")).GetComponent<CompanyStaffListItem>();
		WorkClick((GameObject)Field(row, "expelButton"), (UnityAction)row.onExpelButtonPressed);
		WorkClick((GameObject)Field(list, "moreButton"), (UnityAction)list.onMoreButtonPressed);
		WorkClick(Part(window, "closeButton"), (UnityAction)list.onCloseButtonPressed);
	}
}
