/*
 * Plays the close animation with the buttons disabled, then deactivates the window and runs the
 * optional callback once the animation ends.
 */
using game.common.window;
using System;
using UnityEngine;

public class TutorialSimpleAnimationWindow : WindowBase
{
	public void closeWindow (Action onCloseEvent = null)
	{
		// アニメーション終了通知を登録
		setOnEndCloseAnimationEvent (
			() => {
				gameObject.SetActive (false);

				if (onCloseEvent != null)
					onCloseEvent ();
			}
		);

		// ボタン無効化
		disableButtons ();
		// アニメーション開始
		close ();
	}
}
