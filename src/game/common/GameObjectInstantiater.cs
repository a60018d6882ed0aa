/*
 * Static helpers that instantiate a prefab in one of three ways: under a parent with unit scale,
 * under the topmost ancestor of a node, or stretched to fill its parent's rect.
 */
using UnityEngine;

namespace game.common {
public static class GameObjectInstantiater {

	public static GameObject create(GameObject target, Transform parent) {
		GameObject node = GameObject.Instantiate(target);

		// SetParent keeps the world position here, so only the scale is reset.
		node.transform.SetParent(parent);
		node.transform.localScale = Vector3.one;

		return node;
	}

	public static GameObject createOnTheRoot(GameObject target, Transform node) {
		Transform root = node;
		// Walks up until a transform has no parent; a node with no parent is its own root.
		while(root.parent != null) {
			root = root.parent;
		}

		return create(target, root);
	}
	
	/// <summary>
	/// Parent・Objectのサイズをピッタリとはめたオブジェクトを    生成
	/// </summary>
	public static GameObject createFitToParent(GameObject target, Transform parent) {
		GameObject node = create(target, parent);

		RectTransform trans = node.GetComponent<RectTransform>();

		// Zero offsets with anchors at opposite corners make the rect cover the parent exactly;
		// the prefab must have a RectTransform.
		trans.offsetMin = new Vector2(0, 0);
		trans.offsetMax = new Vector2(0, 0);
		trans.anchorMin = new Vector2(0, 0);
		trans.anchorMax = new Vector2(1, 1);

		return node;
	}
}
}
