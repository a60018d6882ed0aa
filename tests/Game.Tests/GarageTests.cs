// Tests of the garage jobs (garage top, equip screen, part picker, parts list, composition, evolution, archive, soul,
// skills, equipment points, summon girls) and the rules their comments state, driven through the game's own scenes
// and their buttons (taps, presses) against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using game.common;
using game.common.delivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class GarageTests
{
	/// <summary>
	/// Reads the named Text field of any object through GameHarness.Field and returns its text, so
	/// tests can check labels by field name.
	/// </summary>
	static string Text(object target, string field)
	{
		return Field<Text>(target, field).text;
	}

	// The garage from its top, on the sub slots of the core parts.
	static GameHarness GarageSubSlots()
	{
		// The caller owns and disposes the returned harness; every wait asserts, so a failed step
		// stops the test inside the helper.
		var h = new GameHarness("GarageTop");
		Assert.True(h.Until(() => h.Obj("garageButton") != null));
		h.Do("tap garageButton");
		// An attack total of 270 means the garage list has arrived and been summed, so the sub tab
		// is tapped on loaded data.
		Assert.True(h.Until(() => h.Find<EquipStatusPanel>() != null && Text(h.Find<EquipStatusPanel>(), "atkText") == "270"));
		h.Frames(2);
		h.Do("tap sub");
		// The main-slot clones disappearing is the signal that the sub tab has replaced the main
		// list.
		Assert.True(h.Until(() => h.Obj("garagePartsMainNodePrefab(Clone)") == null));
		return h;
	}

	// From the garage's first sub slot (Light Cabin, 5003) to the picker's chassis tab, with the Heavy Chassis (5004) chosen.
	static void PickHeavyChassis(GameHarness h)
	{
		// Stops short of the determination button, so each caller decides whether to confirm, and
		// the PvP case can watch the confirmation be refused.
		h.Do("tap changeButton");
		// The chassis tab is tapped only after an item node holds data, so the tab switch acts on
		// a loaded list.
		Assert.True(h.Until(() => h.Obj("chassis") != null && h.Find<GaragePartsItemNode>()?.data != null));
		h.Do("tap chassis");
		// The cell is found by part id and tapped by the name Named gives it, so the test does not
		// depend on the cell's place in the list.
		h.Do("tap " + Named(Cell(5004)));
	}

	static GaragePartsItemNode Cell(int id)
	{
		// Scans every object for an active GaragePartsItemNode whose data holds id; First throws
		// InvalidOperationException when none matches, so callers must wait for the list before
		// calling.
		return EngineHost.AllObjects().Select(go => Runner.Has<GaragePartsItemNode>(go))
			.First(n => n != null && n.gameObject.activeInHierarchy && n.data != null && n.data.id == id);
	}

	[Fact]
	public void GarageTop_EquipPress_HandsCoreCategoryAndOpensGarage()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			h.Frames(2);
			h.Do("tap garageButton");
			// The Depot parcel is read right after the tap and before the scene load is awaited,
			// which shows the tap itself hands over the category.
			Parcels p = ISingleton<Depot>.instance().get("Garage", false);
			Assert.Equal("coreParts", p.get("mainCategory").obtain<string>(""));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Garage")));
		}
	}

	[Fact]
	public void Garage_Start_ShowsEquippedTotalsInStatusPanel()
	{
		using (var h = new GameHarness("Garage"))
		{
			// The request going out does not mean its answer is drawn, so the attack total is
			// awaited separately below.
			Assert.True(h.WaitSent("getGaragePartsList"));
			var panel = h.Find<EquipStatusPanel>();
			// Equipped parts only (equipNumber above 0): 120 + 80 + 40 + 30 attack; points come from the categories.
			Assert.True(h.Until(() => Text(panel, "atkText") == "270"));
			Assert.Equal("77/320", Text(panel, "equipPointText"));
			Assert.Equal("3", Text(panel, "availablePointText"));
			// The saved (default) core tab lists the two main slots with their equipped parts.
			var nodes = h.Find<GaragePartsView>().GetComponentsInChildren<GaragePartsNode>();
			Assert.Equal(new[] { "Standard Cabin", "Standard Chassis" }, nodes.Select(n => Text(n, "partsName")));
		}
	}

	[Fact]
	public void Garage_AutoEquipPattern_FillsSubSlotsWithinPoints()
	{
		using (var h = GarageSubSlots())
		{
			h.Do("tap selectButton");
			h.Do("tap 防御重視");
			h.Do("tap okButton");
			// 100 points less the mains' 55 leave 45 for the two sub slots: Heavy Chassis first (70 defence / 15 points = 4 a
			// point), then Light Cabin (30 / 10 = 3).
			Assert.True(h.WaitSent("setGarageEquip"));
			// Only the first setGarageEquip is checked; it must hold both sub parts with their new
			// slot numbers.
			string sent = h.Sent("setGarageEquip")[0];
			Assert.Contains("{\"id\":5004,\"mainCategory\":\"coreParts\",\"subCategory\":\"chassis\",\"equipNumber\":2}", sent);
			Assert.Contains("{\"id\":5003,\"mainCategory\":\"coreParts\",\"subCategory\":\"cabin\",\"equipNumber\":3}", sent);
			// The mains are not sent again: 5001, the part the parts list treats as equipped, is
			// absent.
			Assert.DoesNotContain("5001", sent);
		}
	}

	[Fact]
	public void GarageParts_PickSubPart_UnequipsReplacedAndEquipsChosen()
	{
		using (var h = GarageSubSlots())
		{
			PickHeavyChassis(h);
			h.Do("tap determinationButton");
			Assert.True(h.WaitSent("setGarageEquip"));
			string sent = h.Sent("setGarageEquip")[0];
			// equipNumber 0 takes the replaced Light Cabin off, matching the status panel's rule
			// that only numbers above 0 count as equipped.
			Assert.Contains("{\"id\":5003,\"mainCategory\":\"coreParts\",\"subCategory\":\"cabin\",\"equipNumber\":0}", sent);
			Assert.Contains("{\"id\":5004,\"mainCategory\":\"coreParts\",\"subCategory\":\"chassis\",\"equipNumber\":2}", sent);
			// A second Garage load in the logs shows the garage reopened after the equip.
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded Garage") == 2));
			// The garage comes back on the sub slots, with the list the server now holds.
			Assert.True(h.Until(() => h.Obj("garagePartsSubNodePrefab(Clone)") != null
				&& Text(h.Find<GaragePartsNode>(), "partsName") == "Heavy Chassis"));
		}
	}

	[Fact]
	public void GarageParts_Back_ReturnsToGarageOnTheSameTab_WhoseBackLeavesTheGarage()
	{
		using (var h = GarageSubSlots())
		{
			h.Do("tap changeButton");
			Assert.True(h.Until(() => h.Find<GaragePartsItemNode>()?.data != null));
			// Back from the picker reloads the garage, the second Garage load; the sub tab comes
			// back and nothing is sent.
			h.Do("tap backButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded Garage") == 2));
			Assert.True(h.Until(() => h.Obj("garagePartsSubNodePrefab(Clone)") != null));
			Assert.Empty(h.Sent("setGarageEquip"));
			// The garage reopened from the picker goes back where it was opened from, not to the picker.
			h.Do("tap backButton");
			// GarageTop counts 2: the harness start and this Back.
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded GarageTop") == 2));
		}
	}

	[Fact]
	public void Garage_SlotLongPress_DetailsEnhanceOpensCompositionOnThatPart()
	{
		using (var h = new GameHarness("Garage"))
		{
			Assert.True(h.Until(() => h.Obj("garagePartsMainNodePrefab(Clone)") != null && h.Find<GaragePartsNode>() != null
				&& Text(h.Find<GaragePartsNode>(), "partsName") == "Standard Cabin"));
			h.Frames(2);
			// The pointer is held down on the slot's image; the detail window appears while it is
			// held, and only then is it released.
			h.Do("press 0 0 urlToImage");
			Assert.True(h.Until(() => h.Obj("garagePartsDetailWindowPrefab(Clone)") != null));
			h.Do("release");
			var window = h.Find<GaragePartsDetailWindow>();
			Assert.Equal("Standard Cabin", Text(window, "partsName"));
			// An equipped part is not for sale.
			Assert.False(h.Obj("saleButton").GetComponentInChildren<Button>().interactable);
			h.Do("tap enhanceButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded CompositionTopScene")));
			// The base view must be active, not just present, and show 120 attack, so the
			// composition opened with the pressed part already as its base.
			Assert.True(h.Until(() => h.Find<CompositionBasePartsView>() != null && h.Find<CompositionBasePartsView>().isActiveAndEnabled
				&& Text(h.Find<CompositionBasePartsView>(), "atkText") == "120"));
		}
	}

	[Fact]
	public void GarageParts_DuringPvp_DoesNotChangeEquipment()
	{
		// equipParts checks the server PvP state first; equipment cannot change during a duel.
		using (var h = GarageSubSlots())
		{
			// The PvP body is set before the pick so the check made on determination reads it;
			// twenty frames then give the flow time to send setGarageEquip, so an empty list means
			// refused, not late.
			h.Server.SetBody("confPvpState", "{\"isPvp\":true}");
			PickHeavyChassis(h);
			h.Do("tap determinationButton");
			Assert.True(h.WaitSent("confPvpState"));
			h.Frames(20);
			Assert.Empty(h.Sent("setGarageEquip"));
		}
	}

	[Fact]
	public void GarageParts_SortOrder_IsSavedUnderGarageEquip()
	{
		using (var h = GarageSubSlots())
		{
			h.Do("tap changeButton");
			Assert.True(h.Until(() => h.Find<GaragePartsItemNode>()?.data != null));
			h.Do("tap sortButton");
			h.Do("tap 古い順");
			h.Do("tap okButton");
			Assert.True(h.WaitSent("setPartsSortOrder"));
			Assert.Contains("\"sceneName\":\"GarageEquip\",\"sortOrder\":\"古い順\"", System.Text.RegularExpressions.Regex.Unescape(h.Sent("setPartsSortOrder")[0]));
			Assert.Equal("古い順", h.Obj("sortButton").GetComponentInChildren<Text>().text);
		}
	}

	// The active parts list cell showing part id.
	static PartsItemNode ListCell(int id)
	{
		// Unlike Cell, FirstOrDefault returns null when no active cell shows id, so ListCell can
		// sit inside Until while the list is still being built.
		return EngineHost.AllObjects().Select(go => Runner.Has<PartsItemNode>(go))
			.FirstOrDefault(n => n != null && n.gameObject.activeInHierarchy && Field<PartsItemData>(n, "data")?.id == id);
	}

	[Fact]
	public void PartsList_MultiSelect_TotalsPricesAndSkipsEquipped()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			Assert.True(h.Until(() => h.Obj("partsListButton") != null));
			h.Do("tap partsListButton");
			Assert.True(h.WaitSent("getUserParts"));
			var list = h.Find<PartsList>();
			List<PartsItemData> datas = null;
			Assert.True(h.Until(() => (list = h.Find<PartsList>()) != null && (datas = Field<List<PartsItemData>>(list, "partsItemDatas")) != null));
			h.Frames(3);

			// Equipped (5001) and unsellable (5005) parts can never be picked.
			foreach (int id in new[] { 5004, 5006, 5001, 5005 })
				h.Do("tap " + Named(ListCell(id)));
			// Tap order sets the select order: 5004 gets index 0 and 5006 index 1, and the taps on
			// 5001 and 5005 change nothing. 700 is the pair's total; 200 remains once 5004 is
			// dropped, so 5004 sells for 500 and 5006 for 200.
			Assert.Equal("700", Text(list, "sellDmText"));
			Assert.Equal(new[] { 0, 1 }, new[] { datas.Find(d => d.id == 5004).selectIndex, datas.Find(d => d.id == 5006).selectIndex });

			// Deselecting the first closes the gap.
			h.Do("tap " + Named(ListCell(5004)));
			Assert.Equal(0, datas.Find(d => d.id == 5006).selectIndex);
			Assert.Equal("200", Text(list, "sellDmText"));
		}
	}

	[Fact]
	public void PartsList_SellButton_WarnsThenSellsTheSelection()
	{
		using (var h = new GameHarness("PartsList"))
		{
			// Waits until partsItemDatas exists, then three frames for the cells to be drawn
			// before they are looked up by id.
			Assert.True(h.Until(() => h.Find<PartsList>() != null && Field<List<PartsItemData>>(h.Find<PartsList>(), "partsItemDatas") != null));
			h.Frames(3);
			h.Do("tap " + Named(ListCell(5006)));
			h.Do("tap " + Named(ListCell(5010)));
			// releaseButton clears the whole selection: the total falls to 0 and the sell button
			// turns off.
			h.Do("tap releaseButton");
			Assert.Equal("0", Text(h.Find<PartsList>(), "sellDmText"));
			Assert.False(h.Obj("sellButton").GetComponentInChildren<Button>().interactable);
			// Wide Visor is enhanced: the warning comes first, then the price.
			h.Do("tap " + Named(ListCell(5006)));
			h.Do("tap " + Named(ListCell(5010)));
			h.Do("tap sellButton");
			// positive2Button answers the enhanced-part warning; two frames let the price
			// confirmation appear, and its positive1Button sends execPartsSell.
			h.Do("tap positive2Button");
			h.Frames(2);
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("execPartsSell"));
			Assert.Contains("5006", h.Sent("execPartsSell")[0]);
			Assert.Contains("5010", h.Sent("execPartsSell")[0]);
			// haveDmText shows the money held after the sale, written with a thousands comma.
			Assert.True(h.Until(() => Text(h.Find<PartsList>(), "haveDmText") == "125,450"));
		}
	}

	[Fact]
	public void PartsList_SavedSortOrder_IsTheOrderShownNextTime()
	{
		using (var h = new GameHarness("PartsList"))
		{
			Assert.True(h.Until(() => h.Find<PartsList>() != null && Field<List<PartsItemData>>(h.Find<PartsList>(), "partsItemDatas") != null));
			h.Frames(3);
			h.Do("tap sortButton");
			h.Do("tap 古い順");
			h.Do("tap okButton");
			Assert.True(h.WaitSent("setPartsSortOrder"));
			// Reloading the scene through the harness makes the screen fetch its parts again, the
			// second getUserParts, this time under the saved order.
			h.Do("scene PartsList");
			Assert.True(h.WaitSent("getUserParts", 2));
			Assert.True(h.Until(() => h.Obj("sortButton")?.GetComponentInChildren<Text>().text == "古い順"));
			// Oldest first: the first cell holds the lowest id.
			Assert.True(h.Until(() => ListCell(5001) != null && Named(ListCell(5001)) == "partsItemNode0#1"));
		}
	}

	[Fact]
	public void Composition_MaterialLimitAndCost()
	{
		using (var h = new GameHarness())
		{
			// The base id goes into the Composition parcel before the scene loads, so the scene
			// opens on material selection for 5001 without a base being picked.
			ISingleton<Depot>.instance().add("Composition", Parcel.create<int>("base_parts_id", 5001));
			h.Do("scene CompositionTopScene");
			Assert.True(h.WaitSent("getUserParts"));
			CompositionMaterialSelectView view = null;
			Assert.True(h.Until(() => (view = h.Find<CompositionMaterialSelectView>()) != null && view.isActiveAndEnabled && Field<List<PartsItemData>>(view, "partsDatas").Count > 0));
			h.Frames(3);
			// Two materials are picked, which is the factor 2 in the cost trace below.
			h.Do("tap " + Named(ListCell(5004)));
			h.Do("tap " + Named(ListCell(5007)));
			// 2 x (BaseTotal 280 x 0.4) x ((3 + 1) / 50) + 160 x 0.005 + lump atk 100 x 0.005 = 17.92 + 1.3 -> 19
			Assert.Equal("19", Text(view, "needDmText"));
		}
	}

	[Fact]
	public void Composition_Merge_EndsOnTheResultAndItsCloseReturnsOnTheSameBase()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			Assert.True(h.Until(() => h.Obj("compositionButton") != null));
			h.Do("tap compositionButton");
			Assert.True(h.Until(() => ListCell(5004) != null));
			h.Frames(3);
			// Heavy Chassis as the base, the two lumps as materials (no warning), then the confirmation's merge.
			h.Do("tap " + Named(ListCell(5004)));
			h.Do("tap decideButton");
			Assert.True(h.Until(() => ListCell(5012) != null));
			h.Do("tap " + Named(ListCell(5012)));
			h.Do("tap " + Named(ListCell(5007)));
			h.Do("tap compositionButton");
			// The screen's compositionButton sends confComposition; the window is awaited until
			// its attack after the merge reads 65.
			Assert.True(h.Until(() => h.Find<CompositionConfWindow>() != null && Text(h.Find<CompositionConfWindow>(), "afterAtkText") == "65"));
			Assert.Contains("\"basePartsId\":5004", h.Sent("confComposition")[0]);
			// The path names the window's own compositionButton, because the screen's button with
			// the same name is still there.
			h.Do("tap confCompositionWindowPrefab(Clone)/compositionButton");
			Assert.True(h.WaitSent("executeComposition"));
			Assert.Contains("\"base_parts\":[{\"id\":5004}]", h.Sent("executeComposition")[0]);
			CompositionResultWindow result = null;
			Assert.True(h.Until(() => (result = h.Find<CompositionResultWindow>()) != null));
			// Heavy Chassis goes from 60 to 65 attack, the same 65 the confirmation showed, and
			// from 0 to 2/5 enhancement.
			Assert.Equal(new[] { "Heavy Chassis", "60", "65", "0", "2/5" },
				new[] { "nameText", "beforeAtk", "afterAtk", "beforeEnhance", "afterEnhance" }.Select(f => Text(result, f)));
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded CompositionTopScene") == 2));
			// defText 70 is the Heavy Chassis defence from the auto-equip trace, so the reopened
			// screen is back on the merged base.
			Assert.True(h.Until(() => h.Find<CompositionBasePartsView>() != null && h.Find<CompositionBasePartsView>().isActiveAndEnabled
				&& Text(h.Find<CompositionBasePartsView>(), "defText") == "70"));
		}
	}

	[Fact]
	public void Composition_ResetCount_OnlyWhenTheMoneyCoversIt()
	{
		using (var h = new GameHarness("CompositionTopScene"))
		{
			Assert.True(h.Until(() => ListCell(5011) != null));
			h.Frames(3);
			// Gold Cabin's reset costs 300,000 DM of the 125,000 held: only a close is offered.
			h.Do("tap " + Named(ListCell(5011)));
			// Two frames let the reset dialog build before the check that it has no
			// positive1Button.
			h.Do("tap resetButton");
			h.Frames(2);
			Assert.Null(Runner.Find("positive1Button", true));
			h.Do("tap negativeButton");
			// 5010's reset is affordable, so its dialog offers positive1Button, which sends one
			// resetCountComposition naming 5010.
			h.Do("tap " + Named(ListCell(5010)));
			h.Do("tap resetButton");
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("resetCountComposition"));
			Assert.Single(h.Sent("resetCountComposition"));
			Assert.Contains("5010", h.Sent("resetCountComposition")[0]);
		}
	}

	[Fact]
	public void Evolution_LimitOver_EvolvesTheChosenPartAndShowsItsNewCaps()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			Assert.True(h.Until(() => h.Obj("evolutionButton") != null));
			h.Do("tap evolutionButton");
			Assert.True(h.Until(() => Runner.Find("buttonObject", true) != null));
			h.Frames(3);
			// The first buttonObject opens a list that holds 5014; cells are looked up only after
			// three frames of drawing.
			h.Do("tap buttonObject");
			Assert.True(h.Until(() => ListCell(5014) != null));
			h.Frames(3);
			h.Do("tap " + Named(ListCell(5014)));
			// Choosing 5014 sends checkEvolutionParts; the confirmation then shows a cost of 800,
			// below the 125,000 held, so evolve can be tapped.
			Assert.True(h.WaitSent("checkEvolutionParts"));
			Assert.True(h.Until(() => Text(h.Find<ConfEvolutionWindow>(), "needMoneyText") == "800"));
			h.Do("tap evolutionButton");
			Assert.True(h.WaitSent("executeEvolution"));
			Assert.Contains("\"userPartsId\":5014", h.Sent("executeEvolution")[0]);
			Assert.True(h.Until(() => h.Find<EvolutionProduction>() != null && Text(h.Find<EvolutionProduction>(), "PartsNameText") == "Iron Bumper"));
			Assert.Equal("84", Text(h.Find<EvolutionProduction>(), "atkMaxAfterText"));
			// One lump held: nothing to go on with, the screen goes back to the lumps.
			h.Do("tap screenButton");
			// EvolutionTop counts 2: the harness start and the return after the production screen.
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded EvolutionTop") == 2));
		}
	}

	[Fact]
	public void Evolution_CostAboveMoney_LeavesTheEvolveButtonOff()
	{
		using (var h = new GameHarness("EvolutionTop"))
		{
			Assert.True(h.Until(() => Runner.Find("buttonObject", true) != null));
			h.Frames(3);
			// buttonObject#2 is the second button of that name, counted from 1.
			h.Do("tap buttonObject#2");
			Assert.True(h.Until(() => ListCell(5009) != null));
			h.Frames(3);
			h.Do("tap " + Named(ListCell(5009)));
			Assert.True(h.WaitSent("checkEvolutionParts"));
			// 150,000 is above the 125,000 held, so the caution text shows and the evolve button
			// is off; closing the window sends no executeEvolution.
			Assert.True(h.Until(() => Text(h.Find<ConfEvolutionWindow>(), "needMoneyText") == "150,000"));
			Assert.NotNull(Runner.Find("cautionTextObj", true));
			Assert.False(h.Obj("evolutionButton").GetComponent<Button>().interactable);
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Obj("confEvolutionWindowPrefab(Clone)") == null));
			Assert.Empty(h.Sent("executeEvolution"));
		}
	}

	[Fact]
	public void Evolution_ExchangeFragments_ByRarityThenReloads()
	{
		using (var h = new GameHarness("EvolutionTop"))
		{
			Assert.True(h.WaitSent("getEvolutionItemList"));
			h.Frames(3);
			// The Debri tab switches the item view, whose title is checked before a fragment
			// button is tapped.
			h.Do("tap Debri");
			Assert.Equal("虹のカケラを選択", Text(h.Find<EvolutionTop>(), "itemViewTitleText"));
			Assert.True(h.Until(() => Runner.Find("buttonObject", true) != null));
			h.Do("tap buttonObject");
			// positive2Button confirms the exchange; the list is then fetched again, the second
			// getEvolutionItemList.
			h.Do("tap positive2Button");
			Assert.True(h.WaitSent("exchangeEvolutionItem"));
			Assert.Contains("3", h.Sent("exchangeEvolutionItem")[0]);
			Assert.True(h.WaitSent("getEvolutionItemList", 2));
		}
	}

	// The parts archive with its first tab's two cabins drawn: they are drawn once the server has taken the new mark off.
	static GameHarness ArchiveWithCabinsDrawn()
	{
		// The caller owns and disposes the returned harness; five extra frames let the two nodes
		// finish drawing before they are pressed.
		var h = new GameHarness("PartsArchive");
		Assert.True(h.WaitSent("hideNewMarkOfArchive"));
		Assert.True(h.Until(() => h.Find<PartsArchiveView>().GetComponentsInChildren<PartsArchiveNode>().Length == 2));
		h.Frames(5);
		return h;
	}

	[Fact]
	public void PartsArchive_FirstViewOfSubCategory_ClearsNewMarksOnce()
	{
		using (var h = ArchiveWithCabinsDrawn())
		{
			Assert.NotEmpty(h.Sent("getArchiveList"));
			// The first clear names the cabin entries; going to chassis and back to cabin, with
			// twenty frames to act, adds no second request.
			Assert.Contains("cabin_001", h.Sent("hideNewMarkOfArchive")[0]);
			h.Do("tap chassis");
			h.Do("tap cabin");
			h.Frames(20);
			Assert.Single(h.Sent("hideNewMarkOfArchive"));
		}
	}

	[Fact]
	public void PartsArchive_RarityFilterAndGirlTab_LongPressShowsDetails()
	{
		using (var h = ArchiveWithCabinsDrawn())
		{
			// Of the two cabins only the SR one (rare 5) passes the SR filter.
			h.Do("tap raritySelectButton");
			h.Do("tap SR");
			h.Do("tap okButton");
			Assert.Single(h.Find<PartsArchiveView>().GetComponentsInChildren<PartsArchiveNode>());
			h.Do("tap raritySelectButton");
			h.Do("tap 全て");
			h.Do("tap okButton");
			h.Do("tap girl");
			Assert.True(h.WaitSent("hideNewMarkOfArchive", 2));
			// The girls are drawn once the server confirms the marks cleared.
			Assert.True(h.Until(() => Field<PartsArchiveData>(h.Obj("partsArchiveNode0").GetComponent<PartsArchiveNode>(), "data")?.id == "girl_001"));
			h.Frames(3);
			// Five frames of holding send no getArchiveDetail yet, so a short hold is not a long
			// press; held longer, exactly one request goes out.
			h.Do("press 10 10 partsArchiveNode0");
			h.Frames(5);
			Assert.Empty(h.Sent("getArchiveDetail"));
			Assert.True(h.Until(() => h.Sent("getArchiveDetail").Count == 1));
			h.Do("release");
			Assert.Contains("girl_001", h.Sent("getArchiveDetail")[0]);
			Assert.True(h.Until(() => h.Obj("girlDetailWindowPrefab(Clone)") != null));
		}
	}

	[Fact]
	public void PartsArchive_MaterialTab_ListsTheLumps()
	{
		using (var h = ArchiveWithCabinsDrawn())
		{
			h.Do("tap material");
			Assert.True(h.Until(() => h.Find<PartsArchiveView>().GetComponentsInChildren<PartsArchiveNode>().Length == 1));
			// A press on the single material node asks for its details, and the parts detail
			// window names Iron Lump.
			h.Do("press 0 0 partsArchiveNode0");
			Assert.True(h.Until(() => h.Sent("getArchiveDetail").Count == 1));
			h.Do("release");
			Assert.Contains("katamari_001", h.Sent("getArchiveDetail")[0]);
			Assert.True(h.Until(() => h.Find<GaragePartsDetailWindow>() != null && Text(h.Find<GaragePartsDetailWindow>(), "partsName") == "Iron Lump"));
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Obj("partsDetailWindowPrefab(Clone)") == null));
		}
	}

	[Fact]
	public void PartsArchive_LockedEntry_ShowsNoDetails()
	{
		using (var h = ArchiveWithCabinsDrawn())
		{
			h.Do("tap chassis");
			Assert.True(h.Until(() => Field<PartsArchiveData>(h.Obj("partsArchiveNode1").GetComponent<PartsArchiveNode>(), "data")?.id == "chassis_009"));
			h.Do("press 0 0 partsArchiveNode1");
			// Ninety frames is far longer than the holds that open details elsewhere, yet no
			// getArchiveDetail is sent for chassis_009.
			h.Frames(90);
			h.Do("release");
			Assert.Empty(h.Sent("getArchiveDetail"));
		}
	}

	// The soul screen once its trees are shown.
	static void SoulTree(GameHarness h)
	{
		// Waits until settingSoul is set, the sign the trees are built, then two frames before any
		// node is tapped.
		Assert.True(h.Until(() => h.Find<SoulChange>() != null && Field<object>(h.Find<SoulChange>(), "settingSoul") != null));
		h.Frames(2);
	}

	[Fact]
	public void SoulChange_SaveOnLeaving_ChangesSoulThenGoesBack()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			Assert.True(h.Until(() => h.Obj("soulSettingButton") != null));
			h.Do("tap soulSettingButton");
			SoulTree(h);
			// The owned Veteran (2) chosen, then Back: the prompt's save changes the soul and leaves for the garage top.
			h.Do("tap highSoulNode1");
			h.Do("tap backButton");
			h.Frames(2);
			// positive2Button is the save answer of the leave prompt; the changeSoul sent carries
			// the Veteran's 2, and GarageTop loads a second time.
			h.Do("tap positive2Button");
			Assert.True(h.WaitSent("changeSoul"));
			Assert.Contains("2", h.Sent("changeSoul")[0]);
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded GarageTop") == 2));
		}
	}

	[Fact]
	public void SoulChange_BlockedDuringBattle_SendsNoChange()
	{
		using (var h = new GameHarness("SoulChange"))
		{
			// The battle body is set before the tree is shown, so the check made on
			// changeSoulButton reads it; twenty frames with no changeSoul show it was refused.
			h.Server.SetBody("confBattleState", "{\"isBattleOrPvp\":true,\"isRaidBattle\":false}");
			SoulTree(h);
			h.Do("tap highSoulNode1");
			h.Frames(2);
			h.Do("tap changeSoulButton");
			Assert.True(h.WaitSent("confBattleState"));
			h.Frames(20);
			Assert.Empty(h.Sent("changeSoul"));
		}
	}

	[Fact]
	public void SkillSetting_Save_ChecksBattleStateThenSendsBothSkills()
	{
		using (var h = new GameHarness("SkillSetting"))
		{
			Assert.True(h.Until(() => h.Find<EquipedSkillPanel>()?.skillData != null));
			h.Frames(2);
			// The front slot's Ram (11) taken off: the picker's "none" cell, then OK.
			h.Do("tap skillPanel0");
			h.Do("tap noneSettingPanel");
			h.Do("tap decideButton");
			Assert.True(h.WaitSent("setSkill"));
			// Exactly one confBattleState comes before setSkill, and both skill ids go out as 0.
			Assert.Single(h.Sent("confBattleState"));
			Assert.Contains("\"skill1\":0,\"skill2\":0", h.Sent("setSkill")[0]);
			// After the cleared slot is saved, no line of the log may contain 範囲外の数値です.
			Assert.DoesNotContain(h.Logs, l => l.Contains("範囲外の数値です"));
		}
	}

	[Fact]
	public void EquipmentPoints_PointsNeverGoBelowZeroOrBaseline_AndSaveSendsAll()
	{
		using (var h = new GameHarness())
		{
			h.Do("scene EquipmentPointMain");
			Assert.True(h.WaitSent("getEquipPoint"));
			var points = h.Find<EquipmentPoints>();
			PointsCell cell = null;
			// The first PointsCell and a pool of 5 mark the screen as loaded.
			Assert.True(h.Until(() => (cell = points.pointsCellParent.GetComponentsInChildren<PointsCell>().FirstOrDefault()) != null && EquipmentPoints.availablePoints == 5));

			h.Do("press 10 10 downButton");   // nothing spent yet: nothing to give back
			h.Do("release");
			Assert.Equal(5, EquipmentPoints.availablePoints);
			h.Do("press 10 10 upButton");     // held: points keep going in until the pool of 5 is empty
			Assert.True(h.Until(() => EquipmentPoints.availablePoints == 0, 5));
			// Thirty more frames held with the pool empty must not push the cell past 105.
			h.Frames(30);
			h.Do("release");
			// All 5 points in coreParts turn its 100 into 105; one step down gives 104 and leaves
			// 1 in the pool, and 104 is what setEquipPoint sends.
			Assert.Equal("105", Text(cell, "pointAfterText"));
			h.Do("press 10 10 downButton");
			h.Do("release");
			Assert.Equal(1, EquipmentPoints.availablePoints);

			h.Do("tap confirmationButtonController");
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("setEquipPoint"));
			Assert.Contains("{\"category\":\"coreParts\",\"equipPoint\":104}", h.Sent("setEquipPoint")[0]);
		}
	}

	[Fact]
	public void EquipmentPoints_Recommended_GivesEachCategoryItsShare()
	{
		using (var h = new GameHarness("EquipmentPointMain"))
		{
			Assert.True(h.WaitSent("getEquipPoint"));
			Assert.True(h.Until(() => EquipmentPoints.availablePoints == 5 && h.Obj("pointsCellPrefab(Clone)") != null));
			h.Do("tap recommendedButtonController");
			// The recommended split spends the whole pool of 5 at once.
			Assert.Equal(0, EquipmentPoints.availablePoints);
			h.Do("tap confirmationButtonController");
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("setEquipPoint"));
			Assert.Contains("{\"category\":\"coreParts\",\"equipPoint\":103}", h.Sent("setEquipPoint")[0]);
			Assert.Contains("{\"category\":\"topParts\",\"equipPoint\":62}", h.Sent("setEquipPoint")[0]);
			// The screen comes back with the points as saved, none left.
			Assert.True(h.WaitSent("getEquipPoint", 2));
			Assert.True(h.Until(() => h.Obj("pointsCellPrefab(Clone)") != null && EquipmentPoints.availablePoints == 0));
			Assert.Equal("103", Text(h.Obj("pointsCellPrefab(Clone)").GetComponent<PointsCell>(), "pointAfterText"));
		}
	}

	[Fact]
	public void SummonGirl_ListShowsTheMainGirl()
	{
		using (var h = new GameHarness())
		{
			// Of the listed girls the last is the main one: her name, level and experience are shown.
			string girl(int id, string name, int level) => "{\"userPartsId\":" + id + ",\"partsId\":1,\"name\":\"" + name + "\",\"secretsLevel\":" + level
				+ ",\"secretsExp\":30,\"nextFullSecretsExp\":120,\"secretsDescription\":\"\",\"serif\":\"\"}";
			// For Yuki, the last girl listed, nextFullSecretsExp 120 less secretsExp 30 gives the
			// 90 shown.
			h.Server.SetBody("getSummonGirlList", "{\"summonGirlList\":[" + girl(5005, "Hana", 2) + "," + girl(5006, "Yuki", 4) + "]}");
			h.Do("scene SummonGirlMain");
			summonGirl girls = null;
			Assert.True(h.Until(() => (girls = h.Find<summonGirl>()) != null && Text(girls, "nameLabel") == "Yuki"));
			Assert.Equal("4", Text(girls, "levelLabel"));
			Assert.Equal("次のレベルまであと90", Text(girls, "nextExpLabel"));
		}
	}

	[Fact]
	public void SummonGirlReinforcement_HoldSpendsItemsThenReportsUsedCount()
	{
		using (var h = new GameHarness("SummonGirlReinforcement"))
		{
			Assert.True(h.WaitSent("getSummonGirlReinforcementInfo"));
			var screen = h.Find<SummonGirlReinforcement>();
			// Waits until userItem reads 3, the items held, before holding the button.
			Assert.True(h.Until(() => Field<int>(screen, "userItem") == 3, 10));
			h.Do("press 10 10 reinforcementButton");
			h.Do("release");
			Assert.True(h.WaitSent("getSummonGirlReinforcementResult"));
			// One press and release uses one item, and the result request reports usedCount 1 with
			// no ArgumentOutOfRange in the log.
			Assert.Contains("\"usedCount\":1", h.Sent("getSummonGirlReinforcementResult")[0]);
			Assert.DoesNotContain(h.Logs, l => l.Contains("ArgumentOutOfRange"));
		}
	}
}
