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
			var guidance = h.Obj("/ScenarioModeScene/scenarioMode/guidanceA");
			Assert.True(h.Until(() => guidance.activeInHierarchy));
			Assert.Contains("ガチャでパーツを", guidance.GetComponentsInChildren<UnityEngine.UI.Text>(true).Select(t => t.text).FirstOrDefault(t => t != null && t.Contains("ガチャ")) ?? "");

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

	[Fact]
	public void FirstTutorial_NewUserAgreesAndTheOpeningBegins()
	{
		using (var h = new GameHarness())
		{
			h.Server.SetBody("userExists", "{\"result\":false}");
			Boot.LoadFirstScene("Splash");
			Assert.True(WaitSent(h, "userExists"));
			Assert.True(h.Until(() => h.Obj("tapScreenButton") != null && h.Obj("tapScreenButton").activeInHierarchy));
			h.Do("call Splash Splash onTapScreen");
			Assert.True(h.Until(() => Loaded(h, "MyPage"), 60));
			Assert.True(h.Until(() => Loaded(h, "ScenarioModeScene")));
			Assert.True(WaitSent(h, "getTutorialProgress"));

			// The agreement holds the scenario until the start button.
			var agreement = h.Find<TutorialAgreement>();
			Assert.NotNull(agreement);
			h.Frames(30);
			Assert.Empty(Sent(h, "sendTutorialProgress"));
			h.Do("call tutorialAgreement TutorialAgreement OnStart");
			Assert.True(h.Until(() => h.Find<TutorialOpening>() != null && h.Find<TutorialOpening>().gameObject.activeInHierarchy));
		}
	}
}
