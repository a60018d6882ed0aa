// Scene arrangements for the avatar, gacha and shop scenes: what Unity's scene files held beyond the engine's rules,
// where the code relies on it.
using System.Collections.Generic;
using System.Reflection;
using game.common.button;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeShop(string scene)
	{
		if (scene == "AvatarDressUp")
			ArrangeDressUp(Object.FindObjectOfType<AvatarDressUp>());
		if (scene == "AvatarPartsList" || scene == "AvatarReinforcementPartsList")
		{
			// The category tabs (those of parts without stats in their own group, hidden when choosing a part to enhance), the
			// gender tabs found by name in "AvatarPartsListTab", the sell button; a listed part's image picks it for sale and
			// its frame's button enhances it.
			AvatarPartsList list = Object.FindObjectOfType<AvatarPartsList>();
			var categories = GarageField<SelectTabController>(list, "categroyBar");
			GarageTabs(categories, AvatarCategories);
			GameObject nonStatus = GarageField<GameObject>(list, "nonStatusPartsTab");
			nonStatus.transform.SetParent(categories.transform, false);
			foreach (GameObject tab in GarageTabs(categories, AvatarLooks))
				tab.transform.SetParent(nonStatus.transform, false);
			var genders = GarageField<SelectTabController>(list, "partsListTab");
			genders.name = "AvatarPartsListTab";
			GarageTabs(genders, "all", "mens", "ledies");
			Wire(GarageField<Button>(list, "sellButton").gameObject, list.onSellButton);
			// Each list view (the parts held, the parts to enhance) holds its content, hidden with it.
			var view = GarageField<AvatarPartsView>(list, "partsView");
			foreach (string root in new[] { "partsListView", "selectReinforcementPartsView" })
				GarageField<GameObject>(view, root + "Content").transform.SetParent(GarageField<GameObject>(view, root + "Root").transform, false);
			var panel = GarageField<GameObject>(view, "nodeListViewPrefab").GetComponent<AvatarPartsItemDetailPanel>();
			Wire(GarageField<Image>(panel, "partsImage").gameObject, panel.onImagePressed);
			Wire(GarageField<GameObject>(panel, "buttonFrame"), panel.onButtonPressed);
		}
		if (scene == "ExchangeBadge" || scene == "ExchangeMedal")
		{
			// The parts, avatar and item tabs, each showing only its view with its prizes (all three are up until one is
			// chosen: the prizes are set up on them); each prize's exchange button; the confirmation's OK and cancel.
			ExchangeShop shop = Object.FindObjectOfType<ExchangeShop>();
			GarageTabs(GarageField<SelectTabController>(shop, "tabController"), "Parts", "Avatar", "Item");
			foreach (var (view, prizes) in new[] { ("partsView", "exchangePartsParent"), ("avatarView", "exchangeAvatarParent"), ("itemView", "exchangeItemParent") })
			{
				GarageField<Transform>(shop, prizes).SetParent(GarageField<GameObject>(shop, view).transform, false);
			}
			var parts = GarageField<GameObject>(shop, "exchangePartsPrefab").GetComponent<ExchangeParts>();
			Wire(ShopButton(parts, "exchangeButton"), parts.onClickExchangeButton);
			var item = GarageField<GameObject>(shop, "exchangeItemPrefab").GetComponent<ExchangeItem>();
			Wire(ShopButton(item, "exchangeButton"), item.onClickExchangeButton);
			var window = GarageField<GameObject>(shop, "exchangeWindowPrefab").GetComponent<ExchangeWindow>();
			Wire(GarageObject(window, "decideButton"), window.onClickDecideButton);
			Wire(GarageObject(window, "cancelButton"), window.onCancelButton);
		}
		if (scene == "GachaTop")
		{
			// The cards' own intro state (GachaTop's is the screen's), their draw buttons; the auto-sell settings button.
			GachaTopManager top = Object.FindObjectOfType<GachaTopManager>();
			foreach (string prefab in new[] { "gachaItemPrefab", "partsGachaItemPrefab", "step4GachaItemPrefab", "step10GachaItemPrefab", "gachaItemGoldSinglePrefab", "luckyBagGachaItemPrefab" })
			{
				GachaItem card = GarageField<GameObject>(top, prefab).GetComponent<GachaItem>();
				EngineHost.SetIntroState(GarageField<EffectAnimation>(card, "animation").GetComponent<Animator>(), "GachaItemUIAnim");
				Wire(GarageField<Button>(card, "singleGachaButton").gameObject, card.onSingleGachaClicked);
				Wire(GarageField<Button>(card, "multipleGachaButton").gameObject, card.onMultipleGachaClicked);
			}
			Wire(ShopButton(top, "autoSellConfigButton"), top.OnAutoSellConfig);
			var config = GarageField<GameObject>(top, "autoSellConfigWindowPrefab").GetComponent<GachaAutoSellConfigWindow>();
			Wire(GarageObject(config, "decideButton"), config.OnDecideButtonPressed);
			Wire(GarageObject(config, "cancelButton"), config.OnCancelButtonPressed);
		}
		if (scene == "AvatarReinforcement")
		{
			// The enhancement top's empty field is the panel the player taps to pick a part for enhancement in the parts list.
			GameObject empty = Object.FindObjectOfType<AvatarReinforcementTop>().transform.Find("reinforcementEmptyField").gameObject;
			Wire(empty, empty.AddComponent<EmptyReinforcementPanel>().onclick);
			LinkButton link = empty.AddComponent<LinkButton>();
			link.SceneName = "AvatarPartsList";
			link.BackSceneName = "AvatarReinforcement";
		}
		if (scene == "AvatarShop")
		{
			// The two corner buttons.
			AvatarShopMenu menu = Object.FindObjectOfType<AvatarShopMenu>();
			Wire(GarageObject(menu, "maleButton"), menu.onMaleButtonPressed);
			Wire(GarageObject(menu, "femaleButton"), menu.onFemaleButtonPressed);
		}
		if (scene == "GachaAnim" || scene == "Gacha")
		{
			// The draw scene plays its "shutter" and "card" clips on its own legacy Animation, and shows the rarity
			// badges found by name under "rarity"; its result button.
			GachaSceneManager manager = Object.FindObjectOfType<GachaSceneManager>();
			manager.gameObject.AddComponent<Animation>();
			foreach (string badge in new[] { "SR", "SSR" })
				new GameObject(badge).transform.SetParent(manager.rarity.transform, false);
			Wire(manager.resultButton, manager.GachaResultButton);
		}
	}

	// The avatar part categories with stats, then the looks (no stats), as the parts' details name them.
	static readonly string[] AvatarCategories = { "tops", "bottoms", "inner", "rightWeapon", "leftWeapon", "shoes", "hat", "necklace",
		"rightHand", "leftHand", "sunglass", "mask", "earrings", "sox", "background" };
	static readonly string[] AvatarLooks = { "hair", "faceLook", "faceLine" };

	// The dress-up screen: the coordination and makeover tabs, each group of sub tabs starting at its first (the serialized
	// start tab); the remove cell, which takes the cursor; a part cell's icon button; save, and the confirmation's buttons.
	static void ArrangeDressUp(AvatarDressUp dress)
	{
		GarageTabs(GarageField<SelectTabController>(dress, "mainCategoryTab"), "coordination", "makeover");
		var sub = GarageField<SelectTabController>(dress, "subCategoryTab");
		foreach (var (holder, start, names) in new[] { ("subCategoryCoordination", "coodinationStartSubTabButtton", AvatarCategories), ("subCategoryMakeOver", "makeoverStartSubTabButtton", AvatarLooks) })
		{
			GameObject group = GarageField<GameObject>(dress, holder);
			group.transform.SetParent(sub.transform, false);
			List<GameObject> tabs = GarageTabs(sub, names);
			Object.DestroyImmediate(GarageField<GameObject>(dress, start));
			GarageSetField(dress, start, tabs[0]);
			foreach (GameObject tab in tabs)
				tab.transform.SetParent(group.transform, false);
		}
		AvatarPartsItemView view = GarageField<AvatarPartsItemView>(dress, "dressUpItemView");
		GameObject remove = GarageField<GameObject>(view, "removeButtonNode");
		Transform cursorPlace = GarageField<Transform>(view, "removeButtonCursorTransform");
		cursorPlace.SetParent(remove.transform, false);
		Wire(remove, null).onClick.AddPersistentListener((UnityAction<Transform>)view.onRemoveButtonPressed, cursorPlace);
		GameObject row = GarageField<GameObject>(view, "partsItemRowNodePrefab");
		AvatarPartsItemNode cell = GarageField<GameObject>(row.GetComponent<AvatarPartsItemRowNode>(), "prefab").GetComponent<AvatarPartsItemNode>();
		Wire(GarageField<Button>(cell, "iconButton").gameObject, cell.onPressed);
		Wire(GarageField<Button>(dress, "saveButton").gameObject, dress.onSaveButtonPressed);
		var confirm = GarageField<GameObject>(dress, "confirmationWindowPrefab").GetComponent<DressUpConfirmationWindow>();
		foreach (string name in new[] { "saveButton", "cancelButton" })
		{
			GameObject button = GarageObject(confirm, name);
			Wire(button, name == "saveButton" ? (UnityAction)confirm.onSaveButtonPressed : confirm.onCancelButtonPressed);
			GarageField<Text>(confirm, name + "Text").transform.SetParent(button.transform, false);
		}
	}

	// The Button of a script's ButtonController field.
	static GameObject ShopButton(object owner, string controller)
	{
		return GarageField<Button>(GarageField<ButtonController>(owner, controller), "button_").gameObject;
	}

	// The ItemShop scene's item lists each held their content object as first child before any script woke
	// (ItemShopManager.Awake reads it); a root of the scene placed before the manager, so it wakes first.
	public sealed class ItemShopLists : MonoBehaviour
	{
		void Awake()
		{
			ItemShopManager shop = FindObjectOfType<ItemShopManager>();
			var lists = (GameObject[])typeof(ItemShopManager).GetField("listGrp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop);
			foreach (GameObject list in lists)
				new GameObject("Content").transform.SetParent(list.transform, false);
		}
	}
}
