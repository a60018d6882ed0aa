using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


namespace game.common.button {

	/// <summary>
	/// ボタン制御
	/// </summary>
	[Serializable]
	public class ButtonController : MonoBehaviour {
		/// <summary>
		/// ボタンを組み込んでください
		/// </summary>
		[SerializeField]
		private Button button_;
		/// <summary>
		/// テキストを組み込んでください
		/// </summary>
		[SerializeField]
		private List<TextItem> textItems_;
		

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// ボタンの有効化
		/// </summary>
		public void enable(){
			// A controller without a button leaves the text colours unchanged as well.
			if (button_ == null) {
				return;
			}

			button_.interactable = true;

			// Text colours follow the button state because interactable only tints the button's
			// own graphic.
			foreach (TextItem textItem in textItems_) {
				textItem.enable ();
			}
		}

		/// <summary>
		/// ボタンの無効化
		/// </summary>
		public void disable(){
			if (button_ == null) {
				return;
			}

			button_.interactable = false;

			// textItems_ must be a list, even an empty one, since it is iterated without a check.
			foreach(TextItem textItem in textItems_)
			{
				textItem.disable();
			}
		}

		/// <summary>
		/// テキストアイテムのクラスです
		/// </summary>
		[Serializable]
		public class TextItem
		{
			/// <summary>
			/// テキスト部品
			/// </summary>
			[SerializeField]
			private Text text_;
			/// <summary>
			/// 通常時のカラー
			/// </summary>
			[SerializeField]
			private Color normalColor_ = Color.white;
			/// <summary>
			/// 無効時のカラー
			/// </summary>
			[SerializeField]
			private Color disableColor_ = Color.gray;

			/// <summary>
			/// テキストの有効化
			/// </summary>
			public void enable(){
				if (text_ == null) {
					return;
				}
				// Each text keeps its own colours, white when enabled and gray when disabled by
				// default.
				text_.color = normalColor_;
			}

			/// <summary>
			/// テキストの無効化
			/// </summary>
			public void disable(){
				if (text_ == null) {
					return;
				}
				text_.color = disableColor_;
			}
		}
	}
}
