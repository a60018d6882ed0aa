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
			var serif = h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif").GetComponent<UnityEngine.UI.Text>();
			Assert.True(h.Until(() => serif.text.Contains("ガチャでパーツを")));

			h.Do("call /ScenarioModeScene/scenarioMode/guidanceA ScenarioModeGuidance OnNextSerif");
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

	// A new user's Splash: the tap opens MyPage and the first tutorial plays over it, holding on the agreement.
	static GameHarness NewUser()
	{
		var h = new GameHarness();
		h.Server.SetBody("userExists", "{\"result\":false}");
		Boot.LoadFirstScene("Splash");
		Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
		h.Do("call Splash Splash onTapScreen");
		Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene"), 60));
		Assert.True(h.Until(() => h.Obj("tutorialAgreement") != null && h.Obj("tutorialAgreement").activeInHierarchy));
		return h;
	}

	// A part of the tutorial's component prefab (its screens stay inactive until their command).
	static GameObject Tutorial(GameHarness h, string path)
	{
		return h.Find<FirstTutorial>().transform.Find(path).gameObject;
	}

	[Fact]
	public void FirstTutorial_NewUserAgreesWatchesTheOpeningAndChoosesSex()
	{
		using (var h = NewUser())
		{
			Assert.True(Loaded(h, "MyPage"));
			Assert.True(WaitSent(h, "getTutorialProgress"));
			// The agreement holds the scenario until the start button.
			h.Frames(30);
			Assert.Empty(Sent(h, "sendTutorialProgress"));
			h.Do("call tutorialAgreement TutorialAgreement OnStart");

			// The opening story plays while the tutorial files download, then waits for a tap on the screen.
			var story = Tutorial(h, "tutorialOpening/textArea");
			Assert.True(h.Until(() => story.transform.childCount == 2, 30));
			Assert.Contains("一人の新人", story.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
			Assert.True(h.Until(() => h.Obj("tapScreen").activeInHierarchy, 30));
			h.Do("press 10 10");
			h.Do("release");

			// Step 1 is recorded, the navigator speaks, then the sex choice shows.
			Assert.True(WaitSent(h, "sendTutorialProgress"));
			Assert.Contains("\"step\":1", Sent(h, "sendTutorialProgress")[0]);
			var serif = h.Obj("/ScenarioModeScene/scenarioMode/guidanceA/characterSerif").GetComponent<UnityEngine.UI.Text>();
			Assert.True(h.Until(() => serif.text.Contains("ようこそ")));
			h.Do("call /ScenarioModeScene/scenarioMode/guidanceA ScenarioModeGuidance OnNextSerif");
			Assert.True(h.Until(() => Tutorial(h, "tutorialChooseSex").activeInHierarchy));
		}
	}

	[Fact]
	public void FirstTutorial_ProfileRefusesAnEmptyOrTooLongName()
	{
		using (var h = NewUser())
		{
			// Straight to the name entry, by the scenario's own jump (as TutorialFinish jumps back to it).
			h.Do("call ScenarioModeScene ScenarioModeScene SetNextCommand UserNameInput");
			h.Do("call tutorialAgreement TutorialAgreement OnStart");
			var profile = Tutorial(h, "tutorialInputUserProfile");
			Assert.True(h.Until(() => profile.activeInHierarchy));
			h.Frames(5);

			h.Do("call /FirstTutorial/tutorialInputUserProfile TutorialInputUserProfile OnCommitUserName");
			h.Do("call /FirstTutorial/tutorialInputUserProfile/userNameText Text set_text 新人トラック野郎です");
			h.Do("call /FirstTutorial/tutorialInputUserProfile TutorialInputUserProfile OnCommitUserName");
			var boxes = profile.GetComponentsInChildren<MessageBox>(true).Select(b => b.transform.Find("messageText").GetComponent<UnityEngine.UI.Text>().text).ToList();
			Assert.Equal(2, boxes.Count);
			Assert.Equal("名前を入力してください。", boxes[0]);
			Assert.Contains("8文字以内", boxes[1]);
			h.Frames(30);
			Assert.Empty(Sent(h, "execTutorial"));
			// No prefecture chosen yet: the commit button stays disabled.
			Assert.False(profile.transform.Find("commitButtonController/button_").GetComponent<UnityEngine.UI.Button>().interactable);
		}
	}
}
