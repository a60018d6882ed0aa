/*
 * Shows a level-up popup. ShowLevelUp instantiates the prefab through WindowInstantiater, fills
 * its texts and binds the close button. OnDestroy reports the removal to OnSelfDestroy listeners
 * however the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// レベルアップ演出。ShowLevelUp でウィンドウとして生成し、タップで自身を破棄する。
/// 破棄されたときに OnSelfDestroy で呼び出し元に知らせる。
/// </summary>
public class LevelUp : MonoBehaviour {
	[SerializeField] Text levelFromText = null;	//上がる前のレベル
	[SerializeField] Text levelToText = null;	//上がった後のレベル
	[SerializeField] Text equipPointText = null;	//獲得装備ポイント
	[SerializeField] Text messageText = null;	//装備ポイント獲得メッセージ
	[SerializeField] Button closeButton = null;	//タップで閉じる

	public delegate void OnSelfDestroyDelegate(LevelUp levelUp);
	public event OnSelfDestroyDelegate OnSelfDestroy;

	//レベルアップ演出を生成して表示する
	public static LevelUp ShowLevelUp(GameObject prefab, int levelFrom, int levelTo, int equipPoint, string message) {
		GameObject instance = WindowInstantiater.create(prefab);
		LevelUp levelUp = instance.GetComponent<LevelUp>();
		if (levelUp == null) {
			levelUp = instance.AddComponent<LevelUp>();
		}
		levelUp.Attach(levelFrom, levelTo, equipPoint, message);
		return levelUp;
	}

	void Attach(int levelFrom, int levelTo, int equipPoint, string message) {
		levelFromText.text = levelFrom.ToString();
		levelToText.text = levelTo.ToString();
		// For example, an equipPoint of 5 shows "+5".
		equipPointText.text = "+" + equipPoint.ToString();
		messageText.text = message;
		// Listeners are cleared first, so calling Attach again still leaves exactly one OnClose
		// listener.
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener(OnClose);
	}

	//タップされたら閉じる
	void OnClose() {
		// The button is turned off at once, because Destroy only removes the object at the end of
		// the frame.
		closeButton.interactable = false;
		Destroy(gameObject);
	}

	// Listeners are told however the popup goes away, also when a caller destroys it directly.
	void OnDestroy() {
		if (OnSelfDestroy != null) {
			OnSelfDestroy(this);
		}
	}
}
