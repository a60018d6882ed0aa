using UnityEngine;

namespace game.common {
	/// <summary>
	/// Loading時に表示するアイコン
	/// </summary>
	public class LoadingIcon : MonoBehaviour {
	/// <summary>
	/// 追加するアングル
	/// </summary>
	private const float kAddAngle = -360.0f;
	/// <summary>
	/// 描画カウント
	/// </summary>
	private const int kDrawCount = 5;

	[SerializeField]
	private GameObject iconObject;

	private int count_;
	private bool isAnimation = false;

	// Use this for initialization
	void Start () {
		play();
	}
	
	// Update is called once per frame
	void Update () {
		if(isAnimation) {
			// The icon shows only on the fifth frame of playing, so quick loads never flash it.
			if (++count_ == kDrawCount) {
				iconObject.SetActive(true);
			}
			// Turns -360 degrees a second, one clockwise turn each second.
			iconObject.transform.Rotate(new Vector3(0,0,kAddAngle*Time.deltaTime));
		}
	}

	private void play() {
		count_ = 0;
		iconObject.SetActive(false);
		isAnimation = true;
	}
	private void stop() {
		iconObject.SetActive(false);
		isAnimation = false;
	}
}
}
