/*
 * Drives the garage top menu: each button handler records a destination scene and fires an
 * animator trigger. Some handlers also store parcels in the Depot singleton under the
 * destination's name. When the animation's end event fires, the recorded scene is loaded with a
 * fade, at most once.
 */
using UnityEngine;
using game.common;
using game.common.delivery;


public class GarageTop : MonoBehaviour {
	
	[SerializeField]	// アニメーション用
	EffectAnimation effectAnimation;
	string	nextSceneName = null;
	bool isFirstMove = true;	// 最初の一回動かす


	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
		effectAnimation.setAnimationEndEvent( effectAnimationEnd, "EndState" );	// ボタンを押したら動かす為にアニメーション終了を呼ぶ
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
	}

	// ボタンイベント
	public void onGarageButtonPressed(){
		nextSceneName = "Garage";

		// 最初から表示したいカテゴリを登録
		effectAnimation.setTrigger( "PressEquip" );
		// The parcels are keyed by nextSceneName, so they are filed under "Garage", the scene
		// about to be loaded.
		Parcels parcels = new Parcels();
		parcels.add (Parcel.create ("mainCategory", "coreParts"));
		ISingleton<Depot>.instance ().add( nextSceneName, parcels );
	}	
	public void onCompositionButtonPressed(){
		nextSceneName = "CompositionTopScene";
		effectAnimation.setTrigger( "PressComposition" );
	}
	public void onPartsListButtonPressed(){
		// Stores isEvolution as false under "PartsList", the scene this button leads to.
		ISingleton<Depot>.instance ().add ("PartsList", Parcel.create("isEvolution",false)
		);
		nextSceneName = "PartsList";
		effectAnimation.setTrigger( "PressList" );
	}
	public void onSoulSettingButtonPressed(){
		nextSceneName = "SoulChange";
		effectAnimation.setTrigger( "PressSoul" );
	}
	public void onSkillSettingButtonPressed(){
		nextSceneName = "SkillSetting";
		effectAnimation.setTrigger( "PressSkill" );
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	void effectAnimationEnd(){
		// Loads only when the current state is not GarageTopUIAnimation on Base Layer; clearing
		// isFirstMove stops later end events from loading again.
		if (effectAnimation.compareCurrentStateHash ("GarageTopUIAnimation", "Base Layer", 0) == false && isFirstMove) {
			
			// SceneUtilsを使用してシーン遷移
			string	preSceneName = "GarageTop";
			SceneUtils.Instance.LoadScene( nextSceneName, SceneUtils.SceneEffectType.fade, preSceneName, false, false, null );
			isFirstMove = false;
		}
	}
}
