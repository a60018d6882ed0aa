// Tests of the company battle (Battle scene), its guts recovery window, the rookie cheer and the personal chat on a
// license card, and the rules their code states, driven through the scenes' buttons (play/ScenesBattle.cs) against the
// server stand-in's shipped answers.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class BattleTests
{
	static string TextOf(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	static string Hp(string side, int i)
	{
		return TextOf("/BattleManager/" + side + i + "/truckHud/hpText");
	}

	// The Battle scene as the player opens it: BattleStatus queues the match, its battle button loads the scene.
	static GameHarness OpenBattle()
	{
		var h = new GameHarness("BattleStatus");
		Assert.True(h.Until(() => h.Obj("battleButton") != null && h.Obj("battleButton").activeInHierarchy));
		h.Do("tap battleButton");
		Assert.True(h.WaitSent("getBattleInfo"));
		Assert.True(h.Until(() => GameObject.Find("/BattleManager/gutsText")?.GetComponent<Text>().text == "20/100"));
		return h;
	}

	static GutsRecoveryManager Recovery()
	{
		return Object.FindObjectsOfType<GutsRecoveryManager>().FirstOrDefault(w => w.gameObject.activeInHierarchy && w.transform.parent != null);
	}

	// Spends the guts with the two shipped attacks; the next attack opens the guts recovery window.
	static void SpendGuts(GameHarness h)
	{
		int sent = h.Sent("executeBattleAttack").Count;
		h.Do("tap attackButton");
		Assert.True(h.Until(() => TextOf("/BattleManager/gutsText") == "10/100"));
		h.Do("tap skillAttackButton");
		Assert.True(h.Until(() => TextOf("/BattleManager/gutsText") == "0/100"));
		h.Do("tap attackButton");
		Assert.True(h.Until(() => Recovery() != null));
		Assert.Equal(sent + 2, h.Sent("executeBattleAttack").Count);
		Assert.True(h.Until(() => h.Obj("rookieCheerButton/button_")?.GetComponent<Button>().interactable == true));
	}

	[Fact]
	public void Battle_ShowsBothCompanies_AttacksAndSecretChangeTheHuds_ThenGutsRunOut()
	{
		using (var h = OpenBattle())
		{
			Assert.Contains("\"schedule_id\":9001", h.Sent("getBattleInfo")[0]);   // the match BattleStatus queued
			Assert.Equal("峠運送", TextOf("/BattleManager/battleStatusView/companyNameText"));
			Assert.Equal("湾岸急便", TextOf("/BattleManager/battleStatusView/enemyCompanyNameText"));
			Assert.Equal("トラッカー", TextOf("/BattleManager/allyPlayers0/truckHud/nameText"));
			Assert.Equal("夜行便の鷹", TextOf("/BattleManager/enemyPlayers1/truckHud/nameText"));
			Assert.Equal("3000", Hp("enemyPlayers", 0));
			Assert.Null(GameObject.Find("/BattleManager/allyPlayers2"));   // two trucks a side: the other slots are hidden

			// The gauge dragged to 60 of its 100 goes with the attack.
			h.Do("press 0 0 attackGauge");
			h.Do("move 60 0");
			h.Do("release");
			h.Do("tap attackButton");
			Assert.True(h.Until(() => Hp("enemyPlayers", 0) == "2500"));
			Assert.Contains("\"ex_type\":0", h.Sent("executeBattleAttack")[0]);
			Assert.Contains("\"atk_gauge\":60", h.Sent("executeBattleAttack")[0]);
			Assert.Equal("500", TextOf("/BattleManager/battleStatusView/givenDamageText"));
			Assert.NotNull(GameObject.Find("/BattleManager/enemyPlayers0/HitEffect(Clone)"));
			h.Do("tap skillAttackButton");
			Assert.True(h.Until(() => Hp("enemyPlayers", 0) == "1700"));
			Assert.Contains("\"ex_type\":1", h.Sent("executeBattleAttack")[1]);
			Assert.Equal("2000", Hp("allyPlayers", 1));
			Assert.Equal("500", TextOf("/BattleManager/battleStatusView/receivedDamageText"));

			// The document: the rival's second truck is bound, ours are shielded, and it is used up.
			h.Do("tap secretsButton");
			Assert.True(h.Until(() => GameObject.Find("/BattleManager/enemyPlayers1/truckHud/bindLimitText")?.GetComponent<Text>().text == "3"));
			Assert.Contains("\"schedule_id\":9001", h.Sent("executeBattleSecrets")[0]);
			Assert.NotNull(GameObject.Find("/BattleManager/allyPlayers0/BarrierEffect(Clone)"));
			Assert.False(h.Obj("secretsButton").GetComponent<Button>().interactable);

			// No guts left: the attack is not sent; the recovery window asks which ways this match allows.
			h.Do("tap attackButton");
			Assert.True(h.Until(() => Recovery() != null));
			Assert.Equal(2, h.Sent("executeBattleAttack").Count);
			Assert.True(h.WaitSent("confGutsRecoveryState"));
			Assert.Contains("\"scheduleId\":9001", h.Sent("confGutsRecoveryState")[0]);
			h.Do("tap attackButton");
			h.Frames(5);
			Assert.Single(Object.FindObjectsOfType<GutsRecoveryManager>().Where(w => w.transform.parent != null));   // one window at a time
		}
	}

	[Fact]
	public void Battle_CancelledAttackKeepsTheScreen_AndAnEndedBattleSendsNothing()
	{
		using (var h = new GameHarness())
		{
			h.Server.SetBody("executeBattleAttack", Shipped("executeBattleAttack").Replace("\"cancelFlag\": false", "\"cancelFlag\": true"));
			Boot.LoadFirstScene("Battle");
			Assert.True(h.Until(() => GameObject.Find("/BattleManager/gutsText")?.GetComponent<Text>().text == "20/100"));
			h.Do("tap attackButton");
			Assert.True(h.WaitSent("executeBattleAttack"));
			h.Frames(10);
			Assert.Equal("20/100", TextOf("/BattleManager/gutsText"));
			Assert.Equal("3000", Hp("enemyPlayers", 0));

			h.Server.SetBody("getBattleInfo", Shipped("getBattleInfo").Replace("\"now_battle_flg\": true", "\"now_battle_flg\": false"));
			h.Do("scene Battle");
			Assert.True(h.WaitSent("getBattleInfo", 2));
			h.Frames(10);
			h.Do("tap attackButton");
			h.Frames(10);
			Assert.Single(h.Sent("executeBattleAttack"));
		}
	}

	[Fact]
	public void GutsRecovery_CheersTwoNewcomers_RefusesAnEmptyMessage_AndGutsComeBack()
	{
		using (var h = OpenBattle())
		{
			SpendGuts(h);
			h.Do("tap rookieCheerButton");
			Assert.True(h.Until(() => h.Obj("newComerCheerWindowPrefab(Clone)/userName")?.GetComponent<Text>().text == "新人ドライバー"));
			// Nothing typed, or only spaces: the send button stays off.
			h.Do("tap sendButton");
			h.Do("type inputField    ");
			h.Do("tap sendButton");
			Assert.Empty(h.Sent("postPersonalChat"));
			h.Do("type inputField がんばって！");
			h.Do("tap sendButton");
			Assert.True(h.WaitSent("postPersonalChat"));
			string post = Regex.Unescape(h.Sent("postPersonalChat")[0]);
			Assert.Contains("\"userId\":\"100003\"", post);
			Assert.Contains("がんばって！", post);
			Assert.Contains("\"scheduleId\":9001", post);
			Assert.True(h.Until(() => h.Obj("messageBoxPrefab(Clone)/negativeButton") != null));
			h.Do("tap messageBoxPrefab(Clone)/negativeButton");
			// The cheer window closes and the battle is read again with the guts the cheer brought.
			Assert.True(h.Until(() => TextOf("/BattleManager/gutsText") == "50/100"));
			Assert.True(h.Until(() => h.Obj("newComerCheerWindowPrefab(Clone)") == null));

			h.Do("tap rookieCheerButton");
			Assert.True(h.Until(() => h.Obj("newComerCheerWindowPrefab(Clone)/userName")?.GetComponent<Text>().text == "見習いドライバー"));
			h.Do("type inputField 応援してます");
			h.Do("tap sendButton");
			Assert.True(h.WaitSent("postPersonalChat", 2));
			Assert.Contains("\"userId\":\"100004\"", h.Sent("postPersonalChat")[1]);
			Assert.True(h.Until(() => h.Obj("messageBoxPrefab(Clone)/negativeButton") != null));
			h.Do("tap messageBoxPrefab(Clone)/negativeButton");
			Assert.True(h.Until(() => TextOf("/BattleManager/gutsText") == "100/100"));
			h.Do("tap closeButton");
			Assert.True(h.Until(() => Recovery() == null));
		}
	}

	[Fact]
	public void GutsRecovery_ButtonsLeadWhereTheirNamesSay_OnlyWhatTheServerAllowsIsEnabled()
	{
		using (var h = OpenBattle())
		{
			SpendGuts(h);
			h.Do("tap salaryButton");
			Assert.True(h.Until(() => h.Obj("messageBoxPrefab(Clone)/negativeButton") != null));
			h.Do("tap messageBoxPrefab(Clone)/negativeButton");   // the confirmation's 閉じる opens the salary window
			Assert.True(h.WaitSent("getSalary"));
			// Back in the battle without guts, the first attack opens the window again.
			h.Server.SetBody("getBattleInfo", Shipped("getBattleInfo").Replace("\"guts\": 20", "\"guts\": 0"));
			foreach (var (button, scene) in new[] { ("workButton", "AreaRouteSelect"), ("sideBizButton", "SideBiz"), ("chatButton", "CompanyChat"), ("crystalbutton", "ItemShop") })
			{
				h.Do("tap " + button);
				Assert.True(h.Until(() => h.Logs.Contains("[scene] loaded " + scene)), scene);
				h.Frames(10);   // the fade's end
				h.Do("scene Battle");
				Assert.True(h.Until(() => GameObject.Find("/BattleManager/gutsText")?.GetComponent<Text>().text == "0/100"));
				h.Do("tap attackButton");
				Assert.True(h.Until(() => h.Obj("rookieCheerButton/button_")?.GetComponent<Button>().interactable == true));
			}

			// The server allows none of the three: they stay off; the crystal shop is always there.
			h.Server.SetBody("confGutsRecoveryState", "{\"isEnableSalary\":false,\"isEnableChat\":false,\"isEnableNewComerCheer\":false}");
			h.Do("tap closeButton");
			Assert.True(h.Until(() => Recovery() == null));
			int asked = h.Sent("confGutsRecoveryState").Count;
			h.Do("tap attackButton");
			Assert.True(h.WaitSent("confGutsRecoveryState", asked + 1));
			h.Frames(10);
			foreach (string button in new[] { "salaryButton", "rookieCheerButton", "chatButton" })
				Assert.False(h.Obj(button + "/button_").GetComponent<Button>().interactable, button);
			Assert.True(h.Obj("crystalbutton/button_").GetComponent<Button>().interactable);
		}
	}

	[Fact]
	public void PersonalChat_PostedFromAnotherPlayersLicenseCard()
	{
		using (var h = new GameHarness("FriendsTop"))
		{
			Assert.True(h.Until(() => h.Obj("myFriendsTabButton") != null));
			h.Do("tap myFriendsTabButton");
			Assert.True(h.Until(() => h.Obj("Friend(Clone)/avatarImage") != null));
			h.Do("tap Friend(Clone)/avatarImage");
			Assert.True(h.Until(() => h.Obj("personalChat/postButton") != null && TextOf("/License/userNameText") == "相棒"));
			Assert.Contains("\"userId\":\"100002\"", h.Sent("getLicenseInfo")[0]);
			GameObject check = Object.FindObjectOfType<PostPersonalChatController>().transform.Find("checkWindow").gameObject;
			Assert.False(check.activeSelf);
			h.Do("type personalChat/inputField またバトルで！");
			h.Do("tap postButton");
			Assert.True(h.WaitSent("postPersonalChat"));
			Assert.Contains("またバトルで！", Regex.Unescape(h.Sent("postPersonalChat")[0]));
			Assert.Contains("\"userId\":\"100002\"", h.Sent("postPersonalChat")[0]);
			Assert.True(h.Until(() => check.activeSelf));
			h.Do("tap okButton");
			Assert.False(check.activeSelf);
		}
	}
}
