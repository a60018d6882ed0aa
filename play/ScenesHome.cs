// Scene arrangements of the home scenes (MyPage, Menu, settings, friends, license card) and their windows' prefabs
// (login bonus, mission detail): what Unity's scene and prefab files held there beyond the engine stand-in's wiring
// rules, where the code relies on it, including the buttons' On Click entries (see Scenes.Arrange).
using System.Collections.Generic;
using game.common.banner;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeHome(string scene)
	{
		if (scene == "MyPage")
		{
			// The road scenery under the 3D view's environment controller, found by name at its Start.
			foreach (EnvController env in Object.FindObjectsOfType<EnvController>())
				Scenery(env);
			var missionWindow = ((GameObject)Field(Object.FindObjectOfType<NewArrivedMenu>(), "missionWindowPrefab")).GetComponent<MissionWindow>();
			// The mission lists hold the MissionItem row prefab (an asset of its own, wired in full); its progress gauge
			// sits in a frame that the row hides once the mission is achieved, its claimed stamp is hidden until the row shows it.
			var row = Resources.Load<GameObject>("MissionItem");
			((GameObject)Field(row.GetComponent<MissionItem>(), "staticStamp")).SetActive(false);
			var gauge = ((Component)Field(row.GetComponent<MissionItem>(), "progressGauge")).transform;
			if (gauge.parent == row.transform)
				gauge.SetParent(Part(row, "progressGaugeFrame").transform, false);
			foreach (string list in new[] { "dailyMission", "normalMission" })
				SetField(Field(missionWindow, list), "missionItemPrefab", row);
			// Its tabs are the buttons DairyButton and NormalButton, each handing itself to the tab controller; the daily
			// tab is the one selected at first.
			var tabs = (SelectTabController)Field(missionWindow, "tabs");
			Object.DestroyImmediate((GameObject)Field(tabs, "selectedButton"));
			foreach (string tab in new[] { "dailyMissionTab", "normalMissionTab" })
			{
				var button = (Button)Field(missionWindow, tab);
				button.name = tab == "dailyMissionTab" ? "DairyButton" : "NormalButton";
				button.transform.SetParent(tabs.transform, false);
				button.onClick.AddPersistentListener((UnityAction<GameObject>)tabs.OnClick, button.gameObject);
			}
			SetField(tabs, "selectedButton", ((Button)Field(missionWindow, "dailyMissionTab")).gameObject);
			// An event banner is a button following its link (the parallax panel's button and link are the banner's own).
			var banners = (BannerView)Field(Object.FindObjectOfType<Mypage>(), "eventBannerView");
			var banner = (GameObject)Field(banners, "nodePrefab");
			var parallax = banner.AddComponent<BannerPanelparallax>();
			foreach (string field in new[] { "button", "linkButton" })
				Object.DestroyImmediate(((Component)Field(parallax, field)).gameObject);
			SetField(parallax, "button", Own(banner, null));
			SetField(parallax, "linkButton", banner.AddComponent<LinkButton>());
			// The home menu's buttons; the equip-point button's link leads to the equipment points.
			var menu = Object.FindObjectOfType<NewArrivedMenu>();
			HomeButton(menu, "buttonMain", menu.OnMainButtonPressed);
			HomeButton(menu, "buttonPresent", menu.OnPresentButtonPressed);
			Link(HomeButton(menu, "buttonEquipPoint", menu.OnEquipPointButtonPressed), "EquipmentPointMain");
			HomeButton(menu, "buttonSalary", menu.OnSalaryButtonPressed);
			HomeButton(menu, "buttonNotification", menu.OnNoticeButtonDown);
			HomeButton(menu, "buttonLoginBonus", menu.OnLoginBonusPressed);
			HomeButton(menu, "buttonDecofriend", menu.OnDecofriendButtonPressed);
			HomeButton(menu, "missonButton", menu.onMissonButtonClicked);
			// The scene's links to the main screens (the summon girl's button is the page's own field) and the battle
			// button; the page's button manager holds them disabled until the page is ready (but the summon girl's, which
			// the page enables itself for a player with a summon girl).
			var page = Object.FindObjectOfType<Mypage>();
			var links = (List<game.common.button.ButtonController>)Field(Field(page, "buttonManager_"), "initializeConnectedDisableButtons_");
			var targets = new (string name, string scene)[] { ("garageLinkButton", "GarageTop"), ("gachaLinkButton", "GachaTop"),
				("workLinkButton", "AreaRouteSelect"), ("pvpLinkButton", "PvP_top"), ("shopLinkButton", "ItemShop"), ("menuLinkButton", "Menu"),
				(((Button)Field(page, "summonGirlButton")).name, "SummonGirlMain"), ("battleButton", null) };
			foreach (var (name, target) in targets)
			{
				GameObject go = page.transform.Find(name)?.gameObject ?? Part(page, name);
				Button button = Own(go, target == null ? page.OnClickBattleButton : (UnityAction)null);
				if (target != null)
					Link(go, target);
				if (name == ((Button)Field(page, "summonGirlButton")).name)
					continue;
				var controller = go.AddComponent<game.common.button.ButtonController>();
				SetField(controller, "button_", button);
				links.Add(controller);
			}
			// The flick gesture on the 3D view hands each flick's direction to the view.
			var view = (Mypage3D)Field(Object.FindObjectOfType<Mypage>(), "mypage3d");
			view.gameObject.AddComponent<FlickGesture>().Flicked += (sender, flick) => view.flickDirection = flick.Direction;
			// Its warnings are hidden until it shows one.
			foreach (string alert in new[] { "leftAlert", "rightAlert" })
				((GameObject)Field(view, alert)).SetActive(false);
		}
		if (scene == "Setting")
		{
			// The list scrolls once the screen's opening animation has played (its clip's end event); the save button.
			var setting = Object.FindObjectOfType<Setting>();
			setting.scrollRect.vertical = false;
			EngineHost.StateEndEvents["Setting/SettingUIAnim"] = go => go.GetComponent<Setting>().OnAnimationComplete();
			EngineHost.SetIntroState(setting.gameObject.AddComponent<Animator>(), "SettingUIAnim");
			UiButton(setting.transform, "saveButton", "").onClick.AddPersistentListener((UnityAction)setting.OnSave);
			Back(setting.transform);
			// Each row's on and off buttons switch it.
			foreach (SettingToggleCell cell in Object.FindObjectsOfType<SettingToggleCell>())
			{
				cell.onButton.onClick.AddPersistentListener((UnityAction<bool>)cell.OnToggle, true);
				cell.offButton.onClick.AddPersistentListener((UnityAction<bool>)cell.OnToggle, false);
			}
		}
		if (scene == "License")
		{
			// The own card's comment is typed into its field and saved with the edit button; the way back.
			var card = Object.FindObjectOfType<License>();
			HomeButton(card, "commentEditButton", card.OnUpdateComment);
			Back(card.transform);
		}
		if (scene == "MyPage" || scene == "FriendsTop")
		{
			// The friends window and its lists hold the Friend row prefab.
			var lists = new System.Collections.Generic.List<Component>(Resources.Load<GameObject>("Friends").GetComponentsInChildren<Component>(true));
			lists.AddRange(Object.FindObjectsOfType<Friends>());
			lists.AddRange(Object.FindObjectsOfType<SearchFriends>());
			lists.AddRange(Object.FindObjectsOfType<WaitingFriends>());
			foreach (Component c in lists)
				if (c is Friends || c is SearchFriends || c is WaitingFriends)
					SetField(c, "friendsPrefab", Resources.Load<GameObject>("Friend"));
			// The search's fields show their text on the search's parameter texts and tell it of each change; its
			// buttons' On Click entries.
			foreach (Component c in lists)
				if (c is SearchFriends search && ((InputField)Field(search, "userIdInput")).textComponent == null)
				{
					SearchField(search, "userIdInput", "userIdParameter").onValueChanged.AddPersistentListener((UnityAction)search.OnUserIdChanged);
					SearchField(search, "userNameInput", "userNameParameter").onValueChanged.AddPersistentListener((UnityAction)search.OnSearchParameterChanged);
					SearchButton(search, "userIdSerchButton").onClick.AddPersistentListener((UnityAction)search.OnSearchFriendsByUserId);
					SearchButton(search, "serchButton").onClick.AddPersistentListener((UnityAction)search.OnSearchFriendsButton);
					((GameObject)Field(search, "moreViewButton")).GetComponent<Button>().onClick.AddPersistentListener((UnityAction)search.onMoreViewButton);
					// The "no result" panels are hidden until a search finds nobody.
					foreach (string panel in new[] { "noFriendsSearched", "noFriendsSearchedByUserId" })
						((GameObject)Field(search, panel)).SetActive(false);
				}
			// Each list sits on its tab's page, which the tab's button shows.
			foreach (Component c in lists)
				if (c is Friends friends && ((GameObject)Field(friends, "myFriendsList")).transform.parent == friends.transform)
				{
					FriendsTab(friends, "myFriendsTab", (GameObject)Field(friends, "myFriendsList"), friends.OnMyFriendsTab);
					FriendsTab(friends, "pendingFriendsTab", (GameObject)Field(friends, "pendingFriendsList"), friends.OnPendingFriendsTab);
					FriendsTab(friends, "waitingFriendsTab", ((Component)Field(friends, "waitingFriends")).gameObject, friends.OnWaitingFriendsTab);
					FriendsTab(friends, "searchFriendsTab", ((Component)Field(friends, "searchFriends")).gameObject, friends.OnSearchFriendsTab);
					UiButton(friends.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)friends.OnCloseButton);
				}
			// In the FriendsTop scene the close button also goes back to the screen that opened it.
			if (scene == "FriendsTop")
				foreach (Friends top in Object.FindObjectsOfType<Friends>())
				{
					GameObject close = top.transform.Find("closeButton").gameObject;
					close.GetComponent<Button>().onClick.AddPersistentListener((UnityAction)close.AddComponent<BackButton>().OnBack);
				}
		}
	}

	// The Menu scene, arranged before its objects wake (the migration close button reads a banner command in Awake).
	static void ArrangeHomeBuilt(string scene)
	{
		if (scene != "Menu")
			return;
		// The menu's buttons: the license card and friends (each hands its parcel, then its link opens the scene),
		// settings, the badge and medal exchanges, debug, help (its page), Lobi and the cache clear.
		var menu = Object.FindObjectOfType<Menu>();
		Link(Own(UiButton(menu.transform, "licenseButton", "").gameObject, menu.onLicenseButton).gameObject, "License");
		Link(Own(UiButton(menu.transform, "friendButton", "").gameObject, menu.onFriendButton).gameObject, "FriendsTop");
		Link(UiButton(menu.transform, "settingButton", "").gameObject, "Setting");
		Link(HomeButton(menu, "badgeButtonObj", null), "ExchangeBadge");
		Link(HomeButton(menu, "medalButtonObj", null), "ExchangeMedal");
		Link((GameObject)Field(menu, "debugButton"), "Debug");
		Back(menu.transform);
		var help = Object.FindObjectOfType<Help>();
		Own(help.gameObject, null).onClick.AddPersistentListener((UnityAction<string>)help.OnHelpButtonDown, "/");
		var lobi = Object.FindObjectOfType<Lobi>();
		Own(lobi.gameObject, lobi.OnLobiButtonDown);
		// The cache clear hides itself and shows its done dialog, which sits beside it and closes.
		var cache = Object.FindObjectOfType<CacheClear>();
		Own(cache.gameObject, cache.Clear);
		var done = (GameObject)Field(cache, "doneDialog");
		done.transform.SetParent(null, false);
		done.SetActive(false);
		UiButton(done.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction<bool>)done.SetActive, false);

		// The transfer panels: hidden until the migration button is tapped, each with its script and a link to the other.
		var menuPanel = Object.FindObjectOfType<MigrationMenuPanel>();
		Own(menuPanel.gameObject, menuPanel.OnTapButton);
		((Text)Field(menuPanel, "buttonText")).transform.SetAsFirstSibling();
		var setPanel = (GameObject)Field(menuPanel, "setMigrationPanel");
		var getPanel = (GameObject)Field(menuPanel, "getMigrationPanel");
		foreach (GameObject panel in new[] { setPanel, getPanel })
		{
			// Beside the menu panel, which hides itself when tapped.
			panel.transform.SetParent(menuPanel.transform.parent, false);
			panel.SetActive(false);
		}
		var set = setPanel.AddComponent<SetMigrationCode>();
		SetField(set, "getMigrationPanel", getPanel);
		UiButton(setPanel.transform, "setButton", "").onClick.AddPersistentListener((UnityAction)set.OnSet);
		var get = getPanel.AddComponent<GetMigrationCode>();
		SetField(get, "setMigrationPanel", setPanel);
		UiButton(getPanel.transform, "sendMailButton", "").onClick.AddPersistentListener((UnityAction)get.OnSendEmail);
		UiButton(getPanel.transform, "copyButton", "").onClick.AddPersistentListener((UnityAction)get.OnCopyMigrationCode);
		UiButton(getPanel.transform, "changeButton", "").onClick.AddPersistentListener((UnityAction)get.OnChangeMigrationID);
		// The panel restoring another device's data; a "get_migration" banner command opens it instead of the menu panel.
		// Each panel's close button brings the menu panel back (the close script reloads the menu).
		var close = MigrationPanel(null, menuPanel.gameObject).transform.parent.GetComponent<MigrateCloseButton>();
		foreach (GameObject panel in new[] { setPanel, getPanel })
			UiButton(panel.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)close.OnClose);
	}

	// The panel that restores another device's data (ExecDataMigration: code and password fields, its run button), hidden
	// until opened, inside a holder carrying the close button's script (MigrateCloseButton, which the panel's close
	// button calls; menuPanel, where given, is hidden when a banner opens the panel). Returns the panel.
	static GameObject MigrationPanel(Transform parent, GameObject menuPanel)
	{
		var holder = new GameObject("migration");
		holder.transform.SetParent(parent, false);
		var panel = new GameObject("ExecMigrationPanel");
		panel.SetActive(false);
		panel.transform.SetParent(holder.transform, false);
		var exec = panel.AddComponent<ExecDataMigration>();
		UiButton(panel.transform, "execButton", "").onClick.AddPersistentListener((UnityAction)exec.OnExecMigration);
		var close = holder.AddComponent<MigrateCloseButton>();
		Object.DestroyImmediate((GameObject)Field(close, "getMigration"));
		SetField(close, "getMigration", panel);
		if (menuPanel != null)
		{
			Object.DestroyImmediate((GameObject)Field(close, "menuPanel"));
			SetField(close, "menuPanel", menuPanel);
		}
		UiButton(panel.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)close.OnClose);
		return panel;
	}

	// A friends tab: its page holds the list; its button (named after the page, "...Button") shows the page.
	static void FriendsTab(Friends friends, string page, GameObject list, UnityAction show)
	{
		list.transform.SetParent(((GameObject)Field(friends, page)).transform, false);
		UiButton(friends.transform, page + "Button", "").onClick.AddPersistentListener(show);
	}

	// The prefabs of the home windows.
	static void ArrangeHomePrefab(GameObject prefab)
	{
		foreach (Friend row in prefab.GetComponents<Friend>())
		{
			// A friend row's buttons, in the group its type shows: a friend's greeting and revoke, a sent request's
			// cancel, a waiting request's accept and deny, a found player's request. Its avatar opens the license card.
			var greeting = (Component)Field(row, "greetingButtonController");
			greeting.transform.SetParent(((GameObject)Field(row, "buttonsMyFriends")).transform, false);
			((Button)Field(greeting, "button_")).onClick.AddPersistentListener((UnityAction)row.OnGreetingFriendClick);
			FriendButton(row, "buttonsMyFriends", "revokeButton", row.OnRevokeFriendClick);
			FriendButton(row, "buttonsPendingFriends", "cancelOfferButton", row.OnCancelOffereClick);
			FriendButton(row, "buttonsWaitingFriends", "acceptButton", row.OnAcceptOffereClick);
			FriendButton(row, "buttonsWaitingFriends", "denyButton", row.OnDenyOffereClick);
			FriendButton(row, "buttonsSearchedFriends", "offerButton", row.OnExecOffereClick);
			Own(((Component)Field(row, "avatarImage")).gameObject, row.OnAvatarClick);
		}
		foreach (LoginBonusWindow window in prefab.GetComponents<LoginBonusWindow>())
		{
			// A row of the stamp card holds six cells.
			var row = (GameObject)Field(window, "nodePrefab");
			var cells = new List<LoginBonusItemNode>();
			for (int i = 0; i < 6; i++)
				cells.Add(Part(row, "itemNode" + i).AddComponent<LoginBonusItemNode>());
			SetField(row.AddComponent<LoginBonusRowNode>(), "nodes", cells);
			// A tap on the window goes on; the skip button and the close button (among the buttons shown while today's
			// bonus is not received) close it.
			Own(prefab, window.OnWindowPressed);
			((GameObject)Field(window, "skipButton")).GetComponent<Button>().onClick.AddPersistentListener((UnityAction)window.OnSkipButtonPressed);
			UiButton(((GameObject)Field(window, "buttonField")).transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)window.OnCloseButtonPressed);
			// The navigator's window (once today's bonus is received): a tap on it shows the next line, its skip button
			// ends it.
			var navi = ((GameObject)Field(window, "naviWindowPrefab")).AddComponent<LoginBonusNavigationWindow>();
			Own(navi.gameObject, navi.OnWindowPressed);
			UiButton(navi.transform, "skipButton", "").onClick.AddPersistentListener((UnityAction)navi.OnSkipButtonPressed);
		}
		foreach (PresentWindow present in prefab.GetComponents<PresentWindow>())
		{
			// The present box's receive-all and close buttons.
			((GameObject)Field(present, "receiveAllButton")).GetComponent<Button>().onClick.AddPersistentListener((UnityAction)present.onReceiveAllButtonPressed);
			UiButton(prefab.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)present.onCloseButtonPressed);
			// A gift row's open button receives that gift.
			var row = ((GameObject)Field(present, "itemNodePrefab")).AddComponent<PresentItemNode>();
			HomeButton(row, "openButton", row.onOpenButtonPressed);
		}
		foreach (SalaryWindow salary in prefab.GetComponents<SalaryWindow>())
		{
			// The salary window's close button, and the next page of its descriptions.
			UiButton(prefab.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)salary.onCloseButtonPressed);
			var pages = (SalaryNavigationSystem)Field(salary, "navigationSystem");
			UiButton(pages.transform, "nextButton", "").onClick.AddPersistentListener((UnityAction)pages.onNextDescriptionButtonPressed);
		}
		foreach (MissionWindow missions in prefab.GetComponents<MissionWindow>())
			UiButton(prefab.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)missions.onCloseButtonPressed);
		foreach (MissionDetailWindow detail in prefab.GetComponents<MissionDetailWindow>())
		{
			// The challenge button carries the link to the mission's scene.
			var link = (LinkButton)Field(detail, "charengeMissionLinkButton");
			Object.DestroyImmediate(link.gameObject);
			SetField(detail, "charengeMissionLinkButton", ((Button)Field(detail, "charengeMissionButton")).gameObject.AddComponent<LinkButton>());
			UiButton(prefab.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)detail.onCloseButtonPressed);
		}
	}

	static void FriendButton(Friend row, string group, string name, UnityAction handler)
	{
		UiButton(((GameObject)Field(row, group)).transform, name, "").onClick.AddPersistentListener(handler);
	}

	// The home menu's button of that field: its own Image and Button, whose On Click calls the handler.
	static GameObject HomeButton(Component owner, string field, UnityAction handler)
	{
		var go = (GameObject)Field(owner, field);
		Own(go, handler);
		return go;
	}

	// An object's own Button (made with an Image where it has none), calling the handler (if any).
	static Button Own(GameObject go, UnityAction handler)
	{
		Button[] buttons = go.GetComponents<Button>();
		Button button = buttons.Length > 0 ? buttons[0] : null;
		if (button == null)
		{
			if (go.GetComponents<Image>().Length == 0)
				go.AddComponent<Image>();
			button = go.AddComponent<Button>();
		}
		if (handler != null)
			button.onClick.AddPersistentListener(handler);
		return button;
	}

	// A link to a scene on a button (LinkButton, following it when the button is pressed), going back to the given scene.
	static void Link(GameObject button, string scene, string back = null)
	{
		Own(button, null);
		var link = button.AddComponent<LinkButton>();
		link.SceneName = scene;
		if (back != null)
			link.BackSceneName = back;
	}
	// An input field of the search, showing its text on the search's text of that name.
	static InputField SearchField(SearchFriends search, string field, string text)
	{
		var input = (InputField)Field(search, field);
		input.textComponent = (Text)Field(search, text);
		return input;
	}

	// The Button of one of the search's button controllers.
	static Button SearchButton(SearchFriends search, string field)
	{
		return (Button)Field(Field(search, field), "button_");
	}

	// The scenery an EnvController drives: the sun light, the sky, the reflection probes and the roadside objects
	// (each with a renderer whose shared material the day cycle tints).
	public static void Scenery(EnvController env)
	{
		if (env.transform.Find("DP_dirLight") != null)
			return;
		Part(env, "DP_dirLight").AddComponent<Light>();
		Part(env, "envSky").AddComponent<MeshRenderer>();
		Part(env, "RefProbes");
		Part(env, "RefProbe_sutadon");
		Part(env, "RefProbe_battleTunnel");
		Part(env, "sutadon_tunnel").AddComponent<SkinnedMeshRenderer>();
		foreach (string side in new[] { "left", "right" })
			foreach (string kind in new[] { "buildings_", "trees_", "mountains_" })
				Part(Part(env, kind + side), kind + side + "_mesh").AddComponent<MeshRenderer>();
		Part(env, "road_lights");
	}

	static GameObject Part(Component parent, string name)
	{
		return Part(parent.gameObject, name);
	}

	static GameObject Part(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
