// Tests of the home jobs (MyPage, home menu, login bonus, missions, salary) and the rules their comments state, each
// started on the MyPage scene as the program opens it, against the server stand-in. Prefab fields that Unity's scene
// would fill are set to the game's own prefab (Resources.Load of the window's name) before the first frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
	static List<string> Methods(GameHarness h)
	{
		lock (h.Server.Calls) return h.Server.Calls.Select(c => c.method).ToList();
	}

	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => c.paramsJson).ToList();
	}

	// What the scene would hold in a serialized field: here the window's own prefab.
	static void Wire(Component c, string field, object value)
	{
		c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
	}

	static GameObject Prefab<T>() where T : Component
	{
		return Resources.Load<GameObject>(typeof(T).Name);
	}

	[Fact]
	public void MyPage_LoadsStatus_ThenLoginBonus_ThenRefreshesBadges()
	{
		// The popup chain: getMypage, then the login bonus (nothing received today: no window), then newArrivedMenu.connect.
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => Sent(h, "getNewArrived").Count >= 2));
			var m = Methods(h);
			int mypage = m.IndexOf("getMypage"), bonus = m.IndexOf("getLoginBonus");
			Assert.True(mypage >= 0 && bonus > mypage);
			Assert.True(m.LastIndexOf("getNewArrived") > bonus);
			Assert.Null(h.Find<LoginBonusWindow>());
		}
	}

	[Fact]
	public void MyPage_FailedStatus_StopsBeforePopups()
	{
		// If getMypage fails the coroutine stops: no login bonus is asked for.
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("getMypage", "\"not a status\"");
			Assert.True(h.Until(() => Sent(h, "getMypage").Count >= 1));
			h.Frames(60);
			Assert.Empty(Sent(h, "getLoginBonus"));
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
			var view = h.Find<RankingView>();
			var panels = new[] { "rankPanelMyself", "rankPanelOther1", "rankPanelOther2" }
				.Select(f => (GameObject)typeof(RankingView).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).ToArray();
			foreach (var p in panels) p.AddComponent<RankingPanel>();   // the panels the scene holds
			Text Rank(GameObject p) => (Text)typeof(RankingPanel).GetField("rankText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p.GetComponent<RankingPanel>());
			Assert.True(h.Until(() => Rank(panels[0]).text == "1"));
			Assert.Equal(new[] { "1", "3", "2" }, panels.Select(p => Rank(p).text).ToArray());
			Assert.True(panels[0].transform.GetSiblingIndex() < panels[1].transform.GetSiblingIndex());
		}
	}

	[Fact]
	public void LoginBonus_ReceivedToday_ShowsWindow_CloseContinuesChain()
	{
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("getLoginBonus", "{\"bonus\":[{\"title\":\"ログインボーナス\",\"imageUrl\":\"\",\"isRecieve\":true,\"countLogin\":2,"
				+ "\"dateText\":\"\",\"nokoriDay\":\"\",\"loginBonusTable\":[{\"name\":\"ゴールド\",\"imageUrl\":\"\",\"value\":100},"
				+ "{\"name\":\"コイン\",\"imageUrl\":\"\",\"value\":1}],\"serif\":[]}]}");
			Wire(h.Find<LoginBonusSystem>(), "LoginBonusWindowPrefab", Prefab<LoginBonusWindow>());
			Assert.True(h.Until(() => h.Find<LoginBonusWindow>() != null));
			int before = Sent(h, "getNewArrived").Count;
			h.Find<LoginBonusWindow>().OnCloseButtonPressed();
			Assert.True(h.Until(() => Sent(h, "getNewArrived").Count > before));
		}
	}

	[Fact]
	public void HomeMenu_PresentBox_ReceivesAll_ThenRefreshesBadges()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var menu = h.Find<NewArrivedMenu>();
			Wire(menu, "presentWindowPrefab", Prefab<PresentWindow>());
			Assert.True(h.Until(() => Sent(h, "getMissionInfo").Count >= 1));
			menu.OnPresentButtonPressed();
			Assert.True(h.Until(() => Sent(h, "getPresentList").Count == 1));
			h.Frames(5);
			var window = h.Find<PresentWindow>();
			window.onReceiveAllButtonPressed();
			Assert.True(h.Until(() => Sent(h, "execReceivePresent").Count == 1));
			Assert.Contains("\"receiveIdList\":[11,12]", Sent(h, "execReceivePresent")[0]);
			int before = Sent(h, "getNewArrived").Count;
			window.onCloseButtonPressed();
			Assert.True(h.Until(() => Sent(h, "getNewArrived").Count > before));
		}
	}

	[Fact]
	public void Missions_ClaimAchieved_SendsMissionId_NotAchieved_JumpsToScene()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var info = new missionApi.MissionInfo { missionId = 101, missionTitle = "出稼ぎ", progressMax = 3, progressCurrent = 3,
				isAchieved = true, isRewardRecieved = false, sceneName = "AreaRouteSelect", expiredDate = "2030-01-01" };
			var detail = MissionDetailWindow.Spawn(Prefab<MissionDetailWindow>(), c => c.Init(info));
			h.Frames(3);
			var claim = (UnityEngine.UI.Button)typeof(MissionDetailWindow).GetField("recieveRewardButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(detail);
			Assert.True(claim.gameObject.activeSelf);
			claim.onClick.Invoke();
			Assert.True(h.Until(() => Sent(h, "recieveMissionReward").Count == 1));
			Assert.Contains("\"missionId\":101", Sent(h, "recieveMissionReward")[0]);

			info.isAchieved = false;
			info.sceneName = "GachaTop";
			var other = MissionDetailWindow.Spawn(Prefab<MissionDetailWindow>(), c => c.Init(info));
			var link = (LinkButton)typeof(MissionDetailWindow).GetField("charengeMissionLinkButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(other);
			Assert.Equal("GachaTop", link.SceneName);
		}
	}

	[Fact]
	public void Salary_Confirmed_FetchesSalary_AndRecordsReceiveTime()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var menu = h.Find<NewArrivedMenu>();
			Wire(menu, "salaryWindowPrefab", Prefab<SalaryWindow>());
			h.Frames(2);
			menu.OnSalaryButtonPressed();
			var box = h.Find<MessageBox>();
			Assert.NotNull(box);
			Assert.Empty(Sent(h, "getSalary"));
			box.onNegativeButtonPressed();   // the 閉じる button carries the close handler that opens the salary window
			Assert.True(h.Until(() => PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.SalaryDateKey)));
			Assert.Single(Sent(h, "getSalary"));
			var at = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(Constants.PlayerPrefsKeys.SalaryDateKey)));
			Assert.True(Math.Abs((DateTime.Now - at).TotalMinutes) < 1);
		}
	}
}
