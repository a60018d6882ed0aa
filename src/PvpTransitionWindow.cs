/*
 * Dialog with salary, work, side-business, chat and close buttons, where callers register one
 * handler per button through the setters and each call replaces the earlier handler. Salary runs
 * its handler at once and then closes. Work and side-business only set a flag and close, and that
 * flag is acted on in destroyWindow once the close animation ends. Chat runs its handler without
 * closing the window.
 */
using UnityEngine;
using game.common;
using game.common.window;
using game.common.button;

/// <summary>
/// タイマン遷移ダイアログ
/// </summary>
public class PvpTransitionWindow : WindowBase
{

	public delegate void onSalaryButtonPressDelegate();

	public delegate void onWorkButtonPressDelegate();

	public delegate void onSideBizButtonPressDelegate();

	public delegate void onChatButtonPressDelegate();

	/// <summary>
	/// Set by onWorkButtonPressed and read in destroyWindow, so the work handler runs only after
	/// the window has been hidden.
	/// </summary>
	bool isPressedWorkButton;

	bool isPressedSideBizButton;

	/// <summary>給与ボタン</summary>
	[SerializeField]
	private ButtonController salaryButton;

	private event onSalaryButtonPressDelegate onSalaryButtonPressEvent;

	private event onWorkButtonPressDelegate onWorkButtonPressEvent;

	private event onSideBizButtonPressDelegate onSideBizButtonPressEvent;

	private event onChatButtonPressDelegate onChatButtonPressEvent;

	protected override void initialize ()
	{
		// Hooks destroyWindow to the end of the close animation; the deferred work and
		// side-business actions depend on this.
		this.setOnEndCloseAnimationEvent (this.destroyWindow);
	}

	/// <summary>給与ボタン押下イベント登録</summary>
	/// <param name="e">登録イベント</param>
	public void setOnSalaryButtonPressEvent (onSalaryButtonPressDelegate e)
	{
		this.onSalaryButtonPressEvent = e;
	}

	/// <summary>給与ボタン押下時メソッド</summary>
	public void onSalaryButtonPressed ()
	{
		if (this.onSalaryButtonPressEvent != null) {
			this.onSalaryButtonPressEvent ();
		}
		// Here the handler runs before the close starts, unlike work and side-business, whose
		// actions wait for the close animation to end.
		onCloseButtonPressed ();
	}

	/// <summary>仕事ボタン押下イベント登録</summary>
	public void setOnWorkButtonPressEvent (onWorkButtonPressDelegate e)
	{
		this.onWorkButtonPressEvent = e;
	}

	/// <summary>仕事ボタン押下時メソッド</summary>
	public void onWorkButtonPressed ()
	{
		this.isPressedWorkButton = true;
		onCloseButtonPressed ();
	}

	/// <summary>副業ボタン押下イベント登録</summary>
	public void setOnSideBizButtonPressEvent (onSideBizButtonPressDelegate e)
	{
		this.onSideBizButtonPressEvent = e;
	}

	/// <summary>副業ボタン押下時メソッド</summary>
	public void onSideBizButtonPressed ()
	{
		this.isPressedSideBizButton = true;
		onCloseButtonPressed ();
	}

	/// <summary>チャットボタン押下イベント登録</summary>
	public void setOnChatButtonPressEvent (onChatButtonPressDelegate e)
	{
		this.onChatButtonPressEvent = e;
	}

	/// <summary>チャットボタン押下時メソッド</summary>
	public void onChatButtonPressed ()
	{
		if (this.onChatButtonPressEvent != null) {
			this.onChatButtonPressEvent ();
		}
	}

	/// <summary>給与ボタンの状態変更</summary>
	public void setButtonState (bool salaryState)
	{
		// true enables the salary button and false disables it; no other button is touched.
		if (salaryState) {
			salaryButton.enable ();
		} else {
			salaryButton.disable ();
		}
	}

	/// <summary>閉じるボタン押下時</summary>
	public void onCloseButtonPressed ()
	{
		// Buttons are disabled first so no further press can arrive while the close animation
		// plays.
		this.disableButtons ();
		this.close ();
	}

	/// <summary>ウィンドウを破棄</summary>
	private void destroyWindow ()
	{
		this.gameObject.SetActive (false);
		// Unity carries out Destroy at the end of the frame, so the flag checks and callbacks
		// below still run on this instance.
		Destroy (this.gameObject);

		// When both flags are set, the work handler runs first and the side-business scene load is
		// requested after it.
		if (isPressedWorkButton) {
			//戦闘開始
			if (this.onWorkButtonPressEvent != null) {
				this.onWorkButtonPressEvent ();
			}
		}

		if (isPressedSideBizButton) {
			//タイマン終了後、副業製造画面への遷移
			string sceneName = "SideBiz";
			string backScene = "PvP_battle";

			// Loads the side-business scene with a fade and passes the battle scene name as the
			// scene to return to.
			SceneUtils.Instance.LoadScene (sceneName, SceneUtils.SceneEffectType.fade, backScene);
		}
	}

	/// <summary>
	/// Clears both deferred-action flags; flags left set would trigger their actions again on the
	/// next destroyWindow.
	/// </summary>
	public void resetButtonFlag ()
	{
		isPressedSideBizButton = false;
		isPressedWorkButton = false;
	}
}
