/*
 * Runs a scenario step that shows a boss's name, line and image, plays an optional start fade,
 * waits for the fight or escape button, then plays an optional end fade. Callers register fight
 * and escape callbacks beforehand through the static setters, which store them in the Depot under
 * "AreaBossAttack". The coroutine reads that entry when it reaches the button setup and invokes
 * the matching callback on click. A local flag shared by both button listeners ends the per-frame
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using game.common.delivery;

public class AreaBossAttack : MonoBehaviour {

    [SerializeField] private Text characterSerif;
    [SerializeField] private Text characterName;
    [SerializeField] private Image characterImage;

    [SerializeField] private Button escapeButton;
	[SerializeField] private Button fightButton;

    [SerializeField] private VoiceData serifVoice;

    private void Start() {
    }

    private void Update() {
    }

    /// <summary>
    /// Stores the callback in the Depot; it must be set before ShowAreaBossAttack reaches its Depot
    /// read for the fight button to call it.
    /// </summary>
    public static void setOnFightBoss(System.Action onFightBoss) {
        Depot.instance().add("AreaBossAttack", Parcel.create("onFightBoss", onFightBoss));
    }

    public static void setOnEscapeBoss(System.Action onEscapeBoss) {
        Depot.instance().add("AreaBossAttack", Parcel.create("onEscapeBoss", onEscapeBoss));
    }

    /// <summary>
    /// Any command that is not a ShowAreaBossAttackCommand throws an InvalidCastException at this
    /// cast.
    /// </summary>
    private IEnumerator ShowAreaBossAttack(ScenarioModeScene scenarioModeScene, ScenarioCommandBase command_) {
        var command = (game.scenario.commands.ShowAreaBossAttackCommand)command_;
        characterName.text = command.bossSerif.characterName;
        characterSerif.text = ScenarioModeSerifItem.getReplacesSerif(command.bossSerif.GetWholeSerif());
        characterImage.sprite = scenarioModeScene.scenarioMode.GetScenarioCharacterImage(command.bossCharacter);

        // A null startTransition skips the fade, and an unlisted transition type falls through to
        // default and also skips it.
        if(command.startTransition != null) 
        {
            // Empty callback handed to the start fades; the end fades pass null instead.
            System.Action onFadeStart = () => {};
            switch (command.startTransition.transitionType) 
            {
                case game.scenario.commands.TransitionType.FadeInBlack:
                    // Yielding on the started coroutine holds this step until the fade has
                    // finished.
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeInBlack(command.startTransition.transitionTime, onFadeStart));
                    break;
                case game.scenario.commands.TransitionType.FadeOutBlack:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(command.startTransition.transitionTime, onFadeStart));
                    break;
                case game.scenario.commands.TransitionType.FadeInWhite:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeInWhite(command.startTransition.transitionTime, onFadeStart));
                    break;
                case game.scenario.commands.TransitionType.FadeOutWhite:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutWhite(command.startTransition.transitionTime, onFadeStart));
                    break;
                default:
                    break;
            }
        }

        bool waitForButtonPressed = true;

		// When no entry is found, both callbacks stay null, so the buttons still end the wait but
		// run nothing else.
		Parcels contentInfoParcels = Depot.instance().get("AreaBossAttack", true);

		// 倒す
		System.Action onFightBoss = contentInfoParcels == null ? null : contentInfoParcels.get("onFightBoss").obtain((System.Action)null);

        // The flag is cleared first, so the wait loop ends on the next frame even with no callback
        // registered.
        fightButton.onClick.AddListener(() => {
            waitForButtonPressed = false;
			if (onFightBoss != null)
			{
				onFightBoss.Invoke();
			}
		});

		// 逃げる
		System.Action onEscapeBoss = contentInfoParcels == null ? null : contentInfoParcels.get("onEscapeBoss").obtain((System.Action)null);

        escapeButton.onClick.AddListener(() => {
            waitForButtonPressed = false;
			if (onEscapeBoss != null)
			{
				onEscapeBoss.Invoke();
			}
        });

        // The voice starts only when the serif names one, and before the wait, so it plays over
        // the button prompt.
        if (!string.IsNullOrEmpty(command.bossSerif.voiceName)) {
            serifVoice.playVoice(command.bossSerif.voiceName);
        }

        // Polls once per frame; only the two button listeners clear this flag.
        while (waitForButtonPressed) {
            yield return null;
        }

        // End fades mirror the start fades but pass null as the fade callback.
        if(command.endTransition != null) 
        {
            switch (command.endTransition.transitionType) 
            {
                case game.scenario.commands.TransitionType.FadeInBlack:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeInBlack(command.endTransition.transitionTime, null));
                    break;
                case game.scenario.commands.TransitionType.FadeOutBlack:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutBlack(command.endTransition.transitionTime, null));
                    break;
                case game.scenario.commands.TransitionType.FadeInWhite:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeInWhite(command.endTransition.transitionTime, null));
                    break;
                case game.scenario.commands.TransitionType.FadeOutWhite:
                    yield return scenarioModeScene.scenarioMode.StartCoroutine(scenarioModeScene.scenarioMode.ExecFadeOutWhite(command.endTransition.transitionTime, null));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the Work component on the scene object named "Work", or null when no such object
    /// exists.
    /// </summary>
    private Work FindWorkScene() {
        GameObject go = GameObject.Find("Work");
        if (go != null)
            return go.GetComponent<Work>();
        return null;
    }
}
