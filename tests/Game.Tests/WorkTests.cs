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

	static bool Shown(GameHarness h, string name)
	{
		GameObject go = h.Obj(name);
		return go != null && go.activeInHierarchy;
	}

	static string TextOf(GameHarness h, string name)
	{
		GameObject go = h.Obj(name);
		return go == null ? null : go.GetComponent<UnityEngine.UI.Text>().text;
	}

	// A truck delivered by a drag on it, once the run's 3D trucks stand ready to race and the lanes have settled.
	static void Deliver(GameHarness h, string workId)
	{
		bool State(string name) => (bool)typeof(Work).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(h.Find<Work>());
		Assert.True(h.Until(() => Shown(h, "EnemyTruck_" + workId) && h.Obj("EnemyTruck_" + workId).GetComponent<EnemyTruck>().IsTransportable
			&& State("truckBuildCompleted") && !State("enemyHolderAnimating") && !State("workSceneUpdating")));
		h.Do("press 100 100 EnemyTruck_" + workId);
		h.Do("move 100 300");
		h.Do("release");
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
		Assert.True(h.Until(() => TextOf(h, "areaRouteList1/selectRouteButtons0/selectRouteLabel") == "港湾道路"));
	}

	[Fact]
	public void RouteSelect_AreaThenRoute_SetsBothAndLoadsWork()
	{
		using (var h = new GameHarness("AreaRouteSelect"))
		{
			// An area the list doesn't name is locked: a tap on it asks for nothing. The event buttons hide with the work
			// choice.
			Loaded<SelectRouteController>(h);
			Assert.True(h.Until(() => Shown(h, "workGoldEventButton")));
			h.Do("tap normalWorkButton");
			Assert.False(Shown(h, "workGoldEventButton"));
			h.Do("tap areaButtons2");
			Assert.Contains("[error] tap areaButtons2: InvalidOperationException: button is not interactable", h.Logs);
			h.Do("tap backButton");
			SelectSecondArea(h);
			Assert.Single(Sent(h, "getRouteList"));
			// Area 2's own boss and routes; its locked second route can't be chosen, its first route runs as itself.
			Assert.Equal("船長", TextOf(h, "bossName"));
			Assert.False(Shown(h, "areaRouteList0/selectRouteButtons0"));   // another area's routes stay hidden
			h.Do("tap areaRouteList1/selectRouteButtons1");
			Assert.Empty(Sent(h, "setArea"));
			h.Do("tap areaRouteList1/selectRouteButtons0");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded Work")));
			Assert.Contains("\"areaId\":2", Sent(h, "setArea")[0]);
			Assert.Contains("\"areaId\":2", Sent(h, "setRoute")[0]);
			Assert.Contains("\"routeId\":1", Sent(h, "setRoute")[0]);
			Assert.True(h.Until(() => TextOf(h, "currentRouteName") == "港湾道路" && Shown(h, "EnemyTruck_p-0001")));
		}
	}

	[Fact]
	public void RouteSelect_SecondRouteRunsAsItself()
	{
		// Area 1's second route is the 商店街: the run names it and goes on from its start.
		using (var h = new GameHarness("AreaRouteSelect"))
		{
			Loaded<SelectRouteController>(h);
			Assert.True(h.Until(() => Shown(h, "normalWorkButton") && h.Find<WorkEventGoldBanner>().EventAvailable));
			h.Do("tap normalWorkButton");
			h.Do("tap areaButtons0");
			Assert.True(h.Until(() => TextOf(h, "areaRouteList0/selectRouteButtons1/selectRouteLabel") == "商店街"));
			h.Do("tap areaRouteList0/selectRouteButtons1");
			Assert.True(h.Until(() => TextOf(h, "currentRouteName") == "商店街"));
			Assert.Contains("\"routeId\":2", Sent(h, "setRoute")[0]);
			Assert.Equal("0%", TextOf(h, "currentRouteAcheveExp"));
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
			h.Do("tap areaRouteList1/selectRouteButtons0");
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
			Assert.Contains("\"direct\":false", Sent(h, "executeWorkItemMadonna")[0]);
			// The stock's effect plays to its end, then she stands in the stock, the third there; the run is the scene's one.
			Assert.True(h.Until(() => h.Find<Work>().NumOfMadonnaText.text == "3"));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Work>());
			Assert.DoesNotContain(h.Logs, l => l.StartsWith("Exception:"));
			// The stock's button opens it over the system UI and its close button closes it; reopened, one of its cards dragged
			// is delivered from there, and the stock closes.
			h.Do("tap madonnaStockButton");
			Assert.True(h.Until(() => Shown(h, "SystemUI/madonnaStock")));
			h.Do("tap madonnaStock/closeButton");
			Assert.True(h.Until(() => !Shown(h, "SystemUI/madonnaStock")));
			h.Do("tap madonnaStockButton");
			Assert.True(h.Until(() => Shown(h, "madonnaStock/madonnaHolder2/EnemyTruck_w-0002")));
			h.Do("press 100 100 EnemyTruck_w-0002");
			h.Do("move 100 300");
			h.Do("release");
			Assert.True(WaitSent(h, "executeMadonna"));
			Assert.Contains("\"workId\":\"w-0002\"", Sent(h, "executeMadonna")[0]);
			Assert.True(h.Until(() => !Shown(h, "SystemUI/madonnaStock") && h.Find<Work>().NumOfMadonnaText.text == "2"));
		}
	}

	[Fact]
	public void WorkRun_MadonnaTappedIsDeliveredAtOnce()
	{
		// A tap on her handle (no swipe) delivers her directly.
		using (var h = new GameHarness("Work"))
		{
			Loaded<Work>(h);
			Assert.True(h.Until(() => h.Obj("maddonaSwiperPrefab(Clone)") != null));
			h.Do("tap maddonaSwiperPrefab(Clone)");
			Assert.True(WaitSent(h, "executeWorkItemMadonna"));
			Assert.Contains("\"direct\":true", Sent(h, "executeWorkItemMadonna")[0]);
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
			h.Do("tap madonnaStockButton");
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<EnemyTruck>().Count(t => t.IsStockedMadonna) == 9));
			// A stocked card has no swipe handle.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<EnemyTruck>(), t => t.IsStockedMadonna && t.hasMaddonaSwiper());
		}
	}

	[Fact]
	public void WorkRun_StadonButtonOpensTheItemWindowAndUsesIt()
	{
		// The item button asks for the item's info, the window built from it sends the use with the item's id; the stadon
		// runs, and one fewer is held.
		using (var h = new GameHarness("Work"))
		{
			Loaded<Work>(h);
			TapItemButton(h, "stadonButton");
			WorkItemUseWindow window = null;
			Assert.True(h.Until(() => (window = h.Find<WorkItemUseWindow>()) != null && ItemCount(window) == "所持数：3個"));
			Assert.Contains("\"itemId\":6", Sent(h, "getWorkItemInfo").Last());
			Assert.True(UseButton(window).interactable);
			h.Do("tap useItemButton");
			Assert.True(WaitSent(h, "useWorkItem"));
			Assert.Contains("\"itemId\":6", Sent(h, "useWorkItem")[0]);
			Assert.True(h.Until(() => Shown(h, "stadonInUse") && h.Obj("nekoButton").GetComponent<UnityEngine.UI.Button>().enabled));
			// The item window's close button closes it.
			h.Do("tap nekoButton");
			Assert.True(h.Until(() => h.Find<WorkItemUseWindow>() != null));
			h.Do("tap useItemPanelPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<WorkItemUseWindow>() == null));
		}
	}

	// From the start as play runs it (Splash stores the asset bundle list the trucks are built from; tap -> MyPage), the
	// work queue answer naming a boss met for the first time (and the fight's answer, if given), then scene Work.
	static GameHarness BossRun(string list, string fightAnswer = null)
	{
		var h = new GameHarness("Splash");
		Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded MyPage") && h.Logs.Contains("[scene] unloaded Splash")));
		h.Frames(30);
		h.Server.SetBody("getWorkItemList", list);
		if (fightAnswer != null)
			h.Server.SetBody("executeWorkBoss", fightAnswer);
		h.Do("scene Work");
		// The attack button comes once the boss's entrance ends; it opens the area's boss scenario, whose fight button sends the fight.
		Assert.True(h.Until(() => h.Obj("bossAttackPrefab") != null));
		h.Do("tap bossAttackPrefab");
		Assert.True(h.Until(() => h.Obj("fightButton") != null));
		h.Do("tap fightButton");
		Assert.True(WaitSent(h, "executeWorkBoss"));
		return h;
	}

	[Fact]
	public void WorkRun_AreaBossWonWithAreaClear_SetsNextRouteAndOpensRouteSelect()
	{
		// The shipped run's state after route 2's last truck: its boss stands there, and beating it clears the area.
		using (var h = BossRun(System.Text.Json.Nodes.JsonNode.Parse(Shipped("executeWorkItem.workId=w-0010.then"))["getWorkItemList"].ToJsonString()))
		{
			Assert.Contains("\"bossId\":8", Sent(h, "executeWorkBoss")[0]);
			Assert.Contains("\"routeId\":2", Sent(h, "executeWorkBoss")[0]);
			Assert.True(WaitSent(h, "setRoute"));
			Assert.Contains("\"areaId\":2", Sent(h, "setRoute")[0]);
			Assert.True(h.Until(() => h.Logs.Contains("area 1 cleared, next area 2 route 1")));
			// The route selection opens straight on the next area's routes (and so takes the stored jump once).
			Assert.True(h.Until(() => TextOf(h, "areaRouteList1/selectRouteButtons0/selectRouteLabel") == "港湾道路"));
			Assert.Single(Sent(h, "getRouteList"), p => p.Contains("\"areaId\":2"));
			// The area list marks area 2 opened: the area-open effect plays, then the cleared area's summon girl, whose window
			// the taps close.
			Assert.True(h.Until(() => TextOf(h, "summonGirlGetEffectPrefab(Clone)/summonGirlName") == "Hana"));
			Assert.True(h.Until(() => { h.Do("tap summonGirlGetEffectPrefab(Clone)"); return h.Obj("summonGirlGetEffectPrefab(Clone)") == null; }));
		}
	}

	[Fact]
	public void WorkRun_AreaBossLost_ReloadsTheRunAndPlaysTheDefeatScenario()
	{
		// A loss reloads the work screen and plays the defeat scenario; the route is not changed.
		string boss = Shipped("getWorkItemList").Replace("\"bossInfo\": null", "\"bossInfo\": {\"bossId\": 7, \"bossLevel\": 10, \"bossName\": \"番長\", "
			+ "\"bossSerif\": \"来い\", \"bossImageUrl\": \"boss/boss_1.png\", \"areaId\": 1, \"routeId\": 1, \"success\": 1, \"firstMeeting\": true}");
		using (var h = BossRun(boss, "{\"bossStatus\":false,\"areaClearFlag\":false,\"routeClearFlag\":false,\"nextAreaId\":1,\"nextRouteId\":1}"))
		{
			Assert.Contains("\"bossId\":7", Sent(h, "executeWorkBoss")[0]);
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

	static string ItemCount(WorkItemUseWindow window)
	{
		return window.transform.Find("count").GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void WorkRun_NekoUsedUp_WindowRefusesUseAndBannerLeadsToTheShop()
	{
		// The neko button asks for item 12; its use leaves the stadon off. Use is allowed only while the player owns one:
		// the last one used, the window refuses. Its banner leads to the item shop's work tab.
		using (var h = new GameHarness("Work"))
		{
			Loaded<Work>(h);
			TapItemButton(h, "nekoButton");
			WorkItemUseWindow window = null;
			Assert.Contains("\"itemId\":12", Sent(h, "getWorkItemInfo").Last());
			Assert.True(h.Until(() => (window = h.Find<WorkItemUseWindow>()) != null && ItemCount(window) == "所持数：1個"));
			h.Do("tap useItemButton");
			Assert.True(WaitSent(h, "useWorkItem"));
			Assert.True(h.Until(() => h.Obj("nekoButton").GetComponent<UnityEngine.UI.Button>().enabled));
			Assert.False(Shown(h, "stadonInUse"));
			h.Do("tap nekoButton");
			Assert.True(h.Until(() => (window = h.Find<WorkItemUseWindow>()) != null && ItemCount(window) == "所持数：0個"));
			Assert.False(UseButton(window).interactable);
			h.Frames(5);
			h.Do("tap banner");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded ItemShop")));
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
			Assert.True(h.Until(() => h.Obj("sideBizButtonPrefab(Clone)") != null));
			h.Do("tap sideBizButtonPrefab(Clone)");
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
		// A finished job shows the result button and the time it ended; type 2 takes one hour.
		using (var h = new GameHarness("SideBiz"))
		{
			h.Server.SetBody("getSideBizStatus", "{\"sideBizStatus\":{\"sideBizType\":2,\"sideBizDescription\":\"急ぎ\",\"sideBizComplete\":true,\"endTime\":\"2024-04-01 16:00\",\"sideBizTime\":3600},\"sideBizList\":[],\"gold\":0}");
			Assert.True(h.Until(() => StatusText("needTime") == "１時間"));
			Assert.True(StatusPart("resultButton").activeSelf);
			Assert.True(StatusPart("endTime").activeSelf);
		}
	}

	// The route selection on the shipped area list's answer of that index (0: the gold event, 1: the scrap-dragon event beside
	// the gold event's closed banner), from the start as play runs it or straight.
	static GameHarness EventSelect(int answer, bool fromStart = false)
	{
		var h = fromStart ? FromStart("Debug") : new GameHarness();
		h.Server.SetBody("getAreaList", System.Text.Json.Nodes.JsonNode.Parse(Shipped("getAreaList"))[answer].ToJsonString());
		h.Do("scene AreaRouteSelect");
		Loaded<SelectRouteController>(h);
		Assert.True(h.Until(() => Sent(h, "getAreaList").Count > 0 && h.Find<WorkEventGoldBanner>().EventAvailable));
		return h;
	}

	[Fact]
	public void GoldEvent_EntryCallsTheNamedStartMethodThenRouteList()
	{
		using (var h = EventSelect(0))
		{
			h.Do("tap workGoldEventButton");
			Assert.True(WaitSent(h, "getGoldRouteList"));
			lock (h.Server.Calls)
			{
				var methods = h.Server.Calls.Select(c => c.method).ToList();
				Assert.True(methods.IndexOf("setGoldEventInit") >= 0 && methods.IndexOf("setGoldEventInit") < methods.IndexOf("getGoldRouteList"));
			}
			// The map's help opens the event's page; its rewards window opens on the team rewards, then the personal ones.
			Assert.True(h.Until(() => Shown(h, "workEventRouteMap/helpButton")));
			Assert.False(Shown(h, "normalWorkButton"));
			h.Do("tap workEventRouteMap/helpButton");
			Assert.True(h.Until(() => h.Find<WebView>()?.url?.EndsWith("web/event/gold/about") == true));
			h.Do("tap webViewPrefab(Clone)/closeButton");
			h.Do("tap workEventRouteMap/rewardButton");
			Assert.True(h.Until(() => TextOf(h, "teamRewards/beatBossLevelText") == "2"));
			h.Do("tap PersonalRewardsButton");
			Assert.True(h.Until(() => Shown(h, "personalRewards") && !Shown(h, "teamRewards")));
			h.Do("tap rewardWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<WorkEventGoldRewardWindow>() == null));
			// The map's back button returns to the work choice.
			h.Do("tap eventRouteMap/backButton");
			Assert.True(Shown(h, "normalWorkButton") && Shown(h, "workGoldEventButton"));
			Assert.False(Shown(h, "workEventRouteMap"));
			Assert.DoesNotContain(h.Logs, l => l.StartsWith("[error]"));
		}
	}

	[Fact]
	public void GoldEvent_RankingOpensOnTheTopListThenTheNearbyTab()
	{
		// Each tab asks for its list the first time it opens: the top 100 from page 1 (read-more asks for the next page while
		// there is one), then the ranks around the player.
		using (var h = EventSelect(0))
		{
			h.Do("tap workGoldEventButton");
			Assert.True(h.Until(() => Shown(h, "workEventRouteMap/rankingButton")));
			h.Do("tap workEventRouteMap/rankingButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUserTop"));
			Assert.Contains("\"pageNo\":1", Sent(h, "getGoldEventRankListUserTop")[0]);
			Assert.True(h.Until(() => h.Find<WorkEventGoldRankingItem>() != null));
			h.Do("tap readMoreButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUserTop", 2));
			Assert.Contains("\"pageNo\":2", Sent(h, "getGoldEventRankListUserTop")[1]);
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<WorkEventGoldRankingItem>().Length == 4));
			Assert.Empty(Sent(h, "getGoldEventRankListUser"));
			h.Do("tap MyNeighborsButton");
			Assert.True(WaitSent(h, "getGoldEventRankListUser"));
			h.Do("tap rankingWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<WorkEventGoldRankingWindow>() == null));
		}
	}

	[Fact]
	public void GoldEvent_RouteLeadsToTheBossFightThenRelief()
	{
		// The event's route: a relief request received first, then three trucks bring the player's deliveries to the boss's
		// limit, so its attack button comes; after the fight the emptied route offers the relief request, which stays sent.
		using (var h = EventSelect(0, fromStart: true))
		{
			h.Do("tap workGoldEventButton");
			Assert.True(h.Until(() => Shown(h, "workEventRouteMap/workButton")));
			h.Do("tap workEventRouteMap/workButton");
			Assert.True(h.Until(() => TextOf(h, "currentRouteName") == "黄金ルート" && Shown(h, "reliefRecieve")));
			h.Do("tap reliefRecieve");
			Assert.True(h.Until(() => Shown(h, "reliefWindowPrefab(Clone)/recieveButton")));
			h.Do("tap reliefWindowPrefab(Clone)/recieveButton");
			Assert.True(WaitSent(h, "executeGoldEventRecieve"));
			Assert.Contains("\"recieveUserId\":\"100002\"", Sent(h, "executeGoldEventRecieve")[0]);
			Assert.True(h.Until(() => TextOf(h, "messageBoxPrefab(Clone)/messageText") == "救援要請を受けました。"));
			h.Do("tap positive1Button");
			Assert.True(h.Until(() => !Shown(h, "reliefRecieve")));

			Assert.False(Shown(h, "bossAttackPrefab"));
			// Each delivered, the lanes close up: the next truck comes to the left one.
			foreach (string truck in new[] { "g-0001", "g-0002", "g-0003" })
			{
				Assert.True(h.Until(() => h.Obj("EnemyTruck_" + truck)?.transform.parent.name == "enemyHolder0"));
				Deliver(h, truck);
				Assert.True(h.Until(() => Sent(h, "executeWorkItem").Any(p => p.Contains(truck)) && h.Obj("EnemyTruck_" + truck) == null));
			}
			Assert.True(h.Until(() => Shown(h, "bossAttackPrefab")));
			h.Do("tap bossAttackPrefab");
			Assert.True(WaitSent(h, "executeGoldEventBoss"));
			// The attack beats the boss: once its animation has ended, the reward window opens and the result takes a tap.
			Assert.True(h.Until(() => TextOf(h, "eventBossAttackPrefab(Clone)/damagePointText") == "800"));
			Assert.True(h.Until(() => { h.Do("tap eventBossAttackPrefab(Clone)"); return h.Obj("eventBossAttackPrefab(Clone)") == null; }));
			Assert.Equal("金のパーツ×1", TextOf(h, "rewardWindowPrefab(Clone)/rewardItemInfo"));
			h.Do("tap rewardWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<WorkEventGoldGetItemWindow>() == null));

			Assert.True(h.Until(() => Shown(h, "reriefButotn")));
			h.Do("tap reriefButotn");
			h.Do("tap positive1Button");
			Assert.True(WaitSent(h, "executeGoldEventRelief"));
			Assert.True(h.Until(() => Shown(h, "eventReriefButton/sentText")));
			Assert.False(h.Obj("reriefButotn").GetComponent<UnityEngine.UI.Button>().enabled);
		}
	}

	[Fact]
	public void ClosedEvent_BannerOpensResultsPresentsAndRanking()
	{
		using (var h = EventSelect(1))
		{
			// The banner itself opens the results page; its presents button the gold event's presents, claimed once.
			Assert.True(h.Until(() => Shown(h, "buttonPresents")));
			h.Do("tap workEventBannerClosed");
			Assert.True(h.Until(() => h.Find<WebView>()?.url?.EndsWith("web/event/gold/result") == true));
			h.Do("tap webViewPrefab(Clone)/closeButton");
			h.Do("tap buttonPresents");
			Assert.True(h.Until(() => h.Find<WorkEventGoldPresentItem>() != null));
			h.Do("tap presentsWindowPrefab(Clone)/recieveButton");
			Assert.True(WaitSent(h, "recieveGoldEventPresents"));
			Assert.True(h.Until(() => TextOf(h, "messageBoxPrefab(Clone)/titleText") == "報酬受け取り完了"));
			h.Do("tap positive1Button");
			h.Do("tap presentsWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<WorkEventGoldPresentsWindow>() == null));
			h.Do("tap buttonPresents");
			Assert.True(WaitSent(h, "getGoldEventPresents", 2));
			Assert.True(h.Until(() => h.Find<WorkEventGoldPresentItem>() != null));
			Assert.False(h.Obj("presentsWindowPrefab(Clone)/recieveButton").GetComponent<UnityEngine.UI.Button>().interactable);
			h.Do("tap presentsWindowPrefab(Clone)/closeButton");
			// The ranking result opens the gold event's ranking.
			h.Do("tap buttonRankingResult");
			Assert.True(WaitSent(h, "getGoldEventRankListUserTop"));
			Assert.DoesNotContain(h.Logs, l => l.StartsWith("[error]"));
		}
	}

	[Fact]
	public void ScrapDragon_JoinFromTheEventMapThenAttackUntilTheResult()
	{
		using (var h = EventSelect(1))
		{
			h.Do("tap scrapDragonEventButton");
			Assert.True(WaitSent(h, "getDragonRouteList"));
			Assert.Contains("setDragonEventInit", h.Server.Calls.Select(c => c.method));
			// The event's ranking window opens on the top list; its rewards window on the boss-beat rewards.
			Assert.True(h.Until(() => Shown(h, "scrapDragonEventRouteMap/rankingButton")));
			h.Do("tap scrapDragonEventRouteMap/rankingButton");
			Assert.True(h.Until(() => h.Find<WorkEventGoldRankingItem>() != null));
			h.Do("tap readMoreButton");
			Assert.True(WaitSent(h, "getDragonEventRankListUserTop", 2));
			Assert.Contains("\"pageNo\":2", Sent(h, "getDragonEventRankListUserTop")[1]);
			h.Do("tap rankingWindowPrefab(Clone)/closeButton");
			h.Do("tap scrapDragonEventRouteMap/rewardButton");
			Assert.True(h.Until(() => h.Find<WorkEventGhostBossBeatRewardElement>() != null));
			h.Do("tap rewardWindowPrefab(Clone)/closeButton");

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
			h.Do("tap positive1Button");

			// A relief request is sent for this dragon once confirmed.
			h.Do("tap reliefButton");
			h.Do("tap positive1Button");
			Assert.True(WaitSent(h, "executeDragonEventRelief"));
			Assert.Contains("\"appearId\":7", Sent(h, "executeDragonEventRelief")[0]);
			h.Do("tap positive1Button");

			// The dragon answers the first attack (the next is refused until its attack has played); the second ends the
			// battle, and the result lists the participants.
			Assert.True(h.Until(() => { h.Do("tap attackButton"); return Sent(h, "executeDragonAttack").Count == 2; }, 30));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded ScrapDragonResult")));
			Assert.True(h.Until(() => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.name == "userName").Select(t => t.text)
				.OrderBy(n => n).SequenceEqual(new[] { "トラッカー", "先輩" })));
			h.Do("tap ScrapDragonResult/backButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded AreaRouteSelect")));
		}
	}

	[Fact]
	public void ScrapDragon_GhostWorkRunsTheEventRoute()
	{
		// The event's route runs in GhostWork: its trucks and name, the dragon on its panel, whose battle button joins the fight.
		using (var h = EventSelect(1, fromStart: true))
		{
			h.Do("tap scrapDragonEventButton");
			Assert.True(h.Until(() => Shown(h, "scrapDragonEventRouteMap/workButton")));
			h.Do("tap scrapDragonEventRouteMap/workButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GhostWork")));
			Assert.True(h.Until(() => TextOf(h, "currentRouteName") == "スクラップ街道" && Shown(h, "EnemyTruck_d-0001")));
			Assert.True(h.Until(() => TextOf(h, "scrapDragonBoss/bossName") == "ガンばせ"));
			Deliver(h, "d-0001");
			Assert.True(h.Until(() => TextOf(h, "scrapDragonWorkStatus/eventGuts") == "4/10"));
			h.Do("tap battleButton");
			Assert.True(WaitSent(h, "setUserToDragonBattle"));
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GhostBattle")));
		}
	}
}
