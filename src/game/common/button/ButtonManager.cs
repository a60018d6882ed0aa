using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


namespace game.common.button {
	/// <summary>
	/// ボタンとテキストの制御クラスを組み込みます
	/// このスクリプトがアタッチされたオブジェクトにボタンの制御処理を保持します
	/// </summary>
	public class ButtonManager : MonoBehaviour {
		/// <summary>
		/// ScenePlayerStart時にdisableの対象とするbuttonを組み込んでください
		/// </summary>
		[SerializeField]
		private List<ButtonController> initializeConnectedDisableButtons_;


		// Use this for initialization
		void Start () {
			// Listed buttons start disabled until enableInitializeConnectedDisableButtons is
			// called.
			disableInitializeConnectedDisableButtons();
		}
		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// ScenePlayerStart時に対象のボタンをdisableにします
		/// </summary>
		public void disableInitializeConnectedDisableButtons(){
			foreach (ButtonController button in initializeConnectedDisableButtons_) {
				button.disable ();
			}
		}

		/// <summary>
		/// ScenePlayerStart時にdisableされていたボタンをenableにします
		/// 他のシーンへ行くまたはシナリオの一通り目が終了した後に呼び出してください。
		/// </summary>
		public void enableInitializeConnectedDisableButtons(){
			// Call this after leaving for another scene or after the first run of the scenario, or
			// the buttons stay disabled.
			foreach (ButtonController button in initializeConnectedDisableButtons_) {
				button.enable ();
			}
		}
	}
}
