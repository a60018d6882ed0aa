// Tests of the home jobs (MyPage, home menu, login bonus, missions, salary) and the rules their comments state, each
// started on the MyPage scene as the Debug scene's selector opens it, against the server stand-in, through the player's
// taps on the scene's buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class HomeTests
{
	static List<string> Methods(GameHarness h)
	{
		lock (h.Server.Calls) return h.Server.Calls.Select(c => c.method).ToList();
	}

	static string Text(GameHarness h, string path)
	{
		return h.Obj(path).GetComponent<Text>().text;
	}

	// The Nth answer (from 0) of a shipped data file that lists a method's answers in turn.
	static string ShippedAnswer(string method, int n)
	{
		return System.Text.Json.Nodes.JsonNode.Parse(Shipped(method))[n].ToJsonString();
	}
	[Fact]
	public void MyPage_LoadsStatus_ShowsRanking_ThenLoginBonus_ThenRefreshesBadges()
	{
		// The popup chain: getMypage, then the login bonus (nothing received today: no window), then newArrivedMenu.connect.
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("getLoginBonus", ShippedAnswer("getLoginBonus", 1));
			Assert.True(h.Until(() => Methods(h).Contains("getLoginBonus") && Methods(h).LastIndexOf("getNewArrived") > Methods(h).IndexOf("getLoginBonus")));
			Assert.True(Methods(h).IndexOf("getMypage") < Methods(h).IndexOf("getLoginBonus"));
			Assert.Null(h.Find<LoginBonusWindow>());
			Assert.Equal("12", Text(h, "/Mypage/rankingView/rankPanelMyself/rankText"));
			Assert.Equal("夜霧", Text(h, "/Mypage/rankingView/rankPanelOther2/nameText"));
			// The badges follow the answer to the last getNewArrived.
			Assert.True(h.Until(() => Text(h, "/Mypage/newArrivedMenu/countBadgeMission/countText") == "1"));   // 1 achieved, 0 received
			Assert.Equal("2", Text(h, "/Mypage/newArrivedMenu/countBadgePresent/countText"));
			Assert.DoesNotContain(h.Logs, l => l.Contains("NullReferenceException"));
		}
	}

	[Fact]
	public void MyPage_FailedStatus_StopsBeforePopups()
	{
		// If getMypage fails the coroutine stops: no login bonus is asked for.
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("getMypage", "\"not a status\"");
			Assert.True(h.Until(() => h.Sent("getMypage").Count >= 1));
			h.Frames(60);
			Assert.Empty(h.Sent("getLoginBonus"));
		}
	}

	[Fact]
	public void MyPage_RankingAtTop_ShowsOwnRowFirst_ThenTwoBelow()
	{
		// With nobody one rank above, the own panel moves to the top and Other1 shows rank+2 below it: rank 1 shows 1, 2, 3.
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("getMypage", "{\"ranking\":[{\"userName\":\"私\",\"rank\":1,\"transportPoint\":900,\"isMine\":true},"
				+ "{\"userName\":\"二位\",\"rank\":2,\"transportPoint\":800,\"isMine\":false},{\"userName\":\"三位\",\"rank\":3,\"transportPoint\":700,\"isMine\":false}],"
				+ "\"summonGirlPrimaryId\":-1,\"sidebizRemainingTime\":-1,\"flickIncentives\":[],\"subTutorialFlags\":[]}");
			Assert.True(h.Until(() => h.Sent("getLoginBonus").Count == 1));
			string[] panels = { "rankPanelMyself", "rankPanelOther1", "rankPanelOther2" };
			Assert.Equal(new[] { "1", "3", "2" }, panels.Select(p => Text(h, "/Mypage/rankingView/" + p + "/rankText")).ToArray());
			Assert.True(h.Obj("rankPanelMyself").transform.GetSiblingIndex() < h.Obj("rankPanelOther1").transform.GetSiblingIndex());
		}
	}

	[Fact]
	public void LoginBonus_ReceivedTodayInTwoCampaigns_ShowsTheirWindowsInTurn_CloseContinuesChain()
	{
		// The first answer of a run: today's bonus received in two campaigns, one window each, in turn. A tap on a window
		// brings its navigator, whose lines go on with each tap (or end with its skip button), then the next window.
		using (var h = new GameHarness("MyPage"))
		{
			// The menu's own fetches (at its start and after the mission badge) come first; the chain's waits for the close.
			Assert.True(h.Until(() => h.Find<LoginBonusWindow>() != null && h.Sent("getNewArrived").Count == 2));
			h.Frames(30);
			Assert.Equal(2, h.Sent("getNewArrived").Count);
			Assert.Equal("残り5日", Text(h, "nokoriText"));
			h.Do("tap DailyBonusWindow");
			Assert.Equal("今日もおつかれさま！", Text(h, "naviWindowPrefab(Clone)/messageText"));
			h.Do("tap naviWindowPrefab(Clone)");
			Assert.Equal("明日はゴールドだよ。", Text(h, "naviWindowPrefab(Clone)/messageText"));
			h.Do("tap naviWindowPrefab(Clone)");
			Assert.True(h.Until(() => h.Obj("nokoriText") != null && Text(h, "nokoriText") == "残り12日"));
			h.Frames(5);
			Assert.Equal(2, h.Sent("getNewArrived").Count);
			h.Do("tap EventLoginBonusWindow");
			Assert.Equal("キャンペーン初日のプレゼントだ！", Text(h, "naviWindowPrefab(Clone)/messageText"));
			h.Do("tap naviWindowPrefab(Clone)/skipButton");
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count == 3));
		}
	}

	[Fact]
	public void LoginBonus_FromHomeMenu_StampCardInRowsOfSix_CloseRefreshesBadges()
	{
		using (var h = new GameHarness("MyPage"))
		{
			string day = "{\"name\":\"ゴールド\",\"imageUrl\":\"\",\"value\":100}";
			h.Server.SetBody("getLoginBonus", "{\"bonus\":[{\"title\":\"ログインボーナス\",\"imageUrl\":\"\",\"isRecieve\":false,\"countLogin\":7,"
				+ "\"dateText\":\"\",\"nokoriDay\":\"\",\"loginBonusTable\":[" + string.Join(",", Enumerable.Repeat(day, 7)) + "],\"serif\":[]}]}");
			// The menu's two fetches and the one that ends MyPage's own login-bonus round: only then does the button open it again.
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count >= 3));
			h.Do("tap buttonLoginBonus");
			// Seven days: a row of six, then a row of one (today's); the rows load one after another.
			LoginBonusRowNode[] rows = null;
			Assert.True(h.Until(() => h.Find<LoginBonusWindow>() != null && (rows = h.Find<LoginBonusWindow>().GetComponentsInChildren<LoginBonusRowNode>())
				.Select(r => r.GetComponentsInChildren<LoginBonusItemNode>().Length).SequenceEqual(new[] { 6, 1 })));
			Assert.Equal("7日目", rows[1].GetComponentInChildren<LoginBonusItemNode>().transform.Find("dateText").GetComponent<Text>().text);
			int before = h.Sent("getNewArrived").Count;
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count > before && h.Find<LoginBonusWindow>() == null));
		}
	}

	[Fact]
	public void MyPage_FlickTowardTheShownWarning_AppliesTheIncentive()
	{
		// From the splash screen, which fetches the truck's parts that the flick turns.
		using (var h = new GameHarness("Splash"))
		{
			h.Server.SetBody("getMypage", Shipped("getMypage")
				.Replace("{base}", h.Server.BaseUrl).Replace("\"percentageSuccess\": 30", "\"percentageSuccess\": 100"));
			Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null));
			h.Do("tap tapScreenButton");
			Assert.True(h.Until(() => h.Sent("getLoginBonus").Count == 1 && h.Logs.Contains("[scene] unloaded Splash")));
			// With no warning shown a flick only changes lane.
			h.Do("press 100 400 mypage3d");
			h.Do("move 300 400");
			h.Do("release");
			Assert.True(h.Until(() => h.Logs.Contains("flick.Right")));
			Assert.Empty(h.Sent("applyFlickInsentive"));
			// A flick toward a shown warning wins the incentive.
			string toward = null;
			Assert.True(h.Until(() => (toward = h.Obj("rightAlert").activeInHierarchy ? "300" : h.Obj("leftAlert").activeInHierarchy ? "0" : null) != null, 15));
			h.Do("press 150 400 mypage3d");
			h.Do("move " + toward + " 400");
			h.Do("release");
			Assert.True(h.WaitSent("applyFlickInsentive"));
			Assert.Contains("\"id\":1", h.Sent("applyFlickInsentive")[0]);
			// The server's OK is what the view compares with: nothing else is logged.
			h.Frames(30);
			Assert.DoesNotContain(h.Logs, l => l.StartsWith("applyInsentive"));
		}
	}

	// A gift row's open button receives that gift and leaves the other; the badge follows once the box closes; the box
	// opened again lists the one left, which "receive all" takes.
	[Fact]
	public void HomeMenu_PresentBox_ReceivesOne_ThenAll_BadgeFollows()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Sent("getMissionInfo").Count >= 1));
			h.Do("tap buttonPresent");
			Assert.True(h.Until(() => h.Sent("getPresentList").Count == 1 && h.Find<PresentItemNode>() != null));
			h.Frames(5);
			h.Do("tap openButton");
			Assert.True(h.Until(() => h.Sent("execReceivePresent").Count == 1 && UnityEngine.Object.FindObjectsOfType<PresentItemNode>().Length == 1));
			Assert.Contains("\"receiveIdList\":[11]", h.Sent("execReceivePresent")[0]);
			Assert.Equal("ガチャコイン", Text(h, "itemName"));
			h.Do("tap presentWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<PresentWindow>() == null && Text(h, "/Mypage/newArrivedMenu/countBadgePresent/countText") == "1"));

			h.Do("tap buttonPresent");
			Assert.True(h.Until(() => h.Sent("getPresentList").Count == 2 && UnityEngine.Object.FindObjectsOfType<PresentItemNode>().Length == 1));
			h.Do("tap receiveAllButton");
			Assert.True(h.Until(() => h.Sent("execReceivePresent").Count == 2 && Runner.Find("noPresentObject", true) != null));
			Assert.Contains("\"receiveIdList\":[12]", h.Sent("execReceivePresent")[1]);
			GameObject badge = h.Obj("/Mypage/newArrivedMenu/countBadgePresent");
			h.Do("tap presentWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => !badge.activeSelf));
		}
	}

	[Fact]
	public void Missions_FromHomeMenu_ClaimAchieved_ThenListReloads()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Sent("getMissionInfo").Count >= 1));
			h.Do("tap missonButton");
			Assert.True(h.Until(() => h.Find<MissionItem>() != null && h.Find<MissionItem>().gameObject.activeInHierarchy));
			Assert.Equal("出稼ぎを3回する", Text(h, "missionTitle"));
			Assert.Null(Runner.Find("staticStamp", true));
			h.Do("tap missionCompletedButton");
			Assert.True(h.Until(() => h.Find<MissionDetailWindow>() != null));
			h.Do("tap recieveRewardButton");
			Assert.True(h.Until(() => h.Sent("recieveMissionReward").Count == 1));
			Assert.Contains("\"missionId\":101", h.Sent("recieveMissionReward")[0]);
			int before = h.Sent("getMissionInfo").Count;
			Assert.True(h.Until(() => h.Obj("positive1Button") != null && h.Obj("positive1Button").activeInHierarchy));
			h.Do("tap positive1Button");
			// The list is fetched again and shows the mission claimed (its stamp); the window then closes.
			Assert.True(h.Until(() => h.Sent("getMissionInfo").Count > before && Runner.Find("missionTitle", true) != null && Runner.Find("rewardExpiredDate", true) == null
				&& Runner.Find("staticStamp", true) != null));
			h.Do("tap missionWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<MissionWindow>() == null));
		}
	}

	// The normal tab lists the missions still open; a mission's challenge button leads to its scene.
	[Fact]
	public void Missions_NormalTab_ChallengeOpensTheMissionsScene()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Sent("getMissionInfo").Count >= 1));
			h.Do("tap missonButton");
			Assert.True(h.Until(() => h.Obj("NormalButton").GetComponent<Button>().enabled && h.Find<MissionItem>() != null));
			h.Do("tap NormalButton");
			Assert.True(h.Until(() => h.Find<MissionItem>() != null && Text(h, "missionTitle") == "ガチャを1回引く"));
			Assert.Equal("通常ミッション", Text(h, "title"));
			h.Do("tap viewMissionDetailButton");
			Assert.True(h.Until(() => h.Find<MissionDetailWindow>() != null));
			h.Do("tap missionDetailWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<MissionDetailWindow>() == null));
			h.Do("tap viewMissionDetailButton");
			Assert.True(h.Until(() => h.Find<MissionDetailWindow>() != null));
			h.Do("tap charengeMissionButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded GachaTop")));
		}
	}

	[Fact]
	public void HomeMenu_EquipPointButton_OpensTheEquipmentPoints()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count >= 2));
			h.Do("tap buttonEquipPoint");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded EquipmentPointMain")));
		}
	}

	[Fact]
	public void Salary_Confirmed_FetchesSalary_AndRecordsReceiveTime()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count >= 2));
			h.Do("tap buttonSalary");
			Assert.Empty(h.Sent("getSalary"));
			h.Do("tap newArrivedMenu/messageBoxPrefab(Clone)/negativeButton");   // the 閉じる button carries the close handler that opens the salary window
			Assert.True(h.WaitSent("getSalary"));
			Assert.Single(h.Sent("getSalary"));
			var at = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(Constants.PlayerPrefsKeys.SalaryDateKey)));
			Assert.True(Math.Abs((DateTime.Now - at).TotalMinutes) < 1);
			// Its pages go forward to the last item and stay there; the close button closes it with the question.
			Assert.True(h.Until(() => Text(h, "salaryItemRewardName") == "ゴールド×500"));
			h.Do("tap nextButton");
			h.Do("tap nextButton");
			Assert.Equal("ガチャコイン×1", Text(h, "salaryItemRewardName"));
			int before = h.Sent("getNewArrived").Count;
			h.Do("tap salaryWindowPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Sent("getNewArrived").Count > before && h.Find<SalaryWindow>() == null && Runner.Find("messageBoxPrefab(Clone)", true) == null));
		}
	}

	[Fact]
	public void MyPage_LinksWaitForThePage_ThenTheBattleButtonOpensBattleStatus()
	{
		using (var h = new GameHarness("MyPage"))
		{
			// A finished game's schedule queued by an earlier visit of BattleStatus leaves the button's way to the bar's answer.
			game.common.delivery.Depot.instance().add("BattleSchedule", game.common.delivery.Parcel.create("scheduleID", 9001));
			h.Frames(2);
			h.Do("tap battleButton");
			Assert.Contains(h.Logs, l => l.Contains("battleButton is not interactable"));
			Assert.True(h.Until(() => h.Obj("battleButton").GetComponent<Button>().interactable && h.WaitSent("getNavigationBarInfo")));
			h.Frames(5);
			// The summon girls' button is on: the player has Hana set.
			Assert.True(h.Obj("summonGirlButton").GetComponent<Button>().interactable);
			h.Do("tap battleButton");
			Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded BattleStatus")));
		}
	}

	// The side business chosen runs (the status and MyPage's timer say so on the next visits), then is complete: its result
	// window shows what it earned, and closed, the list of side jobs comes back.
	[Fact]
	public void SideBiz_ChosenJobRuns_ThenItsResultIsCollected()
	{
		using (var h = new GameHarness("SideBiz"))
		{
			Assert.True(h.WaitSent("getSideBizStatus"));
			// One button per job of the server's list, labelled with what it says; the second one is taken.
			Assert.True(h.Until(() => h.Obj("sideBizButtonPrefab(Clone)#2")?.GetComponentInChildren<Text>().text == "急ぎの配達を請け負う（1時間）\n100ゴールド　チケット1枚"));
			h.Do("tap sideBizButtonPrefab(Clone)#2");
			Assert.True(h.WaitSent("startSideBiz"));
			Assert.Contains("\"sideBizType\":2", h.Sent("startSideBiz")[0]);
			Assert.True(h.Until(() => Runner.Find("sideBizStatus/needTime", true)?.GetComponent<Text>().text == "１時間"));
			// MyPage's timer counts the job's hour down.
			h.Do("scene MyPage");
			Assert.True(h.Until(() => Runner.Find("sidebizTimer/timeText", true)?.GetComponent<Text>().text.StartsWith("00:59") == true));
			foreach (bool complete in new[] { false, true })
			{
				h.Do("scene SideBiz");
				Assert.True(h.Until(() => Runner.Find(complete ? "completeText" : "notCompleteText", true) != null && h.Obj("goldText").GetComponent<Text>().text == "1400"));
			}
			h.Do("tap resultButton");
			Assert.True(h.Until(() => Runner.Find("sideBizResultPrefab(Clone)", true) != null));
			Assert.Equal("150", Text(h, "earnedDm"));
			h.Do("tap sideBizResultPrefab(Clone)/closeButton");
			Assert.True(h.Until(() => h.Find<SideBizResult>() == null && Runner.Find("sideBizListPanel", true) != null));
		}
	}
}
