/*
 * Checks for a Fire1 press each frame, then fades to the Work scene.
 */
using UnityEngine;
public class AreaClear : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			SceneUtils.Instance.LoadScene("Work", SceneUtils.SceneEffectType.fade, string.Empty, false, false, null);
		}
	}
}
