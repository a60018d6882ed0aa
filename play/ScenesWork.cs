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
				WorkClick(WorkPart(battle.gameObject, exType == 0 ? "attackButton" : "specialAttackButton"), (UnityAction<int>)battle.ExecuteAttack, exType);
			StarAttackGauge gauge = WorkField<StarAttackGauge>(battle, "starAttackGauge");
			WorkClick(WorkPart(gauge.gameObject, "starAttackButton"), (UnityAction)gauge.OnClickAttackButton);
			// The relief request and surrender buttons.
			var dragonRelief = WorkField<DragonReliefButton>(battle, "reliefButton");
			WorkClick(dragonRelief.gameObject, (UnityAction)dragonRelief.OnClickReliefButton);
			var retire = WorkField<DragonRetireButton>(battle, "retireButton");
			WorkClick(retire.gameObject, (UnityAction)retire.OnClickRetireButton);
		}
		else if (scene == "ScrapDragonResult")
		{
			// The participation reward's player row: the player's name in its label.
			var result = Object.FindObjectOfType<ScrapDragonResult>();
			var participation = WorkField<GameObject>(result, "participationRewardItemPrefab").GetComponent<ScrapDragonReward2>();
			WorkField<Text>(participation, "rewardTitleText").text = "参加報酬";
			WorkPart(WorkField<GameObject>(participation, "playerPrefab"), "userName").AddComponent<Text>();
			// The screen's back button returns to the route selection.
			Link(WorkPart(result.gameObject, "backButton"), "AreaRouteSelect");
		}
		else if (scene == "SideBiz")
		{
			// One start button per side job of the list (types 0 to 2); the status's result button; the result's close.
			var sideBiz = Object.FindObjectOfType<SideBiz>();
			for (int type = 0; type < 3; type++)
				WorkClick(WorkPart(WorkField<GameObject>(sideBiz, "sideBizListPanel"), "sideBizButton" + type), (UnityAction<int>)sideBiz.OnStartSideBiz, type);
			SideBizStatus status = WorkField<SideBizStatus>(sideBiz, "sideBizStatus");
			WorkClick(WorkField<Button>(status, "resultButton").gameObject, (UnityAction)status.OnShowSideBisResult);
			// The result window's close button.
			var result = WorkField<GameObject>(sideBiz, "sideBizResultPrefab").GetComponent<SideBizResult>();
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
		Object.DestroyImmediate(WorkField<Work3D>(work, "work3d").gameObject);
		SetWorkField(work, "work3d", work3d);
		EnvController env = WorkField<EnvController>(work3d, "userEnvController");
		Object.DestroyImmediate(WorkField<EnvController>(work, "envController").gameObject);
		SetWorkField(work, "envController", env);

		// Twelve enemy holders and their escape stages, one per queue slot.
		foreach (string name in new[] { "enemyHolder", "enemyHolderEscape" })
		{
			GameObject[] holders = WorkField<GameObject[]>(work, name);
			for (int i = 0; i < holders.Length; i++)
				if (holders[i] == null)
				{
					holders[i] = new GameObject(name + i);
					holders[i].transform.SetParent(work.transform, false);
				}
		}

		// The holder Animator's default state is its intro, which then moves on.
		WorkField<Animator>(work, "enemyHolderAnimator").Play("EnemyHolderAnim_Start");

		// The scenery EnvController finds by name under itself.
		GameObject root = env.gameObject;
		WorkPart(root, "DP_dirLight").AddComponent<Light>();
		WorkPart(root, "envSky").AddComponent<MeshRenderer>();
		foreach (string name in new[] { "RefProbes", "RefProbe_sutadon", "RefProbe_battleTunnel", "buildings_right", "trees_right", "mountains_right", "road_lights" })
			WorkPart(root, name);
		foreach (string name in new[] { "mountains_left", "trees_left", "buildings_left" })
			WorkPart(WorkPart(root, name), name + "_mesh").AddComponent<MeshRenderer>();
		WorkPart(root, "sutadon_tunnel").AddComponent<SkinnedMeshRenderer>();

		// The workers' and bosses' trucks are built from prefab parts the scene names: one boss per area.
		foreach (string name in new[] { "enemyTruck1TruckParts", "enemyTruck2TruckParts", "enemyTruck3TruckParts", "enemyTruck4TruckParts", "bossTruckGoldenParts" })
			WorkField<TruckManager.TruckParts>(work3d, name).chassis = Resources.Load<GameObject>("chassis");
		var bosses = new TruckManager.TruckParts[9];
		for (int i = 0; i < bosses.Length; i++)
			bosses[i] = new TruckManager.TruckParts { chassis = Resources.Load<GameObject>("chassis") };
		SetWorkField(work3d, "bossTruckPartsLists", bosses);
		TruckManager.TruckType[] types = { TruckManager.TruckType.EnemyTruck, TruckManager.TruckType.WorkEnemyTruckBlue,
			TruckManager.TruckType.WorkEnemyTruckYellow, TruckManager.TruckType.WorkEnemyTruckRed, TruckManager.TruckType.WorkEnemyTruckRainbow };
		for (int i = 0; i < types.Length; i++)
			WorkField<TruckController>(work3d, "enemyTruckController_" + i).truckType = types[i];

		// The workers' drivers: the avatar's skeleton comes from its right-hand prop's skinned mesh.
		GameObject weapon = Resources.Load<GameObject>("rightWeapon");
		WorkPart(weapon, "prop").AddComponent<SkinnedMeshRenderer>();
		WorkField<AvatarManager.AvatarParts>(work3d, "enemyAvatarParts").rightWeapon = weapon;

		// Only the dragon's scene (GhostWork) holds the scrap-dragon event: its root panel is the one the run drives. The
		// boss's battle button is the panel's join button; the boss-beat result takes a tap anywhere.
		Object.DestroyImmediate(WorkField<WorkEventScrapDragon>(work, "workEventScrapDragon").gameObject);
		WorkEventScrapDragon dragonPanel = scene == "GhostWork" ? Object.FindObjectOfType<WorkEventScrapDragon>() : null;
		SetWorkField(work, "workEventScrapDragon", dragonPanel);
		if (dragonPanel != null)
		{
			Object.DestroyImmediate(WorkField<Button>(dragonPanel, "gotoBossBattleButton").gameObject);
			SetWorkField(dragonPanel, "gotoBossBattleButton", WorkField<Button>(WorkField<WorkScrapDragonBoss>(dragonPanel, "scrapDragonBoss"), "battleButton"));
			WorkBossResult(WorkField<GameObject>(dragonPanel, "bossResultPrefab"));
		}

		// The enemy truck prefabs (the run's and the madonna stock's cards) hold no madonna swipe handle: the run gives
		// each madonna in a lane its own (maddonaSwiperPrefab). A truck is delivered by dragging it: its event trigger's
		// begin drag starts the transport.
		foreach (object owner in new object[] { work, WorkField<MadonnaStock>(work, "madonnaStock") })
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
		SetWorkField(stockEffect.GetComponent<EffectAnimation>(), "isDisableAnimatorOnAfterAnim", true);
		SetWorkField(work, "madonnaStockPrefab", stockEffect);

		// The On Click entries of the run's buttons: the items, the madonna stock, the route change, the boss's attack
		// button and the item window's use button.
		WorkClick(WorkField<Button>(work, "nekoButton").gameObject, (UnityAction)work.OnNekoClicked);
		WorkClick(WorkField<Button>(work, "stadonButton").gameObject, (UnityAction)work.OnStadonClicked);
		WorkClick(work.madonnaStockButton.gameObject, (UnityAction)work.OnMaddonaClicked);
		// The madonna stock is closed until its button opens it, over the persistent canvas's system UI; its close button.
		MadonnaStock stock = WorkField<MadonnaStock>(work, "madonnaStock");
		stock.gameObject.SetActive(false);
		Transform canvas = GameObject.Find("/PersistentObjects/UICanvas").transform;
		if (canvas.Find("SystemUI") == null)
			WorkPart(canvas.gameObject, "SystemUI");
		WorkClick(WorkField<Button>(WorkField<ButtonController>(stock, "closeButton"), "button_").gameObject, (UnityAction)stock.ToggleMadonnaStock);
		// Its controller's close trigger plays the closing state, whose end hides the stock.
		EngineHost.TriggerStates["DontDestroyOnLoad/onClose"] = isOn => "MadonnaStockUIAnim_Close";
		WorkClick(work.areaSelectButton.gameObject, (UnityAction)work.OnSelectAreaRoute);
		// A madonna's handle tapped (not swiped) delivers her at once.
		WorkClick(work.maddonaSwiperPrefab, (UnityAction)work.maddonaSwiperPrefab.GetComponent<MaddonaSwiper>().OnClick);
		GameObject attack = WorkField<GameObject>(work, "bossAttackPrefab");
		WorkClick(attack, (UnityAction)attack.GetComponent<WorkBossAttackButton>().onAttack);
		WorkItemUseWindow window = WorkField<GameObject>(work, "useItemPanelPrefab").GetComponent<WorkItemUseWindow>();
		WorkClick(WorkField<Button>(WorkField<ButtonController>(window, "useItemButton"), "button_").gameObject, (UnityAction)window.onUseItem);
		// The item window's close button, and its banner leading to the item shop.
		WorkClick(WorkPart(window.gameObject, "closeButton"), (UnityAction)window.OnClose);
		WorkClick(WorkField<GameObject>(window, "banner"), (UnityAction)window.onBannerImagePressed);

		// The gold event's relief: the send button, the received requests' button (shown once there are some) and their
		// window with its receive and close buttons.
		var relief = WorkField<WorkEventReriefButton>(work, "eventReriefButton");
		WorkClick(WorkField<Button>(relief, "reriefButotn").gameObject, (UnityAction)relief.onSendReliefButtonClicked);
		var goldStatus = WorkField<WorkEventGoldStatus>(work, "eventGoldStatus");
		GameObject receive = WorkField<GameObject>(goldStatus, "reliefRecieve");
		Own(receive, null);
		receive.SetActive(false);
		var reliefWindow = WorkField<GameObject>(goldStatus, "reliefWindowPrefab").GetComponent<WorkEventReriefWindow>();
		WorkClick(WorkPart(reliefWindow.gameObject, "recieveButton"), (UnityAction)reliefWindow.onRecieveRelief);
		WorkClick(WorkPart(reliefWindow.gameObject, "closeButton"), (UnityAction)reliefWindow.onCloseRecieveReliefWindow);
		// The event boss's attack result takes a tap anywhere; the reward window it opens has a close button.
		var bossResult = WorkBossResult(WorkField<GameObject>(work, "eventBossAttackPrefab"));
		var getItem = WorkField<GameObject>(bossResult, "rewardWindowPrefab").GetComponent<WorkEventGoldGetItemWindow>();
		WorkClick(WorkPart(getItem.gameObject, "closeButton"), (UnityAction)getItem.onCloseButtonPressed);

		// The bonus chance's swipe ends on its end area: the pointer coming over it, or leaving it, tells the swipe.
		WorkBonusSwipe swipe = WorkField<WorkBonusSwipe>(WorkField<GameObject>(work, "bonusChancePrefab").GetComponent<BonusChance>(), "workBonusSwipe");
		EventTrigger trigger = WorkField<Transform>(swipe, "swipeEndCollider").gameObject.AddComponent<EventTrigger>();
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
		SetWorkField(WorkField<GameObject>(work, "winningStreakEffectPrefab").GetComponent<WorkWinningStreakEffect>(), "numberImages", digits);

		// The user's truck is the object named "TruckController" whose engine sound starts once every truck is built.
		WorkField<TruckController>(work3d, "userTruckController").gameObject.name = "TruckController";
	}

	// The route selection: the work choices, the area buttons and each area's route buttons (which tell its area id), the
	// back button, and the event maps' buttons and ranking windows.
	static void ArrangeRouteSelect()
	{
		var select = Object.FindObjectOfType<SelectRouteController>();
		WorkClick(WorkPart(WorkField<GameObject>(select, "topSelectObject"), "normalWorkButton"), (UnityAction<string>)select.onSelectWork, "normal");
		WorkClick(WorkField<WorkEventButton>(select, "workGoldEventButton").gameObject, (UnityAction<string>)select.onSelectWork, "eventGold");
		WorkClick(WorkField<WorkEventButton>(select, "scrapDragonEventButton").gameObject, (UnityAction<string>)select.onSelectWork, "scrapDragon");
		WorkClick(WorkField<Button>(select, "backButton").gameObject, (UnityAction)select.OnCancelSelect);
		// The footer's route selection button opens the area panel with its scale-up.
		var footer = WorkPart(select.gameObject, "routeSelectButton").AddComponent<onRouteSelect>();
		footer.selectRoutePanel = select.selectAareaPanel.gameObject;
		WorkClick(footer.gameObject, (UnityAction)footer.onRouteSelectButtonDown);
		AreaButton[] areas = WorkField<AreaButton[]>(select.selectAareaPanel, "areaButtons");
		for (int i = 0; i < areas.Length; i++)
			WorkClick(WorkField<Button>(areas[i], "button").gameObject, (UnityAction<int>)select.onSelectArea, i + 1);
		// An area button stays locked (not pressable, its label grey) until the area list opens its area.
		foreach (AreaButton area in areas)
		{
			WorkField<Button>(area, "button").enabled = false;
			WorkField<Text>(area, "buttonLabel").color = Color.gray;
		}
		// The event buttons are part of the work choice: they hide with it.
		GameObject top = WorkField<GameObject>(select, "topSelectObject");
		foreach (string name in new[] { "workGoldEventButton", "scrapDragonEventButton" })
			WorkField<WorkEventButton>(select, name).transform.SetParent(top.transform, false);
		// The map can be dragged: its touch starts and ends the drag's parallax and bounce, its scrolling moves the layers.
		var areaMap = WorkField<AreaMapController>(select, "areaMapController");
		ScrollRect mapView = WorkField<ScrollRect>(areaMap, "mapScrollView");
		GarageTrigger(mapView.gameObject, EventTriggerType.PointerDown, areaMap.OnPointerDownOnMap);
		GarageTrigger(mapView.gameObject, EventTriggerType.PointerUp, areaMap.OnPointerUpOnMap);
		mapView.onValueChanged.AddPersistentListener((UnityAction<Vector2>)areaMap.OnMapScrolled);
		AreaRoutes[] routes = WorkField<AreaRoutes[]>(select, "areaRouteList");
		for (int i = 0; i < routes.Length; i++)
		{
			SetWorkField(routes[i], "areaId", i + 1);
			foreach (SelectRouteButton route in WorkField<SelectRouteButton[]>(routes[i], "selectRouteButtons"))
				WorkClick(WorkField<Button>(route, "selectRouteButotn").gameObject, (UnityAction)route.OnSelectRouteButtonClicked);
		}

		// Each event's map lies in its panel, hidden until the event is entered; the panel's back button returns to the work
		// choice.
		var gold = WorkField<WorkEventGoldRouteMap>(select, "workEventRouteMap");
		var dragon = WorkField<ScrapDragonEventRouteMap>(select, "scrapDragonEventRouteMap");
		foreach (var (panel, eventMap) in new[] { ("eventRouteMap", (Component)gold), ("scrapDragonRouteMap", dragon) })
		{
			GameObject holder = WorkField<GameObject>(select, panel);
			eventMap.transform.SetParent(holder.transform, false);
			WorkClick(WorkPart(holder, "backButton"), (UnityAction)select.OnCancelEventSelect);
			holder.SetActive(false);
		}
		WorkClick(WorkPart(gold.gameObject, "helpButton"), (UnityAction)gold.onViewEventHelp);
		WorkClick(WorkPart(gold.gameObject, "rewardButton"), (UnityAction)gold.onViewRewords);
		WorkClick(WorkPart(gold.gameObject, "rankingButton"), (UnityAction)gold.onViewRanking);
		WorkClick(WorkPart(gold.gameObject, "workButton"), (UnityAction)gold.onGotoGoldenWork);
		WorkClick(WorkPart(dragon.gameObject, "helpButton"), (UnityAction)dragon.onViewEventHelp);
		WorkClick(WorkPart(dragon.gameObject, "rewardButton"), (UnityAction)dragon.onViewRewords);
		WorkClick(WorkPart(dragon.gameObject, "itemShopButton"), (UnityAction)dragon.onGotoItemShop);
		WorkClick(WorkPart(dragon.gameObject, "rankingButton"), (UnityAction)dragon.onViewRanking);
		WorkClick(WorkPart(dragon.gameObject, "workButton"), (UnityAction)dragon.onGotoGhostWork);
		WorkClick(WorkField<GameObject>(dragon, "bossBattleButton"), (UnityAction)dragon.onGotoBossBattle);

		// The reward windows: their tabs (team or boss-beat rewards first, then personal ones), the close button, and the
		// shade around the window that closes it at once.
		var goldRewards = WorkField<GameObject>(gold, "rewardWindowPrefab").GetComponent<WorkEventGoldRewardWindow>();
		GarageTabs(WorkField<SelectTabController>(goldRewards, "tabs"), "TeamRewardsButton", "PersonalRewardsButton");
		WorkWindowCloses(goldRewards, goldRewards.onCloseButtonPressed, goldRewards.onClose);
		var dragonRewards = WorkField<GameObject>(dragon, "rewardWindowPrefab").GetComponent<WorkEventGhostRewardWindow>();
		GarageTabs(WorkField<SelectTabController>(dragonRewards, "tabs"), "CrushingRewardsButton", "PersonalRewardsButton");
		WorkWindowCloses(dragonRewards, dragonRewards.onCloseButtonPressed, dragonRewards.onClose);

		// The closed event's banner opens its results page; its buttons open the gold event's presents and final ranking.
		var closed = WorkField<WorkEventGoldBannerClosed>(select, "workEventBannerClosed");
		WorkClick(closed.gameObject, (UnityAction)closed.onViewEventResult);
		WorkClick(WorkField<Button>(closed, "buttonPresents").gameObject, (UnityAction<string>)closed.onShowPresents, "gold");
		WorkClick(WorkField<Button>(closed, "buttonRankingResult").gameObject, (UnityAction<string>)closed.onViewRankingResult, "gold");
		var goldPresents = WorkField<GameObject>(closed, "presentsWindowPrefab").GetComponent<WorkEventGoldPresentsWindow>();
		WorkClick(WorkField<Button>(goldPresents, "recieveButton").gameObject, (UnityAction)goldPresents.onRecievePresents);
		WorkClick(WorkPart(goldPresents.gameObject, "closeButton"), (UnityAction)goldPresents.onCloseButtonPressed);
		var dragonPresents = WorkField<GameObject>(closed, "dragonPresentsWindowPrefab").GetComponent<WorkEventGhostPresentsWindow>();
		WorkClick(WorkField<Button>(dragonPresents, "recieveButton").gameObject, (UnityAction)dragonPresents.onRecievePresents);
		WorkClick(WorkPart(dragonPresents.gameObject, "closeButton"), (UnityAction)dragonPresents.onCloseButtonPressed);
		foreach (Component map in new Component[] { gold, dragon, closed })
		{
			// The ranking window opens on its top-100 tab, whose list is the paged top list; its two tabs, found by name. A
			// list's read-more button is the one its button controller turns off.
			var window = WorkField<GameObject>(map, "rankingWindowPrefab").GetComponent<WorkEventGoldRankingWindow>();
			SetWorkField(WorkField<WorkEventGoldRankingList>(window, "top100Ranking"), "topRanking", true);
			foreach (string name in new[] { "top100Ranking", "neighborsRanking" })
			{
				var list = WorkField<WorkEventGoldRankingList>(window, name);
				var readMore = WorkField<ButtonController>(list, "readMoreButtonController");
				Object.DestroyImmediate(WorkField<Button>(readMore, "button_").gameObject);
				SetWorkField(readMore, "button_", WorkField<Button>(list, "readMoreButton"));
			}
			WorkClick(WorkField<Button>(WorkField<WorkEventGoldRankingList>(window, "top100Ranking"), "readMoreButton").gameObject,
				(UnityAction)WorkField<WorkEventGoldRankingList>(window, "top100Ranking").onReadMore);
			WorkWindowCloses(window, window.onCloseButtonPressed, window.onClose);
			var tabs = WorkField<SelectTabController>(window, "tabs");
			foreach (string name in new[] { "Top100Button", "MyNeighborsButton" })
			{
				GameObject tab = WorkPart(tabs.gameObject, name);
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
			Object.DestroyImmediate(WorkField<Component>(result, name).gameObject);
		SetWorkField(result, "animator", prefab.GetComponent<Animator>());
		SetWorkField(result, "effectAnimation", prefab.GetComponent<EffectAnimation>());
		WorkClick(prefab, (UnityAction)result.onTap);
		return result;
	}

	// A window's close button (its closing animation, then the window goes) and the shade around it, which removes it at once.
	static void WorkWindowCloses(Component window, UnityAction close, UnityAction closeAtOnce)
	{
		WorkClick(WorkPart(window.gameObject, "closeButton"), close);
		GameObject shade = WorkPart(window.gameObject, "shade");
		shade.transform.SetAsFirstSibling();
		WorkClick(shade, closeAtOnce);
	}

	// A button's On Click entry: the method of a scene or prefab object, with the arguments the entry gives.
	static void WorkClick(GameObject button, Delegate call, params object[] arguments)
	{
		(button.GetComponent<Button>() ?? button.AddComponent<Button>()).onClick.AddPersistentListener(call, arguments);
	}

	static GameObject WorkPart(GameObject parent, string name)
	{
		var part = new GameObject(name);
		part.transform.SetParent(parent.transform, false);
		return part;
	}

	static T WorkField<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	static void SetWorkField(object owner, string name, object value)
	{
		owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}
}
