// Tests of the duel jobs (lobby, opponent list, battle, result, event ranking) and the rules their comments state, each
// driven through the game's own scenes and handlers against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using game.common;
using game.common.delivery;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class PvpTests
{
	static bool Loaded(GameHarness h, string scene)
	{
		return h.Until(() => h.Logs.Contains("[scene] loaded " + scene));
	}

	// The list's row shown and settled, then its duel asked for and confirmed.
	static void Challenge(GameHarness h, string row)
	{
		Assert.True(h.Until(() => h.Obj(row) != null));
		h.Frames(10);
		h.Do("tap " + row);
		h.Do("tap pvpBattleButton");
	}

	static string TextOf(GameObject root, string path)
	{
		return root.transform.Find(path).GetComponent<Text>().text;
	}

	// A data file's body with some of its values replaced (pairs of old, new).
	static string DataWith(GameHarness h, string method, params string[] pairs)
	{
		string body = Shipped(method).Replace("{base}", h.Server.BaseUrl);
		for (int i = 0; i < pairs.Length; i += 2)
			body = body.Replace(pairs[i], pairs[i + 1]);
		return body;
	}


	[Fact]
	public void Top_FirstVisitPlaysTheGuideOnce_ShowsRecordAndFreeDuels_ThenOpensList()
	{
		using (var h = new GameHarness())
		{
			// As the program starts: Splash fetches the sub-tutorial states (the duel guide is not read yet).
			Boot.LoadFirstScene("Splash");
			Assert.True(h.WaitSent("getSubTutorialState"));
			h.Frames(5);
			h.Do("scene PvP_top");
			Assert.True(h.WaitSent("getPvpTopInfo"));
			GameObject top = GameObject.Find("/pvp_top");
			Assert.True(h.Until(() => TextOf(top, "winLoseCount") == "7勝3敗"));
			// Free duels take priority on screen over the ticket count.
			Assert.Equal("無料タイマン<color=red>あと1回</color>", TextOf(top, "userTicketText"));
			Assert.True(top.transform.Find("normalPvpFrame").gameObject.activeSelf);
			Assert.Equal(-1, ISingleton<Depot>.instance().get("PvpResult", false).get("appearID").obtain<int>());

			// The guide plays over the lobby with its attack hint; once read it is recorded and leaves the lobby usable.
			Assert.True(h.Until(() => h.Obj("/FirstPvP/guidance") != null && h.Obj("/FirstPvP/guidance").activeSelf));
			Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif")?.GetComponent<Text>().text.Contains("一対一") == true));
			h.Do("tap guidanceA");
			Assert.True(h.WaitSent("setSubTutorialState"));
			Assert.Contains("\"sub_tutorial_id\":40", h.Sent("setSubTutorialState")[0]);
			Assert.True(Loaded(h, "FirstPvP") && h.Until(() => h.Logs.Contains("[scene] unloaded ScenarioModeScene")));
			Assert.False(InterScenarioModeController.StartScenarioIfNotCompleted("FirstPvP"));

			h.Do("tap pvpButton");
			Assert.True(Loaded(h, "PvP_list"));
			Assert.Empty(h.Sent("confPvpBattle"));
		}
	}

	[Fact]
	public void Top_ExistingDuel_ShowsTicketsAndConfirmsBeforeBattle()
	{
		using (var h = new GameHarness())
		{
			h.Server.SetBody("getPvpTopInfo", DataWith(h, "getPvpTopInfo", "\"freePvp\": 1", "\"freePvp\": 0", "\"pvpTicket\": 0", "\"pvpTicket\": 3", "\"isExistPvp\": false", "\"isExistPvp\": true", "\"vsUserName\": \"\"", "\"vsUserName\": \"峠の龍\"", "\"appearId\": 0", "\"appearId\": 77"));
			h.Do("scene PvP_top");
			Assert.True(h.WaitSent("getPvpTopInfo"));
			GameObject top = GameObject.Find("/pvp_top");
			Assert.True(h.Until(() => TextOf(top, "existPvpText") != ""));
			Assert.Equal("所持タイマンチケット3枚", TextOf(top, "userTicketText"));
			// Not joined yet: the "challenged" line replaces the "in a duel" line.
			Assert.Equal("峠の龍にタイマンを挑まれています！", TextOf(top, "existPvpText"));

			h.Do("tap pvpButton");
			Assert.True(h.WaitSent("confPvpBattle"));
			Assert.Contains("\"appearId\":77", h.Sent("confPvpBattle")[0]);
			Assert.True(Loaded(h, "PvP_battle"));
		}
	}

	[Fact]
	public void Top_DuelStartedAfterTheGuide_IsResumedOnTheNextVisit()
	{
		// The first visit, from MyPage's link, plays the guide (the lobby's avatar is placed under the lobby meanwhile).
		using (var h = new GameHarness("Splash"))
		{
			Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
			h.Do("tap tapScreenButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] unloaded Splash") && h.Obj("pvpLinkButton")?.GetComponent<Button>().interactable == true));
			h.Frames(60);
			h.Do("tap pvpLinkButton");
			Assert.True(Loaded(h, "PvP_top"));
			Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif")?.GetComponent<Text>().text.Contains("一対一") == true));
			h.Do("tap guidanceA");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] unloaded ScenarioModeScene") && h.Obj("pvpButton")?.activeInHierarchy == true));
			h.Do("tap pvpButton");
			Challenge(h, "nodePrefab(Clone)#2");
			Assert.True(Loaded(h, "PvP_battle") && h.WaitSent("getPvpBattleInfo"));

			// Back in the lobby, the one lobby there is shows the duel with the rival challenged and resumes it.
			h.Do("scene PvP_top");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded PvP_top") == 2 && h.Obj("existPvpText")?.GetComponent<Text>().text != ""));
			Assert.Single(Object.FindObjectsOfType<pvp_top>());
			Assert.Equal("夜霧とタイマン中！", h.Obj("existPvpText").GetComponent<Text>().text);
			h.Do("tap pvpButton");
			Assert.True(h.WaitSent("confPvpBattle"));
			Assert.Contains("\"appearId\":502", h.Sent("confPvpBattle")[0]);
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded PvP_battle") == 2) && h.WaitSent("getPvpBattleInfo", 2));
			Assert.True(h.Until(() => h.Obj("rivalNameText")?.GetComponent<Text>().text == "夜霧"));
			Assert.Single(h.Sent("addPvpBattle"));
		}
	}

	[Fact]
	public void Top_TitleWindowAndRules_OpenOverTheLobbyWithItsViewPaused()
	{
		using (var h = new GameHarness("PvP_top"))
		{
			Assert.True(h.WaitSent("getPvpTopInfo"));
			Camera view = (Camera)typeof(pvp_top).GetField("camera3d", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<pvp_top>());
			h.Do("tap titleButton");
			Assert.True(h.WaitSent("getPvpTitleList"));
			TitleListWindow window = null;
			Assert.True(h.Until(() => (window = Object.FindObjectOfType<TitleListWindow>()) != null && TextOf(window.gameObject, "titleListText") == "初段\n二段\n三段"));
			Assert.False(view.enabled);
			h.Do("tap closeButton");
			Assert.True(view.enabled);
			Assert.True(h.Until(() => Object.FindObjectOfType<TitleListWindow>() == null));

			// The rules page is the web address's rules path, in a view over the lobby.
			h.Do("tap ruleButton");
			WebView page = Object.FindObjectOfType<WebView>();
			Assert.Equal(h.Server.WebUrl + "pvp/rule", page.url);
			Assert.False(view.enabled);
			h.Do("tap closeButton");
			Assert.True(view.enabled);
		}
	}

	[Fact]
	public void List_ChallengeWithFreeDuel_CostsNoTicketAndStartsTheDuel()
	{
		using (var h = new GameHarness("PvP_list"))
		{
			Assert.True(h.WaitSent("getPvpList"));
			// The second rival of the list.
			Assert.True(h.Until(() => h.Obj("nodePrefab(Clone)#2") != null));
			h.Frames(10);
			h.Do("tap updateButton");
			Assert.True(h.WaitSent("getPvpList", 2));
			h.Frames(10);
			h.Do("tap nodePrefab(Clone)#2");
			var window = h.Obj("pvpConfirmationWindowPrefab(Clone)");
			Assert.Equal("夜霧にタイマンを仕掛けますか？", TextOf(window, "message"));
			// Free duels are used before tickets.
			Assert.Equal("タイマンチケット0枚消費", TextOf(window, "costPvpTicketText"));
			// Closed, it challenges nobody; asked again, the duel starts.
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Obj("pvpConfirmationWindowPrefab(Clone)") == null));
			h.Do("tap nodePrefab(Clone)#2");

			h.Do("tap pvpBattleButton");
			Assert.True(Loaded(h, "PvP_battle"));
			Assert.True(h.WaitSent("getPvpBattleInfo"));
			Assert.Single(h.Sent("preAddPvpBattle"));
			Assert.Contains("\"userId\":\"200002\"", h.Sent("preAddPvpBattle")[0]);
			Assert.Contains("\"userId\":\"200002\"", h.Sent("addPvpBattle")[0]);
			// The duel is the rival's: the challenger's line, the name and the rival's own endurance.
			GameObject battle = GameObject.Find("/pvp_battle");
			Assert.True(h.Until(() => TextOf(battle, "rivalTaikyuText") == "950/950"));
			Assert.Equal("夜霧", TextOf(battle, "rivalNameText"));
			Assert.Equal("霧の中から勝負だ！", TextOf(battle, "challengerSerifText"));
		}
	}

	[Fact]
	public void Result_AfterASurrender_IsTheRivals_ThenTheUsedFreeDuelLeavesOnlyTheShop()
	{
		using (var h = new GameHarness("PvP_list"))
		{
			Challenge(h, "nodePrefab(Clone)#2");
			Assert.True(Loaded(h, "PvP_battle") && h.WaitSent("getPvpBattleInfo"));
			h.Frames(5);
			h.Do("tap attackButton");
			Assert.True(h.Until(() => h.Obj("surrenderButton")?.activeInHierarchy == true));
			h.Do("tap surrenderButton");
			Assert.True(Loaded(h, "PvP_result") && h.WaitSent("getPvpResult"));
			GameObject result = GameObject.Find("/pvp_result");
			Assert.True(h.Until(() => TextOf(result, "userNameOpponentText") == "夜霧"));
			Assert.Equal("+10獲得", TextOf(result, "taimanExpText"));

			// A friend request goes to that rival once confirmed.
			h.Do("tap friendButton");
			h.Do("tap positive1Button");
			Assert.True(h.WaitSent("execOffer"));
			Assert.Contains("\"userId\":\"200002\"", h.Sent("execOffer")[0]);
			Assert.True(h.Until(() => h.Obj("messageText")?.GetComponent<Text>().text == "申請が完了しました。"));
			h.Do("tap positive1Button");

			// The free duel is spent and no ticket is held: a challenge offers only the shop.
			h.Do("tap pvpListButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded PvP_list") == 2 && h.Obj("nodePrefab(Clone)") != null));
			h.Frames(10);
			h.Do("tap nodePrefab(Clone)");
			var window = Object.FindObjectsOfType<PvpUserConfirmationWindow>().Single(w => w.name != "pvpConfirmationWindowPrefab");
			Assert.Equal("タイマンチケット不足", TextOf(window.gameObject, "titleText"));
			Assert.False(window.transform.Find("pvpBattleButton").gameObject.activeSelf);
			h.Do("tap shopButton");
			Assert.True(Loaded(h, "ItemShop"));
			Assert.Single(h.Sent("addPvpBattle"));
		}
	}

	[Fact]
	public void Battle_AttackToKnockOut_OpensTheNewResult()
	{
		using (var h = new GameHarness("PvP_battle"))
		{
			Assert.True(h.WaitSent("getPvpBattleInfo"));
			// Resuming: no rival was passed, so no challenge is sent.
			Assert.Empty(h.Sent("addPvpBattle"));
			GameObject battle = GameObject.Find("/pvp_battle");
			Assert.True(h.Until(() => TextOf(battle, "rivalTaikyuText") == "900/900"));

			h.Do("press 0 0 attackGauge");
			h.Do("move 60 0");
			h.Do("release");
			h.Do("tap attackButton");
			Assert.True(h.Until(() => TextOf(battle, "rivalTaikyuText") == "600/900"));
			Assert.Contains("\"atkGauge\":60", h.Sent("executePvpAttack")[0]);
			Assert.Equal("4/5", TextOf(battle, "pvpGutsText"));
			Assert.True(battle.transform.Find("surrenderButton").gameObject.activeSelf);

			h.Server.SetBody("executePvpAttack", "{\"status\":true,\"pvp_guts\":3,\"damage\":700,\"isEndPvp\":true}");
			h.Do("tap specialAttackButton");
			Assert.True(Loaded(h, "PvP_result"));
			Assert.Contains("\"exType\":1", h.Sent("executePvpAttack")[1]);
			Assert.True(h.WaitSent("getPvpResult"));
			Assert.Contains("\"type\":\"new\"", h.Sent("getPvpResult")[0]);
		}
	}

	[Fact]
	public void Battle_GutsRefilledByTheSalary_TheNextAttackKnocksOutToAPromotion()
	{
		using (var h = new GameHarness("PvP_list"))
		{
			Challenge(h, "nodePrefab(Clone)");
			GameObject battle = null;
			Assert.True(h.Until(() => (battle = GameObject.Find("/pvp_battle")) != null && TextOf(battle, "rivalTaikyuText") == "900/900"));
			for (int i = 1; i <= 5; i++)
			{
				h.Do("tap attackButton");
				Assert.True(h.Until(() => TextOf(battle, "pvpGutsText") == (5 - i) + "/5"));
			}
			// Out of guts, the salary (its confirmation's negative button opens it), once closed, reads the duel again.
			h.Do("tap attackButton");
			h.Do("tap salaryButton");
			h.Do("tap negativeButton");
			Assert.True(h.Until(() => h.Obj("salaryWindowPrefab(Clone)") != null));
			h.Do("tap salaryWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => TextOf(battle, "pvpGutsText") == "5/5" && TextOf(battle, "rivalTaikyuText") == "50/900"));
			h.Do("tap attackButton");
			Assert.True(Loaded(h, "PvP_result"));
			Assert.Equal(6, h.Sent("executePvpAttack").Count);
			Assert.True(h.Until(() => h.Obj("promotionWindowPrefab(Clone)") != null, 30));
			Assert.True(h.Obj("/pvp_result/winImage").activeSelf);
			h.Do("tap promotionWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Obj("promotionWindowPrefab(Clone)") == null));
		}
	}

	[Fact]
	public void Battle_RivalIsBuiltAsAnEnemyTruck_ThePlayersTruckStaysOnItsSide()
	{
		// From the start (Splash stores the asset bundle list the trucks are built from), then the duel.
		using (var h = new GameHarness("Splash"))
		{
			Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
			h.Do("tap tapScreenButton");
			Assert.True(Loaded(h, "MyPage") && h.Until(() => h.Logs.Contains("[scene] unloaded Splash")));
			h.Frames(30);
			h.Do("scene PvP_battle");
			Assert.True(Loaded(h, "PvP_battle"));
			Transform user = null, rival = null;
			Assert.True(h.Until(() => (user = GameObject.Find("/pvp_battle/userTruckController/root3d")?.transform.Find("UserTruck")) != null
				&& (rival = GameObject.Find("/pvp_battle/rivalTruckController/root3d")?.transform.Find("EnemyTruck_rivalTruckController")) != null, 30));
			// The rival's truck is built from the rival's parts, as an enemy truck of its own, and shown.
			Assert.NotNull(rival.Find("accel_pivot"));
			Assert.True(h.Until(() => rival.gameObject.activeSelf));
			h.Frames(10);
			Assert.Equal("root3d", user.parent.name);
			Assert.Equal("userTruckController", user.parent.parent.name);
		}
	}

	[Fact]
	public void Battle_NoGuts_OpensShortageDialogAndRefusedChallengeStartsNothing()
	{
		using (var h = new GameHarness())
		{
			h.Server.SetBody("getPvpBattleInfo", DataWith(h, "getPvpBattleInfo", "\"pvp_guts\": 5", "\"pvp_guts\": 0"));
			h.Do("scene PvP_battle");
			Assert.True(h.WaitSent("getPvpBattleInfo"));
			h.Frames(5);
			h.Do("tap attackButton");
			h.Frames(5);
			Assert.Empty(h.Sent("executePvpAttack"));
			Assert.Contains(Object.FindObjectsOfType<PvpTransitionWindow>(), w => w.name != "transitionWindowPrefab");
			// Its work button leaves for the route selection once the window is closed.
			h.Do("tap workButton");
			Assert.True(Loaded(h, "AreaRouteSelect") && h.Until(() => h.Logs.Contains("[scene] unloaded PvP_battle")));
			Assert.Empty(Object.FindObjectsOfType<PvpTransitionWindow>().Where(w => w.name != "transitionWindowPrefab"));
			h.Frames(30);

			// A challenge the server refuses shows its reason and fetches no battle.
			h.Server.SetBody("addPvpBattle", "{\"status\":false,\"appearId\":0,\"msg\":\"ガッツが足りません\"}");
			var parcels = new Parcels();
			parcels.add(Parcel.create("pvpRivalUserId", "200002"));
			ISingleton<Depot>.instance().add("PvpBattle", parcels);
			h.Do("scene PvP_battle");
			Assert.True(h.WaitSent("addPvpBattle"));
			GameObject battle = GameObject.Find("/pvp_battle");
			Assert.True(h.Until(() => TextOf(battle, "messageText") == "ガッツが足りません"));
			h.Frames(10);
			Assert.Single(h.Sent("getPvpBattleInfo"));
		}
	}

	[Fact]
	public void Result_FromHistory_ShowsStaticResultAndPagesTheLog()
	{
		using (var h = new GameHarness("PvP_list"))
		{
			Assert.True(h.Until(() => h.Find<PvpUserPanelNode>() != null && TextOf(h.Find<PvpUserPanelNode>().gameObject, "userNameText") == "峠の龍"));
			// A past duel on the history tab: its result button hands the duel to the result screen it opens.
			h.Do("tap BattleHistory");
			PvpUserPanelNode row = h.Find<PvpUserPanelNode>();
			Assert.Equal("流星", TextOf(row.gameObject, "userNameText"));
			Assert.True(row.transform.Find("resultViewButton").gameObject.activeSelf);
			h.Do("tap resultViewButton");
			Assert.True(h.WaitSent("getPvpResult"));
			Assert.Contains("\"type\":\"history\"", h.Sent("getPvpResult")[0]);
			Assert.Contains("\"appearId\":501", h.Sent("getPvpResult")[0]);
			GameObject result = GameObject.Find("/pvp_result");
			Assert.True(h.Until(() => TextOf(result, "totalTaimanExpText") == "350"));
			Assert.Equal("流星", TextOf(result, "userNameOpponentText"));
			Assert.True(result.transform.Find("winImage").gameObject.activeSelf);
			Assert.False(result.transform.Find("loseImage").gameObject.activeSelf);

			h.Do("tap pvpHistoryButton");
			Assert.True(h.WaitSent("getPvpBattleLog"));
			Assert.Contains("\"perPage\":10", h.Sent("getPvpBattleLog")[0]);
			Assert.Contains("\"appearId\":501", h.Sent("getPvpBattleLog")[0]);
			PvpHistoryWindow window = null;
			Assert.True(h.Until(() => (window = Object.FindObjectsOfType<PvpHistoryWindow>().FirstOrDefault(w => w.name != "historyWindowPrefab")) != null
				&& window.transform.Find("logList").childCount == 10));
			Assert.True(window.transform.Find("moreButton").gameObject.activeSelf);
			// More lines on the server than returned: the "more" button asks for the whole enlarged range.
			h.Do("tap moreButton");
			Assert.True(h.WaitSent("getPvpBattleLog", 2));
			Assert.Contains("\"perPage\":20", h.Sent("getPvpBattleLog")[1]);
			Assert.Contains("\"offsetId\":0", h.Sent("getPvpBattleLog")[1]);
			Assert.True(h.Until(() => window.transform.Find("logList").childCount == 12 && !window.transform.Find("moreButton").gameObject.activeSelf));
			h.Do("tap closeButton");
			Assert.True(h.Until(() => window == null));

			// Back to the list, on its history tab.
			h.Do("tap historyBackButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded PvP_list") == 2 && h.Find<PvpUserPanelNode>() != null));
			Assert.True(h.Until(() => TextOf(h.Find<PvpUserPanelNode>().gameObject, "userNameText") == "流星"));
		}
	}

	[Fact]
	public void Result_New_CountsUpFromTheTotalBeforeTheDuel()
	{
		using (var h = new GameHarness())
		{
			h.Server.SetBody("getPvpResult", DataWith(h, "getPvpResult", "\"result\": \"win\"", "\"result\": \"lose\"", "\"vsUserTrans\": 13500", "\"vsUserTrans\": -1", "\"rankAfter\": 2", "\"rankAfter\": 3",
				"\"pvpEventResultAvailable\": false", "\"pvpEventResultAvailable\": true"));
			h.Do("scene PvP_result");
			Assert.True(h.WaitSent("getPvpResult"));
			Assert.Contains("\"type\":\"new\"", h.Sent("getPvpResult")[0]);
			GameObject result = GameObject.Find("/pvp_result");
			Assert.True(h.Until(() => TextOf(result, "taimanExpText") == "+50獲得"));
			// Total 350 with 50 gained starts the count-up at 300; a hidden opponent total shows masked.
			Assert.Equal("300", TextOf(result, "totalTaimanExpText"));
			Assert.Equal("????", TextOf(result, "totalPowerOpponentText"));
			// After the win/loss animation the total counts up to the new value; a tap on the result skips to it.
			Assert.True(h.Until(() => TextOf(result, "totalTaimanExpText") != "300", 5));
			h.Do("tap resultPanel");
			Assert.Equal("350", TextOf(result, "totalTaimanExpText"));
			// Then, in the lose state, a changed title (2 -> 3) opens the title window; the end of the result animation
			// opens the event result. Each closes.
			Assert.True(h.Until(() => h.Obj("promotionWindowPrefab(Clone)") != null));
			h.Do("tap promotionWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Obj("promotionWindowPrefab(Clone)") == null));
			Assert.True(h.Until(() => h.Obj("pvpEventResultWindow").activeInHierarchy));
			h.Do("tap pvpEventResultWindow/closeButton");
			Assert.False(result.transform.Find("pvpEventResultWindow").gameObject.activeSelf);
		}
	}

	[Fact]
	public void EventTop_PlaysTheEventGuideOnceOnTheWayToTheList()
	{
		using (var h = new GameHarness(null, "pvpevent"))
		{
			h.Server.SetBody("getSubTutorialState", "{\"subTutorialStates\":[{\"subTutorialId\":41,\"subTutorialName\":\"PvPEvent1\",\"evaluate\":true,\"completed\":false}]}");
			Boot.LoadFirstScene("Splash");
			Assert.True(h.WaitSent("getSubTutorialState"));
			h.Frames(5);
			for (int visit = 1; visit <= 2; visit++)
			{
				h.Do("scene PvP_top");
				Assert.True(h.Until(() => h.Obj("pvpEventButton")?.activeInHierarchy == true));
				h.Do("tap pvpEventButton");
				Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded PvP_list") == visit));
				if (visit == 1)
				{
					Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif")?.GetComponent<Text>().text.Contains("タイマンイベント") == true));
					h.Do("tap guidanceA");
					Assert.True(h.WaitSent("setSubTutorialState"));
					Assert.Contains("\"sub_tutorial_id\":41", h.Sent("setSubTutorialState")[0]);
				}
			}
			// Read once, the second way to the list plays it no more.
			h.Frames(30);
			Assert.Equal(1, h.Logs.Count(l => l == "[scene] loaded ScenarioModeScene"));
		}
	}

	[Fact]
	public void EventRanking_FromTheEventLobby_ListsTopPagesAndNearby_AndOpensALicense()
	{
		using (var h = new GameHarness("PvP_top", "pvpevent"))
		{
			// An event running: its panel with both ranks (42 after 45: up; 12 after 10: down) and its entry button.
			Assert.True(h.WaitSent("getPvpTopInfo"));
			GameObject top = GameObject.Find("/pvp_top");
			Assert.True(h.Until(() => TextOf(top, "userRank") == "42位"));
			Assert.True(top.transform.Find("eventPvpFrame").gameObject.activeSelf);
			Assert.False(top.transform.Find("normalPvpFrame").gameObject.activeSelf);
			Assert.True(top.transform.Find("rankCorsorUp").gameObject.activeSelf);
			Assert.Equal("12位", TextOf(top, "dailyUserRank"));
			Assert.True(top.transform.Find("dailyRankCorsorDown").gameObject.activeSelf);
			Assert.False(top.transform.Find("dailyRankCorsorUp").gameObject.activeSelf);
			Assert.True(top.transform.Find("pvpEventButton").gameObject.activeSelf);
			Assert.False(top.transform.Find("pvpButton").gameObject.activeSelf);

			h.Do("tap eventRankingButton");
			Assert.True(Loaded(h, "Pvp_event_ranking"));
			Assert.True(h.WaitSent("getPvpEventRankListUserTop"));
			Assert.Contains("\"pageNo\":1", h.Sent("getPvpEventRankListUserTop")[0]);
			Transform ranking = null;
			Assert.True(h.Until(() => (ranking = GameObject.Find("/PvPEventRanking")?.transform.Find("topRankingContainer")) != null && ranking.childCount == 2));
			// The next page is added below.
			h.Do("tap readMoreButton");
			Assert.True(h.Until(() => ranking.childCount == 3));
			Assert.Contains("\"pageNo\":2", h.Sent("getPvpEventRankListUserTop")[1]);
			Assert.False(GameObject.Find("/PvPEventRanking").transform.Find("readMoreButton").gameObject.activeSelf);

			h.Do("tap userTab");
			Assert.True(h.WaitSent("getPvpEventRankListUser"));
			Transform nearby = GameObject.Find("/PvPEventRanking").transform.Find("userRankingContainer");
			Assert.True(h.Until(() => nearby.childCount == 2));
			Assert.Equal("42位", nearby.GetChild(1).Find("rankingText").GetComponent<Text>().text);

			// Back on the top ranks, the second row's avatar opens that rival's own card.
			h.Do("tap topTab");
			h.Do("tap itemPrefab(Clone)#2");
			Assert.True(Loaded(h, "License"));
			Assert.True(h.Until(() => h.Find<License>() != null && Field<Text>(h.Find<License>(), "userNameText").text == "夜霧"));
		}
	}
}
