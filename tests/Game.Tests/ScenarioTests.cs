// Tests of the scenario player (sub-tutorials played once over a screen and recorded with setSubTutorialState) and of
// the first tutorial a new user plays, each started from the game's own scenes against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenarioTests
{
	const string GachaNotSeen = "{\"subTutorialStates\":[{\"subTutorialId\":30,\"subTutorialName\":\"FirstGacha\",\"evaluate\":true,\"completed\":false}]}";

	static List<string> Sent(GameHarness h, string method)
	{
		lock (h.Server.Calls) return h.Server.Calls.Where(c => c.method == method).Select(c => c.paramsJson).ToList();
	}

	static bool WaitSent(GameHarness h, string method, int count = 1)
	{
		return h.Until(() => Sent(h, method).Count >= count);
	}

	static bool Loaded(GameHarness h, string scene, int times = 1)
	{
		lock (h.Logs) return h.Logs.Count(l => l == "[scene] loaded " + scene) >= times;
	}

	static bool Unloaded(GameHarness h, string scene)
	{
		lock (h.Logs) return h.Logs.Contains("[scene] unloaded " + scene);
	}

	// An existing user's Splash fetches the sub-tutorial states, as the program starts.
	static GameHarness ExistingUser(string states)
	{
		var h = new GameHarness();
		h.Server.SetBody("getSubTutorialState", states);
		Boot.LoadFirstScene("Splash");
		Assert.True(WaitSent(h, "getSubTutorialState"));
		h.Frames(5);
		return h;
	}

	[Fact]
	public void SubTutorial_PlaysOverTheScreenOnceAndIsRecorded()
	{
		using (var h = ExistingUser(GachaNotSeen))
		{
			h.Do("scene GachaTop");
			Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene")));
			Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif")?.GetComponent<UnityEngine.UI.Text>().text.Contains("ガチャでパーツを") == true));

			h.Do("tap guidanceA");
			Assert.True(WaitSent(h, "setSubTutorialState"));
			Assert.Contains("\"sub_tutorial_id\":30", Sent(h, "setSubTutorialState")[0]);
			Assert.True(h.Until(() => Unloaded(h, "ScenarioModeScene")));
			Assert.False(ScenarioModeController.getScenarioExecuting());

			// Completed now: a second visit does not play it again.
			h.Do("scene GachaTop");
			Assert.True(h.Until(() => Loaded(h, "GachaTop", 2)));
			h.Frames(30);
			Assert.False(Loaded(h, "ScenarioModeScene", 2));
			Assert.Single(Sent(h, "setSubTutorialState"));
		}
	}

	[Fact]
	public void SubTutorial_NotEvaluatedOrUnknown_CountsAsCompleted()
	{
		// Only an entry with evaluate set reports its completed flag; others, and names the server does not list,
		// are treated as done, so nothing plays and the callback still runs.
		using (var h = ExistingUser("{\"subTutorialStates\":[{\"subTutorialId\":30,\"subTutorialName\":\"FirstGacha\",\"evaluate\":false,\"completed\":false}]}"))
		{
			bool called = false;
			Assert.False(InterScenarioModeController.StartScenarioIfNotCompleted("FirstGacha", () => called = true));
			Assert.True(called);
			Assert.False(InterScenarioModeController.StartScenarioIfNotCompleted("NoSuchScenario", null));
			h.Frames(30);
			Assert.False(Loaded(h, "ScenarioModeScene"));
			Assert.Empty(Sent(h, "setSubTutorialState"));
		}
	}

	// A new user's Splash: after the tap's downloads the first tutorial plays over the title, holding on the agreement.
	static GameHarness NewUser()
	{
		// As in a new run, no scenario of an earlier test is still playing.
		ScenarioModeController.setScenarioExecuting(false);
		var h = new GameHarness("Splash", "newuser");
		Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
		h.Do("tap tapScreenButton");
		Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene"), 60));
		Assert.True(h.Until(() => h.Obj("tutorialAgreement") != null && h.Obj("tutorialAgreement").activeInHierarchy));
		return h;
	}

	// A part of the tutorial's component prefab (its screens stay inactive until their command).
	static GameObject Tutorial(GameHarness h, string path)
	{
		return h.Find<FirstTutorial>().transform.Find(path).gameObject;
	}

	static void Tap(GameHarness h)
	{
		h.Do("press 10 10");
		h.Do("release");
	}

	// The navigator's line (guidanceA or guidanceC) shows the text; the player reads on.
	static void ReadGuidance(GameHarness h, string guidance, string text)
	{
		GameObject serif = null;
		Assert.True(h.Until(() => (serif = h.Obj("/ScenarioModeScene/scenarioMode/" + guidance + "/characterSerif")) != null
			&& serif.GetComponent<UnityEngine.UI.Text>().text.Contains(text), 30));
		h.Do("tap " + guidance);
	}

	// A battle's log steps: each waits for a tap on the screen.
	static void TapSteps(GameHarness h, string battle, params int[] steps)
	{
		foreach (int i in steps)
		{
			var tap = Tutorial(h, battle + "/step" + i + "/tap");
			Assert.True(h.Until(() => tap.activeInHierarchy, 30));
			h.Frames(2);
			Tap(h);
		}
	}

	// Taps a button of the screen once the tutorial enables it.
	static void TapWhenEnabled(GameHarness h, string path)
	{
		var button = Tutorial(h, path).GetComponent<UnityEngine.UI.Button>();
		Assert.True(h.Until(() => button.enabled && button.gameObject.activeInHierarchy, 30));
		h.Do("tap /FirstTutorial/" + path);
	}

	// The agreement: the start button waits for the terms' checkbox.
	static void Agree(GameHarness h)
	{
		Assert.False(Tutorial(h, "tutorialAgreement/startButton").GetComponent<UnityEngine.UI.Button>().interactable);
		h.Do("tap agreementToggle");
		h.Do("tap tutorialAgreement/startButton");
	}

	static UnityEngine.UI.Button Button(GameHarness h, string name)
	{
		return Tutorial(h, "tutorialBattle2/" + name).GetComponent<UnityEngine.UI.Button>();
	}

	// A battle button the screen listens to only while it waits: tapped until the screen has taken the tap.
	static void TapUntilDone(GameHarness h, string name, System.Func<bool> done)
	{
		Assert.True(h.Until(() =>
		{
			if (Button(h, name).enabled && Button(h, name).gameObject.activeInHierarchy)
				h.Do("tap /FirstTutorial/tutorialBattle2/" + name);
			return done();
		}, 30));
	}

	[Fact]
	public void FirstTutorial_NewUserPlaysItThroughToMyPage()
	{
		using (var h = NewUser())
		{
			// It plays over the title, before MyPage opens.
			Assert.False(Loaded(h, "MyPage"));
			Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(WaitSent(h, "getTutorialProgress"));
			// The agreement holds the scenario until the start button.
			h.Frames(30);
			Assert.Empty(Sent(h, "sendTutorialProgress"));
			Agree(h);

			// The opening story plays while the tutorial files download (a tap shows a line at once), then waits for a
			// tap on the screen.
			var story = Tutorial(h, "tutorialOpening/textArea");
			Assert.True(h.Until(() => story.transform.childCount == 1, 30));
			h.Do("tap tutorialOpening");
			h.Frames(2);
			Assert.Equal(2, story.transform.childCount);
			Assert.Equal(1f, story.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().color.a);
			Assert.Contains("一人の新人", story.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
			Assert.True(h.Until(() => h.Obj("tapScreen").activeInHierarchy, 30));
			Tap(h);

			// Step 1 is recorded, the navigator speaks, then sex (confirmed in a box) and truck type are chosen.
			Assert.True(WaitSent(h, "sendTutorialProgress"));
			Assert.Contains("\"step\":1", Sent(h, "sendTutorialProgress")[0]);
			ReadGuidance(h, "guidanceA", "ようこそ");
			// Both avatars are built, then the loading panel gives way to the choice.
			Assert.True(h.Until(() => !Tutorial(h, "tutorialChooseSex/loadingPanel").activeSelf, 30));
			Assert.Equal(1, Tutorial(h, "tutorialChooseSex/femaleAvatarRoot").transform.childCount);
			h.Do("tap maleImage");
			h.Do("tap /FirstTutorial/tutorialChooseSex/uiCanvas/messageBoxPrefab(Clone)/positive1Button");
			Assert.True(h.Until(() => Tutorial(h, "tutorialChooseTruckType").activeInHierarchy));
			// Only the type recommended for the player (balance) shows its label.
			Assert.Equal(new[] { false, false, true }, new[] { "speedButton/prefferType1", "smartButton/prefferType2", "balanceButton/prefferType3" }
				.Select(label => Tutorial(h, "tutorialChooseTruckType/" + label).activeSelf).ToArray());
			h.Do("tap speedButton");

			// The first scripted battle: three log taps around one attack.
			ReadGuidance(h, "guidanceC", "チンピラ");
			TapSteps(h, "tutorialBattle1", 0, 1);
			TapWhenEnabled(h, "tutorialBattle1/attackButton");
			TapSteps(h, "tutorialBattle1", 2);

			// The first gacha: the banner's button, the shutter swiped up, the cards, a tap.
			ReadGuidance(h, "guidanceA", "パーツを手に入れて");
			TapWhenEnabled(h, "tutorialGacha/executeGachaButton");
			var gachaScene = Tutorial(h, "tutorialGachaScene");
			Assert.True(h.Until(() => gachaScene.activeInHierarchy, 30));
			h.Do("press 10 10");
			h.Frames(2);
			h.Do("move 10 2000");
			h.Frames(2);
			h.Do("release");
			Assert.True(h.Until(() => { Tap(h); return !gachaScene.activeInHierarchy; }, 30));

			// The drawn part is equipped in the garage, then the company room shows its leader.
			ReadGuidance(h, "guidanceC", "ガレージで装備");
			TapWhenEnabled(h, "tutorialMyPage/garageButton");
			var garage3D = Tutorial(h, "tutorialGarage/garageScene/3D");
			Assert.True(h.Until(() => garage3D.activeInHierarchy && garage3D.transform.childCount == 1, 30));
			TapWhenEnabled(h, "tutorialGarage/equipButton");
			ReadGuidance(h, "guidanceA", "ここが会社だ");

			// The second battle: log taps, the rampage, the golden rampage, the summoned girl, a last rampage.
			TapSteps(h, "tutorialBattle2", 0, 1, 2, 3, 4);
			TapUntilDone(h, "bakusouButton", () => !Button(h, "bakusouButton").enabled);
			TapUntilDone(h, "bakusouActionButton", () => !Tutorial(h, "tutorialBattle2/bakusouActionWindow").activeSelf);
			TapSteps(h, "tutorialBattle2", 5, 6);
			TapUntilDone(h, "ougonBakusouButton", () => !Button(h, "ougonBakusouButton").enabled);
			TapUntilDone(h, "ougonBakusouActionButton", () => !Tutorial(h, "tutorialBattle2/ougonBakusouActionWindow").activeSelf);
			TapSteps(h, "tutorialBattle2", 7);
			TapUntilDone(h, "summinGirlButton", () => !Button(h, "summinGirlButton").enabled);
			TapUntilDone(h, "summinGirlActionButton", () => !Tutorial(h, "tutorialBattle2/summinGirlActionWindow").activeSelf);
			TapSteps(h, "tutorialBattle2", 8, 9);
			Assert.True(h.Until(() => Button(h, "bakusouButton").enabled, 30));
			TapUntilDone(h, "bakusouButton", () => !Button(h, "bakusouButton").enabled);
			TapUntilDone(h, "bakusouActionButton2", () => !Tutorial(h, "tutorialBattle2/bakusouActionWindow2").activeSelf);

			// The profile: a name and a prefecture from the picker, confirmed, registers the user.
			var profile = Tutorial(h, "tutorialInputUserProfile");
			Assert.True(h.Until(() => profile.activeInHierarchy, 60));
			h.Frames(5);
			h.Do("tap selectPrefectureButton");
			h.Do("tap 東京都");
			h.Do("tap okButton");
			Assert.Equal("東京都", h.Obj("selectPrefectureButton").GetComponentInChildren<UnityEngine.UI.Text>().text);
			h.Do("type userNameInput 新人野郎");
			h.Do("tap tutorialInputUserProfile/commitButtonController");
			h.Do("tap /FirstTutorial/tutorialInputUserProfile/uiCanvas/messageBoxPrefab(Clone)/positive1Button");
			Assert.True(WaitSent(h, "execTutorial"));
			var registered = System.Text.Json.Nodes.JsonNode.Parse(Sent(h, "execTutorial")[0])["body"];
			Assert.Equal("新人野郎", (string)registered["name"]);
			Assert.Equal(13, (int)registered["prefecture"]);
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, Sent(h, "sendTutorialProgress").Select(p => int.Parse(System.Text.RegularExpressions.Regex.Match(p, "\"step\":(\\d+)").Groups[1].Value)));

			// The boss greets the player by the new name; then the title goes on to MyPage.
			Assert.True(h.Until(() => h.Obj("/ScenarioModeScene/scenarioMode/characters/serifBottom/currentSerif/characterSerif")?.GetComponent<UnityEngine.UI.Text>().text.Contains("新人野郎、よく走った") == true));
			h.Do("tap serifBottom");
			Assert.True(h.Until(() => Unloaded(h, "ScenarioModeScene") && Loaded(h, "MyPage") && Unloaded(h, "Splash"), 30));
			// The tutorial's garage rebuilt the user's truck; the user's avatar drives it again.
			Transform seat = null;
			Assert.True(h.Until(() => TruckManager.GetBuildStatus(TruckManager.TruckType.UserTruck) == TruckManager.TruckBuildStatus.Ready
				&& (seat = TruckManager.GetTruckPartsRefs(TruckManager.TruckType.UserTruck).pivots.avatar.transform).Find("UserAvatar") != null, 30));
			Assert.True(seat.Find("UserAvatar").gameObject.activeInHierarchy);
			// The after-tutorial scenario is still pending: it plays over the new MyPage once its popups close.
			Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene", 2), 30));
		}
	}

	[Fact]
	public void FirstTutorial_ProfileRefusesAnEmptyOrTooLongName()
	{
		using (var h = NewUser())
		{
			// Straight to the name entry, by the scenario's own jump (as TutorialFinish jumps back to it).
			h.Do("call ScenarioModeScene ScenarioModeScene SetNextCommand UserNameInput");
			Agree(h);
			var profile = Tutorial(h, "tutorialInputUserProfile");
			// The screen starts once the tutorial's progress has loaded.
			Assert.True(h.Until(() => profile.activeInHierarchy && GameHarness.Field<bool>(h.Find<FirstTutorial>(), "progressLoaded")));
			h.Frames(5);
			// No prefecture chosen yet: the commit button stays disabled.
			Assert.False(profile.transform.Find("commitButtonController/button_").GetComponent<UnityEngine.UI.Button>().interactable);
			h.Do("tap selectPrefectureButton");
			h.Do("tap 東京都");
			h.Do("tap okButton");

			h.Do("tap tutorialInputUserProfile/commitButtonController");
			h.Do("type userNameInput 新人トラック野郎です");
			h.Do("tap tutorialInputUserProfile/commitButtonController");
			var boxes = profile.GetComponentsInChildren<MessageBox>(true).Select(b => b.transform.Find("messageText").GetComponent<UnityEngine.UI.Text>().text).ToList();
			Assert.Equal(2, boxes.Count);
			Assert.Equal("名前を入力してください。", boxes[0]);
			Assert.Contains("8文字以内", boxes[1]);
			h.Frames(30);
			Assert.Empty(Sent(h, "execTutorial"));
		}
	}

	// The agreement sits over the title: its terms open their page, and the restore panel, closed, leaves the agreement,
	// from which the tutorial goes on.
	[Fact]
	public void FirstTutorial_AgreementOverTheTitle_TermsAndRestorePanelCloseBackToIt()
	{
		using (var h = NewUser())
		{
			Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			h.Do("tap eulaButton");
			Assert.EndsWith("/Eula/", h.Find<WebView>().url);
			h.Do("tap migrationButton");
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel", true) != null));
			h.Do("tap ExecMigrationPanel/closeButton");
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel", true) == null));
			h.Frames(10);
			Assert.False(Loaded(h, "Menu"));
			Assert.True(h.Obj("tutorialAgreement").activeInHierarchy);
			Agree(h);
			Assert.True(h.Until(() => Tutorial(h, "tutorialOpening").activeInHierarchy));
		}
	}

	// Closing the agreement aborts the tutorial, which does not count as completed: the title comes back (not MyPage), and
	// its tap plays the tutorial again.
	[Fact]
	public void FirstTutorial_AgreementClosed_TitleComesBack_TutorialStartsOver()
	{
		using (var h = NewUser())
		{
			h.Do("tap tutorialAgreement/closeButton");
			Assert.True(h.Until(() => Loaded(h, "Splash", 2) && Runner.Find("tapScreenButton", true) != null, 30));
			h.Frames(30);
			Assert.False(Loaded(h, "MyPage"));
			Assert.DoesNotContain(h.Logs, l => l.Contains("ignored, a scene change is running"));
			h.Do("tap tapScreenButton");
			Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene", 2) && Runner.Find("tutorialAgreement", true) != null, 60));
			Assert.False(Loaded(h, "MyPage"));
		}
	}

	// The agreement's migration button opens the panel restoring another device's data; a restore turns the first
	// tutorial off and, once its message is closed, starts again from the title.
	[Fact]
	public void FirstTutorial_AgreementRestoresAnotherDevicesData()
	{
		using (var h = NewUser())
		{
			h.Do("tap migrationButton");
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel", true) != null));
			h.Frames(2);
			// A wrong password is refused with the server's message, and the player stays on the panel.
			h.Do("type migrationId TRK100001");
			h.Do("type migrationPass nope");
			h.Do("tap execButton");
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel/messageBoxPrefab(Clone)", true)?.transform.Find("messageText").GetComponent<UnityEngine.UI.Text>().text == "IDまたはパスワードが違います"));
			h.Do("tap ExecMigrationPanel/messageBoxPrefab(Clone)/positive1Button");
			h.Frames(5);
			h.Do("type migrationPass road2024");
			h.Do("tap execButton");
			Assert.True(WaitSent(h, "execDataMigration", 2));
			Assert.Contains("TRK100001", Sent(h, "execDataMigration")[1]);
			Assert.Contains("road2024", Sent(h, "execDataMigration")[1]);
			Assert.True(h.Until(() => Runner.Find("ExecMigrationPanel/messageBoxPrefab(Clone)/positive1Button", true) != null));
			Assert.True(h.Obj("navigationBar").activeSelf);   // the first tutorial's mode is off
			h.Do("tap ExecMigrationPanel/messageBoxPrefab(Clone)/positive1Button");
			Assert.True(h.Until(() => Loaded(h, "Splash", 2), 30));
			// The restored user exists: the title's tap goes to MyPage, with no tutorial.
			Assert.True(h.Until(() => Runner.Find("tapScreenButton", true) != null, 30));
			h.Do("tap tapScreenButton");
			Assert.True(h.Until(() => Loaded(h, "MyPage") && Unloaded(h, "Splash"), 30));
			Assert.False(Loaded(h, "ScenarioModeScene", 2));
		}
	}
}
