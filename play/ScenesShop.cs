// Scene arrangements for the avatar, gacha and shop scenes: what Unity's scene files held beyond the engine's rules,
// where the code relies on it.
using System.Collections.Generic;
using game.common;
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
			var categories = Field<SelectTabController>(list, "categroyBar");
			GarageTabs(categories, AvatarCategories);
			GameObject nonStatus = Field<GameObject>(list, "nonStatusPartsTab");
			nonStatus.transform.SetParent(categories.transform, false);
			foreach (GameObject tab in GarageTabs(categories, AvatarLooks))
				tab.transform.SetParent(nonStatus.transform, false);
			var genders = Field<SelectTabController>(list, "partsListTab");
			genders.name = "AvatarPartsListTab";
			GarageTabs(genders, "all", "mens", "ledies");
			// The sell button waits for a part to be picked (the list turns it on). The category bar scrolls sideways, its
			// arrows following.
			Own(Field<Button>(list, "sellButton").gameObject, list.onSellButton).interactable = false;
			Scrolled(categories.gameObject, list.onSubCategoryValueChanged);
			// Each list view (the parts held, the parts to enhance) holds its content, hidden with it.
			var view = Field<AvatarPartsView>(list, "partsView");
			foreach (string root in new[] { "partsListView", "selectReinforcementPartsView" })
				Field<GameObject>(view, root + "Content").transform.SetParent(Field<GameObject>(view, root + "Root").transform, false);
			var panel = Field<GameObject>(view, "nodeListViewPrefab").GetComponent<AvatarPartsItemDetailPanel>();
			Own(Field<Image>(panel, "partsImage").gameObject, panel.onImagePressed);
			Own(Field<GameObject>(panel, "buttonFrame"), panel.onButtonPressed);
			LongPress(Field<Image>(panel, "partsImage").gameObject, panel.onLongPressed);
			DetailWindowClose(Field<GameObject>(panel, "windowPrefab"));
			ArrangeTicketWindow(Field<GameObject>(panel, "selectTicketWindowPrefab"));
			Back(list.transform);
		}
		if (scene == "ExchangeBadge" || scene == "ExchangeMedal")
		{
			// The parts, avatar and item tabs, each showing only its view with its prizes (all three are up until one is
			// chosen: the prizes are set up on them); each prize's exchange button; the confirmation's OK and cancel.
			ExchangeShop shop = Object.FindObjectOfType<ExchangeShop>();
			GarageTabs(Field<SelectTabController>(shop, "tabController"), "Parts", "Avatar", "Item");
			foreach (var (view, prizes) in new[] { ("partsView", "exchangePartsParent"), ("avatarView", "exchangeAvatarParent"), ("itemView", "exchangeItemParent") })
			{
				Field<Transform>(shop, prizes).SetParent(Field<GameObject>(shop, view).transform, false);
			}
			var parts = Field<GameObject>(shop, "exchangePartsPrefab").GetComponent<ExchangeParts>();
			Own(ShopButton(parts, "exchangeButton"), parts.onClickExchangeButton);
			var item = Field<GameObject>(shop, "exchangeItemPrefab").GetComponent<ExchangeItem>();
			Own(ShopButton(item, "exchangeButton"), item.onClickExchangeButton);
			var window = Field<GameObject>(shop, "exchangeWindowPrefab").GetComponent<ExchangeWindow>();
			Own(Part(window, "decideButton"), window.onClickDecideButton);
			Own(Part(window, "cancelButton"), window.onCancelButton);
			Back(shop.transform);
		}
		if (scene == "GachaTop")
		{
			// The rare and normal tabs, each showing its view: the rare cards and the news in the rare view (shown first),
			// the copper cards and the bronze news in the normal view.
			GachaTopManager top = Object.FindObjectOfType<GachaTopManager>();
			foreach (var (view, container, news) in new[] { ("rareGachaView", "rareGachaContainer", "gachaNews"), ("nomalGachaView", "nomalGachaContainer", "gachaNewsBronze") })
			{
				Transform parent = Field<GameObject>(top, view).transform;
				Field<GameObject>(top, container).transform.SetParent(parent, false);
				Field<GachaNewsView>(top, news).transform.SetParent(parent, false);
				// A news row opens that player's license card.
				GameObject row = Field<GameObject>(Field<GachaNewsView>(top, news), "gachaNewsItemPrefab");
				Link(Own(row, row.GetComponent<GachaNewsItem>().onNode).gameObject, "License");
			}
			Own(Field<Button>(top, "rareGachaButton").gameObject, top.onRareGachaActive);
			Own(Field<Button>(top, "normalGachaButton").gameObject, top.onNormalGachaActive);
			// The cards' own intro state (GachaTop's is the screen's), their draw buttons, the odds page's link, the buttons to
			// the shop (to buy gold for one or more draws), and on the step and lucky-bag cards the details page's button (a
			// web view); the auto-sell settings button.
			foreach (string prefab in new[] { "gachaItemPrefab", "partsGachaItemPrefab", "step4GachaItemPrefab", "step10GachaItemPrefab", "gachaItemGoldSinglePrefab", "luckyBagGachaItemPrefab" })
			{
				GachaItem card = Field<GameObject>(top, prefab).GetComponent<GachaItem>();
				EngineHost.SetIntroState(Field<EffectAnimation>(card, "animation").GetComponent<Animator>(), "GachaItemUIAnim");
				Own(Field<Button>(card, "singleGachaButton").gameObject, card.onSingleGachaClicked);
				Own(Field<Button>(card, "multipleGachaButton").gameObject, card.onMultipleGachaClicked);
				card.gameObject.AddComponent<WebLinkButton>();
				Own(UiButton(card.transform, "probButton", "").gameObject, card.onShowProbList);
				Own(UiButton(card.transform, "purchaseSingleButton", "").gameObject, card.onPurchaseSingleGacha);
				Own(UiButton(card.transform, "purchaseMultipleButton", "").gameObject, card.onPurchaseMultipleGacha);
				if (prefab.StartsWith("step") || prefab.StartsWith("luckyBag"))
				{
					Own(UiButton(card.transform, "stepDetailsButton", "").gameObject, card.onShowStepDetails);
					Field<GameObject>(card, "webViewBigBannerPrefab").AddComponent<WebView>();
				}
			}
			Own(ShopButton(top, "autoSellConfigButton"), top.OnAutoSellConfig);
			AutoSellConfigButtons(Field<GameObject>(top, "autoSellConfigWindowPrefab"));
			Back(top.transform);
		}
		if (scene == "GachaResult")
		{
			// The result screen's sell-and-draw and draw-again buttons, its auto-sell settings button and window, its link back
			// to the gacha top; a long press on a drawn part shows its details (the garage's details window).
			GachaResultManager result = Object.FindObjectOfType<GachaResultManager>();
			Link(UiButton(result.transform, "gachaTopButton", "").gameObject, "GachaTop");
			Own(Field<Button>(result, "sellAndGachaButton").gameObject, result.AllSellAndGacha);
			Own(Field<Button>(result, "continueGachaButton").gameObject, result.ContinueGachaButton);
			Own(Part(result, "autoSellConfigButton"), result.OnAutoSellConfig);
			AutoSellConfigButtons(Field<GameObject>(result, "autoSellConfigWindowPrefab"));
			GameObject part = Field<GameObject>(result, "getPartsPrefab");
			LongPress(part, part.GetComponent<GachaGetParts>().OnLongPressed);
			GaragePartsDetail(Field<GameObject>(result, "detailWindowPrefab"));
		}
		if (scene == "ItemShop")
		{
			// The list tabs (the code counts them gold, work, gacha, side business, limited), each showing its list and marked
			// by the tab controller; a listed item is tapped to buy it; the gold details button. The item window's amount
			// buttons show their label; its close button.
			ItemShopManager shop = Object.FindObjectOfType<ItemShopManager>();
			GameObject[] tabs = Field<GameObject[]>(shop, "tabs");
			string[] names = { "GoldTab", "WorkTab", "GachaTab", "SideBizTab", "LimitedTab" };
			var tabController = Field<SelectTabController>(shop, "selectTabController");
			for (int i = 0; i < names.Length; i++)
			{
				tabs[i].name = names[i];
				Own(tabs[i], null).onClick.AddPersistentListener((UnityAction<int>)shop.SlectListTabButton, i);
				WireTab(tabController, tabs[i]);
			}
			// The work tab is the one marked at first, as its list is the one shown (see ItemShopLists).
			Object.DestroyImmediate(Field<GameObject>(tabController, "selectedButton"));
			SetField(tabController, "selectedButton", tabs[1]);
			// The shop host (the navigator) plays one of its tap motions when tapped.
			Own(Field<GameObject>(shop, "emoteObject"), shop.onTapNavigator);
			Field<List<ItemShopManager.motionData>>(shop, "tapMotionDatas").AddRange(new[] {
				new ItemShopManager.motionData { motionName = "タップ1", voiceName = "shop_tap_01" },
				new ItemShopManager.motionData { motionName = "タップ2", voiceName = "shop_tap_02" } });
			shopItem item = Field<GameObject>(shop, "itemPrefab").GetComponent<shopItem>();
			Own(item.gameObject, item.OnShopItemClicked);
			Own(Part(shop, "goldDetailButton"), shop.OnClickGoldDetailButton);
			var window = Field<GameObject>(shop, "itemDetailWindowPrefab").GetComponent<ExchangeShopItem>();
			Part(Field<Button>(window, "exchangeAmountButtonPrefab").transform, "Text").AddComponent<Text>();
			Own(Part(window, "closeButton"), window.OnClose);
			Back(shop.transform);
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
			// finished its receive and continue buttons; the details' close; the receive window's receive, cancel, equip and
			// don't-equip buttons (the last two in its equip choice); the ticket window for continuing.
			var panel = Field<AvatarPartsReinforcementPanel>(top, "reinforcementPanel");
			panel.transform.SetParent(Field<GameObject>(top, "duaringReinforcementField").transform, false);
			Own(Field<GameObject>(panel, "shorteningTimeButton"), panel.onClickShorteningTimeButton);
			Own(Part(panel, "detailButton"), panel.onClickDetailViewButton);
			DetailWindowClose(Field<GameObject>(panel, "avatarPartsDetailWindowPrefab"));
			Transform buttons = Field<GameObject>(panel, "buttonField").transform;
			Own(Part(buttons, "receiveButton"), panel.onReceiveButton);
			Own(Part(buttons, "continueButton"), panel.onReinforcementContinueButton);
			var receive = Field<GameObject>(panel, "receiveReinforcementPartsWindowPrefab").GetComponent<ReceiveReinforcementPartsWindow>();
			Own(Part(receive, "receiveButton"), receive.onClickReceiveButton);
			Own(Part(receive, "cancelButton"), receive.onClickCancelButton);
			foreach (string choice in new[] { "equipButton", "notEquipButton" })
			{
				GameObject button = Field<GameObject>(receive, choice);
				button.transform.SetParent(Field<GameObject>(receive, "selectEquipField").transform, false);
				Own(button, choice == "equipButton" ? (UnityAction)receive.OnEquipButton : receive.OnNotEquipButton);
			}
			ArrangeTicketWindow(Field<GameObject>(panel, "selectTicketWindowPrefab"));
			// The gold and ticket shop buttons open the item shop on their tab; the back button.
			Link(Own(UiButton(top.transform, "goldShopButton", "").gameObject, top.onGoldShopButtonPressed).gameObject, "ItemShop");
			Link(Own(UiButton(top.transform, "ticketShopButton", "").gameObject, top.onTicketShopButtonPressed).gameObject, "ItemShop");
			Back(top.transform);
		}
		if (scene == "AvatarTop")
		{
			// The avatar top (no script of its own): links to dress-up, the parts list, part enhancement and the shop; back.
			var top = new GameObject("AvatarTop");
			foreach (var (name, target) in new[] { ("dressUpButton", "AvatarDressUp"), ("partsListButton", "AvatarPartsList"),
				("reinforcementButton", "AvatarReinforcement"), ("shopButton", "AvatarShop") })
				Link(UiButton(top.transform, name, "").gameObject, target);
			Back(top.transform);
		}
		if (scene == "AvatarShop")
		{
			// The two corner buttons, each opening the corner; the back button.
			AvatarShopMenu menu = Object.FindObjectOfType<AvatarShopMenu>();
			Link(Own(Part(menu, "maleButton"), menu.onMaleButtonPressed).gameObject, "AvatarShopCorner");
			Link(Own(Part(menu, "femaleButton"), menu.onFemaleButtonPressed).gameObject, "AvatarShopCorner");
			Back(menu.transform);
		}
		if (scene == "AvatarShopCorner")
		{
			// The category bar: under each category's object its button and the fitting tag shown while a part of that
			// category is tried on. The parts' rows and cells (as the dress-up's), the goods panel's frame, the details'
			// close; the back button.
			AvatarShopCorner corner = Object.FindObjectOfType<AvatarShopCorner>();
			var bar = Field<AvatarPartsCategoryBar>(corner, "categoryBar");
			var tags = new List<GameObject>();
			foreach (string category in AvatarCategories)
			{
				GameObject button = UiButton(Part(bar, category).transform, "button", "").gameObject;
				button.GetComponent<Button>().onClick.AddPersistentListener((UnityAction<GameObject>)bar.OnClick, button);
				tags.Add(Part(button.transform, "fittingTag"));
				tags[tags.Count - 1].SetActive(false);
			}
			SetField(bar, "fittingTags", tags);
			AvatarCell(Field<GameObject>(Field<AvatarShopPartsItemView>(corner, "partsItemView"), "partsItemRowNodePrefab"));
			var goods = Field<AvatarShopGoodsPanel>(corner, "goodsPanel");
			Own(goods.gameObject, goods.onFrameButtonPressed);
			DetailWindowClose(Field<GameObject>(corner, "detailWindowPrefab"));
			Back(corner.transform);
		}
		if (scene == "GachaResultSpawn")
		{
			// The draw-result test tool: its sample draw answer (a copper draw of one part) and its button.
			GachaResultSpawn spawn = Object.FindObjectOfType<GachaResultSpawn>();
			SetField(spawn, "gachaDataObject", System.Array.Find(spawn.gameObject.scene.GetRootGameObjects(), go => go.GetComponent<GachaData>() != null));
			SetField(spawn, "dummyExecuteGachaResponse", "{\"result\":{\"body\":{\"type\":1,\"roomForParts\":24,"
				+ "\"myInfo\":{\"gold\":5000,\"dmAfter\":12000,\"dmSell\":0,\"holdsParts\":76,\"maxHoldsParts\":100},\"gachaRewards\":[],"
				+ "\"gachaGift\":[{\"id\":90001,\"name\":\"ノーマルバンパー\",\"cost\":3,\"baseAtk\":120,\"baseDef\":80,\"rarity\":3,"
				+ "\"price\":300,\"imgPath\":\"\",\"isNew\":true}],\"nextGachaInfo\":{\"type\":1,\"coinNum\":949,\"coinId\":1,\"gc\":true,"
				+ "\"gc10\":true,\"maxNum\":10,\"error\":\"\",\"error10\":\"\"}}}}");
			Own(UiButton(spawn.transform, "spawnButton", "").gameObject, spawn.onSpawnGachaResult);
		}
		if (scene == "AvatarPhotoStudio")
		{
			// The avatar photo studio's save button and its 15-second animation shoot.
			AvatarPhotoStudio studio = Object.FindObjectOfType<AvatarPhotoStudio>();
			Own(UiButton(studio.transform, "saveButton", "").gameObject, studio.onSaveToLocal);
			Own(UiButton(studio.transform, "takeAnimationButton", "").gameObject, studio.onTakeAnimation);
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
	// start tab); the remove cell, which takes the cursor; a part cell; the details' close; save, and the confirmation's
	// buttons.
	static void ArrangeDressUp(AvatarDressUp dress)
	{
		GarageTabs(Field<SelectTabController>(dress, "mainCategoryTab"), "coordination", "makeover");
		var sub = Field<SelectTabController>(dress, "subCategoryTab");
		foreach (var (holder, start, names) in new[] { ("subCategoryCoordination", "coodinationStartSubTabButtton", AvatarCategories), ("subCategoryMakeOver", "makeoverStartSubTabButtton", AvatarLooks) })
		{
			GameObject group = Field<GameObject>(dress, holder);
			group.transform.SetParent(sub.transform, false);
			List<GameObject> tabs = GarageTabs(sub, names);
			Object.DestroyImmediate(Field<GameObject>(dress, start));
			SetField(dress, start, tabs[0]);
			foreach (GameObject tab in tabs)
				tab.transform.SetParent(group.transform, false);
		}
		AvatarPartsItemView view = Field<AvatarPartsItemView>(dress, "dressUpItemView");
		GameObject remove = Field<GameObject>(view, "removeButtonNode");
		Transform cursorPlace = Field<Transform>(view, "removeButtonCursorTransform");
		cursorPlace.SetParent(remove.transform, false);
		Own(remove, null).onClick.AddPersistentListener((UnityAction<Transform>)view.onRemoveButtonPressed, cursorPlace);
		GameObject row = Field<GameObject>(view, "partsItemRowNodePrefab");
		AvatarCell(row);
		DetailWindowClose(Field<GameObject>(dress, "detailWindowPrefab"));
		// The coordination tabs scroll sideways, their arrows following; the back and zoom buttons.
		Scrolled(Field<GameObject>(dress, "subCategoryCoordination"), dress.onSubCategoryValueChanged);
		Own(UiButton(dress.transform, "backButton", "").gameObject, dress.onBackButtonPressed);
		Own(UiButton(dress.transform, "zoomButton", "").gameObject, dress.onAvatarZoomButtonPressed);
		Own(Field<Button>(dress, "saveButton").gameObject, dress.onSaveButtonPressed);
		var confirm = Field<GameObject>(dress, "confirmationWindowPrefab").GetComponent<DressUpConfirmationWindow>();
		foreach (string name in new[] { "saveButton", "cancelButton" })
		{
			GameObject button = Part(confirm, name);
			Own(button, name == "saveButton" ? (UnityAction)confirm.onSaveButtonPressed : confirm.onCancelButtonPressed);
			Field<Text>(confirm, name + "Text").transform.SetParent(button.transform, false);
		}
	}

	// A part cell of the dress-up's and the shop corner's rows: its icon button, and a long press on its image.
	static void AvatarCell(GameObject row)
	{
		AvatarPartsItemNode cell = Field<GameObject>(row.GetComponent<AvatarPartsItemRowNode>(), "prefab").GetComponent<AvatarPartsItemNode>();
		Own(Field<Button>(cell, "iconButton").gameObject, cell.onPressed);
		LongPress(Field<UrlToImage>(cell, "urlToImage").gameObject, cell.onImageLongPressed);
	}

	// An avatar part's details window: its close button.
	static void DetailWindowClose(GameObject prefab)
	{
		var window = prefab.GetComponent<AvatarPartsDetailWindow>();
		Own(Part(window, "closeButton"), window.onCloseButtonPressed);
	}

	// A long press on the object (its LongPressComponent's callback).
	static void LongPress(GameObject go, UnityAction call)
	{
		if (go.GetComponent<Image>() == null)
			go.AddComponent<Image>();
		Field<Button.ButtonClickedEvent>(go.AddComponent<game.common.LongPressComponent>(), "callback").AddPersistentListener(call);
	}

	// A scroll view on the object, reporting its position to the handler.
	static void Scrolled(GameObject go, UnityAction<Vector2> call)
	{
		(go.GetComponent<ScrollRect>() ?? go.AddComponent<ScrollRect>()).onValueChanged.AddPersistentListener(call);
	}

	// The enhancement ticket window: a ticket is tapped to choose it (its node's name is the ticket kind sent); decide, cancel
	// and the ticket shop button (to the item shop).
	static void ArrangeTicketWindow(GameObject prefab)
	{
		SelectTicketWindow window = prefab.GetComponent<SelectTicketWindow>();
		SelectTicketView view = Field<SelectTicketView>(window, "selectTicketView");
		foreach (string ticket in new[] { "normalTicket", "bronzeTicket", "silverTicket", "goldTicket" })
		{
			ReinforcementTicketNode node = Field<ReinforcementTicketNode>(view, ticket);
			Own(Field<Button>(node, "button").gameObject, node.onClickButton);
		}
		Own(Field<Button>(window, "decideButton").gameObject, window.onDecideButton);
		Own(Part(window, "cancelButton"), window.onClickCancelButton);
		Link(Own(Part(window, "buyTicketButton"), window.onBuyTicketButton).gameObject, "ItemShop");
	}

	// A back button (BackButton: to the scene this one was opened from).
	static void Back(Transform parent, string name = "backButton")
	{
		Button button = UiButton(parent, name, "");
		button.onClick.AddPersistentListener((UnityAction)button.gameObject.AddComponent<BackButton>().OnBack);
	}

	// The auto-sell settings window's decide and cancel buttons (the gacha top's and the result screen's window).
	static void AutoSellConfigButtons(GameObject prefab)
	{
		var config = prefab.GetComponent<GachaAutoSellConfigWindow>();
		Own(Part(config, "decideButton"), config.OnDecideButtonPressed);
		Own(Part(config, "cancelButton"), config.OnCancelButtonPressed);
	}

	// The Button of a script's ButtonController field.
	static GameObject ShopButton(object owner, string controller)
	{
		return Field<Button>(Field<ButtonController>(owner, controller), "button_").gameObject;
	}

	// The ItemShop scene's five tabs and item lists (gold, work, gacha, side business, limited), each list a scroll view
	// reporting to its handler and holding its content object as first child before any script woke (ItemShopManager.Awake
	// reads it); only the work tab's list shown at first. A root of the scene placed before the manager, so it wakes first.
	public sealed class ItemShopLists : MonoBehaviour
	{
		void Awake()
		{
			ItemShopManager shop = FindObjectOfType<ItemShopManager>();
			UnityAction<Vector2>[] scrolled = { shop.onGoldScrollValueChanged, shop.onWorkScrollValueChanged,
				shop.onGachaScrollValueChanged, shop.onAvatarScrollValueChanged, shop.onLimitedScrollValueChanged };
			foreach (string field in new[] { "listGrp", "tabs" })
			{
				var all = Field<GameObject[]>(shop, field);
				for (int i = scrolled.Length; i < all.Length; i++)
					DestroyImmediate(all[i]);
				System.Array.Resize(ref all, scrolled.Length);
				SetField(shop, field, all);
			}
			var lists = Field<GameObject[]>(shop, "listGrp");
			for (int i = 0; i < lists.Length; i++)
			{
				new GameObject("Content").transform.SetParent(lists[i].transform, false);
				Scrolled(lists[i], scrolled[i]);
				lists[i].SetActive(i == 1);
			}
		}
	}
}
