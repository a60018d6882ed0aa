using System;
using System.Collections.Generic;
using UnityEngine;
using game.common.delivery;

/// <summary>
/// The UI that stays over every scene, on /PersistentObjects/UICanvas: the navigation bar, the
/// loading panel that API calls show while they wait, the connection error dialog (retry / back to
/// MyPage / cancel) and the error dialog. The game's first scene holds these objects;
/// CreatePersistentObjects makes them when the game starts without it.
/// </summary>
public class SharedScene : MonoBehaviour {

	public const string PersistentObjectsName = "PersistentObjects";
	public const string UICanvasName = "UICanvas";
	public const string UICameraName = "UICamera";
	/// <summary>
	/// Tag of the canvas that API responses draw their extra images on (decopriBaseApi.DrawUi).
	/// </summary>
	public const string PersistentGameUITag = "PersistentGameUI";

	private const string HomeSceneName = "MyPage";

	[SerializeField]
	private LoadingPanel loadingPanel;
	[SerializeField]
	private MessageBox connectErrorDialog;
	[SerializeField]
	private DebugErrorDialog debugErrorDialog;
	[SerializeField]
	private NavigationBar navigationBar;

	private string sceneName = string.Empty;
	private string overrideSceneName = string.Empty;
	private bool isFirstTutorialMode;
	private bool isNavigationBarUpdatePending;

	// Remaining time of the navigation bar, counted down here.
	private bool isRemainingTimeCounting;
	private float remainingTimeEnd;
	private Action remainingTimeCountEndEvent;

	private class ConnectErrorRequest {
		public string errorMessage;
		public Action onRetryEvent;
		public Action onBackHomeEvent;
		public Action onCancelEvent;
		public bool isExistOKButton;
		public bool isExistNGButton;
		public bool isExistCancelButton;
		public string okButtonText;
		public string ngButtonText;
		public string cancelButtonText;
	}

	// Errors of calls made while the dialog is open wait their turn, so each caller gets an answer.
	private Queue<ConnectErrorRequest> connectErrorRequests = new Queue<ConnectErrorRequest>();
	private bool isConnectErrorDialogOpen;

	/// <summary>
	/// Makes the persistent objects the game's first scene holds, unless they exist:
	/// /PersistentObjects (kept across scenes) with UICamera (Camera), UICanvas (Canvas +
	/// SharedScene, tagged PersistentGameUI) and SceneUtils (tagged SceneUtils).
	/// </summary>
	public static SharedScene CreatePersistentObjects() {
		GameObject existing = GameObject.Find("/" + PersistentObjectsName + "/" + UICanvasName);
		if (existing != null && existing.GetComponent<SharedScene>() != null) {
			return existing.GetComponent<SharedScene>();
		}

		GameObject root = GameObject.Find("/" + PersistentObjectsName);
		if (root == null) {
			root = new GameObject(PersistentObjectsName);
			DontDestroyOnLoad(root);
		}

		GameObject uiCamera = new GameObject(UICameraName);
		uiCamera.transform.SetParent(root.transform, false);
		uiCamera.AddComponent<Camera>().depth = 1.0f;

		GameObject uiCanvas = new GameObject(UICanvasName);
		uiCanvas.transform.SetParent(root.transform, false);
		uiCanvas.tag = PersistentGameUITag;
		uiCanvas.AddComponent<Canvas>();
		SharedScene shared = uiCanvas.AddComponent<SharedScene>();

		GameObject sceneUtils = new GameObject("SceneUtils");
		sceneUtils.transform.SetParent(root.transform, false);
		sceneUtils.tag = SceneUtils.Tag;
		sceneUtils.AddComponent<SceneUtils>();

		return shared;
	}

	void Awake() {
		loadingPanel.gameObject.SetActive(false);
		connectErrorDialog.setDestroyOnHide(false);
		connectErrorDialog.gameObject.SetActive(false);
		debugErrorDialog.isHideOnClose = true;
		debugErrorDialog.gameObject.SetActive(false);
	}

	void Update() {
		if (!isConnectErrorDialogOpen && connectErrorRequests.Count > 0) {
			showNextConnectError();
		}

		// Done here, after the new scene's objects have started (and set an override name).
		if (isNavigationBarUpdatePending) {
			isNavigationBarUpdatePending = false;
			updateNavigationBar();
		}

		if (isRemainingTimeCounting) {
			float remain = remainingTimeEnd - Time.realtimeSinceStartup;
			navigationBar.setRemainTime((int)Math.Ceiling(remain));
			if (remain <= 0f) {
				isRemainingTimeCounting = false;
				if (remainingTimeCountEndEvent != null) {
					remainingTimeCountEndEvent();
				}
				// The bar fetches the next period.
				updateNavigationBar();
			}
		}
	}

	void OnLevelWasLoaded(int level) {
		// The override and the countdown handler belong to the scene that was left.
		overrideSceneName = string.Empty;
		remainingTimeCountEndEvent = null;
		sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		isNavigationBarUpdatePending = true;
	}

	public GameObject getLoadingPanelObject() {
		return loadingPanel.gameObject;
	}

	/// <summary>
	/// Brings the shared UI up to date for sceneName at once (used when a scene is entered without
	/// a normal scene load, e.g. additively).
	/// </summary>
	public void ForceUpdate(string sceneName) {
		this.sceneName = sceneName;
		isNavigationBarUpdatePending = false;
		updateNavigationBar();
	}

	/// <summary>
	/// During the first tutorial there is no player yet: the navigation bar is hidden and the
	/// error dialog offers no way to MyPage.
	/// </summary>
	public void setFirstTutorialMode(bool isFirstTutorialMode) {
		this.isFirstTutorialMode = isFirstTutorialMode;
		navigationBar.gameObject.SetActive(!isFirstTutorialMode);
	}

	/// <summary>
	/// The navigation bar reports the current screen under this name until the scene changes.
	/// </summary>
	public void setOverrideSceneName(string sceneName) {
		overrideSceneName = sceneName;
	}

	/// <summary>
	/// e runs when the navigation bar's remaining time runs out.
	/// </summary>
	public void setRemainingTimeCountEndEvent(Action e) {
		remainingTimeCountEndEvent = e;
	}

	/// <summary>
	/// Fetches the navigation bar for the current screen and shows it.
	/// </summary>
	public void updateNavigationBar() {
		if (isFirstTutorialMode) {
			return;
		}
		string name = string.IsNullOrEmpty(overrideSceneName) ? sceneName : overrideSceneName;
		if (string.IsNullOrEmpty(name)) {
			name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		}
		navigationBarApi.getNavigationBarInfo(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<navigationBarApi._getNavigationBarInfoResponseBody> res) => {
			if (error != null || res == null || res.result.body == null) {
				// The bar keeps what it showed.
				return;
			}
			navigationBarApi._getNavigationBarInfoResponseBody body = res.result.body;
			navigationBar.setup(body);
			// MyPage's battle button goes where the bar's remaining time leads (Mypage.OnClickBattleButton).
			if (!string.IsNullOrEmpty(body.remainButtonSceneName)) {
				Depot.instance().add("BattleSchedule", Parcel.create("remainButtonSceneName", body.remainButtonSceneName));
			}
			if (isFirstTutorialMode) {
				navigationBar.gameObject.SetActive(false);
			}
			isRemainingTimeCounting = body.remainTime > 0;
			remainingTimeEnd = Time.realtimeSinceStartup + body.remainTime;
		}, name);
	}

	/// <summary>
	/// Shows the connection error. OK calls onRetryEvent, NG calls onBackHomeEvent and goes to
	/// MyPage, cancel calls onCancelEvent; each button is shown when its flag is set.
	/// </summary>
	public void showConnectErrorDialog(string errorMessage, Action onRetryEvent, Action onBackHomeEvent, Action onCancelEvent, bool isExistOKButton, bool isExistNGButton, bool isExistCancelButton, string okButtonText, string ngButtonText, string cancelButtonText) {
		ConnectErrorRequest request = new ConnectErrorRequest();
		request.errorMessage = errorMessage;
		request.onRetryEvent = onRetryEvent;
		request.onBackHomeEvent = onBackHomeEvent;
		request.onCancelEvent = onCancelEvent;
		request.isExistOKButton = isExistOKButton;
		request.isExistNGButton = isExistNGButton;
		request.isExistCancelButton = isExistCancelButton;
		request.okButtonText = okButtonText;
		request.ngButtonText = ngButtonText;
		request.cancelButtonText = cancelButtonText;
		connectErrorRequests.Enqueue(request);
		if (!isConnectErrorDialogOpen) {
			showNextConnectError();
		}
	}

	public void showDebugErrorDiarog(string title, string body) {
		debugErrorDialog.setTitle(title);
		debugErrorDialog.setBody(body);
		debugErrorDialog.gameObject.SetActive(true);
	}

	private void showNextConnectError() {
		isConnectErrorDialogOpen = true;
		ConnectErrorRequest request = connectErrorRequests.Dequeue();
		bool showNG = request.isExistNGButton && !isFirstTutorialMode;
		connectErrorDialog.setup("エラー", request.errorMessage,
			request.okButtonText, request.ngButtonText, request.cancelButtonText,
			request.isExistOKButton, showNG, request.isExistCancelButton,
			() => {
				answer(request.onRetryEvent);
			},
			() => {
				answer(request.onBackHomeEvent);
				SceneUtils.Instance.LoadScene(HomeSceneName, SceneUtils.SceneEffectType.fade);
			},
			() => {
				answer(request.onCancelEvent);
			});
	}

	/// <summary>
	/// The next waiting error is shown from Update, after this dialog has closed.
	/// </summary>
	private void answer(Action handler) {
		isConnectErrorDialogOpen = false;
		if (handler != null) {
			handler();
		}
	}
}
