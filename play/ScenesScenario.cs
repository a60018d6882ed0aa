// Scene arrangements of the scenario player, the scenario test scene and the first tutorial (what the ScenarioModeScene
// and ScenarioModeTest scenes and the Resources/ScenarioMode/FirstTutorial prefab held beyond what the engine's wiring
// rules give), including the tutorial screens' and the navigator window's and line bands' On Click entries.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeScenario(string scene)
	{
		if (scene == "ScenarioModeTest")
		{
			// The test scene's scenario assets; its play button is a prefab (a button with its label), copied for each
			// scenario.
			ScenarioModeTest test = Object.FindObjectOfType<ScenarioModeTest>();
			ScenarioAssets.WireTest(test);
			Object.DestroyImmediate((GameObject)Field(test, "scenarioPlayButton"));
			GameObject button = Resources.Load<GameObject>("scenarioPlayButton");
			if (button.GetComponents<Button>().Length == 0)
			{
				Own(button, null);
				new GameObject("Text", typeof(Text)).transform.SetParent(button.transform, false);
			}
			SetField(test, "scenarioPlayButton", button);
		}
		if (scene != "ScenarioModeScene")
			return;
		// The serif boxes' lines (name, text, plain text, frames), deeper than the engine's placeholder depth.
		foreach (ScenarioModeSerifItem item in Object.FindObjectsOfType<ScenarioModeSerifItem>())
			foreach (string field in new[] { "characterSerif", "characterSerifPlain", "characterName", "serifFrameNormal", "serifFrameEmphasis", "serifFrameThought" })
				if (Field(item, field) == null)
				{
					GameObject line = new GameObject(field);
					line.transform.SetParent(item.transform, false);
					SetField(item, field, field.StartsWith("serifFrame") ? (object)line : line.AddComponent<Text>());
				}
		// A tap on the navigator's window or on a line band shows the next line. The windows and the characters' panel
		// are hidden until their command shows them.
		ScenarioMode mode = Object.FindObjectOfType<ScenarioModeScene>().scenarioMode;
		foreach (string field in new[] { "guidanceA", "guidanceC" })
		{
			var guidance = (ScenarioModeGuidance)Field(mode, field);
			Own(guidance.gameObject, guidance.OnNextSerif);
			guidance.gameObject.SetActive(false);
		}
		// The area story and the guidance icons are hidden until their commands; a tap on the story shows its line at once,
		// one on the icons lets the scenario end.
		var story = (AreaScenario)Field(mode, "areaScenario");
		Own(story.gameObject, story.onTap);
		story.gameObject.SetActive(false);
		var icons = (ScenarioModeShowGuidanceIcon)Field(mode, "showGuidanceIcon");
		Own(icons.gameObject, icons.onTap);
		icons.gameObject.SetActive(false);
		var characters = (ScenarioModeCharacters)Field(mode, "characters");
		characters.gameObject.SetActive(false);
		foreach (string field in new[] { "serifAbove", "serifBottom" })
		{
			var band = (ScenarioModeSerif)Field(characters, field);
			Own(band.gameObject, band.OnNextSerif);
		}
		// The persistent canvas's game UI (the navigation bar), which the tutorial battles hide by its path.
		Transform canvas = GameObject.Find("/PersistentObjects/UICanvas").transform;
		if (canvas.Find("GameUI") == null)
		{
			GameObject gameUI = new GameObject("GameUI");
			gameUI.transform.SetParent(canvas, false);
			canvas.Find("navigationBar").SetParent(gameUI.transform, false);
		}
	}

	// The tutorial's component prefab (loaded by the scenario when it starts; the engine keeps one prefab per path).
	static void ArrangeTutorialPrefab(GameObject prefab)
	{
		// The after-tutorial scenario's work button, shown by its command, lets the scenario go on.
		foreach (AfterTutorial after in prefab.GetComponents<AfterTutorial>())
		{
			var work = (Button)Field(after, "workButton");
			work.onClick.AddPersistentListener((UnityAction)after.OnWorkButtonClick);
			work.gameObject.SetActive(false);
		}
		foreach (FirstTutorial tutorial in prefab.GetComponents<FirstTutorial>())
		{
			// Each screen is hidden until its command shows it.
			foreach (Transform screen in tutorial.transform)
				screen.gameObject.SetActive(false);
			// The scripted battles' log steps, each a log the player taps once (Step1..StepN use steps[0..N-1]).
			TutorialBattle1 battle1 = tutorial.GetComponentInChildren<TutorialBattle1>(true);
			var steps1 = new TutorialBattle1.TutorialBattle1Step[3];
			for (int i = 0; i < steps1.Length; i++)
				steps1[i] = new TutorialBattle1.TutorialBattle1Step { step = TutorialStep(battle1.transform, i), subSteps = new[] { new TutorialBattle1.TutorialBattle1Step.SubStep { step = TutorialStep(battle1.transform, i).transform.GetChild(0).gameObject, waitForTap = true } } };
			SetField(battle1, "steps", steps1);
			TutorialBattle2 battle2 = tutorial.GetComponentInChildren<TutorialBattle2>(true);
			var steps2 = new TutorialBattle2.TutorialBattle2Step[10];
			for (int i = 0; i < steps2.Length; i++)
				steps2[i] = new TutorialBattle2.TutorialBattle2Step { step = TutorialStep(battle2.transform, i), subSteps = new[] { new TutorialBattle2.TutorialBattle2Step.SubStep { step = TutorialStep(battle2.transform, i).transform.GetChild(0).gameObject, waitForTap = true } } };
			SetField(battle2, "steps", steps2);
			// The tutorial garage's 3D view, which the truck is shown under (hidden with the garage).
			new GameObject("3D").transform.SetParent(tutorial.transform.Find("tutorialGarage/garageScene"), false);
			// The profile's name field, which shows what is typed on the profile's name text.
			Transform profile = tutorial.transform.Find("tutorialInputUserProfile");
			GameObject field = new GameObject("userNameInput");
			field.transform.SetParent(profile, false);
			field.AddComponent<InputField>().textComponent = (Text)Field(profile.GetComponent<TutorialInputUserProfile>(), "userNameText");
			// The gacha shutter is a chain of four panels.
			Transform shutter = tutorial.transform.Find("tutorialGachaScene/mShutter2");
			for (int i = 0; i < 4; i++)
				new GameObject("Shutter0" + i).transform.SetParent(shutter, false);
			TutorialButtons(tutorial);
		}
	}

	// The screens' buttons and their On Click entries: the agreement's checkbox, start, terms, close and data migration,
	// the opening's tap, the sex and truck-type choices, the first battle's attack, the gacha, garage and equip buttons,
	// the profile's commit and the finish.
	static void TutorialButtons(FirstTutorial tutorial)
	{
		var agreement = tutorial.GetComponentInChildren<TutorialAgreement>(true);
		var toggle = (Toggle)Field(agreement, "agreementToggle");
		toggle.isOn = false;
		toggle.onValueChanged.AddPersistentListener((UnityAction)agreement.onAgreement);
		var start = (Button)Field(agreement, "startButton");
		start.interactable = false;
		start.onClick.AddPersistentListener((UnityAction)agreement.OnStart);
		((Image)Field(agreement, "startButtonBackground")).gameObject.SetActive(false);
		GameObject migration = MigrationPanel(agreement.transform, null);
		((Button)Field(agreement, "migrationButton")).onClick.AddPersistentListener((UnityAction<bool>)migration.SetActive, true);
		// The terms' button (the page under the web address) and the close button.
		SetField(agreement, "eulaUrl", "/Eula/");
		UiButton(agreement.transform, "eulaButton", "利用規約").onClick.AddPersistentListener((UnityAction)agreement.onViewEula);
		UiButton(agreement.transform, "closeButton", "").onClick.AddPersistentListener((UnityAction)agreement.OnClose);
		// The opening's story lines fade in from clear; a tap on the story shows its line at once.
		var opening = tutorial.GetComponentInChildren<TutorialOpening>(true);
		((GameObject)Field(opening, "textPrefab")).AddComponent<Text>().color = new Color(1f, 1f, 1f, 0f);
		Own(opening.gameObject, opening.onTap);

		var sex = tutorial.GetComponentInChildren<TutorialChooseSex>(true);
		Own(((Image)Field(sex, "maleImage")).gameObject, sex.OnMaleChoosed);
		Own(((Image)Field(sex, "femaleImage")).gameObject, sex.OnFemaleChoosed);
		// The truck types' buttons: speed, smart, balance.
		var type = tutorial.GetComponentInChildren<TutorialChooseTruckType>(true);
		var types = (Button[])Field(type, "typeButtons");
		for (int i = 3; i < types.Length; i++)
			Object.DestroyImmediate(types[i].gameObject);
		UnityAction[] choose = { type.OnChooseSpeed, type.OnChooseSmart, type.OnChooseBalance };
		string[] names = { "speedButton", "smartButton", "balanceButton" };
		for (int i = 0; i < 3; i++)
		{
			types[i].name = names[i];
			types[i].onClick.AddPersistentListener(choose[i]);
		}
		SetField(type, "typeButtons", new[] { types[0], types[1], types[2] });
		// Each button's recommended label, hidden until the player's preferred type shows its own.
		for (int i = 0; i < 3; i++)
		{
			var label = (Text)Field(type, "prefferType" + (i + 1));
			label.text = "おすすめ";
			label.transform.SetParent(types[i].transform, false);
			label.gameObject.SetActive(false);
		}

		var battle1 = tutorial.GetComponentInChildren<TutorialBattle1>(true);
		((Button)Field(battle1, "attackButton")).onClick.AddPersistentListener((UnityAction)battle1.OnClickAttackButton);
		var gacha = tutorial.GetComponentInChildren<TutorialGacha>(true);
		((Button)Field(gacha, "executeGachaButton")).onClick.AddPersistentListener((UnityAction)gacha.OnExecuteGacha);
		var myPage = tutorial.GetComponentInChildren<TutorialMyPage>(true);
		((Button)Field(myPage, "garageButton")).onClick.AddPersistentListener((UnityAction)myPage.OnClickGarageButton);
		var garage = tutorial.GetComponentInChildren<TutorialGarage>(true);
		((Button)Field(garage, "equipButton")).onClick.AddPersistentListener((UnityAction)garage.OnClickEquipButton);
		var profile = tutorial.GetComponentInChildren<TutorialInputUserProfile>(true);
		((Button)Field(Field(profile, "commitButtonController"), "button_")).onClick.AddPersistentListener((UnityAction)profile.OnCommitUserName);
		var finish = tutorial.GetComponentInChildren<TutorialFinish>(true);
		((Button)Field(finish, "finishButton")).onClick.AddPersistentListener((UnityAction)finish.OnFinishTutorial);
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
}
