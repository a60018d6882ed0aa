/*
 * Floats its text up and then removes it: ten steps of 8 local units, 0.05 seconds apart, move it
 * 80 units in about half a second before it is hidden and destroyed.
 */
using UnityEngine;
using System.Collections;

public class TextObject : MonoBehaviour 
{
	void Start () 
	{
		StartCoroutine ("textAnim");
	}
	IEnumerator textAnim () // 文字をアニメーションさせるコルーチン
	{
		for (int i = 0; i < 10; i++) 
		{
			Vector3 movePosit = this.transform.localPosition;   // 移動先の座標を代入
			movePosit.y += 8;									// Y方向に追加
			this.transform.localPosition = movePosit;			// localPositionに代入

			yield return new WaitForSeconds(0.05f);              //0.05秒待つ
		}
		this.gameObject.SetActive(false);                       // 完了時は非表示
		Destroy (this.gameObject);								// オブジェクト削除
	}
}
