/*
 * Loads, with a fade, the scene whose name is the text of this button's first child label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSceneSelector : MonoBehaviour {

	public void onSelectScene()
	{
		Debug.Log ("Set!");

		Text selectedScene = this.transform.GetChild (0).GetComponent<Text> ();

		SceneUtils.Instance.LoadScene (
			selectedScene.text,
			SceneUtils.SceneEffectType.fade);
	}
}
