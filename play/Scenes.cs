// The start's scene table (Unity's scene files are not here): each scene name the game loads, with the controller
// component(s) the scene carries. Each component becomes a root object of the scene.
// Scenes whose name the code does not give are named after their controller or Depot key.
using System;
using System.Collections.Generic;
using game.common.selectItemWindow;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static bool arranging;
	static readonly List<string> sceneNames = new List<string>();

	public static void Register()
	{
		if (!arranging)
		{
			EngineHost.SceneChanged += Arrange;
			EngineHost.PrefabMade += ArrangePrefab;
			EngineHost.SceneBuilt += ArrangeBuilt;
			arranging = true;
		}

		// Scene data beyond the controllers: named roots and the intro Animator state the code compares against.
		EngineHost.RootNames[typeof(GachaData)] = "GachaDataObject";
		EngineHost.IntroStates["GachaTop"] = "GachaTopUIAnim";
		EngineHost.IntroStates["GarageTop"] = "GarageTopUIAnimation";
		EngineHost.IntroStates["CompositionTopScene"] = "CompositionTopUIAnim";
		EngineHost.TriggerStates["PvP_result/actionFlag"] = isOn => isOn("isWin") ? "ResultAnimation_Win" : "ResultAnimation_Lose";
		// The result clips' event at their end.
		foreach (string state in new[] { "ResultAnimation_Win", "ResultAnimation_Lose" })
			EngineHost.StateEndEvents["PvP_result/" + state] = animated => animated.GetComponentInParent<pvp_result>().OnEndPvpResultAnimation();

		// Boot
		Add("splashLogo");
		Add("Splash", typeof(Splash));
		Add("Debug", typeof(Canvas), typeof(DebugPanel));
		Add("Maintenance", typeof(Maintenance));
		Add("MyPageLoader", typeof(MyPageLoader));
		Add("WebViewScene", typeof(WebViewScene));
		Add("ScenarioModeScene", typeof(ScenarioModeScene));
		Add("ScenarioModeTest", typeof(ScenarioModeTest));

		// Home
		Add("MyPage", typeof(Canvas), typeof(Mypage), typeof(LoginBonusSystem));
		Add("Menu", typeof(Menu), typeof(MigrationMenuPanel), typeof(Help), typeof(Lobi), typeof(CacheClear));
		Add("Setting", typeof(Setting));
		Add("License", typeof(License));
		Add("FriendsTop", typeof(Friends));

		// Garage & parts
		Add("GarageTop", typeof(GarageTop));
		Add("Garage", typeof(Garage));
		Add("GarageParts", typeof(GarageParts));
		Add("PartsList", typeof(PartsList));
		Add("EvolutionPartsList", typeof(PartsList));
		Add("CompositionTopScene", typeof(CompositionTopScene));
		Add("gousei_animatic_0", typeof(CompositionProduction));
		Add("EvolutionTop", typeof(EvolutionTop));
		Add("EvolutionProduction", typeof(EvolutionProduction));
		Add("PartsArchive", typeof(PartsArchive));
		Add("SoulChange", typeof(SoulChange));
		Add("SkillSetting", typeof(SkillSetting));
		Add("EquipmentPointMain", typeof(EquipmentPoints), typeof(ConfirmButtonHandler));
		Add("SummonGirlMain", typeof(summonGirl));
		Add("SummonGirlReinforcement", typeof(SummonGirlReinforcement));

		// Avatar
		Add("AvatarTop");
		Add("AvatarDressUp", typeof(AvatarDressUp));
		Add("AvatarPartsList", typeof(AvatarPartsList));
		Add("AvatarReinforcementPartsList", typeof(AvatarPartsList));
		Add("AvatarReinforcement", typeof(AvatarReinforcementTop));
		Add("AvatarShop", typeof(AvatarShopMenu));
		Add("AvatarShopCorner", typeof(AvatarShopCorner));

		// Gacha & shops
		Add("GachaTop", typeof(GachaData), typeof(GachaTopManager));
		Add("GachaAnim", typeof(GachaSceneManager));
		Add("Gacha", typeof(GachaSceneManager));
		Add("GachaResult", typeof(GachaResultManager));
		Add("GachaResultSpawn", typeof(GachaData), typeof(GachaResultSpawn));
		Add("ItemShop", typeof(ItemShopLists), typeof(ItemShopManager));
		Add("ExchangeBadge", typeof(ExchangeShop));
		Add("ExchangeMedal", typeof(ExchangeShop));

		// Work
		Add("AreaRouteSelect", typeof(SelectRouteController));
		Add("Work", typeof(Work), typeof(Work3D));
		Add("GhostWork", typeof(Work), typeof(Work3D), typeof(WorkEventScrapDragon));
		Add("GhostBattle", typeof(BattleDragonManager));
		Add("ScrapDragonResult", typeof(ScrapDragonResult));
		Add("AreaClearFlash", typeof(AreaClear));
		Add("RouteClearFlash", typeof(AreaClear));
		Add("SideBiz", typeof(SideBiz));

		// Company battle, company
		Add("BattleStatus", typeof(BattleStatusManager));
		Add("Battle", typeof(Canvas), typeof(BattleManager));
		Add("KunitoriStatus", typeof(BattleStatusController));
		Add("LeagueRanking", typeof(LeagueRankingManager));
		Add("LegendRanking", typeof(LegendRanking));
		Add("CompanyData", typeof(companyData));
		Add("CompanyChat", typeof(CompanyChat));
		Add("CompanyRecruit", typeof(game.pages.companyRecruit.CompanySearchPanel), typeof(game.pages.companyRecruit.CompanySearchResultList));

		// PvP
		Add("PvP_top", typeof(pvp_top));
		Add("FirstPvP", typeof(FirstPvP));
		Add("PvP_list", typeof(pvp_list));
		Add("PvP_battle", typeof(pvp_battle));
		Add("PvP_result", typeof(pvp_result));
		Add("Pvp_event_ranking", typeof(PvPEventRanking));
		Add("PvPEventRanking", typeof(PvPEventRanking));

		// Photo and test tools of the Debug scene
		Add("TruckPhotoStudio", typeof(TruckPhotoStudio));
		Add("AvatarPhotoStudio", typeof(AvatarPhotoStudio));
		Add("ScreenshotTest", typeof(ScreenshotTest));
	}

	// What Unity's scene files held beyond the controllers, where the code relies on it.
	static void Arrange(string what, string scene)
	{
		if (what != "loaded")
			return;
		if (scene == "Splash")
		{
			// The tap button shows after the user check, the debug button only when the server asks for it;
			// Splash finds "BlackCanvas/BlackPanel" when leaving.
			Transform splash = UnityEngine.Object.FindObjectOfType<Splash>().transform;
			Splash controller = splash.GetComponent<Splash>();
			splash.Find("debugButton").gameObject.SetActive(false);
			splash.Find("tapScreenButton").gameObject.SetActive(false);
			// The buttons' On Click entries of the scene.
			splash.Find("tapScreenButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(controller.onTapScreen);
			splash.Find("debugButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(controller.onDebugButtonDown);
			GameObject black = splash.Find("blackCanvas").gameObject;
			black.name = "BlackCanvas";
			black.SetActive(false);
			var panel = new GameObject("BlackPanel");
			panel.transform.SetParent(black.transform, false);
			panel.AddComponent<UnityEngine.UI.Image>();
			panel.AddComponent<BlackPanel>();
		}
		else if (scene == "Maintenance")
		{
			// The update button, its label inside, wired to the screen's press.
			Maintenance maintenance = UnityEngine.Object.FindObjectOfType<Maintenance>();
			var button = new GameObject("updateButton");
			button.transform.SetParent(maintenance.transform, false);
			button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(maintenance.OnClickUpdateButton);
			maintenance.buttonLabel.transform.SetParent(button.transform, false);
		}
		else if (scene == "WebViewScene")
		{
			// The page's close button also goes back to the screen the page was opened from.
			GameObject close = ((Component)Field(UnityEngine.Object.FindObjectOfType<WebViewScene>().webView, "closeButton")).gameObject;
			close.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener((UnityAction)close.AddComponent<BackButton>().OnBack);
		}
		else if (scene == "Debug")
		{
			// The domain buttons find the API address field by its name.
			Transform panel = UnityEngine.Object.FindObjectOfType<DebugPanel>().transform;
			panel.Find("APIUrl").gameObject.name = "APIURLInputField";
		}
		ArrangeCompany(scene);
		ArrangeHome(scene);
		ArrangeShop(scene);
		ArrangeScenario(scene);
		ArrangeGarage(scene);
		ArrangeWork(scene);
		ArrangePvp(scene);
		ArrangeBattle(scene);
		ArrangePhoto(scene);
		ArrangeDebug(scene);
	}

	// The Debug scene's tools: a button for each scene of the table (its selector reads the scene from the label), a
	// button for each server environment (its setter reads the label), the panel's buttons, and the boss areas'
	// toggles labelled with their area numbers.
	static void ArrangeDebug(string scene)
	{
		if (scene != "Debug")
			return;
		Transform canvas = GameObject.Find("/Canvas").transform;
		foreach (string name in sceneNames)
			if (name != "splashLogo" && name != "Debug")
			{
				Button button = UiButton(canvas, name, name);
				button.onClick.AddPersistentListener((UnityAction)button.gameObject.AddComponent<DebugSceneSelector>().onSelectScene);
			}
		foreach (string label in new[] { "開発環境", "ステージング", "本番環境", "dev-a", "dev-b", "qa1" })
		{
			Button button = UiButton(canvas, label, label);
			button.onClick.AddPersistentListener((UnityAction)button.gameObject.AddComponent<DebugDomainSetter>().onSetDomain);
		}
		DebugPanel panel = UnityEngine.Object.FindObjectOfType<DebugPanel>();
		UiButton(panel.transform, "saveButton", "").onClick.AddPersistentListener((UnityAction)panel.onSave);
		UiButton(panel.transform, "killButton", "").onClick.AddPersistentListener((UnityAction)panel.onKillMyself);
		UiButton(panel.transform, "copyDomainButton", "").onClick.AddPersistentListener((UnityAction)panel.onCopyDomainFromAPI);
		UiButton(panel.transform, "clearImageCacheButton", "").onClick.AddPersistentListener((UnityAction)panel.onClearImageCacheFiles);
		// The CDN, image server and web address fields hand each edit to their setters.
		panel.CDNUrl.onEndEdit.AddPersistentListener((UnityAction<string>)panel.onSetCDNUrl);
		panel.UsrImgSvrUrl.onEndEdit.AddPersistentListener((UnityAction<string>)panel.onSetImgSvrUrl);
		panel.WebUrl.onEndEdit.AddPersistentListener((UnityAction<string>)panel.onSetWebUrl);
		var areas = (Toggle[])Field(panel, "bossDebugAreaId");
		for (int i = 0; i < areas.Length; i++)
			areas[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
	}

	// What a scene held that its scripts read in Awake: arranged as the scene is built, before its objects wake.
	static void ArrangeBuilt(string scene)
	{
		ArrangeHomeBuilt(scene);
	}

	// A button as Unity's UI menu makes it under a parent: an Image, the Button, and its label ("Text") as first child.
	static Button UiButton(Transform parent, string name, string label)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<Image>();
		var text = new GameObject("Text");
		text.transform.SetParent(go.transform, false);
		text.AddComponent<Text>().text = label;
		return go.AddComponent<Button>();
	}

	// What the common prefabs held beyond the engine stand-in's wiring rules.
	static void ArrangePrefab(GameObject prefab)
	{
		ArrangeHomePrefab(prefab);
		ArrangeTutorialPrefab(prefab);
		ArrangeBattlePrefab(prefab);
		ArrangeCompanyPrefab(prefab);
		ArrangePvpPrefab(prefab);
		foreach (SelectItemWindow window in prefab.GetComponents<SelectItemWindow>())
		{
			// A list entry is a button itself (SelectItemNode's Button is its own), showing the entry's name.
			GameObject node = (GameObject)Field(window, "nodePrefab");
			if (node == null)
				continue;   // deeper than the engine's placeholders go
			UnityEngine.UI.Button own = node.AddComponent<UnityEngine.UI.Button>();
			SelectItemNode entry = node.AddComponent<SelectItemNode>();
			UnityEngine.Object.DestroyImmediate(((Component)Field(entry, "buttonComponent")).gameObject);
			SetField(entry, "buttonComponent", own);
			// The OK and cancel buttons, their labels and On Click entries.
			foreach (string name in new[] { "okButton", "cancelButton" })
			{
				GameObject button = Part(prefab, name);
				button.AddComponent<UnityEngine.UI.Image>();
				button.AddComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(name == "okButton" ? (UnityAction)window.OnOkButton : window.OnCancelButton);
				((Component)Field(window, name + "Text")).transform.SetParent(button.transform, false);
			}
		}
	}

	// A field of a scene's or prefab's script (public, private, or a base class's private one), as the scene file set it.
	static System.Reflection.FieldInfo FieldOf(object target, string name)
	{
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
			| System.Reflection.BindingFlags.NonPublic;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo field = t.GetField(name, flags);
			if (field != null)
				return field;
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	static object Field(object target, string name)
	{
		return FieldOf(target, name).GetValue(target);
	}

	static T Field<T>(object target, string name)
	{
		return (T)Field(target, name);
	}

	static void SetField(object target, string name, object value)
	{
		FieldOf(target, name).SetValue(target, value);
	}

	static void Add(string scene, params Type[] components)
	{
		if (!sceneNames.Contains(scene))
			sceneNames.Add(scene);
		var found = new List<Type>();
		foreach (Type t in components)
			if (t != null)
				found.Add(t);
		EngineHost.RegisterScene(scene, found.ToArray());
	}
}
