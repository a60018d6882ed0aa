// Scene arrangements of the work area (route selection, Work, GhostWork, the dragon battle, the side business): what the
// scene files held beyond the engine's placeholders.
using System;
using System.Reflection;
using game.common.button;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static void ArrangeWork(string scene)
	{
		if (scene == "AreaRouteSelect")
			ArrangeRouteSelect();
		else if (scene == "GhostBattle")
		{
			// The attack buttons (a normal and a special attack) and the gauge's star attack button.
			var battle = Object.FindObjectOfType<BattleDragonManager>();
			for (int exType = 0; exType < 2; exType++)
				WorkClick(Part(battle.gameObject, exType == 0 ? "attackButton" : "specialAttackButton"), (UnityAction<int>)battle.ExecuteAttack, exType);
			StarAttackGauge gauge = Field<StarAttackGauge>(battle, "starAttackGauge");
			WorkClick(Part(gauge.gameObject, "starAttackButton"), (UnityAction)gauge.OnClickAttackButton);
			// The relief request and surrender buttons.
			var dragonRelief = Field<DragonReliefButton>(battle, "reliefButton");
			WorkClick(dragonRelief.gameObject, (UnityAction)dragonRelief.OnClickReliefButton);
			var retire = Field<DragonRetireButton>(battle, "retireButton");
			WorkClick(retire.gameObject, (UnityAction)retire.OnClickRetireButton);
		}
		else if (scene == "ScrapDragonResult")
		{
			// The participation reward's player row: the player's name in its label.
			var result = Object.FindObjectOfType<ScrapDragonResult>();
			var participation = Field<GameObject>(result, "participationRewardItemPrefab").GetComponent<ScrapDragonReward2>();
			Field<Text>(participation, "rewardTitleText").text = "参加報酬";
			Part(Field<GameObject>(participation, "playerPrefab"), "userName").AddComponent<Text>();
			// The screen's back button returns to the route selection.
			Link(Part(result.gameObject, "backButton"), "AreaRouteSelect");
		}
		else if (scene == "SideBiz")
		{
			// The list's button prefab (its label a child Text); the status's result button; the result's close; the way back.
			var sideBiz = Object.FindObjectOfType<SideBiz>();
			GameObject item = Field<GameObject>(sideBiz, "sideBizButtonPrefab");
			item.AddComponent<Image>();
			Part(item, "Text").AddComponent<Text>();
			item.AddComponent<Button>();
			Back(sideBiz.transform);
			SideBizStatus status = Field<SideBizStatus>(sideBiz, "sideBizStatus");
			WorkClick(Field<Button>(status, "resultButton").gameObject, (UnityAction)status.OnShowSideBisResult);
			// The result window's close button.
			var result = Field<GameObject>(sideBiz, "sideBizResultPrefab").GetComponent<SideBizResult>();
			UiButton(result.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)result.OnClose);
		}
		if (scene != "Work" && scene != "GhostWork")
			return;
		Work work = Object.FindObjectOfType<Work>();
		Work3D work3d = null;
		foreach (Work3D w in Object.FindObjectsOfType<Work3D>())
			if (w.transform.parent == null)
				work3d = w;
		if (work == null || work3d == null)
			return;

		// The UI refers to the scene's one 3D stage and its scenery, not to copies of its own.
		Object.DestroyImmediate(Field<Work3D>(work, "work3d").gameObject);
		SetField(work, "work3d", work3d);
		EnvController env = Field<EnvController>(work3d, "userEnvController");
		Object.DestroyImmediate(Field<EnvController>(work, "envController").gameObject);
		SetField(work, "envController", env);

		// Twelve enemy holders and their escape stages, one per queue slot.
		foreach (string name in new[] { "enemyHolder", "enemyHolderEscape" })
		{
			GameObject[] holders = Field<GameObject[]>(work, name);
			for (int i = 0; i < holders.Length; i++)
				if (holders[i] == null)
				{
					holders[i] = new GameObject(name + i);
					holders[i].transform.SetParent(work.transform, false);
				}
		}

		// The holder Animator's default state is its intro, which then moves on.
		Field<Animator>(work, "enemyHolderAnimator").Play("EnemyHolderAnim_Start");

		// The scenery EnvController finds by name under itself.
		GameObject root = env.gameObject;
		Part(root, "DP_dirLight").AddComponent<Light>();
		Part(root, "envSky").AddComponent<MeshRenderer>();
		foreach (string name in new[] { "RefProbes", "RefProbe_sutadon", "RefProbe_battleTunnel", "buildings_right", "trees_right", "mountains_right", "road_lights" })
			Part(root, name);
		foreach (string name in new[] { "mountains_left", "trees_left", "buildings_left" })
			Part(Part(root, name), name + "_mesh").AddComponent<MeshRenderer>();
		Part(root, "sutadon_tunnel").AddComponent<SkinnedMeshRenderer>();

		// The workers' and bosses' trucks are built from prefab parts the scene names: one boss per area.
		foreach (string name in new[] { "enemyTruck1TruckParts", "enemyTruck2TruckParts", "enemyTruck3TruckParts", "enemyTruck4TruckParts", "bossTruckGoldenParts" })
			Field<TruckManager.TruckParts>(work3d, name).chassis = Resources.Load<GameObject>("chassis");
		var bosses = new TruckManager.TruckParts[9];
		for (int i = 0; i < bosses.Length; i++)
			bosses[i] = new TruckManager.TruckParts { chassis = Resources.Load<GameObject>("chassis") };
		SetField(work3d, "bossTruckPartsLists", bosses);
		TruckManager.TruckType[] types = { TruckManager.TruckType.EnemyTruck, TruckManager.TruckType.WorkEnemyTruckBlue,
			TruckManager.TruckType.WorkEnemyTruckYellow, TruckManager.TruckType.WorkEnemyTruckRed, TruckManager.TruckType.WorkEnemyTruckRainbow };
		for (int i = 0; i < types.Length; i++)
			Field<TruckController>(work3d, "enemyTruckController_" + i).truckType = types[i];

		// The workers' drivers: the avatar's skeleton comes from its right-hand prop's skinned mesh.
		GameObject weapon = Resources.Load<GameObject>("rightWeapon");
		Part(weapon, "prop").AddComponent<SkinnedMeshRenderer>();
		Field<AvatarManager.AvatarParts>(work3d, "enemyAvatarParts").rightWeapon = weapon;

		// Only the dragon's scene (GhostWork) holds the scrap-dragon event: its root panel is the one the run drives. The
		// boss's battle button is the panel's join button; the boss-beat result takes a tap anywhere.
		Object.DestroyImmediate(Field<WorkEventScrapDragon>(work, "workEventScrapDragon").gameObject);
		WorkEventScrapDragon dragonPanel = scene == "GhostWork" ? Object.FindObjectOfType<WorkEventScrapDragon>() : null;
		SetField(work, "workEventScrapDragon", dragonPanel);
		if (dragonPanel != null)
		{
			Object.DestroyImmediate(Field<Button>(dragonPanel, "gotoBossBattleButton").gameObject);
			SetField(dragonPanel, "gotoBossBattleButton", Field<Button>(Field<WorkScrapDragonBoss>(dragonPanel, "scrapDragonBoss"), "battleButton"));
			WorkBossResult(Field<GameObject>(dragonPanel, "bossResultPrefab"));
		}

		// The enemy truck prefabs (the run's and the madonna stock's cards) hold no madonna swipe handle: the run gives
		// each madonna in a lane its own (maddonaSwiperPrefab). A truck is delivered by dragging it: its event trigger's
		// begin drag starts the transport.
		foreach (object owner in new object[] { work, Field<MadonnaStock>(work, "madonnaStock") })
			foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				EnemyTruck truck = f.Name.Contains("nemyTruckPrefab") ? (f.GetValue(owner) as GameObject)?.GetComponent<EnemyTruck>() : null;
				if (truck == null)
					continue;
				GarageTrigger(truck.gameObject, EventTriggerType.BeginDrag, truck.OnBeginTransport);
				if (truck.maddonaSwiper != null)
				{
					Object.DestroyImmediate(truck.maddonaSwiper.gameObject);
					truck.maddonaSwiper = null;
				}
			}

		// The madonna stock's effect: a card flying to the stock, whose Animator switches itself off when the flight ends (the
		// blank asset takes the components asked of it).
		GameObject stockEffect = Resources.Load<GameObject>("madonnaStockEffect");
		stockEffect.GetComponent<Animator>();
		SetField(stockEffect.GetComponent<EffectAnimation>(), "isDisableAnimatorOnAfterAnim", true);
		SetField(work, "madonnaStockPrefab", stockEffect);

		// The On Click entries of the run's buttons: the items, the madonna stock, the route change, the boss's attack
		// button and the item window's use button.
		WorkClick(Field<Button>(work, "nekoButton").gameObject, (UnityAction)work.OnNekoClicked);
		WorkClick(Field<Button>(work, "stadonButton").gameObject, (UnityAction)work.OnStadonClicked);
		WorkClick(work.madonnaStockButton.gameObject, (UnityAction)work.OnMaddonaClicked);
		// The madonna stock is closed until its button opens it, over the persistent canvas's system UI; its close button.
		MadonnaStock stock = Field<MadonnaStock>(work, "madonnaStock");
		stock.gameObject.SetActive(false);
		Transform canvas = GameObject.Find("/PersistentObjects/UICanvas").transform;
		if (canvas.Find("SystemUI") == null)
			Part(canvas.gameObject, "SystemUI");
		WorkClick(Field<Button>(Field<ButtonController>(stock, "closeButton"), "button_").gameObject, (UnityAction)stock.ToggleMadonnaStock);
		// Its controller's close trigger plays the closing state, whose end hides the stock.
		EngineHost.TriggerStates["DontDestroyOnLoad/onClose"] = isOn => "MadonnaStockUIAnim_Close";
		WorkClick(work.areaSelectButton.gameObject, (UnityAction)work.OnSelectAreaRoute);
		// A madonna's handle tapped (not swiped) delivers her at once.
		WorkClick(work.maddonaSwiperPrefab, (UnityAction)work.maddonaSwiperPrefab.GetComponent<MaddonaSwiper>().OnClick);
		GameObject attack = Field<GameObject>(work, "bossAttackPrefab");
		WorkClick(attack, (UnityAction)attack.GetComponent<WorkBossAttackButton>().onAttack);
		WorkItemUseWindow window = Field<GameObject>(work, "useItemPanelPrefab").GetComponent<WorkItemUseWindow>();
		WorkClick(Field<Button>(Field<ButtonController>(window, "useItemButton"), "button_").gameObject, (UnityAction)window.onUseItem);
		// The item window's close button, and its banner leading to the item shop.
		WorkClick(Part(window.gameObject, "closeButton"), (UnityAction)window.OnClose);
		WorkClick(Field<GameObject>(window, "banner"), (UnityAction)window.onBannerImagePressed);

		// The gold event's relief: the send button, the received requests' button (shown once there are some) and their
		// window with its receive and close buttons.
		var relief = Field<WorkEventReriefButton>(work, "eventReriefButton");
		WorkClick(Field<Button>(relief, "reriefButotn").gameObject, (UnityAction)relief.onSendReliefButtonClicked);
		var goldStatus = Field<WorkEventGoldStatus>(work, "eventGoldStatus");
		GameObject receive = Field<GameObject>(goldStatus, "reliefRecieve");
		Own(receive, null);
		receive.SetActive(false);
		var reliefWindow = Field<GameObject>(goldStatus, "reliefWindowPrefab").GetComponent<WorkEventReriefWindow>();
		WorkClick(Part(reliefWindow.gameObject, "recieveButton"), (UnityAction)reliefWindow.onRecieveRelief);
		WorkClick(Part(reliefWindow.gameObject, "closeButton"), (UnityAction)reliefWindow.onCloseRecieveReliefWindow);
		// The event boss's attack result takes a tap anywhere; the reward window it opens has a close button.
		var bossResult = WorkBossResult(Field<GameObject>(work, "eventBossAttackPrefab"));
		var getItem = Field<GameObject>(bossResult, "rewardWindowPrefab").GetComponent<WorkEventGoldGetItemWindow>();
		WorkClick(Part(getItem.gameObject, "closeButton"), (UnityAction)getItem.onCloseButtonPressed);

		// The bonus chance's swipe ends on its end area: the pointer coming over it, or leaving it, tells the swipe.
		WorkBonusSwipe swipe = Field<WorkBonusSwipe>(Field<GameObject>(work, "bonusChancePrefab").GetComponent<BonusChance>(), "workBonusSwipe");
		EventTrigger trigger = Field<Transform>(swipe, "swipeEndCollider").gameObject.AddComponent<EventTrigger>();
		foreach (bool enter in new[] { true, false })
		{
			var entry = new EventTrigger.Entry { eventID = enter ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit };
			entry.callback.AddPersistentListener((UnityAction<bool>)swipe.setOnTheCollider, enter);
			trigger.triggers.Add(entry);
		}

		// The winning-streak effect's digits 0 to 9.
		var digits = new Sprite[10];
		for (int i = 0; i < digits.Length; i++)
			digits[i] = new Sprite { name = "number_" + i };
		SetField(Field<GameObject>(work, "winningStreakEffectPrefab").GetComponent<WorkWinningStreakEffect>(), "numberImages", digits);

		// The user's truck is the object named "TruckController" whose engine sound starts once every truck is built.
		Field<TruckController>(work3d, "userTruckController").gameObject.name = "TruckController";
	}

	// The route selection: the work choices, the area buttons and each area's route buttons (which tell its area id), the
	// back button, and the event maps' buttons and ranking windows.
	static void ArrangeRouteSelect()
	{
		var select = Object.FindObjectOfType<SelectRouteController>();
		WorkClick(Part(Field<GameObject>(select, "topSelectObject"), "normalWorkButton"), (UnityAction<string>)select.onSelectWork, "normal");
		WorkClick(Field<WorkEventButton>(select, "workGoldEventButton").gameObject, (UnityAction<string>)select.onSelectWork, "eventGold");
		WorkClick(Field<WorkEventButton>(select, "scrapDragonEventButton").gameObject, (UnityAction<string>)select.onSelectWork, "scrapDragon");
		WorkClick(Field<Button>(select, "backButton").gameObject, (UnityAction)select.OnCancelSelect);
		// Beside it, the way back out of the screen.
		Back(select.transform, "sceneBackButton");
		// The footer's route selection button opens the area panel with its scale-up.
		var footer = Part(select.gameObject, "routeSelectButton").AddComponent<onRouteSelect>();
		footer.selectRoutePanel = select.selectAareaPanel.gameObject;
		WorkClick(footer.gameObject, (UnityAction)footer.onRouteSelectButtonDown);
		AreaButton[] areas = Field<AreaButton[]>(select.selectAareaPanel, "areaButtons");
		for (int i = 0; i < areas.Length; i++)
			WorkClick(Field<Button>(areas[i], "button").gameObject, (UnityAction<int>)select.onSelectArea, i + 1);
		// An area button stays locked (not pressable, its label grey) until the area list opens its area.
		foreach (AreaButton area in areas)
		{
			Field<Button>(area, "button").enabled = false;
			Field<Text>(area, "buttonLabel").color = Color.gray;
		}
		// The event buttons are part of the work choice: they hide with it.
		GameObject top = Field<GameObject>(select, "topSelectObject");
		foreach (string name in new[] { "workGoldEventButton", "scrapDragonEventButton" })
			Field<WorkEventButton>(select, name).transform.SetParent(top.transform, false);
		// The map can be dragged: its touch starts and ends the drag's parallax and bounce, its scrolling moves the layers.
		var areaMap = Field<AreaMapController>(select, "areaMapController");
		ScrollRect mapView = Field<ScrollRect>(areaMap, "mapScrollView");
		GarageTrigger(mapView.gameObject, EventTriggerType.PointerDown, areaMap.OnPointerDownOnMap);
		GarageTrigger(mapView.gameObject, EventTriggerType.PointerUp, areaMap.OnPointerUpOnMap);
		mapView.onValueChanged.AddPersistentListener((UnityAction<Vector2>)areaMap.OnMapScrolled);
		// Each area's map holds two route buttons (the two routes its route list names), not the placeholders' nine, hidden
		// until the area's routes come in.
		AreaRoutes[] routes = Field<AreaRoutes[]>(select, "areaRouteList");
		for (int i = 0; i < routes.Length; i++)
		{
			SetField(routes[i], "areaId", i + 1);
			SelectRouteButton[] buttons = Field<SelectRouteButton[]>(routes[i], "selectRouteButtons");
			for (int b = 2; b < buttons.Length; b++)
				Object.DestroyImmediate(buttons[b].gameObject);
			Array.Resize(ref buttons, 2);
			SetField(routes[i], "selectRouteButtons", buttons);
			foreach (SelectRouteButton route in buttons)
			{
				WorkClick(Field<Button>(route, "selectRouteButotn").gameObject, (UnityAction)route.OnSelectRouteButtonClicked);
				route.gameObject.SetActive(false);
			}
		}

		// The area clear's summon girl reward: its animation's default state waits for a tap, whose trigger plays its effect;
		// a tap anywhere on it goes on.
		var girl = Field<GameObject>(select, "summonGirlGetEffectPrefab").GetComponent<SummonGirlGet>();
		EngineHost.SetIntroState(Field<EffectAnimation>(girl, "effectAnimation").GetComponent<Animator>(), "Wait");
		EngineHost.TriggerStates["AreaRouteSelect/EffectStart"] = isOn => "SummonGirlGetAnim_Effect";
		WorkClick(girl.gameObject, (UnityAction)girl.onTap);

		// Each event's map lies in its panel, hidden until the event is entered; the panel's back button returns to the work
		// choice.
		var gold = Field<WorkEventGoldRouteMap>(select, "workEventRouteMap");
		var dragon = Field<ScrapDragonEventRouteMap>(select, "scrapDragonEventRouteMap");
		foreach (var (panel, eventMap) in new[] { ("eventRouteMap", (Component)gold), ("scrapDragonRouteMap", dragon) })
		{
			GameObject holder = Field<GameObject>(select, panel);
			eventMap.transform.SetParent(holder.transform, false);
			WorkClick(Part(holder, "backButton"), (UnityAction)select.OnCancelEventSelect);
			holder.SetActive(false);
		}
		WorkClick(Part(gold.gameObject, "helpButton"), (UnityAction)gold.onViewEventHelp);
		WorkClick(Part(gold.gameObject, "rewardButton"), (UnityAction)gold.onViewRewords);
		WorkClick(Part(gold.gameObject, "rankingButton"), (UnityAction)gold.onViewRanking);
		WorkClick(Part(gold.gameObject, "workButton"), (UnityAction)gold.onGotoGoldenWork);
		WorkClick(Part(dragon.gameObject, "helpButton"), (UnityAction)dragon.onViewEventHelp);
		WorkClick(Part(dragon.gameObject, "rewardButton"), (UnityAction)dragon.onViewRewords);
		WorkClick(Part(dragon.gameObject, "itemShopButton"), (UnityAction)dragon.onGotoItemShop);
		WorkClick(Part(dragon.gameObject, "rankingButton"), (UnityAction)dragon.onViewRanking);
		WorkClick(Part(dragon.gameObject, "workButton"), (UnityAction)dragon.onGotoGhostWork);
		WorkClick(Field<GameObject>(dragon, "bossBattleButton"), (UnityAction)dragon.onGotoBossBattle);

		// The reward windows: their tabs (team or boss-beat rewards first, then personal ones), the close button, and the
		// shade around the window that closes it at once.
		var goldRewards = Field<GameObject>(gold, "rewardWindowPrefab").GetComponent<WorkEventGoldRewardWindow>();
		GarageTabs(Field<SelectTabController>(goldRewards, "tabs"), "TeamRewardsButton", "PersonalRewardsButton");
		WorkWindowCloses(goldRewards, goldRewards.onCloseButtonPressed, goldRewards.onClose);
		var dragonRewards = Field<GameObject>(dragon, "rewardWindowPrefab").GetComponent<WorkEventGhostRewardWindow>();
		GarageTabs(Field<SelectTabController>(dragonRewards, "tabs"), "CrushingRewardsButton", "PersonalRewardsButton");
		WorkWindowCloses(dragonRewards, dragonRewards.onCloseButtonPressed, dragonRewards.onClose);

		// The closed event's banner opens its results page; its buttons open the gold event's presents and final ranking.
		var closed = Field<WorkEventGoldBannerClosed>(select, "workEventBannerClosed");
		WorkClick(closed.gameObject, (UnityAction)closed.onViewEventResult);
		WorkClick(Field<Button>(closed, "buttonPresents").gameObject, (UnityAction<string>)closed.onShowPresents, "gold");
		WorkClick(Field<Button>(closed, "buttonRankingResult").gameObject, (UnityAction<string>)closed.onViewRankingResult, "gold");
		var goldPresents = Field<GameObject>(closed, "presentsWindowPrefab").GetComponent<WorkEventGoldPresentsWindow>();
		WorkClick(Field<Button>(goldPresents, "recieveButton").gameObject, (UnityAction)goldPresents.onRecievePresents);
		WorkClick(Part(goldPresents.gameObject, "closeButton"), (UnityAction)goldPresents.onCloseButtonPressed);
		var dragonPresents = Field<GameObject>(closed, "dragonPresentsWindowPrefab").GetComponent<WorkEventGhostPresentsWindow>();
		WorkClick(Field<Button>(dragonPresents, "recieveButton").gameObject, (UnityAction)dragonPresents.onRecievePresents);
		WorkClick(Part(dragonPresents.gameObject, "closeButton"), (UnityAction)dragonPresents.onCloseButtonPressed);
		foreach (Component map in new Component[] { gold, dragon, closed })
		{
			// The ranking window opens on its top-100 tab, whose list is the paged top list; its two tabs, found by name. A
			// list's read-more button is the one its button controller turns off.
			var window = Field<GameObject>(map, "rankingWindowPrefab").GetComponent<WorkEventGoldRankingWindow>();
			SetField(Field<WorkEventGoldRankingList>(window, "top100Ranking"), "topRanking", true);
			foreach (string name in new[] { "top100Ranking", "neighborsRanking" })
			{
				var list = Field<WorkEventGoldRankingList>(window, name);
				var readMore = Field<ButtonController>(list, "readMoreButtonController");
				Object.DestroyImmediate(Field<Button>(readMore, "button_").gameObject);
				SetField(readMore, "button_", Field<Button>(list, "readMoreButton"));
			}
			WorkClick(Field<Button>(Field<WorkEventGoldRankingList>(window, "top100Ranking"), "readMoreButton").gameObject,
				(UnityAction)Field<WorkEventGoldRankingList>(window, "top100Ranking").onReadMore);
			WorkWindowCloses(window, window.onCloseButtonPressed, window.onClose);
			var tabs = Field<SelectTabController>(window, "tabs");
			foreach (string name in new[] { "Top100Button", "MyNeighborsButton" })
			{
				GameObject tab = Part(tabs.gameObject, name);
				tab.AddComponent<Image>();
				WorkClick(tab, (UnityAction<GameObject>)tabs.OnClick, tab);
			}
		}
	}

	// An event boss's attack result: its animation plays on its own Animator, whose end the effect watches; a tap anywhere on
	// it goes on.
	static WorkEventGoldBossResult WorkBossResult(GameObject prefab)
	{
		var result = prefab.GetComponent<WorkEventGoldBossResult>();
		foreach (string name in new[] { "animator", "effectAnimation" })
			Object.DestroyImmediate(Field<Component>(result, name).gameObject);
		SetField(result, "animator", prefab.GetComponent<Animator>());
		SetField(result, "effectAnimation", prefab.GetComponent<EffectAnimation>());
		WorkClick(prefab, (UnityAction)result.onTap);
		return result;
	}

	// A window's close button (its closing animation, then the window goes) and the shade around it, which removes it at once.
	static void WorkWindowCloses(Component window, UnityAction close, UnityAction closeAtOnce)
	{
		WorkClick(Part(window.gameObject, "closeButton"), close);
		GameObject shade = Part(window.gameObject, "shade");
		shade.transform.SetAsFirstSibling();
		WorkClick(shade, closeAtOnce);
	}

	// A button's On Click entry: the method of a scene or prefab object, with the arguments the entry gives.
	static void WorkClick(GameObject button, Delegate call, params object[] arguments)
	{
		(button.GetComponent<Button>() ?? button.AddComponent<Button>()).onClick.AddPersistentListener(call, arguments);
	}
}
