// Tests of the menu, settings, data migration, friends, license card and personal chat jobs and the rules their
// comments state, each started on its scene (or window) as the program opens it, against the server stand-in. Prefab
// fields that Unity's scene would fill are set to the game's own prefab (Resources.Load of its name).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => System.Text.RegularExpressions.Regex.Unescape(c.paramsJson)).ToList();
	}

	static T Field<T>(Component c, string field)
	{
		return (T)c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
	}

	static GameObject Prefab<T>() where T : Component
	{
		return Resources.Load<GameObject>(typeof(T).Name);
	}

	static bool Shown(string text)
	{
		return EngineHost.AllObjects().Any(o => o.activeInHierarchy && o.GetComponent<Text>() != null && o.GetComponent<Text>().text == text);
	}

	[Fact]
	public void Menu_ShowsExchangeButtonsFromServer_AndRoutesFriendsToSearch()
	{
		using (var h = new GameHarness("Menu"))
		{
			Assert.True(h.Until(() => Sent(h, "getMenuInfo").Count == 1));
			h.Frames(10);
			var menu = h.Find<Menu>();
			Assert.True(Field<GameObject>(menu, "badgeButtonObj").activeSelf);
			Assert.False(Field<GameObject>(menu, "medalButtonObj").activeSelf);
			Assert.False(Field<GameObject>(menu, "debugButton").activeSelf);

			menu.onFriendButton();
			var parcels = game.common.delivery.Depot.instance().get("FriendsTop", false);
			Assert.Equal("Search", parcels.get("tabName").obtain<string>());
		}
	}

	[Fact]
	public void Settings_ToggleOff_SavesPrefs_UploadsAndCancelsPush()
	{
		using (var h = new GameHarness("Setting"))
		{
			Assert.True(h.Until(() => h.Find<Setting>()?.noticeBattleBeforeCell?.enabled == true));   // the server's values are shown
			h.Frames(5);
			Assert.Empty(Sent(h, "setSettings"));   // showing the server's values uploads nothing
			NativeUtils.Instance.SetLocalPushSchedule(NativeUtils.PushType.SalaryPush, 3600, "給与");
			h.Do("call noticeSalaryCell SettingToggleCell OnToggle false");
			Assert.True(h.Until(() => Sent(h, "setSettings").Count == 1));
			Assert.Contains("\"notice_salary\":0", Sent(h, "setSettings")[0]);
			Assert.Contains("\"notice_battle_before\":1", Sent(h, "setSettings")[0]);
			Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.SalaryPushKey, -1));
			Assert.DoesNotContain(NativeUtils.ScheduledLocalPushes, p => p.type == NativeUtils.PushType.SalaryPush);
		}
	}

	[Fact]
	public void Migration_RegisterShowsCode_WrongCodeRefused()
	{
		using (var h = new GameHarness("Menu"))
		{
			Assert.True(h.Until(() => Sent(h, "getMigrationPass").Count >= 1));
			h.Frames(5);
			Assert.Equal("ID/パスワード登録", Field<Text>(h.Find<MigrationMenuPanel>(), "buttonText").text);

			h.Find<MigrationMenuPanel>().OnTapButton();
			var set = h.Find<SetMigrationCode>();
			var get = h.Find<GetMigrationCode>();
			Assert.True(set.gameObject.activeSelf && !get.gameObject.activeSelf);
			h.Frames(3);
			set.migrationCode.text = "TRK100001";
			set.migrationPass.text = "road2024";
			set.mail.text = "driver@example.com";
			set.OnSet();
			Assert.True(h.Until(() => get.migrationCode.text == "TRK100001"));
			Assert.Contains("road2024", Sent(h, "setMigrationPass")[0]);
			Assert.Equal("road2024", get.password.text);

			h.Server.SetBody("execDataMigration", "{\"status\":false,\"message\":\"IDまたはパスワードが違います\"}");
			var exec = new GameObject("ExecMigrationPanel").AddComponent<ExecDataMigration>();
			h.Frames(2);
			exec.migrationId.text = "WRONG";
			exec.migrationPass.text = "nope";
			exec.OnExecMigration();
			Assert.True(h.Until(() => Shown("IDまたはパスワードが違います")));
			h.Frames(30);
			Assert.DoesNotContain("[scene] loaded Splash", h.Logs);
		}
	}

	// Opens the friends window from the home menu as the player does.
	static Friends OpenFriends(GameHarness h)
	{
		h.Frames(2);
		h.Find<NewArrivedMenu>().OnDecofriendButtonPressed();
		return Object.FindObjectsOfType<Friends>().First(f => f.gameObject.activeInHierarchy);
	}

	static Friend FirstRow(Component list, string field = "friendsList")
	{
		Transform content = Field<GameObject>(list, field).transform;
		for (int i = 0; i < content.childCount; i++)
			if (content.GetChild(i).GetComponent<Friend>() != null)
				return content.GetChild(i).GetComponent<Friend>();
		return null;
	}

	static MessageBox LastBox()
	{
		return Object.FindObjectsOfType<MessageBox>().LastOrDefault(b => b.gameObject.activeInHierarchy);
	}

	[Fact]
	public void Friends_FromHomeMenu_AcceptWaitingRequest_AndSendOffer()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var friends = OpenFriends(h);
			var waiting = Field<WaitingFriends>(friends, "waitingFriends");
			var search = Field<SearchFriends>(friends, "searchFriends");
			Assert.True(h.Until(() => FirstRow(waiting) != null));
			Assert.Single(Sent(h, "getFriendList"));
			Assert.True(Field<GameObject>(friends, "waitingFriendsTab").activeSelf);   // showWaiting from the home menu

			FirstRow(waiting).OnAcceptOffereClick();
			LastBox().onPositive1ButtonPressed();
			Assert.True(h.Until(() => Sent(h, "acceptFriend").Count == 1));
			Assert.Contains("\"targetId\":\"100003\"", Sent(h, "acceptFriend")[0]);
			Assert.True(h.Until(() => Sent(h, "getFriendList").Count == 2));   // Dirty: the lists are fetched again

			h.Do("type userIdInput 100004");
			h.Do("tap userIdSerchButton");
			Assert.True(h.Until(() => FirstRow(search) != null));
			Assert.Contains("\"userId\":\"100004\"", Sent(h, "searchFriend")[0]);
			FirstRow(search).OnExecOffereClick();
			LastBox().onPositive1ButtonPressed();
			Assert.True(h.Until(() => Sent(h, "execOffer").Count == 1));
			Assert.Contains("100004", Sent(h, "execOffer")[0]);
		}
	}

	[Fact]
	public void FriendsTop_ConditionSearch_SendsTheLevelPickedInThePicker()
	{
		using (var h = new GameHarness("FriendsTop"))
		{
			h.Frames(5);
			// A cancelled pick keeps the recommended level; an accepted one shows on the button and is searched for.
			h.Do("tap selectLevelButton");
			h.Do("tap 1-10");
			h.Do("tap cancelButton");
			h.Frames(5);
			Assert.Equal("おすすめ", h.Obj("selectLevelButton").GetComponentInChildren<Text>().text);
			h.Do("tap selectLevelButton");
			h.Do("tap 1-10");
			h.Do("tap okButton");
			Assert.Equal("1-10", h.Obj("selectLevelButton").GetComponentInChildren<Text>().text);
			h.Do("tap serchButton");
			Assert.True(h.Until(() => Sent(h, "searchFriend").Count == 1));
			Assert.Contains("\"minLevel\":1,\"maxLevel\":10", Sent(h, "searchFriend")[0]);
		}
	}

	[Fact]
	public void Friends_DenyRefused_ShowsFailureAndKeepsRow()
	{
		using (var h = new GameHarness("MyPage"))
		{
			h.Server.SetBody("denyFriend", "{\"result\":false}");
			var waiting = Field<WaitingFriends>(OpenFriends(h), "waitingFriends");
			Assert.True(h.Until(() => FirstRow(waiting) != null));
			FirstRow(waiting).OnDenyOffereClick();
			LastBox().onPositive1ButtonPressed();
			Assert.True(h.Until(() => Shown("申請の削除をできませんでした")));
			h.Frames(2);
			Assert.NotNull(FirstRow(waiting));
		}
	}

	[Fact]
	public void Friends_CancelSentRequest_RemovesItsRow()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var friends = OpenFriends(h);
			Transform pending = Field<GameObject>(friends, "pendingFriendsList").transform;
			Assert.True(h.Until(() => pending.childCount == 2));
			pending.GetChild(0).GetComponent<Friend>().OnCancelOffereClick();
			LastBox().onPositive1ButtonPressed();
			Assert.True(h.Until(() => Sent(h, "cancelFriendOffer").Count == 1 && pending.childCount == 1));
			Assert.Contains("100006", Sent(h, "cancelFriendOffer")[0]);
		}
	}

	[Fact]
	public void Friends_GreetingIsSent_AnsweredAndNotOfferedAgain()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var friends = OpenFriends(h);
			Friend row = null;
			Assert.True(h.Until(() => (row = FirstRow(friends, "myFriendsList")) != null));
			var greeting = Field<Button>(Field<game.common.button.ButtonController>(row, "greetingButtonController"), "button_");
			Assert.True(greeting.interactable);
			row.OnGreetingFriendClick();
			Assert.True(h.Until(() => Shown("相棒に挨拶しました。")));
			Assert.Contains("\"userId\":\"100002\"", Sent(h, "postAisatsu")[0]);
			Assert.False(greeting.interactable);
		}
	}

	[Fact]
	public void License_ShowsOwnCard_AndSavesComment()
	{
		using (var h = new GameHarness("Menu"))
		{
			h.Frames(2);
			h.Find<Menu>().onLicenseButton();
			h.Do("scene License");
			Assert.True(h.Until(() => Sent(h, "getLicenseInfo").Count == 1));
			Assert.Contains("\"userId\":\"\"", Sent(h, "getLicenseInfo")[0]);
			var card = h.Find<License>();
			Assert.True(h.Until(() => Field<Text>(card, "userNameText").text == "トラッカー"));
			Field<InputField>(card, "commentInput").text = "安全運転で行きます";
			card.OnUpdateComment();
			Assert.True(h.Until(() => Field<Text>(card, "commentText").text == "安全運転で行きます"));
			Assert.Contains("安全運転で行きます", Sent(h, "updateLicenseMyComment")[0]);
		}
	}

	[Fact]
	public void PersonalChat_GutsRecoveryButtons_AndNewcomerCheerSent()
	{
		using (var h = new GameHarness("MyPage"))
		{
			var guts = game.common.window.WindowInstantiater.create(Prefab<GutsRecoveryManager>()).GetComponent<GutsRecoveryManager>();
			guts.setup(7);
			Assert.True(h.Until(() => Sent(h, "confGutsRecoveryState").Count == 1));
			Assert.Contains("\"scheduleId\":7", Sent(h, "confGutsRecoveryState")[0]);

			var cheer = game.common.window.WindowInstantiater.create(Prefab<NewComerCheerWindow>()).GetComponent<NewComerCheerWindow>();
			cheer.setup(7);
			Assert.True(h.Until(() => Field<Text>(cheer, "userName").text == "新人ドライバー"));
			cheer.onValueChanged("   ");
			Assert.False(Field<Button>(cheer, "sendButton").interactable);   // whitespace only keeps send off
			Field<InputField>(cheer, "inputField").text = "がんばって！";
			cheer.OnSendButton();
			Assert.True(h.Until(() => Sent(h, "postPersonalChat").Count == 1));
			Assert.Contains("100003", Sent(h, "postPersonalChat")[0]);
			Assert.Contains("がんばって！", Sent(h, "postPersonalChat")[0]);
		}
	}
}
