// Scene arrangements of the garage scenes (garage top, equip screen, part picker, parts list, composition, evolution,
// archive, soul, skills, equipment points, summon girls): what Unity's scene files held there beyond the engine
// stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Collections.Generic;
using System.Reflection;
using game.common.selectItemWindow;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeGarage(string scene)
	{
		if (scene == "Garage")
		{
			// The category and main/sub tab buttons, found by the names the code switches on.
			Garage garage = Object.FindObjectOfType<Garage>();
			var category = GarageField<SelectTabController>(garage, "categoryTab");
			GarageSetField(garage, "categoryTabButtons",
				GarageTabs(category, "coreParts", "topParts", "underParts", "boxParts", "summonGirl"));
			var equipType = GarageField<SelectTabController>(garage, "equipTypeTab");
			GarageSetField(garage, "equipTypeTabButtons", GarageTabs(equipType, "main", "sub"));
			// A main slot's title bar shows the slot name in its first child.
			var bar = GarageField<GameObject>(Object.FindObjectOfType<GaragePartsView>(), "mainCategoryTitleBerPrefab");
			var title = new GameObject("Text");
			title.transform.SetParent(bar.transform, false);
			title.AddComponent<Text>();
			// The auto-equip picker's patterns.
			GarageSetField(GarageField<SelectButton>(garage, "selectButton"), "datas", Choices("総戦闘力重視", "攻撃重視", "防御重視", "必殺攻撃重視", "必殺防御重視"));
		}
		else if (scene == "PartsArchive")
		{
			// The rarity picker's filters.
			GarageSetField(GarageField<SelectButton>(Object.FindObjectOfType<PartsArchive>(), "raritySelectButton"), "datas", Choices("全て", "N", "R", "SR", "SSR"));
		}
		else if (scene == "GarageParts")
		{
			// A row of the picker holds four part cells, each pressed through its button.
			var view = Object.FindObjectOfType<GaragePartsItemView>();
			GameObject row = GarageField<GameObject>(view, "partsItemRowNodePrefab");
			GarageSetField(row.GetComponent<GaragePartsItemRowNode>(), "nodes",
				GarageCells<GaragePartsItemNode>(row, "partsItemNode", 4));
		}
		else if (scene == "PartsList" || scene == "EvolutionPartsList")
		{
			// The main tabs are found by path ("PartsList/MainCategoryTab/<tab>"); the sub tabs are "all" and two
			// shared buttons, each labelled by its Text child.
			PartsList list = Object.FindObjectOfType<PartsList>();
			var main = GarageField<SelectTabController>(list, "mainCategoryTab");
			main.name = "MainCategoryTab";
			GarageTabs(main, "all", "core", "top", "under", "box", "material", "girl");
			var sub = GarageField<SelectTabController>(list, "subCategoryTab");
			GameObject all = GarageField<GameObject>(list, "subCategoryAllTab");
			all.name = "all";
			all.transform.SetParent(sub.transform, false);
			all.AddComponent<Button>().onClick.AddListener(() => sub.OnClick(all));
			List<GameObject> shared = GarageTabs(sub, "sub1", "sub2");
			GarageField<Text>(list, "subCategoryTabText1").transform.SetParent(shared[0].transform, false);
			GarageField<Text>(list, "subCategoryTabText2").transform.SetParent(shared[1].transform, false);
			// A row of the list holds four part cells.
			var view = GarageField<PartsItemView>(list, "partsItemView");
			GameObject row = GarageField<GameObject>(view, "partsItemRowNodePrefab");
			GarageSetField(row.GetComponent<PartsItemRowNode>(), "nodes",
				GarageCells<PartsItemNode>(row, "partsItemNode", 4));
		}
		else if (scene == "CompositionTopScene")
		{
			// The two views sit in "CompositionTop/CompositionBaseSelect" and ".../CompositionMaterialSelect", where the
			// code finds their main tabs by path; each view is shown and hidden with its holder object.
			CompositionTopScene top = Object.FindObjectOfType<CompositionTopScene>();
			var holder = new GameObject("CompositionTop");
			holder.transform.SetParent(top.transform, false);
			GarageCompositionView(holder, GarageField<GameObject>(top, "compositionBaseSelectViewObject"), "CompositionBaseSelect",
				GarageField<CompositionBaseSelectView>(top, "baseSelect"), "all", "core", "top", "under", "box", "girl");
			GarageCompositionView(holder, GarageField<GameObject>(top, "compositionMaterialSelectViewObject"), "CompositionMaterialSelect",
				GarageField<CompositionMaterialSelectView>(top, "materialSelect"), "all", "core", "top", "under", "box", "girl", "material");
			// The material view starts hidden; it is shown (and started) once a base part is chosen.
			GarageField<GameObject>(top, "compositionMaterialSelectViewObject").SetActive(false);
		}
		else if (scene == "EquipmentPointMain")
		{
			// The confirm button reads the screen's controller and gathers the point cells from their parent.
			EquipmentPoints points = Object.FindObjectOfType<EquipmentPoints>();
			ConfirmButtonHandler confirm = Object.FindObjectOfType<ConfirmButtonHandler>();
			confirm.scriptRootObj = points.gameObject;
			GarageSetField(confirm, "PointsCellParentObject", points.pointsCellParent.gameObject);
		}
		else if (scene == "SoulChange")
		{
			// Each soul tree shows its lineage icon, one sprite per lineage type (1 to 3).
			foreach (SoulTreePanel panel in Object.FindObjectsOfType<SoulTreePanel>())
			{
				var node = GarageField<GameObject>(panel, "soulTreePrefab").GetComponent<SoulTreeNode>();
				var icons = new List<Sprite>();
				for (int i = 1; i <= 3; i++)
					icons.Add(new Sprite { name = "soulLineage" + i });
				GarageSetField(node, "soulLineageImageList", icons);
			}
		}
		else if (scene == "SummonGirlMain")
		{
			// The girls' pictures, an entry per girl (one here); a girl without an entry shows the first.
			var entry = new summonGirl.summonGirlSpriteInfo();
			GarageSetField(entry, "id", 1);
			foreach (string picture in new[] { "icon", "image", "halfImage" })
				GarageSetField(entry, picture, new Sprite { name = "summonGirl1_" + picture });
			GarageSetField(Object.FindObjectOfType<summonGirl>(), "summonGirlSpriteList", new List<summonGirl.summonGirlSpriteInfo> { entry });
		}
		else if (scene == "SkillSetting")
		{
			// The Battle and Raid tabs are found by name; the Pvp tab is the serialized button.
			SkillSetting setting = Object.FindObjectOfType<SkillSetting>();
			var tabs = GarageField<SelectTabController>(setting, "selectTabController");
			GarageTabs(tabs, "Battle", "Raid");
			GameObject pvp = GarageField<GameObject>(setting, "tabPvpButton");
			pvp.name = "Pvp";
			pvp.GetComponent<Button>().onClick.AddListener(() => tabs.OnClick(pvp));
			// Each equipped-skill view holds two skill panels, of the slot type its name gives.
			foreach (string slot in new[] { "Front", "Back", "Support", "PvpFront", "PvpSupport", "RaidFront", "RaidBack", "RaidSupport" })
			{
				var view = GarageField<EquipedSkillView>(setting, "equiped" + slot + "SkillView");
				GarageSetField(view, "skillPanels", GarageCells<EquipedSkillPanel>(view.gameObject, "skillPanel", 2)
					.ConvertAll(go => go.GetComponent<EquipedSkillPanel>()));
				FieldInfo type = view.GetType().GetField("skillType", BindingFlags.Instance | BindingFlags.NonPublic);
				string kind = slot.Replace("Pvp", "").Replace("Raid", "").ToLowerInvariant();
				type.SetValue(view, System.Enum.Parse(type.FieldType, kind));
			}
		}
	}

	// Tab buttons under a tab controller, each handing itself to the controller when pressed.
	static List<GameObject> GarageTabs(SelectTabController tabs, params string[] names)
	{
		var buttons = new List<GameObject>();
		foreach (string name in names)
		{
			var go = new GameObject(name);
			go.transform.SetParent(tabs.transform, false);
			go.AddComponent<Image>();
			go.AddComponent<Button>().onClick.AddListener(() => tabs.OnClick(go));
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
		var main = GarageField<SelectTabController>(view, "mainCategoryTab");
		main.name = "MainCategory";
		main.transform.SetParent(holder.transform, false);
		GarageTabs(main, tabs);
		var sub = GarageField<SelectTabController>(view, "subCategoryTab");
		GameObject all = GarageField<GameObject>(view, "subCategoryAll");
		all.name = "all";
		all.transform.SetParent(sub.transform, false);
		all.AddComponent<Button>().onClick.AddListener(() => sub.OnClick(all));
		List<GameObject> shared = GarageTabs(sub, "sub1", "sub2");
		GarageField<Text>(view, "subCategoryTabText1").transform.SetParent(shared[0].transform, false);
		GarageField<Text>(view, "subCategoryTabText2").transform.SetParent(shared[1].transform, false);
		GameObject row = GarageField<GameObject>(GarageField<CompositionPartsView>(view, "partsView"), "partsItemRowNodePrefab");
		GarageSetField(row.GetComponent<PartsItemRowNode>(), "nodes", GarageCells<PartsItemNode>(row, "partsItemNode", 4));
	}

	// The cells of a list row (a prefab): count children carrying the cell script (a clone's button listeners are
	// not copied, so a cell is pressed through its script's handler: call <cell> <Script> <handler>).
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

	// A picker's entries, by name.
	static SelectItemData[] Choices(params string[] names)
	{
		return System.Array.ConvertAll(names, name => new SelectItemData(name));
	}

	static T GarageField<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	static void GarageSetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
