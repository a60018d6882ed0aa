// Scene arrangements of the scenario player and the first tutorial (what the ScenarioModeScene scene and the
// Resources/ScenarioMode/FirstTutorial prefab held beyond what the engine's wiring rules give).
using UnityEngine;

public static partial class Scenes
{
	static void ArrangeScenario(string scene)
	{
		if (scene != "ScenarioModeScene")
			return;
		// The serif boxes' lines (name, text, plain text, frames), deeper than the engine's placeholder depth.
		foreach (ScenarioModeSerifItem item in Object.FindObjectsOfType<ScenarioModeSerifItem>())
			foreach (string field in new[] { "characterSerif", "characterSerifPlain", "characterName", "serifFrameNormal", "serifFrameEmphasis", "serifFrameThought" })
				if (GetTutorialField(item, field) == null)
				{
					GameObject line = new GameObject(field);
					line.transform.SetParent(item.transform, false);
					SetTutorialField(item, field, field.StartsWith("serifFrame") ? (object)line : line.AddComponent<UnityEngine.UI.Text>());
				}
		// The tutorial prefab (loaded by the scenario when it starts; the engine keeps one prefab per path): each
		// screen is hidden until its command shows it, and the gacha shutter is a chain of four panels.
		GameObject prefab = Resources.Load<GameObject>("ScenarioMode/FirstTutorial");
		FirstTutorial tutorial = prefab.GetComponent<FirstTutorial>();
		foreach (Transform screen in tutorial.transform)
			screen.gameObject.SetActive(false);
		// The scripted battles' log steps, each a log the player taps once (Step1..StepN use steps[0..N-1]).
		TutorialBattle1 battle1 = tutorial.GetComponentInChildren<TutorialBattle1>(true);
		var steps1 = new TutorialBattle1.TutorialBattle1Step[3];
		for (int i = 0; i < steps1.Length; i++)
			steps1[i] = new TutorialBattle1.TutorialBattle1Step { step = TutorialStep(battle1.transform, i), subSteps = new[] { new TutorialBattle1.TutorialBattle1Step.SubStep { step = TutorialStep(battle1.transform, i).transform.GetChild(0).gameObject, waitForTap = true } } };
		SetTutorialField(battle1, "steps", steps1);
		TutorialBattle2 battle2 = tutorial.GetComponentInChildren<TutorialBattle2>(true);
		var steps2 = new TutorialBattle2.TutorialBattle2Step[10];
		for (int i = 0; i < steps2.Length; i++)
			steps2[i] = new TutorialBattle2.TutorialBattle2Step { step = TutorialStep(battle2.transform, i), subSteps = new[] { new TutorialBattle2.TutorialBattle2Step.SubStep { step = TutorialStep(battle2.transform, i).transform.GetChild(0).gameObject, waitForTap = true } } };
		SetTutorialField(battle2, "steps", steps2);
		// The tutorial garage's 3D view, which the truck is shown under (hidden with the garage).
		Transform garage = tutorial.transform.Find("tutorialGarage/garageScene");
		if (garage.Find("3D") == null)
			new GameObject("3D").transform.SetParent(garage, false);
		// The profile's name field, which shows what is typed on the profile's name text.
		Transform profile = tutorial.transform.Find("tutorialInputUserProfile");
		if (profile.Find("userNameInput") == null)
		{
			GameObject field = new GameObject("userNameInput");
			field.transform.SetParent(profile, false);
			field.AddComponent<UnityEngine.UI.InputField>().textComponent = (UnityEngine.UI.Text)GetTutorialField(profile.GetComponent<TutorialInputUserProfile>(), "userNameText");
		}
		// The persistent canvas's game UI (the navigation bar), which the tutorial battles hide by its path.
		Transform canvas = GameObject.Find("/PersistentObjects/UICanvas").transform;
		if (canvas.Find("GameUI") == null)
		{
			GameObject gameUI = new GameObject("GameUI");
			gameUI.transform.SetParent(canvas, false);
			canvas.Find("navigationBar").SetParent(gameUI.transform, false);
		}
		Transform shutter = tutorial.transform.Find("tutorialGachaScene/mShutter2");
		for (int i = 0; i < 4; i++)
			if (shutter.Find("Shutter0" + i) == null)
				new GameObject("Shutter0" + i).transform.SetParent(shutter, false);
	}

	// A battle's log step i (hidden until shown) with its one tap sub-step.
	static GameObject TutorialStep(Transform battle, int i)
	{
		Transform step = battle.Find("step" + i);
		if (step == null)
		{
			step = new GameObject("step" + i).transform;
			step.SetParent(battle, false);
			new GameObject("tap").transform.SetParent(step, false);
			step.gameObject.SetActive(false);
		}
		return step.gameObject;
	}

	static object GetTutorialField(object target, string field)
	{
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (f != null)
				return f.GetValue(target);
		}
		return null;
	}

	static void SetTutorialField(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}
}
