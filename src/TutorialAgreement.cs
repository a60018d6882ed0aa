/*
 * Shows a terms-of-use window and holds a scenario coroutine until the player presses start.
 * ShowAgreement stores the calling scene and spins each frame on waitForStart. OnStart clears that
 * flag only when the close animation ends, which releases the waiting coroutine. OnClose instead
 * aborts the scenario and, after the close animation, loads "Splash" and destroys this window. The
 * agreement toggle gates the start button, and onViewEula opens a web view prefab on the terms
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using game.common.window;
using game.common;

/// <summary>利用規約確認画面</summary>
public class TutorialAgreement : WindowBase
{
	/// <summary>規約に同意するチェックボックス</summary>
	[SerializeField]
	private Toggle agreementToggle;
	/// <summary>チュートリアル開始ボタン</summary>
	[SerializeField]
	private Button startButton;
	/// <summary>チュートリアル開始ボタンのラウンド背景</summary>
	[SerializeField]
	private Image startButtonBackground;
	/// <summary>引継ぎボタン</summary>
	[SerializeField]
	private Button migrationButton;
	/// <summary>利用規約画面プレハブ</summary>
	[SerializeField]
	private GameObject webViewPrefab;

	/// <summary>利用規約URL</summary>
	[SerializeField]
	private string eulaUrl;

	/// <summary>チュートリアル開始ボタンが押されるまで呼び出し元の処理を保留するためのフラグ</summary>
	private bool waitForStart;
	/// <summary>呼び出し元のシナリオシーン</summary>
	private ScenarioModeScene scenarioScene;

	/// <summary>
	/// 利用規約確認画面を表示する
	/// チュートリアル開始ボタンが押されるまで処理を保留する
	/// </summary>
	/// <param name="scenarioScene">呼び出し元のシナリオシーン</param>
	public IEnumerator ShowAgreement(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		// Kept so OnClose can abort this scenario, which means OnClose must not run before
		// ShowAgreement has stored the scene.
		this.scenarioScene = scenarioScene;

		// チュートリアル開始ボタンが押されるまで保留する
		this.waitForStart = true;
		// The loop ends only when OnStart's close-animation callback sets the flag to false, so
		// the scenario resumes after the window has finished closing.
		while (this.waitForStart)
		{
			yield return null;
		}
	}

	/// <summary>
	/// チュートリアル開始ボタンを押した
	/// </summary>
	public void OnStart()
	{
		//外部から直接閉じられるsetOnEndCloseAnimationEvent()を指定
		this.setOnEndCloseAnimationEvent(() =>
		{
			// 保留していた呼び出し元の処理を再開する
			this.waitForStart = false;
		});

		//ダイアログを閉じる
		close();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnClose()
	{
		//シナリオ中断
		this.scenarioScene.AbortScenario();

		//外部から直接閉じられるsetOnEndCloseAnimationEvent()を指定
		setOnEndCloseAnimationEvent(() => {
			//タイトルに戻る
			SceneUtils.Instance.LoadSceneWithFade("Splash", string.Empty, false);
			//自身を非表示( close()の前に非表示にするとアニメーションしないのでアニメーション終了後に非表示)
			this.gameObject.SetActive(false);
			//自身を削除
			Destroy(this.gameObject);
		});
		//ダイアログを閉じる
		this.close();
	}

	/// <summary>
	/// 規約に同意するのチェックボックスを押した
	/// </summary>
	public void onAgreement()
	{
		// チュートリアル開始ボタンの有効/無効を設定する
		this.startButton.interactable = this.agreementToggle.isOn;
		// The rounded background is shown and hidden together with the button's interactable
		// state, so both follow the toggle.
		this.startButtonBackground.gameObject.SetActive(this.agreementToggle.isOn);
	}

	/// <summary>
	/// 利用規約を読むを押した
	/// </summary>
	public void onViewEula()
	{
		var webViewGameObject = Instantiate(this.webViewPrefab);
		var webView = webViewGameObject.GetComponent<WebView>();
		// Navigation happens only when the instantiated prefab carries a WebView component.
		if (webView != null)
		{
			// eulaUrl is appended as a path to the base Constants.Urls.WebUrl.
			string url = Constants.Urls.WebUrl + eulaUrl;
			webView.navigateUrl(url);
		}
	}
}
