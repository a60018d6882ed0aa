// Scene arrangements for the avatar, gacha and shop scenes: what Unity's scene files held beyond the engine's rules,
// where the code relies on it.
using System.Collections.Generic;
using System.Reflection;
using game.common.button;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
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
			Own(GarageField<Button>(list, "sellButton").gameObject, list.onSellButton);
			// Each list view (the parts held, the parts to enhance) holds its content, hidden with it.
			var view = GarageField<AvatarPartsView>(list, "partsView");
			foreach (string root in new[] { "partsListView", "selectReinforcementPartsView" })
				GarageField<GameObject>(view, root + "Content").transform.SetParent(GarageField<GameObject>(view, root + "Root").transform, false);
			var panel = GarageField<GameObject>(view, "nodeListViewPrefab").GetComponent<AvatarPartsItemDetailPanel>();
			Own(GarageField<Image>(panel, "partsImage").gameObject, panel.onImagePressed);
			Own(GarageField<GameObject>(panel, "buttonFrame"), panel.onButtonPressed);
			ArrangeTicketWindow(GarageField<GameObject>(panel, "selectTicketWindowPrefab"));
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
			Own(ShopButton(parts, "exchangeButton"), parts.onClickExchangeButton);
			var item = GarageField<GameObject>(shop, "exchangeItemPrefab").GetComponent<ExchangeItem>();
			Own(ShopButton(item, "exchangeButton"), item.onClickExchangeButton);
			var window = GarageField<GameObject>(shop, "exchangeWindowPrefab").GetComponent<ExchangeWindow>();
			Own(GarageObject(window, "decideButton"), window.onClickDecideButton);
			Own(GarageObject(window, "cancelButton"), window.onCancelButton);
		}
		if (scene == "GachaTop")
		{
			// The cards' own intro state (GachaTop's is the screen's), their draw buttons; the auto-sell settings button.
			GachaTopManager top = Object.FindObjectOfType<GachaTopManager>();
			foreach (string prefab in new[] { "gachaItemPrefab", "partsGachaItemPrefab", "step4GachaItemPrefab", "step10GachaItemPrefab", "gachaItemGoldSinglePrefab", "luckyBagGachaItemPrefab" })
			{
				GachaItem card = GarageField<GameObject>(top, prefab).GetComponent<GachaItem>();
				EngineHost.SetIntroState(GarageField<EffectAnimation>(card, "animation").GetComponent<Animator>(), "GachaItemUIAnim");
				Own(GarageField<Button>(card, "singleGachaButton").gameObject, card.onSingleGachaClicked);
				Own(GarageField<Button>(card, "multipleGachaButton").gameObject, card.onMultipleGachaClicked);
			}
			Own(ShopButton(top, "autoSellConfigButton"), top.OnAutoSellConfig);
			AutoSellConfigButtons(GarageField<GameObject>(top, "autoSellConfigWindowPrefab"));
		}
		if (scene == "GachaResult")
		{
			// The result screen's sell-and-draw and draw-again buttons, its auto-sell settings button and window; a long press
			// on a drawn part shows its details.
			GachaResultManager result = Object.FindObjectOfType<GachaResultManager>();
			Own(GarageField<Button>(result, "sellAndGachaButton").gameObject, result.AllSellAndGacha);
			Own(GarageField<Button>(result, "continueGachaButton").gameObject, result.ContinueGachaButton);
			Own(GarageObject(result, "autoSellConfigButton"), result.OnAutoSellConfig);
			AutoSellConfigButtons(GarageField<GameObject>(result, "autoSellConfigWindowPrefab"));
			GameObject part = GarageField<GameObject>(result, "getPartsPrefab");
			part.AddComponent<Image>();
			GarageField<Button.ButtonClickedEvent>(part.AddComponent<game.common.LongPressComponent>(), "callback")
				.AddPersistentListener((UnityAction)part.GetComponent<GachaGetParts>().OnLongPressed);
		}
		if (scene == "ItemShop")
		{
			// The list tabs (the code counts them gold, work, gacha, side business, limited), each showing its list and marked
			// by the tab controller; a listed item is tapped to buy it; the gold details button. The item window's amount
			// buttons show their label; its close button.
			ItemShopManager shop = Object.FindObjectOfType<ItemShopManager>();
			GameObject[] tabs = GarageField<GameObject[]>(shop, "tabs");
			string[] names = { "GoldTab", "WorkTab", "GachaTab", "SideBizTab", "LimitedTab" };
			for (int i = 0; i < names.Length; i++)
			{
				tabs[i].name = names[i];
				Own(tabs[i], null).onClick.AddPersistentListener((UnityAction<int>)shop.SlectListTabButton, i);
				WireTab(GarageField<SelectTabController>(shop, "selectTabController"), tabs[i]);
			}
			shopItem item = GarageField<GameObject>(shop, "itemPrefab").GetComponent<shopItem>();
			Own(item.gameObject, item.OnShopItemClicked);
			Own(GarageObject(shop, "goldDetailButton"), shop.OnClickGoldDetailButton);
			var window = GarageField<GameObject>(shop, "itemDetailWindowPrefab").GetComponent<ExchangeShopItem>();
			GarageObject(GarageField<Button>(window, "exchangeAmountButtonPrefab").transform, "Text").AddComponent<Text>();
			Own(GarageObject(window, "closeButton"), window.OnClose);
		}
		if (scene == "AvatarReinforcement")
		{
			// The enhancement top's empty field is the panel the player taps to pick a part for enhancement in the parts list.
			AvatarReinforcementTop top = Object.FindObjectOfType<AvatarReinforcementTop>();
			GameObject empty = top.transform.Find("reinforcementEmptyField").gameObject;
			Own(empty, empty.AddComponent<EmptyReinforcementPanel>().onclick);
			LinkButton link = empty.AddComponent<LinkButton>();
			link.SceneName = "AvatarPartsList";
			link.BackSceneName = "AvatarReinforcement";
			// The part being enhanced sits in the field shown while enhancing: its shorten-time and details buttons, and once
			// finished its receive and continue buttons; the receive window's receive, cancel, equip and don't-equip buttons
			// (the last two in its equip choice); the ticket window for continuing.
			var panel = GarageField<AvatarPartsReinforcementPanel>(top, "reinforcementPanel");
			panel.transform.SetParent(GarageField<GameObject>(top, "duaringReinforcementField").transform, false);
			Own(GarageField<GameObject>(panel, "shorteningTimeButton"), panel.onClickShorteningTimeButton);
			Own(GarageObject(panel, "detailButton"), panel.onClickDetailViewButton);
			Transform buttons = GarageField<GameObject>(panel, "buttonField").transform;
			Own(GarageObject(buttons, "receiveButton"), panel.onReceiveButton);
			Own(GarageObject(buttons, "continueButton"), panel.onReinforcementContinueButton);
			var receive = GarageField<GameObject>(panel, "receiveReinforcementPartsWindowPrefab").GetComponent<ReceiveReinforcementPartsWindow>();
			Own(GarageObject(receive, "receiveButton"), receive.onClickReceiveButton);
			Own(GarageObject(receive, "cancelButton"), receive.onClickCancelButton);
			foreach (string choice in new[] { "equipButton", "notEquipButton" })
			{
				GameObject button = GarageField<GameObject>(receive, choice);
				button.transform.SetParent(GarageField<GameObject>(receive, "selectEquipField").transform, false);
				Own(button, choice == "equipButton" ? (UnityAction)receive.OnEquipButton : receive.OnNotEquipButton);
			}
			ArrangeTicketWindow(GarageField<GameObject>(panel, "selectTicketWindowPrefab"));
		}
		if (scene == "AvatarShop")
		{
			// The two corner buttons.
			AvatarShopMenu menu = Object.FindObjectOfType<AvatarShopMenu>();
			Own(GarageObject(menu, "maleButton"), menu.onMaleButtonPressed);
			Own(GarageObject(menu, "femaleButton"), menu.onFemaleButtonPressed);
		}
		if (scene == "GachaAnim" || scene == "Gacha")
		{
			// The draw scene plays its "shutter" and "card" clips on its own legacy Animation, and shows the rarity
			// badges found by name under "rarity"; the slider, dragged to its end, starts the draw when let go; its result
			// button.
			GachaSceneManager manager = Object.FindObjectOfType<GachaSceneManager>();
			manager.gameObject.AddComponent<Animation>();
			foreach (string badge in new[] { "SR", "SSR" })
				new GameObject(badge).transform.SetParent(manager.rarity.transform, false);
			GarageTrigger(manager.slider.gameObject, EventTriggerType.PointerUp, manager.TapGachaSlider);
			Own(manager.resultButton, manager.GachaResultButton);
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
		Own(remove, null).onClick.AddPersistentListener((UnityAction<Transform>)view.onRemoveButtonPressed, cursorPlace);
		GameObject row = GarageField<GameObject>(view, "partsItemRowNodePrefab");
		AvatarPartsItemNode cell = GarageField<GameObject>(row.GetComponent<AvatarPartsItemRowNode>(), "prefab").GetComponent<AvatarPartsItemNode>();
		Own(GarageField<Button>(cell, "iconButton").gameObject, cell.onPressed);
		Own(GarageField<Button>(dress, "saveButton").gameObject, dress.onSaveButtonPressed);
		var confirm = GarageField<GameObject>(dress, "confirmationWindowPrefab").GetComponent<DressUpConfirmationWindow>();
		foreach (string name in new[] { "saveButton", "cancelButton" })
		{
			GameObject button = GarageObject(confirm, name);
			Own(button, name == "saveButton" ? (UnityAction)confirm.onSaveButtonPressed : confirm.onCancelButtonPressed);
			GarageField<Text>(confirm, name + "Text").transform.SetParent(button.transform, false);
		}
	}

	// The enhancement ticket window: a ticket is tapped to choose it (its node's name is the ticket kind sent); decide, cancel
	// and the ticket shop button.
	static void ArrangeTicketWindow(GameObject prefab)
	{
		SelectTicketWindow window = prefab.GetComponent<SelectTicketWindow>();
		SelectTicketView view = GarageField<SelectTicketView>(window, "selectTicketView");
		foreach (string ticket in new[] { "normalTicket", "bronzeTicket", "silverTicket", "goldTicket" })
		{
			ReinforcementTicketNode node = GarageField<ReinforcementTicketNode>(view, ticket);
			Own(GarageField<Button>(node, "button").gameObject, node.onClickButton);
		}
		Own(GarageField<Button>(window, "decideButton").gameObject, window.onDecideButton);
		Own(GarageObject(window, "cancelButton"), window.onClickCancelButton);
		Own(GarageObject(window, "buyTicketButton"), window.onBuyTicketButton);
	}

	// The auto-sell settings window's decide and cancel buttons (the gacha top's and the result screen's window).
	static void AutoSellConfigButtons(GameObject prefab)
	{
		var config = prefab.GetComponent<GachaAutoSellConfigWindow>();
		Own(GarageObject(config, "decideButton"), config.OnDecideButtonPressed);
		Own(GarageObject(config, "cancelButton"), config.OnCancelButtonPressed);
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
