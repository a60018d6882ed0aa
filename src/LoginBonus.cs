/*
 * Wires on-screen buttons to two EffectAnimation objects, a server call and three status texts,
 * and opens the login bonus window through the LoginBonusSystem singleton. Start resets the texts
 * and then registers an end handler on each animation for its "EndState". Each animation button
 * plays its animation and fires the "normal" trigger. When that animation ends in the expected
 * state, the handler starts the same server call as the connect button, so the status texts move
 * from the animation states to the connection states.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonus : MonoBehaviour {

	[SerializeField]
	bool isConfirmation;
	[SerializeField]
	private Text connectStateText;
	[SerializeField]
	private Text buttonStateText;
	[SerializeField]
	private Text animationStateText;
	[SerializeField]
	private EffectAnimation animation;
	[SerializeField]
	private EffectAnimation dualAnimation;

	// Use this for initialization
	void Start () {
		// Resetting the texts before the handlers are registered means the status labels show
		// their idle values until a button is pressed.
		init();

		// 通信中のアニメーションが終わった時のイベントハンドラを登録
		animation.setAnimationEndEvent (()=> {
			// The handler runs at every "EndState" event, but it acts only when layer 0 of "Base
			// Layer" is in the "battleSkillCutin_normal" state.
			if(animation.compareCurrentStateHash("battleSkillCutin_normal","Base Layer",0)){
				animationStateText.text="#End Animation...";
				// Endstateの遷移先のtriggerを発火させないと永遠に通信中になる
				onTestConnectButton();
			}
		},"EndState");

		dualAnimation.setAnimationEndEvent (()=> {
			if(dualAnimation.compareCurrentStateHash("battleSkillCutin_normal","Base Layer",0)){
				animationStateText.text="#End Animation...";
				onTestConnectButton();
			}
		},"EndState");
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OpenWindow() {
		// The flag is the inspector value, or the value that switchConfirmation last copied from a
		// Toggle.
		game.common.MonoSingleton<LoginBonusSystem>.instance().OpenWindow(OnEnd, isConfirmation);
	}

	public void switchConfirmation(Toggle toggle) {
		isConfirmation = toggle.isOn;
	}

	public void onTestConnectButton() {
		connectStateText.text="#Now Connection...";
		pvpApi.executePvpAttack(0, 0, this, (error, res)=>{
			if(error!=null) {
			}else if(res!=null){
			}
			// Both result branches fall through to this line, so the text shows the end state
			// after an error, a reply or neither.
			connectStateText.text="#End Connection...";
		});
	}

	public void onTestConnectButtonWithAnimation() {
		buttonStateText.text="#Pushed AnimationButton...";
		animation.play ();
		animation.setTrigger ("normal");
		animationStateText.text="#Now Animation...";
	}

	public void onTestDualEffectAnimation() {
		buttonStateText.text="Pushed DualAnimationButton...#";
		dualAnimation.play ();
		dualAnimation.setTrigger ("normal");
		animationStateText.text="#Now Animation...";
	}

	public void init() {
		connectStateText.text="#Not Active...";
		buttonStateText.text="#Not pushed...";
		animationStateText.text="#Not Animation...";
	}

	void OnEnd() {

	}
}
