using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using game.scenario.commands;

/// <summary>
/// Scenario component of the first tutorial (prefab Resources/ScenarioMode/FirstTutorial, loaded by
/// ScenarioModeScene for the scenario of the same name). Each FirstTutorial* command reaches the
/// method of its name here, which hands it to the tutorial screen that plays it. The screens read
/// their data from FirstTutorialData, which is filled from getTutorialProgress before the first
/// screen that needs it.
/// </summary>
public class FirstTutorial : MonoBehaviour
{
	/// <summary>
	/// Set by the scenario test driver: a replayed tutorial reports neither steps nor events, so
	/// the account it runs on keeps its progress.
	/// </summary>
	private static bool debugMode = false;

	[SerializeField]
	private TutorialAgreement tutorialAgreement;
	[SerializeField]
	private TutorialOpening tutorialOpening;
	[SerializeField]
	private TutorialChooseSex tutorialChooseSex;
	[SerializeField]
	private TutorialChooseTruckType tutorialChooseTruckType;
	[SerializeField]
	private TutorialBattle1 tutorialBattle1;
	[SerializeField]
	private TutorialGacha tutorialGacha;
	[SerializeField]
	private TutorialGachaScene tutorialGachaScene;
	[SerializeField]
	private TutorialGachaResult tutorialGachaResult;
	[SerializeField]
	private TutorialMyPage tutorialMyPage;
	[SerializeField]
	private TutorialGarage tutorialGarage;
	[SerializeField]
	private TutorialCompany tutorialCompany;
	[SerializeField]
	private TutorialBattle2 tutorialBattle2;
	[SerializeField]
	private TutorialInputUserProfile tutorialInputUserProfile;
	[SerializeField]
	private TutorialFinish tutorialFinish;

	/// <summary>getTutorialProgressの応答を受け取った</summary>
	private bool progressLoaded;

	public static void setDebugMode(bool debug)
	{
		debugMode = debug;
	}

	void Start()
	{
		StartCoroutine(LoadTutorialProgress());
	}

	/// <summary>
	/// Stores the server's tutorial data for the screens. A step, sex or truck type is stored only
	/// when the server has one (step above 0, a sex, a type above 0), so a new user starts with none
	/// and sees the opening story. A failed call stores nothing; the screens then show no data.
	/// </summary>
	private IEnumerator LoadTutorialProgress()
	{
		yield return StartCoroutine(tutorialApi.getTutorialProgressCoroutine(this, delegate(decopriBaseApi.responseBaseStruct<tutorialApi._getTutorialProgressResponseBody> result)
		{
			if (result == null || result.result == null || result.result.body == null)
			{
				Debug.LogError("getTutorialProgress failed");
				return;
			}
			tutorialApi._getTutorialProgressResponseBody body = result.result.body;
			if (body.step > 0)
			{
				FirstTutorialData.SetTutorialStep(body.step);
			}
			if (!string.IsNullOrEmpty(body.gender))
			{
				FirstTutorialData.SetGenderType(body.gender == "male");
			}
			if (body.truckType > 0)
			{
				FirstTutorialData.SetTruckType((FirstTutorialData.TruckType)body.truckType);
			}
			FirstTutorialData.SetPrefferedTruckType((FirstTutorialData.TruckType)body.osusumeType);
			FirstTutorialData.SetGachaBannerInfo(body.gachaBanner);
			FirstTutorialData.SetUserTruckPartsInfo(body.userPartsInfoList);
			FirstTutorialData.SetMaleAvatarPartsInfoList(body.maleAvatarPartsInfoList);
			FirstTutorialData.SetFemaleAvatarPartsInfoList(body.femaleAvatarPartsInfoList);
			FirstTutorialData.SetCompanyLeaderPartsInfo(body.companyLeaderPartsInfoList);
			FirstTutorialData.SetCompanyLeaderAvatarPartsInfoList(body.companyLeaderAvatarPartsInfoList);
			FirstTutorialData.SetBattleLogImageUrlList(body.battleLogImageUrlList);
		}));
		progressLoaded = true;
	}

	/// <summary>
	/// Runs a screen's coroutine once the tutorial data has arrived.
	/// </summary>
	private IEnumerator Play(IEnumerator screen)
	{
		while (!progressLoaded)
		{
			yield return null;
		}
		yield return StartCoroutine(screen);
	}

	// 利用規約
	public IEnumerator FirstTutorialAgreement(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialAgreement.gameObject.SetActive(true);
		yield return StartCoroutine(tutorialAgreement.ShowAgreement(scenarioScene, command));
	}

	// オープニング
	public IEnumerator FirstTutorialOpening(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialOpening.gameObject.SetActive(true);
		yield return Play(tutorialOpening.ShowOpening(scenarioScene, command));
	}

	// 性別選択
	public IEnumerator FirstTutorialChooseSex(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialChooseSex.gameObject.SetActive(true);
		yield return Play(tutorialChooseSex.ChooseSex(scenarioScene, command));
	}

	// トラックタイプ選択
	public IEnumerator FirstTutorialChooseTruckType(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialChooseTruckType.gameObject.SetActive(true);
		yield return Play(tutorialChooseTruckType.ChooseTruckType(scenarioScene, command));
	}

	// バトル1
	public IEnumerator FirstTutorialShowBattle1(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialBattle1.gameObject.SetActive(true);
		yield return Play(tutorialBattle1.ShowTutorialBattle1(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle1Step1(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle1.Step1(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle1Step2(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle1.Step2(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle1Step3(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle1.Step3(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideBattle1(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle1.HideTutorialBattle1(scenarioScene, command));
		tutorialBattle1.gameObject.SetActive(false);
	}

	// ガチャ
	public IEnumerator FirstTutorialShowGacha(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialGacha.gameObject.SetActive(true);
		yield return Play(tutorialGacha.ShowGacha(scenarioScene, command));
	}

	public IEnumerator FirstTutorialShowGachaGuidance(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialGacha.ShowGachaGuidance(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideGacha(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialGacha.HideGacha(scenarioScene, command));
	}

	// ガチャ演出
	public IEnumerator FirstTutorialShowGachaScene(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialGachaScene.gameObject.SetActive(true);
		yield return Play(tutorialGachaScene.ShowGachaScene(scenarioScene, command));
	}

	/// <summary>
	/// The effect screen has no closing of its own: ShowGachaScene ends on its fade to black, and
	/// the screen is put away here.
	/// </summary>
	public IEnumerator FirstTutorialHideGachaScene(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialGachaScene.gameObject.SetActive(false);
		yield return null;
	}

	// ガチャ結果 (EmptyScenarioCommand: the name comes from its commandName)
	public IEnumerator FirstTutorialShowGachaResult(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialGachaResult.gameObject.SetActive(true);
		yield return Play(tutorialGachaResult.ShowGachaResult(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideGachaResult(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialGachaResult.HideGachaResult(scenarioScene, command));
	}

	// マイページからガレージへ
	public IEnumerator FirstTutorialGotoGarage(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialMyPage.gameObject.SetActive(true);
		yield return Play(tutorialMyPage.GotoGarage(scenarioScene, command));
		tutorialMyPage.gameObject.SetActive(false);
	}

	// ガレージ
	public IEnumerator FirstTutorialShowGarage(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialGarage.gameObject.SetActive(true);
		yield return Play(tutorialGarage.ShowGarage(scenarioScene, command));
	}

	public IEnumerator FirstTutorialEquipParts(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialGarage.EquipParts(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideGarage(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialGarage.HideGarage(scenarioScene, command));
	}

	// 会社
	public IEnumerator FirstTutorialShowCompanyRoom(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialCompany.gameObject.SetActive(true);
		yield return Play(tutorialCompany.ShowCompanyRoom(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideCompanyRoom(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialCompany.HideCompanyRoom(scenarioScene, command));
	}

	// バトル2
	public IEnumerator FirstTutorialShowBattle2(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialBattle2.gameObject.SetActive(true);
		yield return Play(tutorialBattle2.ShowTutorialBattle2(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step1(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step1(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step2(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step2(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step3(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step3(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step4(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step4(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step5(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step5(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step6(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step6(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step7(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step7(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step8(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step8(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step9(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step9(scenarioScene, command));
	}

	public IEnumerator FirstTutorialBattle2Step10(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.Step10(scenarioScene, command));
	}

	public IEnumerator FirstTutorialHideBattle2(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return Play(tutorialBattle2.HideTutorialBattle2(scenarioScene, command));
		tutorialBattle2.gameObject.SetActive(false);
	}

	// 名前・出身地の登録 (execTutorial)
	public IEnumerator FirstTutorialInputUserProfile(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialInputUserProfile.gameObject.SetActive(true);
		yield return Play(tutorialInputUserProfile.InputUserProfile(scenarioScene, command));
		tutorialInputUserProfile.gameObject.SetActive(false);
	}

	// 登録の再送と終了ボタン
	public IEnumerator FirstTutorialFinish(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		tutorialFinish.gameObject.SetActive(true);
		yield return Play(tutorialFinish.ExecuteTutorialFinish(scenarioScene, command));
	}

	/// <summary>
	/// The closing conversation (a ShowCharacters under its own name), then a fade to black so the
	/// switch to MyPage is not seen.
	/// </summary>
	public IEnumerator FirstTutorialEnding(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		yield return StartCoroutine(scenarioScene.scenarioMode.ShowCharacters(scenarioScene, command));
		yield return StartCoroutine(scenarioScene.scenarioMode.ExecFadeOutBlack(1.0f));
	}

	/// <summary>
	/// Records the step reached, with the sex and truck type chosen so far, locally and on the
	/// server. The server's answer changes nothing here.
	/// </summary>
	public IEnumerator FirstTutorialSetStep(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		FirstTutorialSetStepCommand setStepCommand = (FirstTutorialSetStepCommand)command;
		FirstTutorialData.SetTutorialStep(setStepCommand.step);
		if (debugMode)
		{
			yield break;
		}
		string gender = null;
		if (FirstTutorialData.GetGenderSelected())
		{
			gender = FirstTutorialData.GetGenderType() ? "male" : "female";
		}
		int truckType = (int)FirstTutorialData.GetTruckType();
		yield return StartCoroutine(tutorialApi.sendTutorialProgressCoroutine(this, delegate(tutorialApi._sendTutorialProgressRequestBody body)
		{
			body.step = setStepCommand.step;
			body.gender = gender;
			body.truckType = truckType;
		}, delegate(decopriBaseApi.responseBaseStruct<tutorialApi._sendTutorialProgressResponseBody> result)
		{
		}));
	}

	/// <summary>
	/// Reports a tutorial milestone to the analytics services, as Splash does with "start".
	/// </summary>
	public IEnumerator FirstTutorialSendEvent(ScenarioModeScene scenarioScene, ScenarioCommandBase command)
	{
		FirstTutorialSendEventCommand sendEventCommand = (FirstTutorialSendEventCommand)command;
		if (!debugMode && !string.IsNullOrEmpty(sendEventCommand.eventName))
		{
			Apsalar.SendEvent(sendEventCommand.eventName);
			AppsFlyer.trackRichEvent(sendEventCommand.eventName, new Dictionary<string, string>());
		}
		yield return null;
	}
}
