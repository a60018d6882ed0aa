// Scene arrangements of the scenario player and the first tutorial (what the ScenarioModeScene scene and the
// Resources/ScenarioMode/FirstTutorial prefab held beyond what the engine's wiring rules give).
using UnityEngine;

public static partial class Scenes
{
	static void ArrangeScenario(string scene)
	{
		if (scene != "ScenarioModeScene")
			return;
		// The tutorial prefab (loaded by the scenario when it starts; the engine keeps one prefab per path): each
		// screen is hidden until its command shows it, and the gacha shutter is a chain of four panels.
		GameObject prefab = Resources.Load<GameObject>("ScenarioMode/FirstTutorial");
		FirstTutorial tutorial = prefab.GetComponent<FirstTutorial>();
		foreach (Transform screen in tutorial.transform)
			screen.gameObject.SetActive(false);
		Transform shutter = tutorial.transform.Find("tutorialGachaScene/mShutter2");
		for (int i = 0; i < 4; i++)
			if (shutter.Find("Shutter0" + i) == null)
				new GameObject("Shutter0" + i).transform.SetParent(shutter, false);
	}
}
