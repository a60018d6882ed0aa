// Tests of the work jobs (route select, delivery run, gold event, scrap-dragon raid, side business) and the rules their
// comments state, each driven through the game's own scenes and handlers against the server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

public class WorkTests
{
	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => c.paramsJson).ToList();
	}

	// A part of the side-business screen's own status view (the scene's root SideBiz holds it).
	static GameObject StatusPart(string name)
	{
		GameObject root = GameObject.Find("/SideBiz");
		Transform t = root == null ? null : root.transform.Find("sideBizStatus/" + name);
		return t == null ? null : t.gameObject;
	}

	static string StatusText(string name)
	{
		GameObject part = StatusPart(name);
		return part == null ? null : part.GetComponent<UnityEngine.UI.Text>().text;
	}

	static T Loaded<T>(GameHarness h) where T : Component
	{
		T c = null;
		Assert.True(h.Until(() => (c = h.Find<T>()) != null));
		return c;
	}

	static bool WaitSent(GameHarness h, string method, int count = 1)
	{
		return h.Until(() => Sent(h, method).Count >= count);
	}

	// The route selection's normal work, then an area's button (the second area here) once the area list has arrived.
	static void SelectSecondArea(GameHarness h)
	{
		Loaded<SelectRouteController>(h);
		Assert.True(WaitSent(h, "getAreaList"));
		Assert.True(h.Until(() => h.Find<WorkEventGoldBanner>().EventAvailable));
		h.Do("tap normalWorkButton");
		h.Do("tap areaButtons1");
		Assert.True(WaitSent(h, "getRouteList"));
		Assert.Contains("\"areaId\":2", Sent(h, "getRouteList")[0]);
		Assert.True(h.Until(() => h.Obj("areaRouteList1/selectRouteButtons1/selectRouteLabel").GetComponent<UnityEngine.UI.Text>().text != ""));
	}

	[Fact]
	public void RouteSelect_AreaThenRoute_SetsBothAndLoadsWork()
	{
		using (var h = new GameHarness("AreaRouteSelect"))
		{
			SelectSecondArea(h);
			// The area's second route: its area is the one the route list belongs to.
			h.Do("tap areaRouteList1/selectRouteButtons1");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Work")));
			Assert.Contains("\"areaId\":2", Sent(h, "setArea")[0]);
			Assert.Contains("\"areaId\":2", Sent(h, "setRoute")[0]);
			Assert.Contains("\"routeId\":2", Sent(h, "setRoute")[0]);
		}
	}

	[Fact]
	public void RouteSelect_RefusedArea_SendsNoRouteAndStays()
	{
		// GotoRoute sets the route only after setArea succeeds, and loads the scene only when both do.
		using (var h = new GameHarness("AreaRouteSelect"))
		{
			h.Server.SetBody("setArea", "{\"status\":false}");
			SelectSecondArea(h);
			h.Do("tap areaRouteList1/selectRouteButtons1");
			Assert.True(WaitSent(h, "setArea"));
			h.Frames(30);
			Assert.Empty(Sent(h, "setRoute"));
			Assert.DoesNotContain("[scene] loaded Work", h.Logs);
		}
	}

	[Fact]
	public void WorkRun_SwipedTruckIsDelivered()
	{
		using (var h = new GameHarness("Work"))
		{
			// A delivery that levels the player up shows the level-up popup.
			h.Server.SetBody("executeWorkItem", Shipped("executeWorkItem")
				.Replace("\"levelUpFlag\": false", "\"levelUpFlag\": true").Replace("\"lvupPresent\": null", "\"lvupPresent\": {\"equipPoint\": 2, \"message\": \"装備ポイント獲得\"}"));
			Loaded<Work>(h);
			Assert.True(h.Until(() => h.Obj("EnemyTruck_w-0001") != null));
			Assert.True(WaitSent(h, "getWorkContinuous"));

			// A press on the truck without a drag sends nothing; a drag on it delivers it.
			h.Do("press 100 100 EnemyTruck_w-0001");
			h.Do("release");
			h.Frames(10);
			Assert.Empty(Sent(h, "executeWorkItem"));
			h.Do("press 100 100 EnemyTruck_w-0001");
			h.Do("move 100 300");
			h.Do("release");
			Assert.True(WaitSent(h, "executeWorkItem"));
			Assert.Contains("\"workId\":\"w-0001\"", Sent(h, "executeWorkItem")[0]);
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<LevelUp>().Length > 0));
			// Only the dragon's scene (GhostWork) polls the scrap-dragon event.
			Assert.Empty(Sent(h, "getDragonEventWorkInfo"));
		}
	}

	[Fact]
	public void WorkRun_ThreeSameColoursOfferTheBonusSwipe()
	{
		// Three lane trucks of one colour lock the lanes and offer a bonus chance; its swipe sends all three at once.
		using (var h = new GameHarness())
		{
			string truck(string id) => "{\"workId\":\"" + id + "\",\"workType\":1,\"name\":\"\",\"level\":1,\"exp\":1,\"dm\":1,\"color\":2,\"success\":1}";
			h.Server.SetBody("getWorkItemList", "{\"workItemList\":{\"left\":" + truck("b-1") + ",\"center\":" + truck("b-2") + ",\"right\":" + truck("b-3")
				+ ",\"other\":[]},\"madonnaList\":[],\"bossStatus\":3,\"workCountMax\":12,\"workWaitMinute\":5,\"routeInfo\":{\"routeName\":\"駅前通り\",\"areaId\":1,\"routeId\":1}}");
			h.Do("scene Work");
			Loaded<Work>(h);
			BonusChance chance = null;
			Assert.True(h.Until(() => (chance = UnityEngine.Object.FindObjectsOfType<BonusChance>().FirstOrDefault(b => b.onSwipeEnd != null)) != null));
			Assert.All(UnityEngine.Object.FindObjectsOfType<EnemyTruck>().Where(t => t.workItem != null && t.workItem.workId.StartsWith("b-")), t => Assert.False(t.IsTransportable));

			// A swipe that stops short of the end area sends nothing; one onto it sends the three.
			h.Do("press 100 100 bonusChancePrefab(Clone)/workBonusSwipe");
			h.Do("move 200 100");
			h.Do("release");
			h.Frames(10);
			Assert.Empty(Sent(h, "executeBonusItem"));
			h.Do("press 100 100 bonusChancePrefab(Clone)/workBonusSwipe");
			h.Do("move 400 100 swipeEndCollider");
			h.Do("release");
			Assert.True(WaitSent(h, "executeBonusItem"));
			var sent = Sent(h, "executeBonusItem")[0];
			Assert.Contains("\"workId1\":\"b-1\"", sent);
			Assert.Contains("\"workId3\":\"b-3\"", sent);
		}
	}

	[Fact]
	public void WorkRun_MadonnaSwipedUpIsStocked()
	{
		// Only an upward swipe of the madonna's handle stocks her; a downward one leaves her in her lane.
		using (var h = new GameHarness("Work"))
		{
			Loaded<Work>(h);
			Assert.True(h.Until(() => h.Obj("maddonaSwiperPrefab(Clone)") != null));
			h.Do("press 100 300 maddonaSwiperPrefab(Clone)");
			h.Do("move 100 100");
			h.Do("release");
			h.Frames(10);
			Assert.Empty(Sent(h, "executeWorkItemMadonna"));
			h.Do("press 100 100 maddonaSwiperPrefab(Clone)");
			h.Do("move 100 300");
			h.Do("release");
			Assert.True(WaitSent(h, "executeWorkItemMadonna"));
			Assert.Contains("\"workId\":\"w-0002\"", Sent(h, "executeWorkItemMadonna")[0]);
		}
	}

	[Fact]
	public void WorkRun_MadonnaStockHoldsNineAndShowsMax()
	{
		// At most nine madonnas are placed in the stock; from nine on the count reads "MAX".
		using (var h = new GameHarness())
		{
			string list = Shipped("getWorkItemList");
			string madonnas = string.Join(",", Enumerable.Range(1, 10).Select(i => "{\"workId\":\"m-" + i + "\",\"workType\":6,\"success\":1,\"name\":\"花子\",\"level\":1,\"exp\":1,\"dm\":1}"));
			int start = list.IndexOf("\"madonnaList\"");
			int end = list.IndexOf("]", start) + 1;
			h.Server.SetBody("getWorkItemList", list.Substring(0, start) + "\"madonnaList\": [" + madonnas + "]" + list.Substring(end));
			h.Do("scene Work");
			var work = Loaded<Work>(h);
			Assert.True(h.Until(() => work.NumOfMadonnaText.text == "MAX"));
			Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<EnemyTruck>().Count(t => t.IsStockedMadonna));
			// A stocked card has no swipe handle.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<EnemyTruck>(), t => t.IsStockedMadonna && t.hasMaddonaSwiper());
		}
	}

	[Fact]
	public void WorkRun_StadonButtonOpensTheItemWindowAndUsesIt()
	{
		// The item button asks for the item's info, the window built from it sends the use with the item's id.
		using (var h = new GameHarness("Work"))
		{
			Loaded<Work>(h);
			TapItemButton(h, "stadonButton");
			WorkItemUseWindow window = null;
			Assert.True(h.Until(() => (window = h.Find<WorkItemUseWindow>()) != null));
			Assert.Contains("\"itemId\":6", Sent(h, "getWorkItemInfo").Last());
			Assert.True(UseButton(window).interactable);
			h.Do("tap useItemButton");
			Assert.True(WaitSent(h, "useWorkItem"));
			Assert.Contains("\"itemId\":6", Sent(h, "useWorkItem")[0]);
		}
	}

	// From the start as play runs it (Splash stores the asset bundle list the trucks are built from; tap -> MyPage), the
	// work queue answer naming area 1's boss (met for the first time) and the fight's answer, then scene Work.
	static GameHarness BossRun(string fightAnswer)
	{
		var h = new GameHarness("Splash");
		Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded MyPage") && h.Logs.Contains("[scene] unloaded Splash")));
		h.Frames(30);
		string list = Shipped("getWorkItemList");
		h.Server.SetBody("getWorkItemList", list.Replace("\"bossInfo\": null", "\"bossInfo\": {\"bossId\": 7, \"bossLevel\": 10, \"bossName\": \"番長\", \"bossSerif\": \"来い\", "
			+ "\"bossImageUrl\": \"boss/boss_1.png\", \"areaId\": 1, \"routeId\": 1, \"success\": 1, \"firstMeeting\": true}"));
		h.Server.SetBody("executeWorkBoss", fightAnswer);
		h.Do("scene Work");
		// The attack button comes once the boss's entrance ends; it opens the area's boss scenario, whose fight button sends the fight.
		Assert.True(h.Until(() => h.Obj("bossAttackPrefab") != null));
		h.Do("tap bossAttackPrefab");
		Assert.True(h.Until(() => h.Obj("fightButton") != null));
		h.Do("tap fightButton");
		Assert.True(WaitSent(h, "executeWorkBoss"));
		Assert.Contains("\"bossId\":7", Sent(h, "executeWorkBoss")[0]);
		return h;
	}

	[Fact]
	public void WorkRun_AreaBossWonWithAreaClear_SetsNextRouteAndOpensRouteSelect()
	{
		using (var h = BossRun("{\"bossStatus\":true,\"areaClearFlag\":true,\"routeClearFlag\":true,\"nextAreaId\":2,\"nextRouteId\":1}"))
		{
			Assert.True(WaitSent(h, "setRoute"));
			Assert.Contains("\"areaId\":2", Sent(h, "setRoute")[0]);
			// The route selection opens straight on the next area's routes (and so takes the stored jump once).
			Assert.True(h.Until(() => Sent(h, "getRouteList").Any(p => p.Contains("\"areaId\":2"))));
		}
	}

	[Fact]
	public void WorkRun_AreaBossLost_ReloadsTheRunAndPlaysTheDefeatScenario()
	{
		// A loss reloads the work screen and plays the defeat scenario; the route is not changed.
		using (var h = BossRun("{\"bossStatus\":false,\"areaClearFlag\":false,\"routeClearFlag\":false,\"nextAreaId\":1,\"nextRouteId\":1}"))
		{
			// The reloaded queue holds one truck: it alone stands in the holders, the earlier three are gone.
			string lane(string id) => "{\"workId\":\"" + id + "\",\"workType\":" + (id == "" ? 0 : 1) + ",\"name\":\"\",\"level\":1,\"exp\":1,\"dm\":1,\"color\":1,\"success\":1}";
			h.Server.SetBody("getWorkItemList", "{\"workItemList\":{\"left\":" + lane("x-1") + ",\"center\":" + lane("") + ",\"right\":" + lane("")
				+ ",\"other\":[]},\"madonnaList\":[],\"bossStatus\":3,\"workCountMax\":12,\"workWaitMinute\":5,\"routeInfo\":{\"routeName\":\"駅前通り\",\"areaId\":1,\"routeId\":1}}");
			Assert.True(WaitSent(h, "getWorkItemList", 2));
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<EnemyTruck>().Where(t => t.transform.parent != null && t.transform.parent.name.StartsWith("enemyHolder"))
				.Select(t => t.workItem.workId).SequenceEqual(new[] { "x-1" })));
			Assert.True(h.Until(() => h.Logs.Contains("starting scenario AreaBossLosed...")));
			Assert.Empty(Sent(h, "setRoute"));
			Assert.DoesNotContain("[scene] loaded AreaRouteSelect", h.Logs);
		}
	}

	[Fact]
	public void AreaClearFlash_PressGoesBackToWork()
	{
		// Each press is taken on its press frame only, so holding it loads the work scene once.
		using (var h = new GameHarness("AreaClearFlash"))
		{
			Loaded<AreaClear>(h);
			h.Do("press 10 10");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Work")));
			h.Frames(30);
			Assert.Single(h.Logs.Where(l => l == "[scene] loaded Work"));
			Assert.DoesNotContain(h.Logs, l => l.StartsWith("Warning: SceneUtils.LoadScene: Work"));
		}
	}

	// Taps an item button once the run's first item counts (neko, then stadon) have arrived: the buttons are off while they
	// load. The item's info is asked for again.
	static void TapItemButton(GameHarness h, string button)
	{
		Assert.True(h.Until(() => Sent(h, "getWorkItemInfo").Count == 2 && h.Obj("stadonButton").GetComponent<UnityEngine.UI.Button>().enabled));
		h.Do("tap " + button);
		Assert.True(WaitSent(h, "getWorkItemInfo", 3));
	}

	static UnityEngine.UI.Button UseButton(WorkItemUseWindow window)
	{
		return window.transform.Find("useItemButton/button_").GetComponent<UnityEngine.UI.Button>();
	}

	[Fact]
	public void WorkRun_NekoNoneOwned_WindowRefusesUse()
	{
		// The neko button asks for item 12; use is allowed only when the player owns at least one.
		using (var h = new GameHarness())
		{
			string info = Shipped("getWorkItemInfo");
			h.Server.SetBody("getWorkItemInfo", info.Replace("\"count\": 2", "\"count\": 0"));
			h.Do("scene Work");
			Loaded<Work>(h);
			TapItemButton(h, "nekoButton");
			WorkItemUseWindow window = null;
			Assert.Contains("\"itemId\":12", Sent(h, "getWorkItemInfo").Last());
			Assert.True(h.Until(() => (window = h.Find<WorkItemUseWindow>()) != null && window.transform.Find("count").GetComponent<UnityEngine.UI.Text>().text == "所持数：0個"));
			Assert.False(UseButton(window).interactable);
		}
	}

	[Fact]
	public void WorkQueue_BatchesThreeAndRefusesDuplicates()
	{
		// Up to three deliveries share one send: the third fills the batch and starts it at once, the same
		// truck cannot be posted twice, and a fourth goes to a new batch.
		using (var h = new GameHarness())
		{
			var trucks = new List<EnemyTruck>();
			for (int i = 0; i < 4; i++)
			{
				var t = new GameObject("t" + i).AddComponent<EnemyTruck>();
				t.workItem = new WorkItem { workId = "w-" + i };
				trucks.Add(t);
			}
			var manager = new WorkTaskManager();
			var started = new List<WorkTask>();
			WorkTask.EcecuteWorkItem onStart = task => { lock (started) started.Add(task); };

			var first = manager.PostWorkItem(trucks[0], false, onStart);
			Assert.NotNull(first);
			Assert.Null(manager.PostWorkItem(trucks[0], false, onStart));
			Assert.Same(first, manager.PostWorkItem(trucks[1], false, onStart));
			Assert.Same(first, manager.PostWorkItem(trucks[2], false, onStart));
			lock (started) Assert.Contains(first, started);
			Assert.Equal(3, first.ItemCount);

			var second = manager.PostWorkItem(trucks[3], false, onStart);
			Assert.NotNull(second);
			Assert.NotSame(first, second);
		}
	}

	[Fact]
	public void SideBiz_StartThenCollectResult()
	{
		using (var h = new GameHarness("SideBiz"))
		{
			// The job started here is answered as already finished, so its result button shows.
			string started = Shipped("startSideBiz");
			h.Server.SetBody("startSideBiz", started.Replace("\"sideBizComplete\": false", "\"sideBizComplete\": true"));
			Assert.True(WaitSent(h, "getSideBizStatus"));
			h.Frames(5);
			h.Do("tap sideBizButton0");
			Assert.True(WaitSent(h, "startSideBiz"));
			Assert.Contains("\"sideBizType\":0", Sent(h, "startSideBiz")[0]);
			Assert.True(h.Until(() => StatusText("needTime") == "８時間"));

			h.Do("tap resultButton");
			Assert.True(WaitSent(h, "resultSideBiz"));
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<LevelUp>().Length > 0));
		}
	}

	[Fact]
	public void SideBizStatus_FinishedJobOffersResultOnly()
	{
		// A finished job shows the result button and hides the end time, whatever endTime holds; type 2 takes one hour.
		using (var h = new GameHarness("SideBiz"))
		{
			h.Server.SetBody("getSideBizStatus", "{\"sideBizStatus\":{\"sideBizType\":2,\"sideBizDescription\":\"急ぎ\",\"sideBizComplete\":true,\"endTime\":\"2024-04-01 16:00\",\"sideBizTime\":3600},\"sideBizList\":[],\"gold\":0}");
			Assert.True(h.Until(() => StatusText("needTime") == "１時間"));
			Assert.True(StatusPart("resultButton").activeSelf);
			Assert.False(StatusPart("endTime").activeSelf);
		}
	}

	[Fact]
	public void GoldEvent_EntryCallsTheNamedStartMethodThenRouteList()
	{
		using (var h = new GameHarness("AreaRouteSelect"))
		{
			Loaded<SelectRouteController>(h);
			Assert.True(WaitSent(h, "getAreaList"));
			Assert.True(h.Until(() => h.Find<WorkEventGoldBanner>().EventAvailable));
			h.Do("tap workGoldEventButton");
			Assert.True(WaitSent(h, "getGoldRouteList"));
			lock (h.Server.Calls)
			{
				var methods = h.Server.Calls.Select(c => c.method).ToList();
				Assert.True(methods.IndexOf("setGoldEventInit") >= 0 && methods.IndexOf("setGoldEventInit") < methods.IndexOf("getGoldRouteList"));
			}
		}
	}

	[Fact]
	public void GoldEvent_RankingOpensOnTheTopListThenTheNearbyTab()
	{
		// Each tab asks for its list the first time it opens: the top 100 from page 1 (read-more asks for the next page while
		// there is one), then the ranks around the player.
		using (var h = new GameHarness())
		{
			string top = Shipped("getGoldEventRankListUserTop");
			h.Server.SetBody("getGoldEventRankListUserTop", top.Replace("\"nextPage\": false", "\"nextPage\": true"));
			h.Do("scene AreaRouteSelect");
			Assert.True(h.Until(() => h.Obj("workGoldEventButton") != null && h.Find<WorkEventGoldBanner>().EventAvailable));
			h.Do("tap workGoldEventButton");
			Assert.True(WaitSent(h, "getGoldRouteList"));
			h.Do("tap workEventRouteMap/rankingButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUserTop"));
			Assert.Contains("\"pageNo\":1", Sent(h, "getGoldEventRankListUserTop")[0]);
			Assert.True(h.Until(() => h.Find<WorkEventGoldRankingItem>() != null));
			h.Do("tap readMoreButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUserTop", 2));
			Assert.Contains("\"pageNo\":2", Sent(h, "getGoldEventRankListUserTop")[1]);
			Assert.Empty(Sent(h, "getGoldEventRankListUser"));
			h.Do("tap MyNeighborsButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUser"));
		}
	}

	[Fact]
	public void GoldEvent_WorkPollsEventInfoAndLocksASentRelief()
	{
		// Area 1001 is the gold event: the work scene polls its event info, and a relief already sent cannot be sent again.
		using (var h = new GameHarness())
		{
			string list = Shipped("getWorkItemList");
			h.Server.SetBody("getWorkItemList", list.Replace("\"areaId\": 1,\n\t\t\"routeId\": 1\n\t}", "\"areaId\": 1001,\n\t\t\"routeId\": 1\n\t}"));
			string info = Shipped("getGoldEventWorkInfo");
			h.Server.SetBody("getGoldEventWorkInfo", info.Replace("\"isAlreadyRelief\": false", "\"isAlreadyRelief\": true"));
			h.Do("scene Work");
			Loaded<Work>(h);
			Assert.True(WaitSent(h, "getGoldEventWorkInfo"));
			var relief = h.Find<WorkEventReriefButton>();
			var button = relief.transform.Find("reriefButotn").GetComponent<UnityEngine.UI.Button>();
			Assert.True(h.Until(() => !button.enabled));
			Assert.True(relief.transform.Find("sentText").gameObject.activeSelf);
		}
	}

	[Fact]
	public void ScrapDragon_JoinFromTheEventMapThenAttack()
	{
		using (var h = new GameHarness())
		{
			// The shipped second answer: the scrap-dragon event runs, the gold event's closed banner beside it.
			string areas = Shipped("getAreaList");
			h.Server.SetBody("getAreaList", System.Text.Json.Nodes.JsonNode.Parse(areas)[1].ToJsonString());
			h.Do("scene AreaRouteSelect");
			Loaded<SelectRouteController>(h);
			Assert.True(WaitSent(h, "getAreaList"));
			Assert.True(h.Until(() => h.Find<WorkEventGoldBanner>().EventAvailable));
			h.Do("tap scrapDragonEventButton");
			Assert.True(WaitSent(h, "getDragonRouteList"));
			Assert.Contains("setDragonEventInit", h.Server.Calls.Select(c => c.method));
			h.Frames(5);
			// The event's ranking window opens on the top list.
			h.Do("tap scrapDragonEventRouteMap/rankingButton");
			Assert.True(WaitSent(h, "getDragonEventRankListUserTop"));

			// Not yet joined: the player is registered for the fight first, and the battle loads on the reply.
			h.Do("tap bossBattleButton");
			Assert.True(WaitSent(h, "setUserToDragonBattle"));
			Assert.Contains("\"appearId\":7", Sent(h, "setUserToDragonBattle")[0]);
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GhostBattle")));

			// The attack is sent with the gauge of the last battle status, once that has arrived.
			Assert.True(h.Until(() => h.Obj("gaugeText")?.GetComponent<UnityEngine.UI.Text>().text == "40"));
			h.Do("tap specialAttackButton");
			Assert.True(WaitSent(h, "executeDragonAttack"));
			var sent = Sent(h, "executeDragonAttack")[0];
			Assert.Contains("\"ex_type\":1", sent);
			Assert.Contains("\"atk_gauge\":40", sent);
			Assert.Contains("\"ichiban_atk\":false", sent);

			// Without the star flag from the last status, the gauge button shows the server's message and sends nothing.
			h.Frames(10);
			h.Do("tap starAttackButton");
			h.Frames(10);
			Assert.Single(Sent(h, "executeDragonAttack"));
		}
	}
}
