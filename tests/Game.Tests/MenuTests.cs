// Tests of the menu, settings, data migration, friends, license card and personal chat jobs and the rules their
// comments state, each started on its scene (or window) as the program opens it, against the server stand-in, through
// the scenes' buttons where they have them. Prefab fields that Unity's scene would fill are set to the game's own prefab
// (Resources.Load of its name).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class MenuTests
{
	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => System.Text.RegularExpressions.Regex.Unescape(c.paramsJson)).ToList();
	}

	static bool Shown(string text)
	{
		return EngineHost.AllObjects().Any(o => o.activeInHierarchy && o.GetComponent<Text>() != null && o.GetComponent<Text>().text == text);
	}

	[Fact]
	public void Menu_ShowsExchangeButtonsFromServer_AndOpensFriendsOnTheSearchTab()
	{
		using (var h = new GameHarness("Menu"))
		{
			Assert.True(h.Until(() => Sent(h, "getMenuInfo").Count == 1));
			h.Frames(10);
			var menu = h.Find<Menu>();
			Assert.True(Field<GameObject>(menu, "badgeButtonObj").activeSelf);
			Assert.False(Field<GameObject>(menu, "medalButtonObj").activeSelf);
			Assert.False(Field<GameObject>(menu, "debugButton").activeSelf);

			h.Do("tap friendButton");
			Assert.True(h.Until(() => Sent(h, "getFriendList").Count == 1));
			var friends = h.Find<Friends>();
			Assert.True(Field<GameObject>(friends, "searchFriendsTab").activeSelf);
			Assert.False(Field<GameObject>(friends, "myFriendsTab").activeSelf);
		}
	}

	[Fact]
	public void Menu_HelpOpensItsPage_LobiOpens_CacheClearShowsDone()
	{
		using (var h = new GameHarness("Menu"))
		{
			h.Frames(2);
			h.Do("tap Help");
			Assert.EndsWith("/Help/", h.Find<WebView>().url);
			int lobi = NativeUtils.LobiOpenCount;
			h.Do("tap Lobi");
			Assert.Equal(lobi + 1, NativeUtils.LobiOpenCount);
			h.Do("tap CacheClear");
			Assert.True(h.Obj("doneDialog").activeInHierarchy);
			Assert.False(h.Obj("CacheClear").activeInHierarchy);
		}
	}

	[Fact]
	public void Settings_ToggleOff_SavesPrefs_UploadsAndCancelsPush()
	{
		using (var h = new GameHarness("Setting"))
		{
			// The list scrolls once the screen's opening animation has played.
			Assert.True(h.Until(() => h.Find<Setting>() != null));
			Assert.False(h.Find<Setting>().scrollRect.vertical);
			Assert.True(h.Until(() => h.Find<Setting>().scrollRect.vertical));
			Assert.True(h.Until(() => h.Find<Setting>()?.noticeBattleBeforeCell?.enabled == true));   // the server's values are shown
			h.Frames(5);
			Assert.Empty(Sent(h, "setSettings"));   // showing the server's values uploads nothing
			NativeUtils.Instance.SetLocalPushSchedule(NativeUtils.PushType.SalaryPush, 3600, "給与");
			h.Do("tap noticeSalaryCell/offButton");
			Assert.True(h.Until(() => Sent(h, "setSettings").Count == 1));
			Assert.Contains("\"notice_salary\":0", Sent(h, "setSettings")[0]);
			Assert.Contains("\"notice_battle_before\":1", Sent(h, "setSettings")[0]);
			Assert.Equal(0, PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.SalaryPushKey, -1));
			Assert.DoesNotContain(NativeUtils.ScheduledLocalPushes, p => p.type == NativeUtils.PushType.SalaryPush);
		}
	}

	[Fact]
	public void Migration_RegisterShowsCode()
	{
		using (var h = new GameHarness("Menu"))
		{
			Assert.True(h.Until(() => h.Find<MigrationMenuPanel>() != null && Field<Text>(h.Find<MigrationMenuPanel>(), "buttonText").text == "ID/パスワード登録"));

			h.Do("tap MigrationMenuPanel");
			var set = h.Find<SetMigrationCode>();
			var get = h.Find<GetMigrationCode>();
			Assert.True(set.gameObject.activeSelf && !get.gameObject.activeSelf);
			h.Frames(3);
			// Nothing typed: the server refuses, its message shown; the panel stays.
			h.Do("tap setButton");
			Assert.True(h.Until(() => Shown("パスワードを入力してください")));
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
			h.Do("type migrationCode TRK100001");
			h.Do("type migrationPass road2024");
			h.Do("type mail driver@example.com");
			h.Do("tap setButton");
			Assert.True(h.Until(() => get.migrationCode.text == "TRK100001"));
			Assert.Contains("road2024", Sent(h, "setMigrationPass")[1]);
			Assert.Equal("road2024", get.password.text);
			// The panel's close brings the menu panel back, now offering the registered code.
			h.Do("tap getMigrationPanel/closeButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded Menu") == 2 && Runner.Find("MigrationMenuPanel", true) != null));
			Assert.True(h.Until(() => Field<Text>(h.Find<MigrationMenuPanel>(), "buttonText").text != "ID/パスワード登録"));
		}
	}

	// A MyPage banner whose link carries the "get_migration" command opens the Menu on the panel restoring another
	// device's data; a refused code keeps the player there, and the close button brings the menu back.
	[Fact]
	public void Migration_BannerOpensRestore_WrongCodeRefused_CloseReloadsMenu()
	{
		using (var h = new GameHarness("MyPage"))
		{
			Assert.True(h.Until(() => h.Obj("nodePrefab(Clone)#2") != null));
			h.Do("tap nodePrefab(Clone)#2");
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel", true) != null));
			Assert.False(h.Obj("MigrationMenuPanel").activeSelf);
			h.Do("type migrationId WRONG");
			h.Do("type migrationPass nope");
			h.Do("tap execButton");
			Assert.True(h.Until(() => Shown("IDまたはパスワードが違います")));
			h.Frames(30);
			Assert.DoesNotContain("[scene] loaded Splash", h.Logs);
			h.Do("tap ExecMigrationPanel/closeButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded Menu") == 2 && Runner.Find("MigrationMenuPanel", true) != null));
		}
	}

	// Opens the friends window from the home menu as the player does (the menu shows its friends button).
	static Friends OpenFriends(GameHarness h)
	{
		h.Server.SetBody("getNewArrived", "{\"showNew\":true,\"showPresent\":true,\"showEquipPoint\":false,\"showSalary\":false,\"showNotification\":true,"
			+ "\"showNotificationNew\":false,\"showDecoFriend\":true,\"countPresent\":2,\"countEquipPoint\":0,\"countDecoFriend\":1}");
		Assert.True(h.Until(() => Sent(h, "getNewArrived").Count >= 2));
		h.Do("tap buttonDecofriend");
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

			h.Do("tap acceptButton");
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
			Assert.True(h.Until(() => Sent(h, "acceptFriend").Count == 1));
			Assert.Contains("\"targetId\":\"100003\"", Sent(h, "acceptFriend")[0]);
			Assert.True(h.Until(() => Sent(h, "getFriendList").Count == 2));   // Dirty: the lists are fetched again
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");   // the accepted message closes
			// The lists follow: the accepted player is a friend now, the other request still waits.
			Assert.True(h.Until(() => Names(Field<GameObject>(friends, "myFriendsList")).Contains("新人ドライバー")));
			Assert.Equal(new[] { "相棒", "峠の女王", "新人ドライバー" }, Names(Field<GameObject>(friends, "myFriendsList")));
			Assert.Equal(new[] { "山道の虎" }, Names(Field<GameObject>(waiting, "friendsList")));

			h.Do("tap searchFriendsTabButton");
			h.Do("type userIdInput 100004");
			h.Do("tap userIdSerchButton");
			Assert.True(h.Until(() => FirstRow(search) != null));
			Assert.Contains("\"userId\":\"100004\"", Sent(h, "searchFriend")[0]);
			h.Do("tap offerButton");
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
			Assert.True(h.Until(() => Sent(h, "execOffer").Count == 1));
			Assert.Contains("100004", Sent(h, "execOffer")[0]);
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
			h.Do("tap " + friends.name + "/closeButton");
			h.Frames(2);
			Assert.Null(h.Find<Friends>());
		}
	}

	static string[] Names(GameObject list)
	{
		return list.GetComponentsInChildren<Friend>(true).Select(f => Field<Text>(f, "friendNameText").text).ToArray();
	}

	// An ID nobody has finds nobody (the search's "no result" panel); the close button goes back to the menu. A search by
	// name finds that player, whose avatar opens their own card.
	[Fact]
	public void FriendsTop_UnknownIdFindsNobody_SearchByNameOpensThatPlayersCard()
	{
		SearchFriends.clearLastFriendSearchParameter();   // as in a new run, no search is remembered
		using (var h = new GameHarness("Menu"))
		{
			h.Frames(2);
			h.Do("tap friendButton");
			Assert.True(h.Until(() => Runner.Find("userIdSerchButton", true) != null));
			h.Do("type userIdInput 999999");
			h.Do("tap userIdSerchButton");
			Assert.True(h.Until(() => Runner.Find("noFriendsSearchedByUserId", true) != null));
			h.Do("tap closeButton");
			Assert.True(h.Until(() => h.Logs.Count(l => l == "[scene] loaded Menu") == 2 && Runner.Find("friendButton", true) != null));

			h.Frames(2);
			h.Do("tap friendButton");
			Assert.True(h.Until(() => Runner.Find("serchButton", true) != null));
			h.Do("type userIdInput ");
			h.Do("type userNameInput 白い稲妻");
			h.Do("tap serchButton");
			Assert.True(h.Until(() => Names(Field<GameObject>(h.Find<SearchFriends>(), "friendsList")).SequenceEqual(new[] { "白い稲妻" })));
			Assert.Contains("\"name\":\"白い稲妻\"", Sent(h, "searchFriend")[1]);
			h.Do("tap searchFriends/friendsList/Friend(Clone)/avatarImage");
			Assert.True(h.Until(() => h.Find<License>() != null && Field<Text>(h.Find<License>(), "userNameText").text == "白い稲妻"));
			Assert.Contains("\"userId\":\"100010\"", Sent(h, "getLicenseInfo")[0]);
		}
	}

	[Fact]
	public void FriendsTop_ConditionSearch_SendsTheLevelPickedInThePicker()
	{
		using (var h = new GameHarness("FriendsTop"))
		{
			h.Frames(5);
			h.Do("tap searchFriendsTabButton");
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
			h.Do("tap denyButton");
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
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
			h.Do("tap pendingFriendsTabButton");
			int fetched = Sent(h, "getFriendList").Count;
			h.Do("tap cancelOfferButton");
			h.Do("tap messageBoxPrefab(Clone)/positive1Button");
			Assert.True(h.Until(() => Sent(h, "cancelFriendOffer").Count == 1 && pending.childCount == 1));
			Assert.Contains("100006", Sent(h, "cancelFriendOffer")[0]);
			// The lists fetched again keep it gone.
			Assert.True(h.Until(() => Sent(h, "getFriendList").Count > fetched));
			h.Frames(5);
			Assert.Equal(new[] { "港の鉄" }, Names(pending.gameObject));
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
			h.Do("tap myFriendsTabButton");
			h.Do("tap greetingButtonController");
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
			h.Do("tap licenseButton");
			Assert.True(h.Until(() => Sent(h, "getLicenseInfo").Count == 1));
			Assert.Contains("\"userId\":\"\"", Sent(h, "getLicenseInfo")[0]);
			var card = h.Find<License>();
			Assert.True(h.Until(() => Field<Text>(card, "userNameText").text == "トラッカー"));
			Assert.Equal("2/30", Field<Text>(card, "friendCountText").text);   // the friends list's two
			h.Do("type commentInput 安全運転で行きます");
			h.Do("tap commentEditButton");
			Assert.True(h.Until(() => Field<Text>(card, "commentText").text == "安全運転で行きます"));
			Assert.Contains("安全運転で行きます", Sent(h, "updateLicenseMyComment")[0]);
		}
	}
}
