// Stand-in for the Inspector wiring of the scenarios (Unity keeps ScenarioConfig assets referenced by the persistent
// objects), from the scenario XMLs shipped under Resources/Scenario/: the ScenarioModeController's config holds the
// first tutorial (the one it plays), the InterScenarioModeController's (made here when the persistent objects do not
// hold one) every other scenario; the area boss scenarios (AreaBossAttack_NN) fill the latter's per-area list. No area
// story scenarios ship, so the controller's area settings are empty. The ScenarioModeTest scene holds the same assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class ScenarioAssets
{
	const BindingFlags Field = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	const string FirstTutorial = "FirstTutorial";

	// The scenarios shipped with the game, by file name (the TextAsset's name is the scenario's name): the first
	// tutorial alone, or every other one.
	public static ScenarioConfig Config(bool firstTutorial)
	{
		var entries = new List<ScenarioConfigEntry>();
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Scenario");
		if (Directory.Exists(dir))
		{
			var files = Directory.GetFiles(dir, "*.xml");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				var asset = Resources.Load<TextAsset>("Scenario/" + Path.GetFileNameWithoutExtension(file));
				if (asset != null && (asset.name == FirstTutorial) == firstTutorial)
					entries.Add(new ScenarioConfigEntry { scenarioDataSource = asset });
			}
		}
		var config = new ScenarioConfig();
		config.name = "ScenarioConfig";
		config.entries = entries.ToArray();
		return config;
	}

	public static void Wire()
	{
		ScenarioConfig config = Config(false);
		var inter = InterScenarioModeController.GetScenarioModeController();
		if (inter == null)
		{
			var go = new GameObject("InterScenarioModeController");
			UnityEngine.Object.DontDestroyOnLoad(go);
			inter = go.AddComponent<InterScenarioModeController>();
		}
		typeof(InterScenarioModeController).GetField("scenarioConfig", Field).SetValue(inter, config);
		// The area boss scenarios, one per area in area order (area 1 = AreaBossAttack_01).
		var bossScenarios = new List<ScenarioConfigEntry>();
		for (int area = 1; config.FindEntry(string.Format("AreaBossAttack_{0:d2}", area)) != null; area++)
			bossScenarios.Add(config.FindEntry(string.Format("AreaBossAttack_{0:d2}", area)));
		typeof(InterScenarioModeController).GetField("areaBossAttackScenario", Field).SetValue(inter, bossScenarios.ToArray());
		var controller = ScenarioModeController.GetScenarioModeController();
		typeof(ScenarioModeController).GetField("scenarioConfig", Field).SetValue(controller, Config(true));
		typeof(ScenarioModeController).GetField("areaScenarioSettings", Field).SetValue(controller, new AreaScenarioSetting[0]);
	}

	// The scenario test scene's configs: the scenario mode's, the interrupting scenarios' and the area scenarios.
	public static void WireTest(ScenarioModeTest test)
	{
		var controller = ScenarioModeController.GetScenarioModeController();
		foreach (string field in new[] { "scenarioConfig", "areaScenarioSettings" })
			typeof(ScenarioModeTest).GetField(field, Field).SetValue(test, typeof(ScenarioModeController).GetField(field, Field).GetValue(controller));
		typeof(ScenarioModeTest).GetField("interScenarioConfig", Field).SetValue(test,
			typeof(InterScenarioModeController).GetField("scenarioConfig", Field).GetValue(InterScenarioModeController.GetScenarioModeController()));
	}
}
