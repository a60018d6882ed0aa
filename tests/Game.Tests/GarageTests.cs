// Tests of the garage jobs (garage top, equip screen, part picker, parts list, composition, evolution, archive, soul,
// skills, equipment points, summon girls) and the rules their comments state, driven through the game's own scenes
// and handlers against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using game.common;
using game.common.delivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
	// A handler the scene wires to a UI event (private in the game), run as that event would.
	static object Fire(object target, string method, params object[] args)
	{
		MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		return m.Invoke(target, args);
	}

	static T Field<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	static string Text(object target, string field)
	{
		return Field<Text>(target, field).text;
	}

	[Fact]
	public void GarageTop_EquipPress_HandsCoreCategoryAndOpensGarage()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			h.Frames(2);
			h.Do("call GarageTop GarageTop onGarageButtonPressed");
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
	public void GarageParts_PickSubPart_UnequipsReplacedAndEquipsChosen()
	{
		using (var h = new GameHarness())
		{
			var old = new GaragePartsItemData(new garageApi.garagePartsData { id = 5003, category = "cabin", equipPoint = 10, equipNumber = 2 });
			var parcels = new Parcels();
			parcels.add(Parcel.create("removeParts", old));
			parcels.add(Parcel.create("selectEquipNumber", 2));
			parcels.add(Parcel.create("selectMainCategory", "coreParts"));
			parcels.add(Parcel.create("selectSubCategory", "cabin"));
			parcels.add(Parcel.create("selectEquipType", "sub"));
			ISingleton<Depot>.instance().add("GarageParts", parcels);
			h.Do("scene GarageParts");
			Assert.True(h.WaitSent("getGaragePartsList"));
			h.Frames(3);

			var picker = h.Find<GarageParts>();
			var chosen = new GaragePartsItemData(new garageApi.garagePartsData { id = 5004, category = "chassis", equipPoint = 15 });
			Fire(picker, "onNodePressed", chosen);
			h.Do("call GarageParts GarageParts onDeterminationButton");
			Assert.True(h.WaitSent("setGarageEquip"));
			string sent = h.Sent("setGarageEquip")[0];
			Assert.Contains("{\"id\":5003,\"mainCategory\":\"coreParts\",\"subCategory\":\"cabin\",\"equipNumber\":0}", sent);
			Assert.Contains("{\"id\":5004,\"mainCategory\":\"coreParts\",\"subCategory\":\"chassis\",\"equipNumber\":2}", sent);
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Garage")));
		}
	}

	[Fact]
	public void GarageParts_DuringPvp_DoesNotChangeEquipment()
	{
		// equipParts checks the server PvP state first; equipment cannot change during a duel.
		using (var h = new GameHarness("GarageParts"))
		{
			h.Server.SetBody("confPvpState", "{\"isPvp\":true}");
			Assert.True(h.WaitSent("getGaragePartsList"));
			h.Frames(3);
			var picker = h.Find<GarageParts>();
			Fire(picker, "onNodePressed", new GaragePartsItemData(new garageApi.garagePartsData { id = 5004, category = "chassis", equipPoint = 15 }));
			h.Do("call GarageParts GarageParts equipParts");
			Assert.True(h.WaitSent("confPvpState"));
			h.Frames(20);
			Assert.Empty(h.Sent("setGarageEquip"));
		}
	}

	[Fact]
	public void PartsList_MultiSelect_TotalsPricesAndSkipsEquipped()
	{
		using (var h = new GameHarness())
		{
			ISingleton<Depot>.instance().add("PartsList", Parcel.create("isEvolution", false));
			h.Do("scene PartsList");
			Assert.True(h.WaitSent("getUserParts"));
			var list = h.Find<PartsList>();
			List<PartsItemData> datas = null;
			Assert.True(h.Until(() => (datas = Field<List<PartsItemData>>(list, "partsItemDatas")) != null));
			h.Frames(3);

			list.onNodePressed(datas.Find(d => d.id == 5004));
			list.onNodePressed(datas.Find(d => d.id == 5006));
			// Equipped (5001) and unsellable (5005) parts can never be picked.
			list.onNodePressed(datas.Find(d => d.id == 5001));
			list.onNodePressed(datas.Find(d => d.id == 5005));
			Assert.Equal("700", Text(list, "sellDmText"));
			Assert.Equal(new[] { 0, 1 }, new[] { datas.Find(d => d.id == 5004).selectIndex, datas.Find(d => d.id == 5006).selectIndex });

			// Deselecting the first closes the gap.
			list.onNodePressed(datas.Find(d => d.id == 5004));
			Assert.Equal(0, datas.Find(d => d.id == 5006).selectIndex);
			Assert.Equal("200", Text(list, "sellDmText"));
		}
	}

	[Fact]
	public void Composition_MaterialLimitAndCost()
	{
		using (var h = new GameHarness())
		{
			ISingleton<Depot>.instance().add("Composition", Parcel.create<int>("base_parts_id", 5001));
			h.Do("scene CompositionTopScene");
			Assert.True(h.WaitSent("getUserParts"));
			var view = h.Find<CompositionMaterialSelectView>();
			Assert.True(h.Until(() => view != null && view.isActiveAndEnabled && Field<List<PartsItemData>>(view, "partsDatas").Count > 0));
			var datas = Field<List<PartsItemData>>(view, "partsDatas");
			Fire(view, "onNodePressed", datas.Find(d => d.id == 5004));
			Fire(view, "onNodePressed", datas.Find(d => d.id == 5007));
			// 2 x (BaseTotal 280 x 0.4) x ((3 + 1) / 50) + 160 x 0.005 + lump atk 100 x 0.005 = 17.92 + 1.3 -> 19
			Assert.Equal("19", Text(view, "needDmText"));
		}
	}

	[Fact]
	public void Evolution_ExchangeFragments_ByRarityThenReloads()
	{
		using (var h = new GameHarness("EvolutionTop"))
		{
			Assert.True(h.WaitSent("getEvolutionItemList"));
			var top = h.Find<EvolutionTop>();
			Assert.True(h.Until(() => Field<object>(top, "debriExchangeDatas") != null));
			var fragment = Field<List<LimitOverItemData>>(top, "debriExchangeDatas")[0];
			Fire(top, "onNodeExchangeButtonPressed", fragment);
			Fire(top, "onConfirmationWindowExchangeButtonPressed");
			Assert.True(h.WaitSent("exchangeEvolutionItem"));
			Assert.Contains("3", h.Sent("exchangeEvolutionItem")[0]);
			Assert.True(h.WaitSent("getEvolutionItemList", 2));
		}
	}

	[Fact]
	public void PartsArchive_FirstViewOfSubCategory_ClearsNewMarksOnce()
	{
		using (var h = new GameHarness("PartsArchive"))
		{
			Assert.True(h.WaitSent("getArchiveList"));
			Assert.True(h.WaitSent("hideNewMarkOfArchive"));
			Assert.Contains("cabin_001", h.Sent("hideNewMarkOfArchive")[0]);
			h.Frames(20);
			Assert.Single(h.Sent("hideNewMarkOfArchive"));
		}
	}

	[Fact]
	public void SoulChange_BlockedDuringBattle_SendsNoChange()
	{
		using (var h = new GameHarness("SoulChange"))
		{
			h.Server.SetBody("confBattleState", "{\"isBattleOrPvp\":true,\"isRaidBattle\":false}");
			Assert.True(h.WaitSent("getSoulList"));
			var soul = h.Find<SoulChange>();
			Assert.True(h.Until(() => Field<object>(soul, "settingSoul") != null));
			Fire(soul, "changeSoul");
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
			Assert.True(h.WaitSent("getSkillSettingInfo"));
			h.Frames(5);
			var setting = h.Find<SkillSetting>();
			var front = new SkillData(new soulApi.SkillDetail { id = 11, name = "Ram" }, true, 1);
			var none = new SkillData(new soulApi.SkillDetail { id = 0, name = "" }, true, 1);
			Fire(setting, "setSkill", front, none);
			Assert.True(h.WaitSent("setSkill"));
			Assert.Single(h.Sent("confBattleState"));
			Assert.Contains("11", h.Sent("setSkill")[0]);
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
			Assert.True(h.Until(() => (cell = points.pointsCellParent.GetComponentsInChildren<PointsCell>().FirstOrDefault()) != null && EquipmentPoints.availablePoints == 5));

			cell.ReducePoint();   // nothing spent yet: nothing to give back
			Assert.Equal(5, EquipmentPoints.availablePoints);
			for (int i = 0; i < 7; i++)
				cell.AddPoint();  // the pool holds 5
			Assert.Equal(0, EquipmentPoints.availablePoints);
			Assert.Equal("105", Text(cell, "pointAfterText"));
			cell.ReducePoint();
			Assert.Equal(1, EquipmentPoints.availablePoints);

			h.Do("call ConfirmButtonHandler ConfirmButtonHandler ActivateConfirmPanel");
			h.Do("call messageBoxPrefab(Clone) MessageBox onPositive1ButtonPressed");
			Assert.True(h.WaitSent("setEquipPoint"));
			Assert.Contains("{\"category\":\"coreParts\",\"equipPoint\":104}", h.Sent("setEquipPoint")[0]);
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
			Assert.True(h.Until(() => Field<int>(screen, "userItem") == 3, 10));
			h.Do("call SummonGirlReinforcement SummonGirlReinforcement OnBiginTap");
			h.Do("call SummonGirlReinforcement SummonGirlReinforcement OnEndTap");
			Assert.True(h.WaitSent("getSummonGirlReinforcementResult"));
			Assert.Contains("\"usedCount\":1", h.Sent("getSummonGirlReinforcementResult")[0]);
		}
	}
}
