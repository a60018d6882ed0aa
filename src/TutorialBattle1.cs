/*
 * Plays a scripted first battle as a chain of scenario coroutines: ShowTutorialBattle1, Step1,
 * Step2, Step3, then HideTutorialBattle1. Each step fakes combat with sound effects, camera shake,
 * effects parented under trucks, animated log entries and hard-coded HP and status values.
 * ExecuteStep shows a step object and its sub-steps in order, waiting for a tap where a sub-step
 * asks for it. lastStep and lastSubStep persist across calls, so each newly shown object hides the
 * one left visible before it. Step2 polls waitForAttackButton, which OnClickAttackButton sets.
 * naviUI is captured in Show and restored in Hide, so Hide must follow Show.
 */
using static Constants;
using game.common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBattle1 : MonoBehaviour
{
	/// <summary>チュートリアル用キャンバス</summary>
	[SerializeField]
	private GameObject canvas;
	/// <summary>チュートリアルの3Dモデルなどのルート</summary>
	[SerializeField]
	private GameObject world;
	[SerializeField]
	private GameObject[] logs;
	[SerializeField]
	private Text[] logTimes;
	/// <summary>自社トラック</summary>
	[SerializeField]
	private GameObject[] myCompanyTrucks;
	/// <summary>トラックのHUD</summary>
	[SerializeField]
	private GameObject truckHUDContainer;
	/// <summary>会社名・トラック名のContainer</summary>
	[SerializeField]
	private BattleStatusView battleStatusView;
	[SerializeField]
	private Image hpGauge;
	/// <summary>HP数値</summary>
	[SerializeField]
	private Text hpText;
	/// <summary>根性数値</summary>
	[SerializeField]
	private Text gutsValueText;
	/// <summary>メーター部画像</summary>
	[SerializeField]
	private Image gutsMeter;
	[SerializeField]
	private GameObject battleLogs;
	[SerializeField]
	private Button attackButton;
	[SerializeField]
	private DP_battleAnimationTest battleAnimation;
	[SerializeField]
	private BattleUiCamera uiCamera;
	/// <summary>被ダメージSE</summary>
	[SerializeField]
	private SEData damageSeData;
	/// <summary>故障発生SE</summary>
	[SerializeField]
	private SEData malfunctionSeData;
	/// <summary>バトルBGM</summary>
	[SerializeField]
	private BgmData bgmData;
	[SerializeField]
	private truckHud truckHud;
	[SerializeField]
	private truckHud enemyTruckHud;
	[SerializeField]
	private BattleEffectData effectData;
	[SerializeField]
	private GameObject[] AllyTruck;
	[SerializeField]
	private GameObject[] enemyTruck;
	[SerializeField]
	private UrlToImage[] logImages;
	/// <summary>
	/// Assigned only in ShowTutorialBattle1; HideTutorialBattle1 dereferences it, so it is null
	/// until Show has run.
	/// </summary>
	private GameObject naviUI;
	/// <summary>
	/// Set only by OnClickAttackButton and never reset to false.
	/// </summary>
	private bool waitForAttackButton;

	[SerializeField]
	private TutorialBattle1Step[] steps;

	private GameObject lastStep;
	private GameObject lastSubStep;

	private void Update()
	{
		// Runs every frame, so own-company trucks stay hidden even if something else activates
		// them.
		this.hideMyCompanyTrucks();
	}

	public IEnumerator ShowTutorialBattle1(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		this.bgmData.play();
		this.canvas.SetActive(true);
		this.world.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.truckHUDContainer.SetActive(true);
		this.battleStatusView.SetBattleStatus(string.Empty, "チンピラ珍走団");
		// 100 guts turns the meter needle to -180 degrees and shows "100/100".
		this.setGutsMeter(100);
		// Stays disabled until Step2 enables it, so the attack button can't be pressed early.
		this.attackButton.enabled = false;
		// GameObject.Find only returns active objects, so this lookup works only while the game UI
		// is still active at this point.
		naviUI = GameObject.Find("PersistentObjects/UICanvas/GameUI");
		naviUI.SetActive(false);
	}

	public IEnumerator HideTutorialBattle1(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		this.canvas.SetActive(false);
		this.world.SetActive(false);
		naviUI.SetActive(true);
		yield return null;
	}

	// ログの各タップステップ（メインステップ）を表示
	private IEnumerator ExecuteStep(ScenarioModeScene scenarioScene, TutorialBattle1Step step)
	{
		if (this.lastStep != null)
		{
			this.lastStep.SetActive(false);
		}
		// Recorded so that the next ExecuteStep call can hide this step.
		this.lastStep = step.step;
		step.step.SetActive(true);
		foreach (var subStep in step.subSteps)
		{
			// 各サブステップを表示
			if (this.lastSubStep != null)
			{
				this.lastSubStep.SetActive(false);
			}
			this.lastSubStep = subStep.step;
			subStep.step.SetActive(true);
			// A sub-step without waitForTap is hidden again by the next sub-step in the same
			// frame, so only tapped sub-steps and the final one stay visible long enough to be
			// seen.
			if (subStep.waitForTap)
			{
				yield return scenarioScene.StartCoroutine(scenarioScene.WaitForTap(false));
			}
		}
	}
	public IEnumerator Step1(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		yield return new WaitForSeconds(0.7f);
		this.damageSeData.play();
		this.uiCamera.ExecShakeEffect();
		// Ally hit sequence: the enemy log is shown, then after one second HP drops to 1 of 10000
		// and the gauge is set to 0.1.
		this.PlayBattleEffect(this.effectData.HitEffect, this.AllyTruck[0]);
		this.logs[0].SetActive(true);
		this.logImages[0].setUrl(FirstTutorialData.GetBattleLogImageUrlList().enemy_truck);
		this.logImages[0].excute();
		this.setLogTime(this.logTimes[0]);
		// false plays the log animation as an enemy entry.
		this.StartLogAnim(this.logs[0], false);
		yield return new WaitForSeconds(1f);
		battleStatusView.UpdateBattleStatus(0, 9999);
		truckHud.UpdateTruckHud(1, 10000);
		this.hpGauge.fillAmount = 0.1f;
		this.hpText.text = "1";
		yield return new WaitForSeconds(0.8f);

		// Waits for every tap in steps[0] before Step1 finishes.
		yield return this.StartCoroutine(this.ExecuteStep(scenarioScene, this.steps[0]));
	}

	public IEnumerator Step2(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		yield return this.StartCoroutine(this.ExecuteStep(scenarioScene, this.steps[1]));

		// The button is enabled only after all of steps[1] has been shown, and then the coroutine
		// polls once per frame for the press.
		this.attackButton.enabled = true;
		while (!this.waitForAttackButton)
		{
			yield return null;
		}
		// steps[1] stays visible through the wait and is hidden by hand here, because ExecuteStep
		// hides a step only when the next one starts.
		this.steps[1].step.SetActive(false);
		// 90 guts gives 90 × 1.8 = 162, so the needle sits at -162 degrees with "90/100".
		this.setGutsMeter(90);
		// Attackボタンを押した時にアニメーションをキックする
		battleAnimation.setAttackData(1, 100, "simpleCombo");
		// Two seconds pass between starting the attack animation and placing the hit effect on the
		// enemy.
		yield return new WaitForSeconds(2f);
		this.PlayBattleEffect(this.effectData.HitEffect, this.enemyTruck[0]);

		this.logs[1].SetActive(true);
		this.logImages[1].setUrl(FirstTutorialData.GetBattleLogImageUrlList().my_truck_1);
		this.logImages[1].excute();
		this.setLogTime(this.logTimes[1]);
		// true plays the log animation as the player's own entry.
		this.StartLogAnim(this.logs[1], true);
		yield return new WaitForSeconds(1f);
		this.battleStatusView.UpdateBattleStatus(100, 9999);
		// Enemy HP shown drops from 10000 to 9900.
		this.enemyTruckHud.UpdateTruckHud(9900, 10000);
		yield return new WaitForSeconds(1f);
	}

	public void OnClickAttackButton()
	{
		this.waitForAttackButton = true;
		// Disabling the button on the first press blocks repeat presses.
		this.attackButton.enabled = false;
	}

	public IEnumerator Step3(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		yield return new WaitForSeconds(0.7f);
		this.malfunctionSeData.play();
		this.uiCamera.ExecShakeEffect();
		// Malfunction sequence: HP reaches 0 and the status total rises to 19998.
		this.PlayBattleEffect(this.effectData.MalfunctionEffect, this.AllyTruck[0]);
		this.logs[2].SetActive(true);
		this.logImages[2].setUrl(FirstTutorialData.GetBattleLogImageUrlList().enemy_truck);
		this.logImages[2].excute();
		this.setLogTime(this.logTimes[2]);
		this.StartLogAnim(this.logs[2], false);
		yield return new WaitForSeconds(1f);
		this.hpGauge.fillAmount = 0f;
		this.hpText.text = "0";
		this.battleStatusView.UpdateBattleStatus(100, 19998);
		this.truckHud.UpdateTruckHud(0, 10000);

		yield return this.StartCoroutine(this.ExecuteStep(scenarioScene, this.steps[2]));

		yield return new WaitForSeconds(1f);
		// Fades to black through the scenario mode, then hides the battle; naviUI is restored
		// later by HideTutorialBattle1.
		yield return scenarioScene.StartCoroutine(scenarioScene.scenarioMode.ExecFadeOutBlack(1.0f, null));
		this.canvas.SetActive(false);
		this.world.SetActive(false);
	}

	// ログをタップさせるステップ用のクラス
	[System.Serializable]
	public class TutorialBattle1Step
	{
		/// <summary>
		/// Main step object; ExecuteStep hides it when the next step starts.
		/// </summary>
		[SerializeField]
		public GameObject step;
		/// <summary>
		/// Shown in array order by ExecuteStep.
		/// </summary>
		[SerializeField]
		public SubStep[] subSteps;

		// 各アニメーションをまとめたステップ
		[System.Serializable]
		public class SubStep
		{
			[SerializeField]
			public GameObject step;
			/// <summary>
			/// When true, ExecuteStep waits for a tap before it shows the next sub-step.
			/// </summary>
			[SerializeField]
			public bool waitForTap;
		}
	}

	private void StartLogAnim(GameObject go, bool isMine)
	{
		// The log object needs an Animator; isMine selects the side and actionFlag triggers the
		// entry animation.
		Animator anim = go.GetComponent<Animator>();
		anim.SetBool("isMine", isMine);
		anim.SetTrigger("actionFlag");
		anim.Play(0);
	}

	/// <summary>
	/// Maps guts linearly onto the needle angle, for example 50 → 90 → Z rotation -90 and "50/100".
	/// </summary>
	private void setGutsMeter(int guts)
	{
		// 0:0 100:-180 gutsが1上がるとrotationは1.8下がる
		float angle = guts * 1.8f;
		this.gutsMeter.transform.localEulerAngles = new Vector3(0f, 0f, -angle);
		this.gutsValueText.text = guts.ToString() + "/100";
	}

	private void hideMyCompanyTrucks()
	{
		foreach (var c in myCompanyTrucks)
		{
			c.SetActive(false);
		}
	}

	private void setLogTime(Text log)
	{
		string logTime = string.Format("{0:D2}", System.DateTime.Now.Hour) + ":" + string.Format("{0:D2}", System.DateTime.Now.Minute);
		// Replaces the literal "time" placeholder with the current HH:mm, for example 9:05 gives
		// "09:05"; after the first call the placeholder is gone, so later calls leave the text
		// unchanged.
		log.text = log.text.Replace("time", logTime);
	}

	/// <summary>
	/// Passing false to SetParent and zeroing the local position places the effect at the truck's
	/// origin; nothing here destroys it.
	/// </summary>
	private void PlayBattleEffect(GameObject effectPrefab, GameObject truck)
	{
		var effect = GameObject.Instantiate(effectPrefab) as GameObject;
		effect.transform.SetParent(truck.transform, false);
		effect.transform.localPosition = Vector3.zero;
	}
}
