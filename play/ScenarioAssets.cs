// Stand-in for the Inspector wiring of the scenarios (Unity keeps a ScenarioConfig asset referenced by the persistent
// objects): one ScenarioConfig with an entry for each scenario XML shipped under Resources/Scenario/, set on the
// InterScenarioModeController object (made here when the persistent objects do not hold one) and on the
// ScenarioModeController; the area boss scenarios (AreaBossAttack_NN) fill the controller's per-area list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class ScenarioAssets
{
	const BindingFlags Field = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	// Every scenario shipped with the game, by file name (the TextAsset's name is the scenario's name).
	public static ScenarioConfig Config()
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
				if (asset != null)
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
		ScenarioConfig config = Config();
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
		typeof(ScenarioModeController).GetField("scenarioConfig", Field).SetValue(controller, config);
	}
}
