// Tests of the avatar jobs (dress-up, parts list, shop, part reinforcement) and the rules their comments state, driven
// through the game's own scenes and handlers against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using game.common;
using game.common.delivery;
using game.common.selectItemWindow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class AvatarTests
{
	static string Text(object target, string field)
	{
		return Field<Text>(target, field).text;
	}

	static string Texts(GameObject go)
	{
		return string.Join("|", go.GetComponentsInChildren<Text>(true).Select(t => t.text));
	}

	// The open message box whose texts contain part, else null.
	static MessageBox Box(string part)
	{
		foreach (GameObject go in EngineHost.AllObjects())
		{
			var box = Runner.Has<MessageBox>(go);
			if (box != null && go.activeInHierarchy && Texts(go).Contains(part))
				return box;
		}
		return null;
	}

	// The first active T made from a prefab (not the blank prefab itself).
	static T Made<T>(GameHarness h) where T : Component
	{
		T made = null;
		h.Until(() => (made = EngineHost.AllObjects().Where(go => go.activeInHierarchy)
			.Select(go => Runner.Has<T>(go)).FirstOrDefault(c => c != null)) != null, 10);
		return made;
	}

	// Runs frames until the scene's controller exists; its Start runs on the next frame.
	static T Loaded<T>(GameHarness h) where T : Component
	{
		T found = null;
		Assert.True(h.Until(() => (found = h.Find<T>()) != null));
		return found;
	}

	// Save, then the confirmation's save.
	static void Save(GameHarness h)
	{
		h.Do("tap saveButton");
		h.Do("tap " + Named(Field<Text>(Made<DressUpConfirmationWindow>(h), "saveButtonText").transform.parent));
	}

	// The dress-up scene once its parts list is loaded.
	static AvatarDressUp DressUp(GameHarness h)
	{
		var dress = Loaded<AvatarDressUp>(h);
		Assert.True(h.WaitSent("getAvatarPartsList"));
		Assert.True(h.Until(() => Field<List<AvatarPartsItemData>>(dress, "havePartsList") != null));
		h.Frames(3);
		return dress;
	}

	// The shown tile of owned part id, as the player taps it.
	static AvatarPartsItemNode Tile(int id)
	{
		return EngineHost.AllObjects().Select(go => Runner.Has<AvatarPartsItemNode>(go))
			.First(n => n != null && n.gameObject.activeInHierarchy && n.partsData != null && n.partsData.id == id);
	}

	[Fact]
	public void DressUp_TryOnAndSave_SendsWholeOutfitAndReloads()
	{
		using (var h = FromStart("AvatarDressUp"))
		{
			var dress = DressUp(h);
			var panel = Field<AvatarShopStatusPanel>(dress, "statusPanel");
			// Worn: T-shirt 10 + jeans 6 attack.
			Assert.Equal("16", Text(panel, "atkText"));

			// Trying the jacket on (25 attack) in place of the T-shirt shows the change before saving.
			h.Do("tap " + Named(Field<Button>(Tile(102), "iconButton")));
			Assert.Equal("31", Text(panel, "atkText"));
			Assert.Equal("+15", Text(panel, "atkChangeText"));
			Assert.Empty(h.Sent("equipAvatarParts"));

			Save(h);
			Assert.Contains("1パーツ変更されています", Texts(Made<DressUpConfirmationWindow>(h).gameObject));
			Assert.True(h.WaitSent("equipAvatarParts"));
			Assert.Contains("{\"primaryId\":103,\"category\":\"bottoms\"}", h.Sent("equipAvatarParts")[0]);
			Assert.Contains("{\"primaryId\":102,\"category\":\"tops\"}", h.Sent("equipAvatarParts")[0]);
			Assert.DoesNotContain("\"primaryId\":101", h.Sent("equipAvatarParts")[0]);
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded AvatarDressUp") == 2));
		}
	}

	[Fact]
	public void DressUp_LongPressShowsDetails_BackWithoutChangesGoesToAvatarTop()
	{
		using (var h = FromStart("AvatarDressUp"))
		{
			DressUp(h);
			// Held for a second, the jacket's image shows its details.
			h.Do("press 0 0 " + Named(Field<UrlToImage>(Tile(102), "urlToImage")));
			var detail = Made<AvatarPartsDetailWindow>(h);
			h.Do("release");
			Assert.Equal("革ジャン", Text(detail, "partsName"));
			Assert.Equal("2 / 5", Text(detail, "reinforcementText"));
			h.Do("tap " + Named(detail.transform.Find("closeButton")));
			Assert.True(h.Until(() => detail == null));
			h.Do("tap backButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded AvatarTop")));
			Assert.Empty(h.Sent("equipAvatarParts"));
		}
	}

	[Fact]
	public void DressUp_SaveDuringPvp_IsRefused()
	{
		// The PvP state is checked first; the equip call is sent only when no duel is running.
		using (var h = FromStart("AvatarDressUp"))
		{
			h.Server.SetBody("confPvpState", "{\"isPvp\":true}");
			DressUp(h);
			h.Do("tap " + Named(Field<Button>(Tile(102), "iconButton")));
			Save(h);
			Assert.True(h.WaitSent("confPvpState"));
			Assert.True(h.Until(() => Box("タイマン中は装備の変更が出来ません") != null));
			Assert.Empty(h.Sent("equipAvatarParts"));
		}
	}

	[Fact]
	public void DressUp_RemoveCell_TakesThePartOffAndSavesWithoutIt()
	{
		using (var h = FromStart("AvatarDressUp"))
		{
			var panel = Field<AvatarShopStatusPanel>(DressUp(h), "statusPanel");
			// The T-shirt (10 attack) comes off; the jeans stay, shown on the bottoms tab.
			h.Do("tap removeButtonNode");
			Assert.Equal("6", Text(panel, "atkText"));
			Assert.Equal("-10", Text(panel, "atkChangeText"));
			h.Do("tap bottoms");
			Assert.Equal(103, Tile(103).partsData.id);
			Save(h);
			Assert.True(h.WaitSent("equipAvatarParts"));
			Assert.Contains("{\"primaryId\":103,\"category\":\"bottoms\"}", h.Sent("equipAvatarParts")[0]);
			Assert.DoesNotContain("\"category\":\"tops\"", h.Sent("equipAvatarParts")[0]);
		}
	}

	// The parts list once its parts are loaded.
	static AvatarPartsList PartsList(GameHarness h)
	{
		h.Do("scene AvatarPartsList");
		var list = Loaded<AvatarPartsList>(h);
		Assert.True(h.WaitSent("getAvatarPartsList"));
		Assert.True(h.Until(() => Field<List<AvatarPartsItemData>>(list, "partsData") != null));
		h.Frames(3);
		return list;
	}

	[Fact]
	public void PartsList_PickAndSell_SkipsEquippedAndAddsMoney()
	{
		using (var h = new GameHarness())
		{
			var list = PartsList(h);
			// Nothing picked, nothing to sell; picking a worn part for sale is ignored; the jacket (1,200 DM) is picked.
			h.Do("tap sellButton");
			Assert.Contains(h.Logs, l => l.Contains("sellButton is not interactable"));
			h.Do("tap " + Named(Field<Image>(Listed("白Tシャツ"), "partsImage")));
			Assert.Equal("0", Text(list, "totalSellPriceText"));
			h.Do("tap " + Named(Field<Image>(Listed("革ジャン"), "partsImage")));
			Assert.Equal("1,200", Text(list, "totalSellPriceText"));

			h.Do("tap sellButton");
			MessageBox box = null;
			Assert.True(h.Until(() => (box = Box("12,000\n↓\n13,200")) != null));
			h.Do("tap " + Named(Field<Button>(box, "positive1Button")));
			Assert.True(h.WaitSent("execAvatarSell"));
			Assert.Contains("\"sellList\":[102]}", h.Sent("execAvatarSell")[0]);
			Assert.True(h.Until(() => Text(list, "userMoneyText") == "13,200"));
			Assert.Equal("2", Text(list, "totalNumText"));
		}
	}

	// The shown list panel of the part named name.
	static AvatarPartsItemDetailPanel Listed(string name)
	{
		return EngineHost.AllObjects().Select(go => Runner.Has<AvatarPartsItemDetailPanel>(go))
			.FirstOrDefault(p => p != null && p.gameObject.activeInHierarchy && Text(p, "partsNameText") == name);
	}

	[Fact]
	public void PartsList_CategoryAndGenderTabs_FilterTheList()
	{
		using (var h = new GameHarness())
		{
			var list = PartsList(h);
			// A long press on a part shows its details.
			h.Do("press 0 0 " + Named(Field<Image>(Listed("革ジャン"), "partsImage")));
			Assert.Equal("革ジャン", Text(Made<AvatarPartsDetailWindow>(h), "partsName"));
			h.Do("release");
			// The category bar dragged sideways shows the arrow back.
			h.Do("press 0 0 tops");
			h.Do("move -50 0");
			h.Do("release");
			h.Frames(1);
			Assert.True(Field<GameObject>(list, "subCategoryLeftArrow").activeSelf);
			h.Do("tap bottoms");
			Assert.NotNull(Listed("デニム"));
			Assert.Null(Listed("革ジャン"));
			// Every part held is a men's part: the ladies' tab shows the no-parts message.
			h.Do("tap ledies");
			Assert.Null(Listed("デニム"));
			Assert.True(Field<GameObject>(Field<AvatarPartsView>(list, "partsView"), "nonePartsMessage").activeSelf);
		}
	}

	[Fact]
	public void Shop_Top_ShowsBalancesAndRecordsCorner()
	{
		using (var h = new GameHarness("AvatarShop"))
		{
			var shop = Loaded<AvatarShopMenu>(h);
			Assert.True(h.Until(() => Text(shop, "userDMText") == "15,000"));
			Assert.Equal("1,500", Text(shop, "userGoldText"));
			Assert.Equal("いらっしゃい！新作アパレル入荷中！", Text(shop, "naviMessageText"));
			h.Do("tap femaleButton");
			Assert.Equal("アパレルコーナー(女)", ISingleton<Depot>.instance().get("AvatarShop", false).get("Name").obtain<string>(""));
		}
	}

	// The avatar shop's corner (the top's male or female button), once its parts are listed.
	static AvatarShopCorner Corner(GameHarness h, string button)
	{
		Loaded<AvatarShopMenu>(h);
		h.Frames(30);
		h.Do("tap " + button);
		var corner = Loaded<AvatarShopCorner>(h);
		Assert.True(h.Until(() => h.Obj("iconButton") != null));
		h.Frames(30);
		return corner;
	}

	// The shown cell of the shop part sold as avatarId.
	static AvatarPartsItemNode ShopCell(string avatarId)
	{
		return EngineHost.AllObjects().Select(go => Runner.Has<AvatarPartsItemNode>(go))
			.First(n => n != null && n.gameObject.activeInHierarchy && n.shopData != null && n.shopData.partsId == avatarId);
	}

	// A part tried on, its goods panel tapped, the confirmation's button pressed (positive1: DM, positive2: gold).
	static void Buy(GameHarness h, string avatarId, string currency)
	{
		h.Do("tap " + Named(Field<Button>(ShopCell(avatarId), "iconButton")));
		h.Do("tap goodsPanel");
		MessageBox box = null;
		Assert.True(h.Until(() => (box = Box("を購入しますか")) != null));
		h.Do("tap " + Named(box.transform.Find(currency)));
	}

	// The open message box saying part, closed.
	static void Close(GameHarness h, string part)
	{
		MessageBox box = null;
		Assert.True(h.Until(() => (box = Box(part)) != null));
		h.Do("tap " + Named(box.transform.Find("positive1Button")));
		h.Frames(2);
	}

	[Fact]
	public void ShopCorner_MensCorner_BuysTwoPartsAndRefusesOneTooDear()
	{
		using (var h = new GameHarness("AvatarShop"))
		{
			var corner = Corner(h, "maleButton");
			Assert.Equal("アパレルコーナー(男)", Text(corner, "cornerNameText"));
			Assert.Equal("15,000", Text(corner, "userDMText"));
			var status = Field<AvatarShopStatusPanel>(corner, "statusPanel");
			// Worn: T-shirt 10 + jeans 6 attack. Trying the sukajan (30) on shows its change, its prices and its tag.
			Assert.Equal("16", Text(status, "atkText"));
			h.Do("tap " + Named(Field<Button>(ShopCell("m_tops_010"), "iconButton")));
			Assert.Equal("+20", Text(status, "atkChangeText"));
			Assert.Equal("12,000", Text(Field<AvatarShopGoodsPanel>(corner, "goodsPanel"), "moneyText"));
			Assert.True(h.Obj("tops/button/fittingTag").activeSelf);

			// Bought with DM (its only price) and worn; its cell shows it owned.
			Buy(h, "m_tops_010", "positive1Button");
			Assert.True(h.WaitSent("buyAvatarParts"));
			Assert.Contains("\"partsId\":\"m_tops_010\",\"isEquip\":true,\"isUseGold\":false", h.Sent("buyAvatarParts")[0]);
			Close(h, "スカジャンを購入して装備しました");
			Assert.Equal("3,000", Text(corner, "userDMText"));
			Assert.Equal("36", Text(status, "atkText"));
			Assert.False(Field<Button>(ShopCell("m_tops_010"), "iconButton").interactable);

			// The cargo pants with gold.
			h.Do("tap bottoms");
			Buy(h, "m_bottoms_010", "positive2Button");
			Assert.True(h.WaitSent("buyAvatarParts", 2));
			Assert.Contains("\"isUseGold\":true", h.Sent("buyAvatarParts")[1]);
			Close(h, "カーゴパンツを購入して装備しました");
			Assert.Equal("1,400", Text(corner, "userGoldText"));

			// The tokkofuku costs more than is held: refused, nothing changes.
			h.Do("tap tops");
			Buy(h, "m_tops_011", "positive1Button");
			Assert.True(h.WaitSent("buyAvatarParts", 3));
			Close(h, "購入できませんでした");
			Assert.Equal("3,000", Text(corner, "userDMText"));
			Assert.True(Field<Button>(ShopCell("m_tops_011"), "iconButton").interactable);
		}
	}

	[Fact]
	public void ShopCorner_LadiesCorner_ListsItsOwnParts_AboveLevelNotTaken_BoughtWithoutWearing()
	{
		using (var h = new GameHarness("AvatarShop"))
		{
			var corner = Corner(h, "femaleButton");
			var status = Field<AvatarShopStatusPanel>(corner, "statusPanel");
			Assert.Throws<System.InvalidOperationException>(() => ShopCell("m_tops_010"));
			// The tiara needs level 20 (the player is 10): not tried on.
			h.Do("tap hat");
			h.Do("tap " + Named(Field<Button>(ShopCell("f_hat_010"), "iconButton")));
			Assert.False(Field<AvatarShopGoodsPanel>(corner, "goodsPanel").gameObject.activeSelf);
			// A ladies' part for this male player: no stat change, bought without wearing it.
			h.Do("tap tops");
			Buy(h, "f_tops_010", "positive1Button");
			Assert.Equal("", Text(status, "atkChangeText"));
			Assert.True(h.WaitSent("buyAvatarParts"));
			Assert.Contains("\"isEquip\":false", h.Sent("buyAvatarParts")[0]);
			Close(h, "セーラー服を購入しました");
			Assert.Equal("7,000", Text(corner, "userDMText"));
			Assert.Equal("16", Text(status, "atkText"));
		}
	}

	[Fact]
	public void Reinforcement_PickPartAndTicket_StartsEnhancement()
	{
		using (var h = new GameHarness("AvatarReinforcement"))
		{
			// The empty panel of the enhancement top sends the player to the parts list in selection mode.
			h.Server.SetBody("getAvatarReinforcementTopInfo", "{\"isReinforce\":false,\"needTime\":0,\"userGold\":12000,"
				+ "\"normalTicketCount\":3,\"bronzeTicketCount\":1}");
			Assert.True(h.Until(() => h.Obj("reinforcementEmptyField") != null && h.Obj("reinforcementEmptyField").activeInHierarchy));
			h.Do("tap reinforcementEmptyField");
			var list = Loaded<AvatarPartsList>(h);
			Assert.True(h.Until(() => Listed("革ジャン") != null));
			Assert.True(Field<GameObject>(list, "reinforcementObject").activeSelf);
			h.Do("tap " + Named(Field<GameObject>(Listed("革ジャン"), "buttonFrame").transform));

			var window = Made<SelectTicketWindow>(h);
			Assert.True(h.WaitSent("confReinforcementAvatar"));
			Assert.Contains("\"primaryId\":102,\"enhancedCount\":0", h.Sent("confReinforcementAvatar")[0]);
			var status = Field<PartsChangeStatusView>(window, "statusView");
			Assert.True(h.Until(() => Text(status, "afterAtkText") == "28"));
			Assert.Equal("25", Text(status, "beforeAtkText"));
			Assert.Equal("3 / 5", Text(status, "afterReinforceText"));

			// Decide waits for a ticket to be chosen.
			h.Do("tap decideButton");
			Assert.Contains(h.Logs, l => l.Contains("decideButton is not interactable"));
			h.Do("tap bronzeTicket");
			h.Do("tap decideButton");
			Assert.True(h.WaitSent("execReinforcementAvatar"));
			Assert.Contains("\"primaryId\":102,\"useTicketKind\":\"bronzeTicket\"", h.Sent("execReinforcementAvatar")[0]);
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded AvatarReinforcement")));
		}
	}

	static AvatarPartsReinforcementPanel ReinforcementTop(GameHarness h)
	{
		var top = Loaded<AvatarReinforcementTop>(h);
		Assert.True(h.Until(() => Text(top, "userGoldText") == "12,000"));
		return Field<AvatarPartsReinforcementPanel>(top, "reinforcementPanel");
	}

	[Fact]
	public void Reinforcement_ShortenWithGoldThenReceive_EquipsFinishedPart()
	{
		using (var h = new GameHarness("AvatarReinforcement"))
		{
			var panel = ReinforcementTop(h);
			var top = h.Find<AvatarReinforcementTop>();
			Assert.Equal("ｘ3", Text(top, "normalTicketCount"));
			// 3,725 seconds left shows as 01:02:05, then counts down each second.
			Assert.Matches("^01:02:0[0-5]$", Text(Field<NeedTimeView>(panel, "needTimeView"), "needText"));
			// The part's details, closed.
			h.Do("tap detailButton");
			var detail = Made<AvatarPartsDetailWindow>(h);
			h.Do("tap " + Named(detail.transform.Find("closeButton")));
			Assert.True(h.Until(() => detail == null));

			h.Do("tap shorteningTimeButton");
			MessageBox box = null;
			// 12,000 owned and 3,000 needed shows 9,000 left.
			Assert.True(h.Until(() => (box = Box("3,000ゴールド使用して")) != null));
			Assert.Contains("<color=red>9,000</color>", Texts(box.gameObject));
			h.Do("tap " + Named(box.transform.Find("positive1Button")));
			Assert.True(h.WaitSent("execShorteningTime"));
			Assert.Contains("\"primaryId\":102", h.Sent("execShorteningTime")[0]);
			Assert.True(h.Until(() => Text(top, "userGoldText") == "9,000"));
			Assert.True(Field<GameObject>(panel, "finishedReinforcementText").activeSelf);
			Assert.Equal("00:00:00", Text(Field<NeedTimeView>(panel, "needTimeView"), "needText"));

			h.Do("tap buttonField/receiveButton");
			var receive = Made<ReceiveReinforcementPartsWindow>(h);
			Assert.True(h.WaitSent("confReceiveReinforcementAvatar"));
			Assert.True(h.Until(() => Text(receive, "partsName") == "革ジャン"));
			h.Do("tap " + Named(receive.transform.Find("receiveButton")));
			Assert.True(h.WaitSent("execReceiveReinforcementAvatar"));
			Assert.Contains("\"primaryId\":102,\"isEquip\":true", h.Sent("execReceiveReinforcementAvatar")[0]);
			Assert.True(h.Until(() => Box("受け取りました") != null));
			Assert.True(Field<GameObject>(top, "reinforcementEmptyField").activeSelf);
		}
	}

	[Fact]
	public void Reinforcement_TicketShopButton_OpensItemShopOnTheTicketTab()
	{
		using (var h = new GameHarness("AvatarReinforcement"))
		{
			ReinforcementTop(h);
			h.Do("tap ticketShopButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded ItemShop")));
			Assert.True(h.Until(() => h.Obj("listGrp3") != null && h.Obj("listGrp3").activeSelf && !h.Obj("listGrp1").activeSelf, 30));
		}
	}

	[Fact]
	public void Reinforcement_ShortenWithoutEnoughGold_OffersGoldShopInstead()
	{
		using (var h = new GameHarness("AvatarReinforcement"))
		{
			h.Server.SetBody("confShorteningTime", "{\"needGold\":12001,\"userGold\":12000}");
			ReinforcementTop(h);
			h.Do("tap shorteningTimeButton");
			MessageBox box = null;
			Assert.True(h.Until(() => (box = Box("ゴールドが不足しています")) != null));
			h.Do("tap " + Named(box.transform.Find("positive1Button")));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded ItemShop")));
			Assert.Equal("GoldTab", ISingleton<Depot>.instance().get("ItemShop", false).get("TabName").obtain<string>(""));
			Assert.Empty(h.Sent("getReinforcementNeedTime"));
			Assert.Empty(h.Sent("execShorteningTime"));
		}
	}
}
