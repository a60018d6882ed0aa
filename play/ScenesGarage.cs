// Scene arrangements of the garage scenes (garage top, equip screen, part picker, parts list, composition, evolution,
// archive, soul, skills, equipment points, summon girls): what Unity's scene files held there beyond the engine
// stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Collections.Generic;
using System.Reflection;
using game.common.button;
using game.common.selectItemWindow;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeGarage(string scene)
	{
		if (scene == "GarageTop")
		{
			// The menu's buttons and their On Click entries.
			GarageTop top = Object.FindObjectOfType<GarageTop>();
			Own(Part(top, "garageButton"), top.onGarageButtonPressed);
			Own(Part(top, "compositionButton"), top.onCompositionButtonPressed);
			Own(Part(top, "partsListButton"), top.onPartsListButtonPressed);
			Own(Part(top, "soulSettingButton"), top.onSoulSettingButtonPressed);
			Own(Part(top, "skillSettingButton"), top.onSkillSettingButtonPressed);
			// The limit-over (evolution) screen and the parts archive, reached by their links.
			Link(Part(top, "evolutionButton"), "EvolutionTop");
			Link(Part(top, "partsArchiveButton"), "PartsArchive");
			Back(top.transform);
		}
		else if (scene == "Garage")
		{
			// The category and main/sub tab buttons, found by the names the code switches on.
			Garage garage = Object.FindObjectOfType<Garage>();
			var category = Field<SelectTabController>(garage, "categoryTab");
			SetField(garage, "categoryTabButtons",
				GarageTabs(category, "coreParts", "topParts", "underParts", "boxParts", "summonGirl"));
			var equipType = Field<SelectTabController>(garage, "equipTypeTab");
			SetField(garage, "equipTypeTabButtons", GarageTabs(equipType, "main", "sub"));
			// A main slot's title bar shows the slot name in its first child.
			var bar = Field<GameObject>(Object.FindObjectOfType<GaragePartsView>(), "mainCategoryTitleBerPrefab");
			var title = new GameObject("Text");
			title.transform.SetParent(bar.transform, false);
			title.AddComponent<Text>();
			// Each slot (a part's or a girl's, main or sub) has its change button, which hands the slot on and opens the picker.
			foreach (string slot in new[] { "garagePartsMainNodePrefab", "summonGirlMainNodePrefab", "garagePartsSubNodePrefab", "summonGirlSubNodePrefab" })
			{
				GameObject node = Field<GameObject>(Object.FindObjectOfType<GaragePartsView>(), slot);
				GameObject change = Part(node.transform, "changeButton");
				Own(change, node.GetComponent<GaragePartsNode>().onChangeButtonPressed);
				Link(change, "GarageParts", "Garage");
				// A long press on the slot's image shows the part's details; a girl's slot has her enhance button (shown with
				// her), which hands her on to the summon girl's enhancement.
				GaragePartsNode slotNode = node.GetComponent<GaragePartsNode>();
				LongPress(Field<Component>(slotNode, "urlToImage").gameObject, slotNode.onImageLongPressed);
				if (slot.StartsWith("summonGirl"))
				{
					GameObject enhance = Part(Field<GameObject>(slotNode, "equipParent").transform, "reinforcementButton");
					Own(enhance, slotNode.onReinforcementPressed);
					Link(enhance, "SummonGirlReinforcement", "Garage");
				}
			}
			GaragePartsDetail(Field<GameObject>(garage, "garagePartsDetailWindowPrefab"));
			GarageGirlDetail(Field<GameObject>(garage, "summonGirlDetailWindowPrefab"));
			// The auto-equip picker's patterns.
			SetField(Field<SelectButton>(garage, "selectButton"), "datas", Choices("総戦闘力重視", "攻撃重視", "防御重視", "必殺攻撃重視", "必殺防御重視"));
			Back(garage.transform);
		}
		else if (scene == "PartsArchive")
		{
			// The rarity picker's filters; the main tabs, found by name; the sub tabs, the first (the default) and the second each
			// holding its label.
			PartsArchive archive = Object.FindObjectOfType<PartsArchive>();
			SetField(Field<SelectButton>(archive, "raritySelectButton"), "datas", Choices("全て", "N", "R", "SR", "SSR"));
			GarageTabs(Field<SelectTabController>(archive, "mainCategoryTab"), "core", "top", "under", "box", "girl", "material");
			var sub = Field<SelectTabController>(archive, "subCategoryTab");
			GameObject first = Field<GameObject>(archive, "subCategoryDefaultTab");
			first.transform.SetParent(sub.transform, false);
			WireTab(sub, first);
			Text label = Field<Text>(archive, "subCategoryTabText1");
			label.transform.SetParent(first.transform, false);
			label.text = "キャビン";
			GameObject second = Part(sub, "subCategoryTab2");
			WireTab(sub, second);
			label = Field<Text>(archive, "subCategoryTabText2");
			label.transform.SetParent(second.transform, false);
			label.text = "シャシー";
			// A row holds four cells; a long press on a cell shows its details.
			GameObject row = Field<GameObject>(Field<PartsArchiveView>(archive, "partsArchiveView"), "rowNodePrefab");
			List<GameObject> cells = GarageCells<PartsArchiveNode>(row, "partsArchiveNode", 4);
			SetField(row.GetComponent<PartsArchiveRowNode>(), "nodes", cells);
			foreach (GameObject cell in cells)
				LongPress(cell, cell.GetComponent<PartsArchiveNode>().onLongPressed);
			// The details windows show only their close button.
			GaragePartsDetail(Field<GameObject>(archive, "partsDetailWindowPrefab"));
			GarageGirlDetail(Field<GameObject>(archive, "girlDetailWindowPrefab"));
			Back(archive.transform);
		}
		else if (scene == "EvolutionTop")
		{
			// The lump (Cluster) and fragment (Debri) tabs; a row's button, its label on it, raises a cap or exchanges.
			EvolutionTop top = Object.FindObjectOfType<EvolutionTop>();
			GarageTabs(Field<SelectTabController>(top, "tabController"), "Cluster", "Debri");
			LimitOverItemNode node = Field<GameObject>(Field<LimitOverItemView>(top, "itemView"), "limitOverItemNodePrefab").GetComponent<LimitOverItemNode>();
			GameObject button = Field<GameObject>(node, "buttonObject");
			Own(button, node.onButtonPressed);
			Field<Text>(node, "buttonText").transform.SetParent(button.transform, false);
			Back(top.transform);
		}
		else if (scene == "GarageParts")
		{
			// A row of the picker holds four part cells (and the row's remove button), each pressed through its button.
			var view = Object.FindObjectOfType<GaragePartsItemView>();
			GameObject row = Field<GameObject>(view, "partsItemRowNodePrefab");
			GaragePartsItemRowNode rowNode = row.GetComponent<GaragePartsItemRowNode>();
			List<GameObject> cells = GarageCells<GaragePartsItemNode>(row, "partsItemNode", 4);
			SetField(rowNode, "nodes", cells);
			foreach (GameObject cell in cells)
			{
				GaragePartsItemNode cellNode = cell.GetComponent<GaragePartsItemNode>();
				Own(cell, cellNode.onPressed);
				LongPress(Field<Component>(cellNode, "urlToImage").gameObject, cellNode.onImageLongPressed);
			}
			Own(Field<GameObject>(rowNode, "removeButton"), rowNode.onRemoveButtonPressed);
			GaragePartsDetail(Field<GameObject>(view, "garagePartsDetailWindowPrefab"));
			GarageGirlDetail(Field<GameObject>(view, "summonGirlDetailWindowPrefab"));
			// The two sub tabs sit in the tab controller (shown with its holder for a sub slot), each labelled by its name
			// text; the OK button.
			GarageParts parts = Object.FindObjectOfType<GarageParts>();
			var sub = Field<SelectTabController>(parts, "subCategoryTab");
			sub.transform.SetParent(Field<GameObject>(parts, "categoryTabParent").transform, false);
			foreach (int i in new[] { 1, 2 })
			{
				GameObject tab = Field<GameObject>(parts, "subCategoryTab" + i);
				tab.transform.SetParent(sub.transform, false);
				WireTab(sub, tab);
				Field<Text>(parts, "subCategoryTab" + i + "Name").transform.SetParent(tab.transform, false);
			}
			Own(Field<GameObject>(parts, "determinationButton"), parts.onDeterminationButton);
			// The back button hands the garage its tabs and returns there; the button shown when the points run short
			// leads to the equipment points.
			GameObject back = Part(parts, "backButton");
			Own(back, parts.onBackButtonPressed);
			Link(back, "Garage");
			Link(Field<GameObject>(parts, "equipmentPointButton"), "EquipmentPointMain");
		}
		else if (scene == "PartsList" || scene == "EvolutionPartsList")
		{
			// The main tabs are found by path ("PartsList/MainCategoryTab/<tab>"); the sub tabs are "all" and two
			// shared buttons, each labelled by its Text child.
			PartsList list = Object.FindObjectOfType<PartsList>();
			var main = Field<SelectTabController>(list, "mainCategoryTab");
			main.name = "MainCategoryTab";
			GarageTabs(main, "all", "core", "top", "under", "box", "material", "girl");
			GarageSubTabs(Field<SelectTabController>(list, "subCategoryTab"), Field<GameObject>(list, "subCategoryAllTab"),
				Field<Text>(list, "subCategoryTabText1"), Field<Text>(list, "subCategoryTabText2"));
			// A row of the list holds four part cells.
			var view = Field<PartsItemView>(list, "partsItemView");
			GarageListRow(Field<GameObject>(view, "partsItemRowNodePrefab"));
			// The sell button (shown with its holder outside evolution) and the release button.
			Field<ButtonController>(list, "sellButton").transform.SetParent(Field<GameObject>(list, "sellButtonObj").transform, false);
			GarageControl(list, "sellButton", list.onSelledButtonPressed);
			GarageControl(list, "releaseButton", list.onReleaseButtonPressed);
			Back(list.transform);
			GaragePartsDetail(Field<GameObject>(list, "detailWindowPrefab"));
			GarageGirlDetail(Field<GameObject>(list, "girlDetailWindowPrefab"));
			// The evolution's confirmation: evolve and close.
			ConfEvolutionWindow evolution = Field<GameObject>(list, "confEvolutionWindowPrefab").GetComponent<ConfEvolutionWindow>();
			Own(Field<Button>(evolution, "evolutionButton").gameObject, evolution.onEvolutionButton);
			Own(Part(evolution, "closeButton"), evolution.onCloseButton);
		}
		else if (scene == "CompositionTopScene")
		{
			// The two views sit in "CompositionTop/CompositionBaseSelect" and ".../CompositionMaterialSelect", where the
			// code finds their main tabs by path; each view is shown and hidden with its holder object.
			CompositionTopScene top = Object.FindObjectOfType<CompositionTopScene>();
			var holder = new GameObject("CompositionTop");
			holder.transform.SetParent(top.transform, false);
			GarageCompositionView(holder, Field<GameObject>(top, "compositionBaseSelectViewObject"), "CompositionBaseSelect",
				Field<CompositionBaseSelectView>(top, "baseSelect"), "all", "core", "top", "under", "box", "girl");
			GarageCompositionView(holder, Field<GameObject>(top, "compositionMaterialSelectViewObject"), "CompositionMaterialSelect",
				Field<CompositionMaterialSelectView>(top, "materialSelect"), "all", "core", "top", "under", "box", "girl", "material");
			// The base view's decide and reset buttons; the material view's merge (its button and the glow over it), clear,
			// and the base part's change button and long press.
			CompositionBaseSelectView baseView = Field<CompositionBaseSelectView>(top, "baseSelect");
			GarageControl(baseView, "decideButton", baseView.onDecideButton);
			GarageControl(baseView, "resetButton", baseView.onResetButton);
			CompositionMaterialSelectView material = Field<CompositionMaterialSelectView>(top, "materialSelect");
			GarageControl(material, "compositionButton", material.onExecuteComposition);
			Own(Field<GameObject>(material, "compositionEffectButton"), material.onExecuteComposition);
			GarageControl(material, "removeButton", material.onRemoveMaterialSelect);
			CompositionBasePartsView basePart = Field<CompositionBasePartsView>(material, "basePartsView");
			Own(Part(basePart, "changeButton"), basePart.onChangeButton);
			LongPress(Field<Image>(basePart, "image").gameObject, basePart.onLongPressed);
			GaragePartsDetail(Field<GameObject>(top, "partsDetailWindowPrefab"));
			GarageGirlDetail(Field<GameObject>(top, "summonGirlPartsDetailWindowPrefab"));
			// The confirmation window: merge and close.
			CompositionConfWindow conf = Field<GameObject>(top, "confCompositionWindowPrefab").GetComponent<CompositionConfWindow>();
			GarageControl(conf, "compositionButton", conf.onExecuteCompositionButton);
			Own(Part(conf, "closeButton"), conf.onCloseButton);
			// The material view starts hidden; it is shown (and started) once a base part is chosen.
			Field<GameObject>(top, "compositionMaterialSelectViewObject").SetActive(false);
		}
		else if (scene == "gousei_animatic_0")
		{
			// The merge's result window closes through its button.
			CompositionResultWindow result = Field<GameObject>(Object.FindObjectOfType<CompositionProduction>(), "compositionResultWindowPrefab")
				.GetComponent<CompositionResultWindow>();
			Own(Part(result, "closeButton"), result.OnCloseButton);
		}
		else if (scene == "EvolutionProduction")
		{
			// A tap anywhere on the result goes on.
			EvolutionProduction production = Object.FindObjectOfType<EvolutionProduction>();
			Own(Part(production, "screenButton"), production.onScreenButtonPressed);
		}
		else if (scene == "EquipmentPointMain")
		{
			// The confirm button reads the screen's controller and gathers the point cells from their parent.
			EquipmentPoints points = Object.FindObjectOfType<EquipmentPoints>();
			ConfirmButtonHandler confirm = Object.FindObjectOfType<ConfirmButtonHandler>();
			confirm.scriptRootObj = points.gameObject;
			SetField(confirm, "PointsCellParentObject", points.pointsCellParent.gameObject);
			// The cells sit in the screen's canvas, found by name.
			GameObject canvas = Part(points, "EquipmentPointCanvas");
			canvas.AddComponent<Canvas>();
			points.pointsCellParent.SetParent(canvas.transform, false);
			// The recommend and save buttons.
			Own(Field<Button>(Field<ButtonController>(points, "recommendedButtonController"), "button_").gameObject, points.OnSetRecommended);
			Own(Field<Button>(Field<ButtonController>(points, "confirmationButtonController"), "button_").gameObject, confirm.ActivateConfirmPanel);
			// A cell's + and - buttons add or take points while held (a pointer down starts, up stops).
			PointsCell cell = points.pointsCellPrefab.GetComponent<PointsCell>();
			foreach (Button button in new[] { cell.upButton, cell.downButton })
			{
				var handler = button.gameObject.AddComponent<PointsButtonHandler>();
				Object.DestroyImmediate(handler.scriptRootObj);
				Object.DestroyImmediate(handler.thisButton.gameObject);
				handler.scriptRootObj = points.gameObject;
				handler.thisButton = button;
				bool up = button == cell.upButton;
				GarageTrigger(button.gameObject, EventTriggerType.PointerDown, up ? (UnityAction)handler.StartPushUp : handler.StartPushDown);
				GarageTrigger(button.gameObject, EventTriggerType.PointerUp, up ? (UnityAction)handler.StopPushUp : handler.StopPushDown);
			}
			Back(points.transform);
		}
		else if (scene == "SummonGirlReinforcement")
		{
			// The item sprites, one per image index (item id - 200, from 0); the enhance button feeds items while held.
			SummonGirlReinforcement screen = Object.FindObjectOfType<SummonGirlReinforcement>();
			var sprites = new List<Sprite>();
			for (int i = 0; i <= 5; i++)
				sprites.Add(new Sprite { name = "summonGirlItem" + i });
			SetField(Field<SummonGirlReinforcementItemView>(screen, "itemView"), "itemImageList", sprites);
			GameObject hold = Field<Button>(screen, "reinforcementButton").gameObject;
			GarageTrigger(hold, EventTriggerType.PointerDown, screen.OnBiginTap);
			GarageTrigger(hold, EventTriggerType.PointerUp, screen.OnEndTap);
			GarageTrigger(hold, EventTriggerType.PointerExit, screen.OnExitButton);
			// The item carousel: its arrows, its moves (left or right, then back to rest, where the next item is shown), the
			// side stacks, and the screen's enhance button, which a move holds off.
			var items = Field<SummonGirlReinforcementItemView>(screen, "itemView");
			SetField(items, "reinforcementButton", hold.GetComponent<Button>());
			Own(Field<GameObject>(items, "leftButton"), items.onLeftButton);
			Own(Field<GameObject>(items, "rightButton"), items.onRightButton);
			EngineHost.TriggerStates["SummonGirlReinforcement/isMove"] = isOn => isOn("isLeft") ? "Left" : "Right";
			EngineHost.TriggerStates["SummonGirlReinforcement/isReturn"] = isOn => "None";
			foreach (string side in new[] { "leftSideObjectList", "rightSideObjectList" })
				SetField(items, side, GarageCells<Image>(items.gameObject, side, 3));
			// The girl arrows; the change button puts the garage on its girls and opens it (a link back here).
			Own(Field<Image>(screen, "leftArrow").gameObject, screen.onLeftGirl);
			Own(Field<Image>(screen, "rightArrow").gameObject, screen.onRightGirl);
			GameObject change = Part(screen, "changeButton");
			Own(change, screen.OnChangeButton);
			Link(change, "Garage", "SummonGirlReinforcement");
			Back(screen.transform);
		}
		else if (scene == "SoulChange")
		{
			// The chosen soul's window is the panel itself, hidden until a soul is tapped; its change button is the one its
			// controller enables; the screen's back button.
			SoulChange soul = Object.FindObjectOfType<SoulChange>();
			SelectedSoulPanel selected = Field<SelectedSoulPanel>(soul, "selectedSoulPanel");
			Object.DestroyImmediate(Field<GameObject>(soul, "selectedSoulWindow"));
			SetField(soul, "selectedSoulWindow", selected.gameObject);
			ButtonController controller = Field<ButtonController>(selected, "buttonController");
			Object.DestroyImmediate(Field<Button>(controller, "button_").gameObject);
			SetField(controller, "button_", Own(Field<GameObject>(selected, "changeSoulButton"), selected.onChangeSoulButtonPressed));
			Own(Part(soul, "backButton"), soul.onBackButtonPressed);
			Own(Part(selected, "closeButton"), selected.onCloseButtonPressed);
			// The skills a soul teaches show their panel's sprite and are tapped for their details.
			foreach (LearningPossibleSkillPanel skills in Object.FindObjectsOfType<LearningPossibleSkillPanel>())
			{
				SkillPanel skill = Field<GameObject>(skills, "skillNodePrefab").GetComponent<SkillPanel>();
				SetField(skill, "panelImages", SkillPanelSprites());
				Own(skill.gameObject, skill.OnClickButton);
			}
			// The details window: the skill's panel sprite, and its close button, whose trigger plays the window's close clip
			// (at its end the window is destroyed).
			SkillDetailWindow detail = Field<GameObject>(soul, "skillDetailWindowPrefab").GetComponent<SkillDetailWindow>();
			SetField(Field<GameObject>(detail, "skillInfoPanelPrefab").GetComponent<SkillInfoPanel>(), "panelImages", SkillPanelSprites());
			Own(Part(detail, "closeButton"), detail.onCloseButtonPressed);
			EngineHost.TriggerStates["SoulChange/OnClose"] = isOn => "SkillDetailWindowUIAnim_Close";
			// Each soul tree shows its lineage icon, one sprite per lineage type (1 to 3).
			foreach (SoulTreePanel panel in Object.FindObjectsOfType<SoulTreePanel>())
			{
				var node = Field<GameObject>(panel, "soulTreePrefab").GetComponent<SoulTreeNode>();
				var icons = new List<Sprite>();
				for (int i = 1; i <= 3; i++)
					icons.Add(new Sprite { name = "soulLineage" + i });
				SetField(node, "soulLineageImageList", icons);
				// A soul of the tree is tapped to choose it.
				foreach (SoulNode soulNode in node.GetComponentsInChildren<SoulNode>(true))
					Own(soulNode.gameObject, soulNode.onPressed);
				// The trees are pages of a scroll (one a lineage), turned by the arrows, which follow the scroll's position.
				ScrollRectSnap snap = Field<ScrollRectSnap>(panel, "scrollRectSnap");
				snap.horizontalPages = Field<int>(panel, "soulLineageCountMax");
				snap.GetComponent<ScrollRect>().onValueChanged.AddPersistentListener((UnityAction<Vector2>)panel.onValueChanged);
				Own(Field<GameObject>(panel, "rightArrow"), panel.onRightButtonPressed);
				Own(Field<GameObject>(panel, "leftArrow"), panel.onLeftButtonPressed).gameObject.SetActive(false);
			}
			selected.gameObject.SetActive(false);
		}
		else if (scene == "SummonGirlMain")
		{
			// The girls' pictures, an entry per girl (by her id); a girl without an entry shows the first.
			summonGirl girls = Object.FindObjectOfType<summonGirl>();
			var sprites = new List<summonGirl.summonGirlSpriteInfo>();
			foreach (int id in new[] { 5005, 5006 })
			{
				var entry = new summonGirl.summonGirlSpriteInfo();
				SetField(entry, "id", id);
				foreach (string picture in new[] { "icon", "image", "halfImage" })
					SetField(entry, picture, new Sprite { name = "summonGirl" + id + "_" + picture });
				sprites.Add(entry);
			}
			SetField(girls, "summonGirlSpriteList", sprites);
			// Two sub slots. Each slot shows its girl, with her enhance, change and remove buttons (a sub slot's panel is of
			// the sub type), or the empty slot's add button; the empty main slot has no number.
			SetField(girls, "subNoMax", 2);
			var main = Field<equipedSummonGirl>(girls, "mainEquipedSummonGirl");
			var sub = Field<GameObject>(girls, "equipedSummonGirlPrefab").GetComponent<equipedSummonGirl>();
			FieldInfo type = typeof(equipedSummonGirl).GetField("type", BindingFlags.Instance | BindingFlags.NonPublic);
			type.SetValue(sub, System.Enum.Parse(type.FieldType, "sub"));
			foreach (equipedSummonGirl panel in new[] { main, sub })
			{
				Own(Part(panel, "enhanceButton"), panel.onEnhanceButton);
				Own(Part(panel, "changeButton"), panel.onChangeButton);
				Own(Part(panel, "removeButton"), panel.onRemoveButton);
			}
			var mainEmpty = Field<EmptyPanelSummonGirl>(girls, "mainEmptyPanel");
			Object.DestroyImmediate(Field<Text>(mainEmpty, "headerText").gameObject);
			SetField(mainEmpty, "headerText", null);
			foreach (EmptyPanelSummonGirl empty in new[] { mainEmpty, Field<GameObject>(girls, "emptyPanelSummonGirlPrefab").GetComponent<EmptyPanelSummonGirl>() })
				Own(Part(empty, "addButton"), empty.onAddButton);
			// The girl shown is tapped to see her in full (closed by its button); the screen's change button opens the
			// garage's girls; its enhance button the reinforcement screen, on every girl.
			allViewSummonGirl all = Field<allViewSummonGirl>(girls, "allViewSummonGirl");
			Own(Part(all, "closeButton"), all.onCloseButtonPressed);
			all.gameObject.SetActive(false);
			Own(Field<Image>(girls, "mainSummonGirl").gameObject, girls.openAllView);
			Own(Part(girls, "changeButton"), girls.openSelectPage);
			Link(Part(girls, "reinforcementButton"), "SummonGirlReinforcement", "SummonGirlMain");
			Back(girls.transform);
		}
		else if (scene == "SkillSetting")
		{
			// The Battle and Raid tabs are found by name; the Pvp tab is the serialized button.
			SkillSetting setting = Object.FindObjectOfType<SkillSetting>();
			var tabs = Field<SelectTabController>(setting, "selectTabController");
			GarageTabs(tabs, "Battle", "Raid");
			GameObject pvp = Field<GameObject>(setting, "tabPvpButton");
			pvp.name = "Pvp";
			WireTab(tabs, pvp);
			// Each equipped-skill view holds two skill panels, of the slot type its name gives.
			foreach (string slot in new[] { "Front", "Back", "Support", "PvpFront", "PvpSupport", "RaidFront", "RaidBack", "RaidSupport" })
			{
				var view = Field<EquipedSkillView>(setting, "equiped" + slot + "SkillView");
				SetField(view, "skillPanels", GarageCells<EquipedSkillPanel>(view.gameObject, "skillPanel", 2)
					.ConvertAll(go => go.GetComponent<EquipedSkillPanel>()));
				FieldInfo type = view.GetType().GetField("skillType", BindingFlags.Instance | BindingFlags.NonPublic);
				string kind = slot.Replace("Pvp", "").Replace("Raid", "").ToLowerInvariant();
				type.SetValue(view, System.Enum.Parse(type.FieldType, kind));
				// A slot shows its skill's panel sprite and is tapped to pick another skill.
				foreach (EquipedSkillPanel panel in Field<List<EquipedSkillPanel>>(view, "skillPanels"))
				{
					SetField(panel, "panelImages", SkillPanelSprites());
					Own(panel.gameObject, panel.OnClickButton);
				}
			}
			// The picker window: its skill cells (each tapped to show it), the "none" cell, the skill's details, OK and cancel.
			SkillSettingWindow window = Field<GameObject>(setting, "skillSettingWindowPrefab").GetComponent<SkillSettingWindow>();
			SkillListView list = Field<SkillListView>(window, "skillListView");
			SkillPanel cell = Field<GameObject>(list, "skillPanelPrefab").GetComponent<SkillPanel>();
			SetField(cell, "panelImages", SkillPanelSprites());
			Own(cell.gameObject, cell.OnClickButton);
			Own(Field<GameObject>(list, "noneSettingPanel"), list.onNoneSettingButton);
			SetField(Field<GameObject>(window, "skillInfoPanelPrefab").GetComponent<SkillInfoPanel>(), "panelImages", SkillPanelSprites());
			Own(Field<Button>(window, "decideButton").gameObject, window.OnDesideButton);
			Own(Part(window, "cancelButton"), window.OnCancelButton);
			Back(setting.transform);
		}
	}

	// Tab buttons under a tab controller, each handing itself to the controller when pressed.
	static List<GameObject> GarageTabs(SelectTabController tabs, params string[] names)
	{
		var buttons = new List<GameObject>();
		foreach (string name in names)
		{
			GameObject go = Part(tabs, name);
			WireTab(tabs, go);
			buttons.Add(go);
		}
		return buttons;
	}

	// One composition view under its holder: main tabs in the holder's "MainCategory", sub tabs "all" and two shared buttons
	// labelled by their Text children, rows of four part cells.
	static void GarageCompositionView(GameObject top, GameObject holder, string name, Component view, params string[] tabs)
	{
		holder.name = name;
		holder.transform.SetParent(top.transform, false);
		view.transform.SetParent(holder.transform, false);
		var main = Field<SelectTabController>(view, "mainCategoryTab");
		main.name = "MainCategory";
		main.transform.SetParent(holder.transform, false);
		GarageTabs(main, tabs);
		GarageSubTabs(Field<SelectTabController>(view, "subCategoryTab"), Field<GameObject>(view, "subCategoryAll"),
			Field<Text>(view, "subCategoryTabText1"), Field<Text>(view, "subCategoryTabText2"));
		GarageListRow(Field<GameObject>(Field<CompositionPartsView>(view, "partsView"), "partsItemRowNodePrefab"));
	}

	// A row of a parts list: four part cells, each pressed through its button.
	static void GarageListRow(GameObject row)
	{
		List<GameObject> cells = GarageCells<PartsItemNode>(row, "partsItemNode", 4);
		SetField(row.GetComponent<PartsItemRowNode>(), "nodes", cells);
		foreach (GameObject cell in cells)
		{
			Own(cell, cell.GetComponent<PartsItemNode>().onButtonPressed);
			LongPress(cell, cell.GetComponent<PartsItemNode>().onButtonLongPressed);
		}
	}

	// The Button of a ButtonController field, calling the handler.
	static void GarageControl(object owner, string field, UnityAction call)
	{
		Own(Field<Button>(Field<ButtonController>(owner, field), "button_").gameObject, call);
	}

	// A part's details window (prefab): sell, enhance and a close button in the three-button view, a close button alone in
	// the one-button view.
	static void GarageDetailWindow(Component window, UnityAction close, UnityAction sell, UnityAction enhance)
	{
		GameObject three = Field<GameObject>(window, "threeButtonViewParent");
		Field<ButtonController>(window, "saleButton").transform.SetParent(three.transform, false);
		GarageControl(window, "saleButton", sell);
		Field<ButtonController>(window, "enhanceButton").transform.SetParent(three.transform, false);
		GarageControl(window, "enhanceButton", enhance);
		Own(Part(three.transform, "closeButton"), close);
		Own(Part(Field<GameObject>(window, "oneButtonViewParent").transform, "closeButton"), close);
	}

	static void GaragePartsDetail(GameObject prefab)
	{
		GaragePartsDetailWindow window = prefab.GetComponent<GaragePartsDetailWindow>();
		GarageDetailWindow(window, window.onCloseButtonPressed, window.onSaleButtonPressed, window.onReinforcementButtonPressed);
	}

	static void GarageGirlDetail(GameObject prefab)
	{
		SummonGirlDetailWindow window = prefab.GetComponent<SummonGirlDetailWindow>();
		GarageDetailWindow(window, window.onCloseButtonPressed, window.onSaleButtonPressed, window.onReinforcementButtonPressed);
	}

	// The cells of a list row (a prefab): count children carrying the cell script.
	static List<GameObject> GarageCells<T>(GameObject row, string name, int count) where T : Component
	{
		var cells = new List<GameObject>();
		for (int i = 0; i < count; i++)
		{
			var go = new GameObject(name + i);
			go.transform.SetParent(row.transform, false);
			go.AddComponent<T>();
			cells.Add(go);
		}
		return cells;
	}

	// A skill cell's backgrounds, one per panel image type (0 to 2).
	static List<Sprite> SkillPanelSprites()
	{
		return new List<Sprite> { new Sprite { name = "skillPanel0" }, new Sprite { name = "skillPanel1" }, new Sprite { name = "skillPanel2" } };
	}

	// A pointer event's entry on the object's event trigger.
	static void GarageTrigger(GameObject go, EventTriggerType type, UnityAction call)
	{
		EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		var entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddPersistentListener(call);
		trigger.triggers.Add(entry);
	}

	// A parts list's sub tabs: "all", then two shared buttons ("sub1", "sub2") each labelled by its Text child.
	static void GarageSubTabs(SelectTabController sub, GameObject all, Text label1, Text label2)
	{
		all.name = "all";
		all.transform.SetParent(sub.transform, false);
		WireTab(sub, all);
		List<GameObject> shared = GarageTabs(sub, "sub1", "sub2");
		label1.transform.SetParent(shared[0].transform, false);
		label2.transform.SetParent(shared[1].transform, false);
	}

	// A tab button handing itself to its tab controller.
	static void WireTab(SelectTabController tabs, GameObject tab)
	{
		Own(tab, null).onClick.AddPersistentListener((UnityAction<GameObject>)tabs.OnClick, tab);
	}

	// A picker's entries, by name.
	static SelectItemData[] Choices(params string[] names)
	{
		return System.Array.ConvertAll(names, name => new SelectItemData(name));
	}
}
