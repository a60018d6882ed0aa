using UnityEngine;

namespace CysaVelExtensions {

/// <summary>
/// GameObject helpers over a whole object tree.
/// </summary>
public static class CysaVelGameObjectExtensions {

	/// <summary>
	/// Depth-first search that checks obj itself before its children in child order; returns the
	/// first match or null. A non-exact search matches any name containing the text.
	/// </summary>
	public static GameObject findObject(this GameObject obj, string name, bool exactMatch = true) {
		if (exactMatch) {
			if (obj.name == name) {
				return obj;
			}
		}
		else {
			if (obj.name.Contains (name)) {
				return obj;
			}
		}

		for (int i = 0; i < obj.transform.childCount; i++) {
			GameObject found = findObject (obj.transform.GetChild (i).gameObject, name, exactMatch);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts obj and every object under it on the named layer.
	/// </summary>
	public static void SetLayerRecursively(this GameObject obj, string layerName) {
		int layer = LayerMask.NameToLayer (layerName);
		if (layer < 0) {
			Debug.LogWarning ("SetLayerRecursively: no layer named " + layerName);
			return;
		}
		setLayer (obj, layer);
	}

	private static void setLayer(GameObject obj, int layer) {
		obj.layer = layer;
		for (int i = 0; i < obj.transform.childCount; i++) {
			setLayer (obj.transform.GetChild (i).gameObject, layer);
		}
	}
}
}
