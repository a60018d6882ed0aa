/*
 * Runs a scripted tutorial battle as coroutines that the scenario system calls one at a time.
 * ShowTutorialBattle2 opens the battle view with fixed starting values and starts preloading
 * voices. Step1 to Step10 each show a tutorial panel through ExecuteStep, and several also wait
 * for button clicks, run the attack gauge and battle animation, then write hard-coded numbers into
 * the HUD, logs and effects. lastStep and lastSubStep carry over between calls, so each step hides
 * what the previous one left visible. The status total climbs 1000, 3000, 19000, 35000, 44999 only
 * when the steps run in numeric order.
 */
using game.common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBattle2 : MonoBehaviour {
    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private GameObject world;
    [SerializeField]
    private GameObject truckHUDContainer;
    [SerializeField]
    private GameObject[] logs;
    [SerializeField]
    private Text[] logTimes;
    [SerializeField]
    private BattleStatusView battleStatusView;
    [SerializeField]
    private Image hpGauge;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private Text gutsValueText;
    [SerializeField]
    private Image gutsMeter;
    [SerializeField]
    private GameObject simpleComboChance;
    [SerializeField]
    private GameObject simpleComboLimit;
    [SerializeField]
    private GameObject allComboChance;
    [SerializeField]
    private GameObject allComboLimit;
    [SerializeField]
    private GameObject gauge;
    [SerializeField]
    private DP_battleAnimationTest battleAnimation;
    [SerializeField]
    private GameObject skillCutin;
    [SerializeField]
    private Image skillTextImage;
    [SerializeField]
    private Image skillTextImageEffect;
    [SerializeField]
    private Sprite skillTextBakusou;
    [SerializeField]
    private Sprite skillTextOugonbakusou;
    [SerializeField]
    private GameObject bakusouButtonGuidanceIcon;
    [SerializeField]
    private Button bakusouButton;
    [SerializeField]
    private GameObject bakusouActionWindow;
    [SerializeField]
    private GameObject bakusouActionWindow2;
    [SerializeField]
    private Button bakusouActionButton;
    [SerializeField]
    private Button bakusouActionButton2;
    [SerializeField]
    private GameObject ougonBakusouButtonGuidanceIcon;
    [SerializeField]
    private Button ougonBakusouButton;
    [SerializeField]
    private GameObject ougonBakusouActionWindow;
    [SerializeField]
    private Button ougonBakusouActionButton;
    [SerializeField]
    private GameObject summinGirlButtonGuidanceIcon;
    [SerializeField]
    private Button summinGirlButton;
    [SerializeField]
    private GameObject summinGirlActionWindow;
    [SerializeField]
    private Button summinGirlActionButton;
    [SerializeField]
    private DecopriSoundManager battleVoiceManager;
    [SerializeField]
    private GameObject summonGirlCutinPrefab;
    [SerializeField]
    private SummonGirlImage ownSummonGirlImage;
    [SerializeField]
    private GameObject ownSummonGirlNotActive;
    /// <summary>
    /// Five enemy slots, indexed 0 to 4; the steps address them directly by index.
    /// </summary>
    [SerializeField]
    private truckHud[] enemyTruckHud;
    [SerializeField]
    private BattleEffectData effectData;
    /// <summary>
    /// Ally trucks indexed 0 to 4; Step8 plays an effect on each of the five.
    /// </summary>
    [SerializeField]
    private GameObject[] AllyTruck;
    [SerializeField]
    private GameObject[] enemyTruck;
    /// <summary>
    /// Parallel to logs and logTimes: index i of each array belongs to the same log entry, and
    /// indices 0 to 5 are used once each across the steps.
    /// </summary>
    [SerializeField]
    private UrlToImage[] logImages;
    [SerializeField]
    private BgmData bgmData;
    [SerializeField]
    private VoiceData voiceData;
    /// <summary>
    /// Bare voice names. ShowTutorialBattle2 turns each non-empty one into a preload path, and
    /// voiceData plays them by the bare name.
    /// </summary>
    [SerializeField]
    private string bakusouVoiceName;
    [SerializeField]
    private string bakusouComboVoiceName;
    [SerializeField]
    private string unionVoiceName;
    [SerializeField]
    private string ougonVoiceName;
    /// <summary>
    /// Indexed 0 to 9 by Step1 to Step10, so the array needs at least ten entries.
    /// </summary>
    [SerializeField]
    private TutorialBattle2Step[] steps;

    /// <summary>
    /// The step panel currently shown; the next ExecuteStep hides it before showing its own.
    /// </summary>
    private GameObject lastStep = null;
    /// <summary>
    /// Hidden only when the next sub-step is shown, not when the step changes, so the last
    /// sub-panel of one step stays active until the following step's first sub-step replaces it.
    /// </summary>
    private GameObject lastSubStep = null;

    /// <summary>
    /// One tutorial page: a main panel plus sub-panels that ExecuteStep shows one after another in
    /// array order.
    /// </summary>
    [System.Serializable]
    public class TutorialBattle2Step
    {
        [SerializeField]
        public GameObject step;

        [SerializeField]
        public SubStep[] subSteps;
        
        [System.Serializable]
        public class SubStep
        {
            [SerializeField]
            public GameObject step;
            
            /// <summary>
            /// When true, ExecuteStep blocks on a scenario tap after showing this sub-panel, before
            /// moving on or returning.
            /// </summary>
            [SerializeField]
            public bool waitForTap;
        }
    }
    
    /// <summary>
    /// Must run before the steps. It activates the battle view, sets the opening HUD values (full
    /// HP gauge, guts 100, zeroed status) and starts the voice preload without waiting for it to
    /// finish.
    /// </summary>
    public IEnumerator ShowTutorialBattle2(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        //
        // バトル用BGM
        //
        bgmData.play();

        this.canvas.SetActive(true);
        this.world.SetActive(true);

        //
        // ゲージがデフォルトの値から伸びるのを見せないため
        // 下位項目がデフォルトで6000になっているのを隠すため
        // 一部分プレゼントの表示が遅いのを隠すため
        //
        yield return new WaitForSeconds(1f);

        this.truckHUDContainer.SetActive(true);

        //
        // バトルステータスの初期化
        //
        this.battleStatusView.SetBattleStatus(string.Empty, "チンピラ珍走団");
        this.battleStatusView.UpdateBattleStatus(0, 0);
        this.hpGauge.fillAmount = 1;
        this.hpText.text = "50000";
        // 100 puts the meter at its 180-degree maximum; later steps lower it to 90, 50 and 40.
        this.setGutsMeter(100);

        //
        // ゲーム側からの呼び出される声をダウンロードして先にキャッシュしておく
        //
        List<string> downloadVoiceList = new List<string>();
        if (!string.IsNullOrEmpty(bakusouVoiceName))
        {
            // For a name such as abc the path becomes Sounds/Voice/abc.unity3d; empty names are
            // skipped rather than added as a bare folder path.
            string voiceNameFull = "Sounds/Voice/" + this.bakusouVoiceName + ".unity3d";
            downloadVoiceList.Add(voiceNameFull);
        }
        if (!string.IsNullOrEmpty(bakusouComboVoiceName))
        {
            string voiceNameFull = "Sounds/Voice/" + this.bakusouComboVoiceName + ".unity3d";
            downloadVoiceList.Add(voiceNameFull);
        }
        if (!string.IsNullOrEmpty(unionVoiceName))
        {
            string voiceNameFull = "Sounds/Voice/" + this.unionVoiceName + ".unity3d";
            downloadVoiceList.Add(voiceNameFull);
        }
        if (!string.IsNullOrEmpty(ougonVoiceName))
        {
            string voiceNameFull = "Sounds/Voice/" + this.ougonVoiceName + ".unity3d";
            downloadVoiceList.Add(voiceNameFull);
        }

        // The path list has to be set before load is started, because load works from whatever
        // list the manager holds at that moment.
        this.battleVoiceManager.setSoundDataPathList(downloadVoiceList);

        // Started but not awaited, so this coroutine finishes while the downloads may still be
        // running.
        StartCoroutine(
            battleVoiceManager.load(null, null, false, null)
        );
        
        yield return null;
    }

    /// <summary>
    /// Only the canvas is hidden; the world objects stay active.
    /// </summary>
    public IEnumerator HideTutorialBattle2(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        this.canvas.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Hides the previous step panel, shows this one, then shows each sub-panel in turn. It only
    /// yields on sub-steps marked waitForTap, so a step with no tap sub-steps, or an empty subSteps
    /// array, completes in the same frame.
    /// </summary>
    private IEnumerator ExecuteStep(ScenarioModeScene scenarioScene, TutorialBattle2Step step)
    {
        // ひとつ前のステップを隠す
        if (this.lastStep != null)
        {
            this.lastStep.SetActive(false);
        }

        // お目当てのステップを表示
        this.lastStep = step.step;
        step.step.SetActive(true);

        // サブステップを表示
        foreach (var subStep in step.subSteps)
        {
            // 表示されているひとつ前のサブステップを隠す
            if (this.lastSubStep != null)
            {
                this.lastSubStep.SetActive(false);
            }

            this.lastSubStep = subStep.step;
            subStep.step.SetActive(true);
            if (subStep.waitForTap)
            {
                // The tap wait runs as a coroutine on the scenario scene, and this coroutine
                // resumes only once it finishes.
                yield return scenarioScene.StartCoroutine(scenarioScene.WaitForTap(false));
            }
        }
    }

    public IEnumerator Step1(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        // Step1, Step2 and Step9 only advance the tutorial panels.
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[0]));
    }

    public IEnumerator Step2(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[1]));
    }

    /// <summary>
    /// The HUD, hit effect and first log are set before the panel is shown, so they animate
    /// underneath the step's text.
    /// </summary>
    public IEnumerator Step3(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        //
        // 表示するためだけの値 個別ログ: 1000, 総合ログ: 6000
        // チュートリアルなので、適当にログ詰めるために自分の先頭バトル(6000)を作る、ターゲットトラック「自」と先頭バトル(総合)のログ結果内容を同じする
        //
        this.battleStatusView.UpdateBattleStatus(1000, 0);
        // 表示するためだけの値
        // 既存敵トラックの結果と違うように見せるため、チュートリアル仕様
        this.enemyTruckHud[4].UpdateTruckHud(4000, 5000);
        // 命中エフェクトの再生タイミングずらすことでHitじゃない見栄を良くして、HUD更新タイミングを合わせる
        PlayBattleEffect(this.effectData.HitEffect, this.enemyTruck[4]);

        //
        // ログの追加と演出の再生
        //
        this.logs[0].SetActive(true);
        // Points the log's image at a URL from FirstTutorialData, and excute then starts showing
        // it.
        this.logImages[0].setUrl(FirstTutorialData.GetBattleLogImageUrlList().ally_truck_1);
        this.logImages[0].excute();
        // Swaps the time placeholder in this log's text for the current clock time; each log index
        // is used once, so each placeholder is filled once.
        this.setLogTime(this.logTimes[0]);
        this.StartLogAnim(logs[0], true);

        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[2]));
    }

    public IEnumerator Step4(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        this.simpleComboChance.SetActive(true);
        this.simpleComboLimit.SetActive(true);

        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[3]));
    }

    /// <summary>
    /// Shows the panel, then runs two click waits, the attack gauge, the skill cut-in and the
    /// battle animation, and finally adds log 1 and moves the status from 1000 to 3000, matching
    /// the 2000 attack passed to setAttackData.
    /// </summary>
    public IEnumerator Step5(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[4]));

        //
        // 暴走ボタンを表示し、ユーザーがクリックするのを待つ
        //
        this.bakusouButtonGuidanceIcon.SetActive(true);
        this.bakusouButton.enabled = true;
        // The local flag is captured by the lambda, so a click clears it and the loop below, which
        // yields once per frame, ends.
        bool waitForButton = true;
        UnityEngine.Events.UnityAction waitForButtonClick = () => { waitForButton = false; };
        this.bakusouButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }
        this.bakusouButton.enabled = false;
        this.bakusouButtonGuidanceIcon.SetActive(false);

        //
        // 暴走アクションウィンドウを表示し、ユーザーがクリックするのを待つ
        //
        this.bakusouActionWindow.SetActive(true);
        this.bakusouActionButton.enabled = true;
        // The same lambda is reused for the action button, so the flag must be reset first; it is
        // still false from the first click, and without the reset this loop would exit at once.
        waitForButton = true;
        this.bakusouActionButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }

        //
        // 閉じる演出を再生
        //
        bakusouActionWindow.transform.GetComponent<TutorialSimpleAnimationWindow>().closeWindow();

        //
        // アクションゲーを開始
        //
        AttackGauge attackGauge = this.gauge.GetComponent<AttackGauge>();
        // Initialize starts the gauge. The loop then polls every frame until base layer 0 of the
        // gauge's animator reaches the battle_rotation_gauge_end state, and the break is the only
        // way out.
        attackGauge.Initialize();
        // 次のアクションゲーが始まるまでの時間を待ち
        EffectAnimation gaugeAnimation = this.gauge.GetComponent<EffectAnimation>();
        bool isEndAnimation = false;
        while (true)
        {
            if (!isEndAnimation && gaugeAnimation.compareCurrentStateHash("battle_rotation_gauge_end", "Base Layer", 0))
            {
                isEndAnimation = true;
                break;
            }
            yield return null;
        }

        //
        // 演出の再生
        //
        this.setGutsMeter(90);

        this.skillCutin.SetActive(true);
        this.skillTextImage.sprite = skillTextBakusou;
        this.skillTextImageEffect.sprite = skillTextBakusou;
        Animator skillAnim = this.skillCutin.GetComponent<Animator>();
        // The normal trigger selects the plain cut-in; Step7 uses union with the other sprite.
        skillAnim.SetTrigger("normal");
        skillAnim.Play(0);

        this.voiceData.playVoice(this.bakusouComboVoiceName);

        this.simpleComboChance.SetActive(false);
        this.simpleComboLimit.SetActive(false);
        // The combo indicators are hidden as the cut-in starts, and the cut-in stays up for the
        // fixed 2.5 seconds.
        yield return new WaitForSeconds(2.5f);

        this.skillCutin.SetActive(false);

        // Starts the battle animation. Waiting one frame before polling in_battle, then waiting
        // until it turns false, keeps the log and HUD updates below from appearing before the
        // animation ends.
        this.battleAnimation.setAttackData(2, 2000, "simpleCombo");
        yield return null;

        while (this.battleAnimation.in_battle)
        {
            yield return null;
        }

        this.logs[1].SetActive(true);
        this.logImages[1].setUrl(FirstTutorialData.GetBattleLogImageUrlList().my_truck_2);
        this.logImages[1].excute();
        this.setLogTime(this.logTimes[1]);
        this.StartLogAnim(logs[1], true);

        //
        // 表示するためだけの値
        // 既存敵トラックの結果と違うように見せるため、チュートリアル仕様
        //
        this.battleStatusView.UpdateBattleStatus(3000, 0);
        // Slot 4 goes from the 4000 set in Step3 to 2000 of 5000.
        this.enemyTruckHud[4].UpdateTruckHud(2000, 5000);
        PlayBattleEffect(this.effectData.HitEffect, this.enemyTruck[4]);

        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// No click wait here: the third log, the all-combo indicators, the HUD values and the effects
    /// all appear at once, and then the panel is shown.
    /// </summary>
    public IEnumerator Step6(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        //
        // ログの演出再生
        //
        this.logs[2].SetActive(true);
        this.logImages[2].setUrl(FirstTutorialData.GetBattleLogImageUrlList().ally_truck_2);
        this.logImages[2].excute();
        this.setLogTime(this.logTimes[2]);
        this.StartLogAnim(logs[2], true);
        //
        // 演出の再生
        //
        this.allComboChance.SetActive(true);
        this.allComboLimit.SetActive(true);

        //
        // 表示するためだけの値 個別ログ: 7000, 総合ログ: 6000
        // チュートリアルなので、適当にログ詰めるために自分の先頭バトル(6000)を作る、ターゲットトラック「自」と先頭バトル(総合)のログ結果内容を同じする
        // ログ「味方」と「自」を順番に表示するので、結果の値を同じにすることでフォロワーのログが表示せずに済むようになる
        //
        this.battleStatusView.UpdateBattleStatus(19000, 0);
        // 表示するためだけの値
        // 1枠目を7000に更新する演出再生
        this.enemyTruckHud[0].UpdateTruckHud(7000, 10000);
        // 2~4枠目を2000に更新して、5枠目を5000に更新する演出再生
        // ターゲットとするトラックを5枠目とするため、ログを綺麗にする
        this.enemyTruckHud[1].UpdateTruckHud(2000, 5000);
        this.enemyTruckHud[2].UpdateTruckHud(2000, 5000);
        this.enemyTruckHud[3].UpdateTruckHud(2000, 5000);
        this.enemyTruckHud[4].UpdateTruckHud(0, 5000); // ここが1になるとログを取得して、フォロワーが登場して、カットイン演出になるため、表示上0にする
        // 命中エフェクトの再生タイミングずらすことでHitじゃない見栄を良くして、HUD更新タイミングを合わせる
        this.PlayBattleEffect(effectData.HitEffect, this.enemyTruck[0]);
        this.PlayBattleEffect(effectData.HitEffect, this.enemyTruck[1]);
        this.PlayBattleEffect(effectData.HitEffect, this.enemyTruck[2]);
        this.PlayBattleEffect(effectData.HitEffect, this.enemyTruck[3]);
        // チュートリアルのフォロワーがフリーズになる演出表示のため、エフェクト再生
        this.PlayBattleEffect(effectData.MalfunctionEffect, this.enemyTruck[4]);

        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[5]));
    }

    /// <summary>
    /// Same flow as Step5, but with the golden buttons and window, the union cut-in and a 4000
    /// attack, and it finishes by emptying enemy slots 1 to 3.
    /// </summary>
    public IEnumerator Step7(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[6]));

        //
        // 黄金暴走ボタンを表示し、ユーザーがクリックするのを待つ
        //
        this.ougonBakusouButtonGuidanceIcon.SetActive(true);
        this.ougonBakusouButton.enabled = true;
        bool waitForButton = true;
        UnityEngine.Events.UnityAction waitForButtonClick = () => { waitForButton = false; };
        this.ougonBakusouButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }
        this.ougonBakusouButton.enabled = false;
        this.ougonBakusouButtonGuidanceIcon.SetActive(false);

        //
        // 暴走アクションウィンドウを表示し、ユーザーがクリックするのを待つ
        //
        this.ougonBakusouActionWindow.SetActive(true);
        this.ougonBakusouActionButton.enabled = true;
        waitForButton = true;
        this.ougonBakusouActionButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }

        //
        // 閉じる演出を再生
        //
        ougonBakusouActionWindow.transform.GetComponent<TutorialSimpleAnimationWindow>().closeWindow();

        //
        // アクションゲーを開始
        //
        AttackGauge attackGauge = this.gauge.GetComponent<AttackGauge>();
        attackGauge.Initialize();
        // 次のアクションゲーが始まるまでの時間を待ち
        EffectAnimation gaugeAnimation = this.gauge.GetComponent<EffectAnimation>();
        bool isEndAnimation = false;
        while (true)
        {
            if (!isEndAnimation && gaugeAnimation.compareCurrentStateHash("battle_rotation_gauge_end", "Base Layer", 0))
            {
                isEndAnimation = true;
                break;
            }
            yield return null;
        }

        //
        // 演出の再生
        //
        this.setGutsMeter(50);

        this.skillCutin.SetActive(true);
        this.skillTextImage.sprite = skillTextOugonbakusou;
        this.skillTextImageEffect.sprite = skillTextOugonbakusou;
        Animator skillAnim = this.skillCutin.GetComponent<Animator>();
        skillAnim.SetTrigger("union");
        skillAnim.Play(0);

        // The golden voice is started from the union voice's completion callback, so the two play
        // back to back rather than overlapping.
        this.voiceData.playVoice(this.unionVoiceName, () => 
        {
            this.voiceData.playVoice(this.ougonVoiceName);
        });

        this.allComboChance.SetActive(false);
        this.allComboLimit.SetActive(false);
        yield return new WaitForSeconds(2.5f);

        this.skillCutin.SetActive(false);

        // Same animation call as Step5 but with 4000 as the second argument.
        this.battleAnimation.setAttackData(2, 4000, "simpleCombo");
        yield return null;

        while (this.battleAnimation.in_battle)
        {
            yield return null;
        }

        this.logs[3].SetActive(true);
        this.logImages[3].setUrl(FirstTutorialData.GetBattleLogImageUrlList().my_truck_2);
        this.logImages[3].excute();
        this.setLogTime(this.logTimes[3]);
        this.StartLogAnim(logs[3], true);

        //
        // 表示するためだけの値 個別ログ: 4000, 総合ログ: 35000
        // チュートリアルなので、適当にログ詰めるために自分の先頭バトル(4000)を作る、ターゲットトラック「自」と先頭バトル(総合)の差分値がフォロワーの値として参照するため、ずれるようにする
        //
        this.battleStatusView.UpdateBattleStatus(35000, 0);
        // 表示するためだけの値
        // 表示HUDを0にすることでターゲットトラック「自」のログを取得できるようにする
        this.enemyTruckHud[0].UpdateTruckHud(3000, 10000);
        this.enemyTruckHud[1].UpdateTruckHud(0, 5000);
        this.enemyTruckHud[2].UpdateTruckHud(0, 5000);
        this.enemyTruckHud[3].UpdateTruckHud(0, 5000);
        // 命中エフェクトの再生タイミングずらすことでHitじゃない見栄を良くして、HUD更新タイミングを合わせる
        this.PlayBattleEffect(effectData.HitEffect, this.enemyTruck[0]);
        this.PlayBattleEffect(effectData.MalfunctionEffect, this.enemyTruck[1]);
        this.PlayBattleEffect(effectData.MalfunctionEffect, this.enemyTruck[2]);
        this.PlayBattleEffect(effectData.MalfunctionEffect, this.enemyTruck[3]);

        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Summon flow: two click waits, a close animation that is fully awaited, the summon cut-in,
    /// then the own summon image, the summary log and horn effects on every ally truck.
    /// </summary>
    public IEnumerator Step8(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[7]));

        //
        // 召喚ボタンを表示し、ユーザーがクリックするのを待つ
        //
        this.summinGirlButtonGuidanceIcon.SetActive(true);
        this.summinGirlButton.enabled = true;
        bool waitForButton = true;
        UnityEngine.Events.UnityAction waitForButtonClick = () => { waitForButton = false; };
        this.summinGirlButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }
        this.summinGirlButton.enabled = false;
        this.summinGirlButtonGuidanceIcon.SetActive(false);

        //
        // 召喚アクションウィンドウを表示し、ユーザーがクリックするのを待つ
        //
        this.summinGirlActionWindow.SetActive(true);
        this.summinGirlActionButton.enabled = true;
        waitForButton = true;
        this.summinGirlActionButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }
        this.summinGirlActionButton.enabled = false;
        // Unlike the other buttons, which are only disabled, the summon button's whole object is
        // hidden.
        this.summinGirlButton.gameObject.SetActive(false);

        //
        // 閉じる演出を再生し、終わるのを待つ
        //
        bool waitForEffectEnd = true;
        // This is the only close animation whose end is awaited; the others call closeWindow
        // without a callback and carry on at once.
        summinGirlActionWindow.transform.GetComponent<TutorialSimpleAnimationWindow>().closeWindow(() => { waitForEffectEnd = false; });
        while (waitForEffectEnd)
        {
            yield return null;
        }

        // The cut-in is created only after the voice finishes loading, while this fixed 3-second
        // wait starts immediately, so a slow load shortens the time the cut-in is visible.
        PlaySummonGirlCutin("10900600", "voice_178", 3, true);
        yield return new WaitForSeconds(3f);

        // Uses the same ID as the cut-in so both show the same character.
        this.ownSummonGirlImage.Load("10900600");

        this.ownSummonGirlNotActive.SetActive(false);

        //
        // 総合ログ表示
        //
        this.logs[4].SetActive(true);
        this.setLogTime(this.logTimes[4]);
        this.logImages[4].setUrl(FirstTutorialData.GetBattleLogImageUrlList().my_truck_2);
        this.logImages[4].excute();
        this.StartLogAnim(logs[4], true);

        //
        // 常時スキル発動中の演出再生
        //
        this.PlayBattleEffect(effectData.HornUpEffect, AllyTruck[0]);
        this.PlayBattleEffect(effectData.HornUpEffect, AllyTruck[1]);
        this.PlayBattleEffect(effectData.HornUpEffect, AllyTruck[2]);
        this.PlayBattleEffect(effectData.HornUpEffect, AllyTruck[3]);
        this.PlayBattleEffect(effectData.HornUpEffect, AllyTruck[4]);

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Replaces the voice manager's path list with just this voice, which drops the four battle
    /// voices set in ShowTutorialBattle2, then starts the load. Its completion callback
    /// instantiates the cut-in prefab fitted to the canvas and hands it the voice name, ID, rarity
    /// and side.
    /// </summary>
    private void PlaySummonGirlCutin(string summonGirlId, string voiceName, int rarity, bool isAlly)
    {
        List<string> downloadVoiceList = new List<string>();
        if (!string.IsNullOrEmpty(voiceName))
        {
            string voiceNameFull = "Sounds/Voice/" + voiceName + ".unity3d";
            downloadVoiceList.Add(voiceNameFull);
        }
        this.battleVoiceManager.setSoundDataPathList(downloadVoiceList);
        StartCoroutine(
            battleVoiceManager.load(
                () => 
                {
                    GameObject summonCutin = GameObjectInstantiater.createFitToParent(this.summonGirlCutinPrefab, this.canvas.transform);
                    SummongirlCutinController summonCutinController = summonCutin.GetComponent<SummongirlCutinController>();
                    summonCutinController.setVoiceName(voiceName);
                    summonCutinController.Load(summonGirlId, rarity, isAlly);
                }, 
                null, 
                false, 
                null
            )
        );
    }

    public IEnumerator Step9(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[8]));
    }

    /// <summary>
    /// Final attack: same click and gauge flow as Step5 with the second bakusou window, then a 9999
    /// attack, slot 0 emptied, and a fade to black before the battle view is hidden.
    /// </summary>
    public IEnumerator Step10(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        yield return StartCoroutine(ExecuteStep(scenarioScene, this.steps[9]));

        //
        // 暴走ボタンを表示し、ユーザーがクリックするのを待つ
        //
        this.bakusouButtonGuidanceIcon.SetActive(true);
        this.bakusouButton.enabled = true;
        bool waitForButton = true;
        UnityEngine.Events.UnityAction waitForButtonClick = () => { waitForButton = false; };
        this.bakusouButton.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }
        this.bakusouButton.enabled = false;
        this.bakusouButtonGuidanceIcon.SetActive(false);

        //
        // 暴走アクションウィンドウを表示し、ユーザーがクリックするのを待つ
        //
        this.bakusouActionWindow2.SetActive(true);
        this.bakusouActionButton2.enabled = true;
        waitForButton = true;
        this.bakusouActionButton2.onClick.AddListener(waitForButtonClick);
        while (waitForButton)
        {
            yield return null;
        }

        //
        // 閉じる演出を再生
        //
        bakusouActionWindow2.transform.GetComponent<TutorialSimpleAnimationWindow>().closeWindow();

        //
        // アクションゲーを開始
        //
        AttackGauge attackGauge = this.gauge.GetComponent<AttackGauge>();
        attackGauge.Initialize();
        // 次のアクションゲーが始まるまでの時間を待ち
        EffectAnimation gaugeAnimation = this.gauge.GetComponent<EffectAnimation>();
        bool isEndAnimation = false;
        while (true)
        {
            if (!isEndAnimation && gaugeAnimation.compareCurrentStateHash("battle_rotation_gauge_end", "Base Layer", 0))
            {
                isEndAnimation = true;
                break;
            }
            yield return null;
        }

        //
        // 演出の再生
        //
        this.setGutsMeter(40);

        this.skillCutin.SetActive(true);
        this.skillTextImage.sprite = skillTextBakusou;
        this.skillTextImageEffect.sprite = skillTextBakusou;
        Animator skillAnim = this.skillCutin.GetComponent<Animator>();
        skillAnim.SetTrigger("normal");
        skillAnim.Play(0);

        // Plays the plain bakusou voice, where Step5 used the combo voice.
        this.voiceData.playVoice(this.bakusouVoiceName);

        yield return new WaitForSeconds(2.5f);

        this.skillCutin.SetActive(false);

        this.battleAnimation.setAttackData(1, 9999, "simpleCombo");
        yield return null;

        while (this.battleAnimation.in_battle)
        {
            yield return null;
        }

        
        this.logs[5].SetActive(true);
        this.logImages[5].setUrl(FirstTutorialData.GetBattleLogImageUrlList().my_truck_2);
        this.logImages[5].excute();
        this.setLogTime(this.logTimes[5]);
        this.StartLogAnim(logs[5], true);

        //
        // 表示するためだけの値 総合ログ: 44999
        //
        this.battleStatusView.UpdateBattleStatus(44999, 0);
        // 表示するためだけの値
        // 表示HUDを0にすることでターゲットトラック「自」のログを取得できるようにする
        this.enemyTruckHud[0].UpdateTruckHud(0, 10000);
        this.PlayBattleEffect(effectData.MalfunctionEffect, this.enemyTruck[0]);

        yield return new WaitForSeconds(5);

        //
        // フェードアウトする
        //
        yield return scenarioScene.StartCoroutine(
            scenarioScene.scenarioMode.ExecFadeOutBlack(1f, null)
        );
        // 音がなったりするので、フェードアウトしたことを隠蔽する
        this.canvas.SetActive(false);
        this.world.SetActive(false);
    }

    /// <summary>
    /// Sets isMine before firing actionFlag, so the animator sees the bool when the trigger fires;
    /// every caller here passes true.
    /// </summary>
    private void StartLogAnim(GameObject go, bool isMine)
    {
        Animator anim = go.GetComponent<Animator>();
        anim.SetBool("isMine", isMine);
        anim.SetTrigger("actionFlag");
        anim.Play(0);
    }

    /// <summary>
    /// Maps guts 0 to 100 onto 0 to 180 degrees of clockwise z rotation. For example, 50 gives -90
    /// degrees and the text 50/100. Nothing is clamped, so values above 100 turn the meter past 180
    /// degrees.
    /// </summary>
    private void setGutsMeter(int guts)
    {
        float num = (float)guts * 1.8f;
        this.gutsMeter.transform.localEulerAngles = new Vector3(0f, 0f, -num);
        this.gutsValueText.text = guts.ToString() + "/" + "100";
    }

    private void setLogTime(Text log)
    {
        // Local clock time padded to two digits, so 9:05 becomes 09:05.
        string hour = string.Format("{0:D2}", System.DateTime.Now.Hour) + ":" + string.Format("{0:D2}", System.DateTime.Now.Minute);
        // Replaces every occurrence of time in the text. Once it has been replaced the placeholder
        // is gone, so calling this again on the same Text leaves it unchanged.
        log.text = log.text.Replace("time", hour);
    }

    /// <summary>
    /// トラックに被せる形で演出のエフェクトを再生する
    /// </summary>
    private void PlayBattleEffect(GameObject effectPrefab, GameObject truck)
    {
        // A new instance is made on every call. It is parented with worldPositionStays false and
        // then zeroed locally, so it sits on the truck's origin and moves with the truck.
        GameObject effect = GameObject.Instantiate(effectPrefab);
        effect.transform.SetParent(truck.transform, false);
        effect.transform.localPosition = Vector3.zero;
    }
}
