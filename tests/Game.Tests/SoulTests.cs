// Tests of the soul, skill and summon-girl screens (soul change, the duel's skills window, the summon girls' main screen
// and their reinforcement), driven through their scenes' buttons against the server stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class SoulTests
{
	static string Text(GameHarness h, string name)
	{
		return h.Obj(name)?.GetComponent<Text>()?.text;
	}

	// An active object of that name (or path).
	static bool Shown(string name)
	{
		return Runner.Find(name, true) != null;
	}

	// The soul screen (from the garage top's soul button), once its trees are shown.
	static GameHarness SoulChange()
	{
		var h = new GameHarness("GarageTop");
		Assert.True(h.Until(() => h.Obj("soulSettingButton") != null));
		h.Do("tap soulSettingButton");
		Assert.True(h.Until(() => h.Find<SoulChange>() != null && Field<object>(h.Find<SoulChange>(), "settingSoul") != null));
		h.Frames(2);
		return h;
	}

	[Fact]
	public void SoulChange_SkillDetailsOpenAndClose_ThenPanelCloses()
	{
		using (var h = SoulChange())
		{
			// The Veteran's second skill (Guard, a back skill) tapped: its details; their close destroys the window.
			h.Do("tap highSoulNode1");
			h.Frames(2);
			h.Do("tap skillNodePrefab(Clone)#2");
			h.Frames(2);
			Assert.Equal("後衛", Text(h, "settingTypeText"));
			Assert.Equal("150", Text(h, "needSoulPointText"));
			h.Do("tap skillDetailWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => !Shown("skillDetailWindowPrefab(Clone)"), 10));
			// The panel's close hides it and takes the cursor off the soul.
			h.Do("tap selectedSoulPanel/closeButton");
			Assert.True(h.Until(() => !Shown("selectedSoulPanel")));
			Assert.Null(Field<object>(h.Find<SoulChange>(), "selectedSoul"));
			Assert.DoesNotContain(h.Logs, l => l.Contains("範囲外の数値です"));
			// The next soul's panel takes taps again: its skill's details and its close.
			h.Do("tap lowSoulNode");
			h.Frames(2);
			h.Do("tap skillNodePrefab(Clone)");
			h.Do("tap skillDetailWindowPrefab(Clone)/closeButton");
			h.Do("tap selectedSoulPanel/closeButton");
			Assert.True(h.Until(() => !Shown("selectedSoulPanel")));
		}
	}

	[Fact]
	public void SoulChange_AfterOneChange_SaveFromBackPromptStillLeaves()
	{
		using (var h = SoulChange())
		{
			// The Veteran (2) put on by the panel's button; then the Rookie (1) chosen and saved from Back's prompt.
			h.Do("tap highSoulNode1");
			h.Do("tap changeSoulButton");
			Assert.True(h.WaitSent("changeSoul"));
			Assert.True(h.Until(() => !Shown("selectedSoulPanel")));
			h.Do("tap lowSoulNode");
			Assert.True(h.Until(() => Shown("selectedSoulPanel")));
			h.Do("tap backButton");
			h.Frames(2);
			h.Do("tap positive2Button");
			Assert.True(h.WaitSent("changeSoul", 2));
			Assert.Contains("\"soulId\":1", h.Sent("changeSoul")[1]);
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded GarageTop") == 2));
		}
	}

	[Fact]
	public void SoulChange_WithNoSoulOn_TheChosenSoulIsPutOn()
	{
		using (var h = new GameHarness("GarageTop"))
		{
			h.Server.SetBody("getSoulList", Shipped("getSoulList").Replace("\"selectedFlag\": true", "\"selectedFlag\": false"));
			Assert.True(h.Until(() => h.Obj("soulSettingButton") != null));
			h.Do("tap soulSettingButton");
			// The nodes show before the soul list has come; a tap waits for it.
			Assert.True(h.Until(() => h.Find<SoulChange>() != null && Field<object>(h.Find<SoulChange>(), "soulDatas") != null));
			h.Frames(2);
			h.Do("tap highSoulNode1");
			h.Do("tap changeSoulButton");
			Assert.True(h.WaitSent("changeSoul"));
			Assert.True(h.Until(() => !Shown("selectedSoulPanel")));
			Assert.NotNull(Field<object>(h.Find<SoulChange>(), "settingSoul"));
		}
	}

	[Fact]
	public void SoulChange_ArrowsTurnTheLineages_AndAHiddenSoulIsNotChosen()
	{
		using (var h = SoulChange())
		{
			var snap = h.Find<ScrollRectSnap>();
			Assert.False(Shown("leftArrow"));
			h.Do("tap rightArrow");
			h.Do("tap rightArrow");
			Assert.Equal(2, snap.hIndex);
			Assert.True(h.Until(() => !Shown("rightArrow") && Shown("leftArrow")));
			// The third lineage's top souls are not public: a tap chooses nothing. Its low soul (Mechanic) is chosen.
			h.Do("tap topSoulNode1#3");
			h.Frames(2);
			Assert.False(Shown("selectedSoulPanel"));
			h.Do("tap lowSoulNode#3");
			Assert.Equal("Helper", Text(h, "releaseConditionText"));
		}
	}

	[Fact]
	public void SkillConfirmationWindow_Close_DestroysItAndGivesTheViewBack()
	{
		using (var h = new GameHarness("PvP_top"))
		{
			Assert.True(h.Until(() => h.Obj("pvpButton") != null));
			h.Do("tap skillConfirmationButton");
			Assert.True(h.Until(() => Text(h, "supportSkillListText")?.Length > 0));
			h.Do("tap skillConfirmationWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => !Shown("skillConfirmationWindowPrefab(Clone)")));
			Assert.True(Field<Camera>(h.Find<pvp_top>(), "camera3d").enabled);
		}
	}

	static GameHarness SummonGirlMain()
	{
		var h = new GameHarness("SummonGirlMain");
		Assert.True(h.Until(() => h.Obj("equipedSummonGirlPrefab(Clone)") != null && Text(h, "nameLabel") == "Hana"));
		return h;
	}

	[Fact]
	public void SummonGirlMain_ShowsMainAndSubGirls_RemoveEmptiesTheSlot()
	{
		using (var h = SummonGirlMain())
		{
			Assert.Equal("Hana", Text(h, "mainEquipedSummonGirl/nameText"));
			Assert.Equal("Yuki", Text(h, "equipedSummonGirlPrefab(Clone)/nameText"));
			Assert.Equal("2", Text(h, "emptyPanelSummonGirlPrefab(Clone)/headerText"));
			// The shown girl in full, then closed.
			h.Do("tap mainSummonGirl");
			Assert.Equal("Cheer", Text(h, "allViewSummonGirl/skillName"));
			h.Do("tap allViewSummonGirl/closeButton");
			Assert.False(Shown("allViewSummonGirl"));
			h.Do("tap equipedSummonGirlPrefab(Clone)/removeButton");
			Assert.True(h.WaitSent("setSummonGirl"));
			Assert.Contains("{\"id\":5013,\"mainCategory\":\"summonGirl\",\"subCategory\":\"girl\",\"equipNumber\":0}", h.Sent("setSummonGirl")[0]);
			Assert.True(h.Until(() => !Shown("equipedSummonGirlPrefab(Clone)")));
			Assert.Equal("1", Text(h, "emptyPanelSummonGirlPrefab(Clone)/headerText"));
		}
	}

	[Fact]
	public void SummonGirlMain_Enhance_OpensTheReinforcementOfThatGirlOnly()
	{
		using (var h = SummonGirlMain())
		{
			h.Do("tap equipedSummonGirlPrefab(Clone)/enhanceButton");
			Assert.True(h.WaitSent("getSummonGirlReinforcementInfo"));
			Assert.Contains("\"userPartsId\":5013", h.Sent("getSummonGirlReinforcementInfo")[0]);
			Assert.True(h.Until(() => Text(h, "statusPanel/nameText") == "Yuki"));
			Assert.False(Shown("rightArrow"));
		}
	}

	[Fact]
	public void SummonGirlMain_AddOnAFreeSubSlot_OpensTheGarageOnTheGirlsSubSlots()
	{
		using (var h = SummonGirlMain())
		{
			h.Do("tap emptyPanelSummonGirlPrefab(Clone)/addButton");
			Assert.True(h.Until(() => h.Obj("summonGirlSubNodePrefab(Clone)") != null));
			Assert.Equal("Yuki", Text(h, "summonGirlSubNodePrefab(Clone)/partsName"));
		}
	}

	[Fact]
	public void Garage_Back_ReturnsToTheScreenThatOpenedIt_ThenHome()
	{
		using (var h = SummonGirlMain())
		{
			h.Do("tap summonGirl/changeButton");
			Assert.True(h.Until(() => h.Find<GaragePartsNode>() != null));
			h.Do("tap backButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded SummonGirlMain") == 2
				&& h.Obj("equipedSummonGirlPrefab(Clone)") != null));
			// Nothing was remembered before SummonGirlMain: home.
			h.Do("tap backButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded MyPage")));
		}
	}

	[Fact]
	public void SummonGirlReinforcement_AGirlWithoutLevelUpLines_StillGetsTheResult()
	{
		using (var h = SummonGirlMain())
		{
			var info = System.Text.Json.Nodes.JsonNode.Parse(Shipped("getSummonGirlReinforcementInfo"));
			foreach (var girl in info["girls"].AsArray())
			{
				girl["levelUpSerifList"] = new System.Text.Json.Nodes.JsonArray();
			}
			h.Server.SetBody("getSummonGirlReinforcementInfo", info.ToJsonString());
			h.Do("tap reinforcementButton");
			Assert.True(h.Until(() => Text(h, "statusPanel/nameText") == "Hana"));
			var screen = h.Find<SummonGirlReinforcement>();
			Assert.True(h.Until(() => Field<int>(screen, "userItem") == 3, 10));
			h.Do("press 0 0 reinforcementButton");
			h.Do("release");
			Assert.True(h.WaitSent("getSummonGirlReinforcementResult"));
		}
	}

	[Fact]
	public void SummonGirlReinforcement_ArrowsChooseGirlAndItem_ResultFollowsTheCountUsed()
	{
		using (var h = SummonGirlMain())
		{
			// The screen's enhance button: every girl, the first shown; the arrow moves to the next.
			h.Do("tap reinforcementButton");
			Assert.True(h.Until(() => Text(h, "statusPanel/nameText") == "Hana"));
			var screen = h.Find<SummonGirlReinforcement>();
			Assert.True(h.Until(() => Field<int>(screen, "userItem") == 3, 10));
			h.Do("tap rightArrow");
			Assert.Equal("Yuki", Text(h, "statusPanel/nameText"));
			// The item carousel's left arrow brings the next item (2 teas) to the middle.
			h.Do("tap leftButton");
			Assert.True(h.Until(() => Text(h, "itemNameText") == "Tea", 15));
			Assert.Equal("× 2", Text(h, "selectItemNumText"));
			// Held until both are used: the answer for two raises her to level 3, 10 of 100.
			h.Do("press 0 0 reinforcementButton");
			Assert.True(h.WaitSent("getSummonGirlReinforcementResult"));
			h.Do("release");
			string sent = h.Sent("getSummonGirlReinforcementResult")[0];
			Assert.Contains("\"userPartsId\":5013,\"itemId\":202,\"usedCount\":2", sent);
			Assert.True(h.Until(() => Text(h, "statusPanel/expText") == "10/100"));
		}
	}
}
