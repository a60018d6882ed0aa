using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
///	シーン遷移時に黒画面でトランジションする。
/// </summary>
public class BlackPanel : MonoBehaviour {

	///フェードのアルファ
	private float fadeAlpha;
	///フェード中か
	private bool isFade;
	///コンプリートしたか
	private bool isComplete;

	///後で取得
	private GameObject gameObj;
	private Image img;

	/// <summary>
	///	Initialize variables
	/// </summary>
	void Awake () {
		// isFade is never reset, so one panel fades only once.
		isFade = false;
		isComplete = false;
	}

	/// <summary>
	///	ブラックパネルを取得
	/// </summary>
	void Start () {
		// Needs an active "BlackCanvas/BlackPanel" object with an Image when this Start runs.
		gameObj = GameObject.Find ("BlackCanvas/BlackPanel");
		img=gameObj.GetComponent<Image>();
	}
	
	void Update () {
	}

	/// <summary>
	///	 imgに対して色を変化させる
	/// </summary>
	void OnGUI () {
		if (isFade) {
			img.color = new Color (0, 0, 0, fadeAlpha);
		}
	}

	/// <summary>
	///	トランジションを開始する
	/// </summary>
	public void StartBlackOut () {
		if (!isFade) {
			// Ignored while a fade is running or after one has run.
			StartCoroutine ("transFade");
		}
	}

	IEnumerator transFade () {
		//フェード時間
		float interval = 1.0f;
		//フェード中
		isFade = true;
		//時間経過
		float time = 0f;
		// Alpha rises from 0 to 1 over about one second of frame time.
		while (time <= interval) {
			fadeAlpha = Mathf.Lerp (0.0f, 1.0f, time / interval);
			time += Time.deltaTime;
			yield return 0;
		}
		//コンプリートしました
		isComplete = true;
	}

	//----------Getter----------
	public bool getIsComplete(){
		return isComplete;
	}
}
