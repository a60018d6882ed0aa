using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes for every screen. The one instance lives on a persistent object tagged
/// "SceneUtils" (BackButton and SoulChange find it by that tag); it is made on first use when the
/// start has not made it.
/// It remembers where each screen came from, so BackScene returns there, and calls the exit
/// listeners once each time the current scene is left.
/// </summary>
public class SceneUtils : MonoBehaviour {

	public enum SceneEffectType {
		none,
		fade,
	}

	public const string Tag = "SceneUtils";

	/// <summary>
	/// Where BackScene goes when no scene to return to has been remembered: the home screen.
	/// </summary>
	private const string HomeSceneName = "MyPage";

	/// <summary>
	/// Frames that the fade out and the fade in each take. Nothing is drawn; the change just waits.
	/// </summary>
	private const int FadeFrames = 2;

	private static SceneUtils instance_;

	/// <summary>
	/// Scenes to go back to, the latest last.
	/// </summary>
	private List<string> backScenes = new List<string>();

	private List<Action> exitSceneEventListeners = new List<Action>();

	private bool isLoading;

	/// <summary>
	/// The change that the running fade-out leads to (remembering the way back, then loading); null once it started.
	/// </summary>
	private Func<IEnumerator> nextLoad;

	public static SceneUtils Instance {
		get {
			// A destroyed instance compares equal to null, so it is looked up again.
			if (instance_ == null) {
				GameObject tagged = GameObject.FindWithTag(Tag);
				if (tagged != null) {
					instance_ = tagged.GetComponent<SceneUtils>();
				}
				if (instance_ == null) {
					GameObject go = new GameObject("SceneUtils");
					go.tag = Tag;
					DontDestroyOnLoad(go);
					instance_ = go.AddComponent<SceneUtils>();
				}
			}
			return instance_;
		}
	}

	void Awake() {
		if (instance_ == null) {
			instance_ = this;
		}
	}

	/// <summary>
	/// Loads sceneName. backSceneName is where BackScene returns from there; when it is empty the
	/// scene being left is remembered instead (an additive load remembers nothing, since its
	/// caller keeps or unloads the current scene itself). isBackTransition marks a load that goes
	/// back, which remembers nothing new. onLoaded runs once the scene is loaded.
	/// </summary>
	public void LoadScene(string sceneName, SceneEffectType effectType = SceneEffectType.fade, string backSceneName = "", bool isBackTransition = false, bool isAdditive = false, Action onLoaded = null) {
		if (string.IsNullOrEmpty(sceneName)) {
			Debug.LogError("SceneUtils.LoadScene: no scene name");
			return;
		}
		// A request made while an earlier one still fades out takes its place: the later call decides. Once the load
		// has started, a further request (a double tap) is dropped.
		if (isLoading && nextLoad == null) {
			Debug.LogWarning("SceneUtils.LoadScene: " + sceneName + " ignored, a scene change is running");
			return;
		}
		nextLoad = () => {
			if (!isBackTransition) {
				rememberBackScene(sceneName, backSceneName, isAdditive);
			}
			return loadSceneCoroutine(sceneName, isAdditive, onLoaded);
		};
		if (!isLoading) {
			isLoading = true;
			StartCoroutine(fadeAndLoad(effectType));
		}
	}

	public void LoadSceneWithFade(string sceneName, string backSceneName = "", bool isBackTransition = false) {
		LoadScene(sceneName, SceneEffectType.fade, backSceneName, isBackTransition);
	}

	/// <summary>
	/// Returns to the scene remembered for the current one (the home screen when none is).
	/// </summary>
	public void BackScene(SceneEffectType effectType) {
		if (isLoading) {
			return;
		}
		string sceneName = HomeSceneName;
		if (backScenes.Count > 0) {
			sceneName = backScenes[backScenes.Count - 1];
			backScenes.RemoveAt(backScenes.Count - 1);
		} else {
			Debug.LogWarning("SceneUtils.BackScene: no scene to go back to, going to " + HomeSceneName);
		}
		LoadScene(sceneName, effectType, string.Empty, true);
	}

	/// <summary>
	/// listener runs once, when the current scene is next left; screens add theirs again on each
	/// load.
	/// </summary>
	public void AddExitSceneEventLlistener(Action listener) {
		if (listener != null) {
			exitSceneEventListeners.Add(listener);
		}
	}

	private void rememberBackScene(string sceneName, string backSceneName, bool isAdditive) {
		string back = backSceneName;
		if (string.IsNullOrEmpty(back) && !isAdditive) {
			back = SceneManager.GetActiveScene().name;
		}

		// Going forward to a scene already in the history returns to that point of it, as it stood
		// when that scene was last shown, so the history does not grow round a loop of screens.
		int index = backScenes.LastIndexOf(sceneName);
		if (index >= 0) {
			backScenes.RemoveRange(index, backScenes.Count - index);
			return;
		}

		if (!string.IsNullOrEmpty(back) && back != sceneName) {
			backScenes.Add(back);
		}
	}

	private IEnumerator fadeAndLoad(SceneEffectType effectType) {
		if (effectType == SceneEffectType.fade) {
			yield return StartCoroutine(waitFrames(FadeFrames));
		}
		Func<IEnumerator> load = nextLoad;
		nextLoad = null;
		yield return StartCoroutine(load());
		if (effectType == SceneEffectType.fade) {
			yield return StartCoroutine(waitFrames(FadeFrames));
		}
	}

	private IEnumerator loadSceneCoroutine(string sceneName, bool isAdditive, Action onLoaded) {
		callExitSceneEventListeners();

		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		if (operation != null) {
			while (!operation.isDone) {
				yield return null;
			}
		}
		isLoading = false;

		if (onLoaded != null) {
			onLoaded();
		}
	}

	private void callExitSceneEventListeners() {
		// The list is emptied first: listeners added while these run belong to the next scene.
		List<Action> listeners = exitSceneEventListeners;
		exitSceneEventListeners = new List<Action>();
		foreach (Action listener in listeners) {
			// One failing listener must not stop the scene change.
			try {
				listener();
			} catch (Exception e) {
				Debug.LogError("SceneUtils: exit scene listener failed: " + e);
			}
		}
	}

	private IEnumerator waitFrames(int frames) {
		for (int i = 0; i < frames; i++) {
			yield return null;
		}
	}
}
