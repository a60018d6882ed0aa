using UnityEngine;

/// <summary>
/// アニメーション演出（ボス戦など）に付いている効果音をまとめて扱う。
/// 演出のオブジェクトとその子の SEData が鳴らしている音を止める。
/// </summary>
public class AnimationSEData : MonoBehaviour {

	//演出中に鳴っている効果音を全て止めます。演出を破棄する前に呼ぶ。
	public void stopAll () {
		foreach (SEData seData in GetComponentsInChildren<SEData>(true)) {
			seData.stopAll ();
		}
	}
}
