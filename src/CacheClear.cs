/*
 * Clears Unity's asset cache on a button press, logs any failure, then shows the done dialog and
 * hides this object.
 */
using UnityEngine;

public class CacheClear : MonoBehaviour {

	[SerializeField]
	private GameObject doneDialog;

	//Button押下時呼び出し用
	public void Clear()
	{
		//キャッシュを削除
		bool isClear = Caching.CleanCache();
		
		if (!isClear) {
			Debug.Log ("キャッシュ削除に失敗しました!!");
		}
		doneDialog.SetActive (true);
		gameObject.SetActive (false);
	}
	
}
