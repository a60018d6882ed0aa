using UnityEngine;
using UnityEngine.SceneManagement;

namespace game.common.window {

/// <summary>
/// Makes windows from their prefabs. A window goes under the canvas of the current scene, filling
/// it, so it is removed with the scene; with no canvas there it is made at the scene's root.
/// </summary>
public static class WindowInstantiater {

	public static GameObject create(GameObject prefab) {
		return create(prefab, findCanvas());
	}

	public static GameObject create(GameObject prefab, Transform parent) {
		GameObject window = GameObject.Instantiate(prefab);
		if (parent != null) {
			window.transform.SetParent(parent, false);
			RectTransform rect = window.GetComponent<RectTransform>();
			if (rect != null) {
				// Stretch anchors with zero offsets make the window fill its parent.
				rect.anchorMin = new Vector2(0, 0);
				rect.anchorMax = new Vector2(1, 1);
				rect.offsetMin = new Vector2(0, 0);
				rect.offsetMax = new Vector2(0, 0);
			}
		}
		return window;
	}

	private static Transform findCanvas() {
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) {
			Canvas canvas = root.GetComponentInChildren<Canvas>();
			if (canvas != null) {
				return canvas.transform;
			}
		}
		return null;
	}
}
}
