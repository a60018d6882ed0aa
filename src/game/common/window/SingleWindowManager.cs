using System.Collections.Generic;
using UnityEngine;

namespace game.common.window {

/// <summary>
/// Keeps at most one window per key (e.g. the login bonus navigator): a key counts as created while
/// its window exists.
/// </summary>
public class SingleWindowManager : ISingleton<SingleWindowManager> {

	private Dictionary<string, GameObject> windows = new Dictionary<string, GameObject>();

	public bool IsCreatedSingleWindow(string key) {
		GameObject window;
		// A destroyed window compares equal to null, so its key is free again.
		return windows.TryGetValue(key, out window) && window != null;
	}

	/// <summary>
	/// Makes the window under parent, filling it; while the key's window exists, that one is
	/// returned instead.
	/// </summary>
	public GameObject CreateSingleWindowFitToParent(string key, GameObject prefab, Transform parent) {
		if (IsCreatedSingleWindow(key)) {
			return windows[key];
		}
		GameObject window = WindowInstantiater.create(prefab, parent);
		windows[key] = window;
		return window;
	}
}
}
