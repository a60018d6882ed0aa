/*
 * Goes back to the previous scene with a fade, using the SceneUtils component found on the object
 * tagged SceneUtils at Start.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {

	SceneUtils sceneUtils;
	
	void Start ()
	{
		sceneUtils = GameObject.FindWithTag("SceneUtils").GetComponent<SceneUtils>();
	}

	public void OnBack()
	{
		sceneUtils.BackScene(SceneUtils.SceneEffectType.fade);
	}
}
