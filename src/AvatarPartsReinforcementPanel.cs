/*
 * Shows one part under reinforcement, switching between an in-progress layout with a countdown and
 * a finished layout with the receive and continue buttons. setup fills the texts from the data and
 * keeps it in partsData. It hands the time to NeedTimeView and registers onFinishCountDown as the
 * finish callback, so the finished layout appears when the countdown reaches zero, or at once if
 * the time given is zero or less. The button handlers forward partsData.id, with a window prefab
 * where needed, through three events that an owner assigns with the setter methods, so setup has
 * to run before any button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 *	強化中のパーツ詳細表示パネル
 */
public class AvatarPartsReinforcementPanel : MonoBehaviour {
	[SerializeField] GameObject		needTimeObj;							// 残り時間オブジェクト
	[SerializeField] Text			nameText;								// 装備パーツ名
	[SerializeField] Text			equipmentLevelText;						// 装備可能レベル
	[SerializeField] Text			atkPointText;							// ATKポイント
	[SerializeField] Text			defPointText;							// DEFポイント
	[SerializeField] Text			hissatsuAtkPointText;					// 必殺ATKポイント
	[SerializeField] Text			hissathuDefPointText;					// 必殺DEFポイント
	[SerializeField] Text			beforeReinforcementCount;				// 強化前の強化回数
	[SerializeField] game.common.UrlToImage	urlToImage;						// 装備パーツイメージ
	[SerializeField] GameObject		reinforcementCountImage;				// 強化回数前の+イメージ
	[SerializeField] Text			reinforcementImageText;					// 強化数テキスト
	[SerializeField] NeedTimeView	needTimeView;							// 残り時間ビュー
	[SerializeField] GameObject		duaringReinforcementText;				// 強化中テキスト
	[SerializeField] GameObject		finishedReinforcementText;				// 強化完了テキスト
	[SerializeField] GameObject		shorteningTimeButton;					// 時間短縮ボタン
	[SerializeField] GameObject		buttonField;							// ボタンフィールド
	[SerializeField] GameObject		selectTicketWindowPrefab;				// チケット使用選択
	[SerializeField] GameObject		receiveReinforcementPartsWindowPrefab;	// 強化完了パーツ受取確認ウィンドウプレハブ
	[SerializeField] GameObject		avatarPartsDetailWindowPrefab;			// パーツ詳細ビュープレハブ
	[SerializeField] GameObject		messageBoxPrefab;						// メッセージボックスプレハブ

	/// <summary>
	/// Set by setup and read by every click handler; it stays null until setup has run.
	/// </summary>
	private AvatarPartsItemData partsData;

    public delegate void onShorteningTimeDelegate( int primaryId );
    public delegate void onReinforcementDelegate( GameObject prefab, int primaryId );
    public delegate void onReceiveDelegate( GameObject prefab, int primaryId );

    public event onShorteningTimeDelegate shorteningTimeEvent;
    public event onReinforcementDelegate reinforcementEvent;
    public event onReceiveDelegate receiveEvent;

    /*
	 *	パーツ詳細パネルの表示設定
	 */
	public void setup(AvatarPartsItemData data, int needTime){
		// 強化状態の設定
		duaringReinforcementText.SetActive (true);
		// Setup always starts from the in-progress layout, even for a part that is already done;
		// the branch at the end of setup flips it.
		finishedReinforcementText.SetActive (false);
		shorteningTimeButton.SetActive (true);
		buttonField.SetActive (false);

		// パーツ情報の設定
		this.partsData = data;
		nameText.text = data.partsName;
		equipmentLevelText.text = "装備可能Lv" + data.enableEquipLevel.ToString();
		atkPointText.text = data.atk.ToString();
		defPointText.text = data.def.ToString();
		hissatsuAtkPointText.text = data.hissatuAtk.ToString();
		hissathuDefPointText.text = data.hissatuDef.ToString();
		// Only a positive count shows the badge, e.g. 3 gives "+3", while 0 hides it; the plain
		// count text below is set in both cases.
		if (data.reinforcement > 0) {
			reinforcementCountImage.SetActive (true);
			reinforcementImageText.text = "+" + data.reinforcement.ToString();
		} else {
			reinforcementCountImage.SetActive (false);
		}
		beforeReinforcementCount.text = data.reinforcement.ToString();
		// The URL is set before excute is called.
		urlToImage.setUrl(data.partsImageUrl);
		urlToImage.excute ();
		setTime(needTime);
        // The callback is registered before the countdown starts, so the end of the countdown can
        // switch the layout.
        needTimeView.setEvent(new NeedTimeView.onFinishEvent(onFinishCountDown));

		// A time of 0 or below skips the coroutine, e.g. 0 shows 00:00:00 and the finished layout
		// immediately.
		if (needTime > 0) {
			needTimeObj.SetActive (true);
			needTimeView.execCountDown ();
		} else {
			onFinishCountDown();
		}
	}

	/*
	 *	時間をセット
	 */
	public void setTime(int time){
		// Only replaces the counter and its text; a countdown already running carries on from the
		// new value at its next one-second tick.
		needTimeView.setTime (time);
	}

	/*
	 *	カウントダウンが終了した場合
	 */
	public void onFinishCountDown(){
		// Only sets active flags, so the owner can also call it to force the finished layout, and
		// repeated calls leave the same state.
		duaringReinforcementText.SetActive (false);
		finishedReinforcementText.SetActive (true);
		shorteningTimeButton.SetActive (false);
		buttonField.SetActive (true);
		needTimeObj.SetActive (false);
	}

	/*
	 *	時間短縮ボタン
	 */
	public void onClickShorteningTimeButton(){
		if (shorteningTimeEvent != null) {
			shorteningTimeEvent(partsData.id);
		}
	}

	/*
	 *	詳細ビューボタン
	 */
	public void onClickDetailViewButton(){
		AvatarPartsDetailWindow.createInstance (avatarPartsDetailWindowPrefab, partsData);

	}

	/*
	 *	強化継続ボタン
	 */
	public void onReinforcementContinueButton(){
        // Continuing is offered only while one more step stays under the maximum: with max 5, a
        // count of 3 sends the ticket window prefab to the owner, while 4 shows the limit message.
        if (partsData.reinforcement + 1 < partsData.reinforcementMax) {
            if (reinforcementEvent != null) {
                reinforcementEvent(selectTicketWindowPrefab, partsData.id);
            }
        } else {

            // 最上位のTransformを探す
            Transform rootTransform = this.transform;
            // The message box is parented to the topmost transform of the hierarchy rather than to
            // this panel.
            while (rootTransform.parent != null) {
                rootTransform = rootTransform.parent;
            }

            // メッセージを表示する
            MessageBox.ShowMessageBox(
                messageBoxPrefab,
                rootTransform,
                "確認",
                "強化回数の上限に達しています\nこれ以上強化できません" + "\n\n" +
                "強化回数: " + partsData.reinforcementMax.ToString() + "/" + partsData.reinforcementMax.ToString(),
                 "閉じる",
                 string.Empty,
                 string.Empty,
                 true,
                 false,
                 false,
                 null,
                 null,
                 null
            );
        }
	}

	/*
	 *	結果受取
	 */
	public void onReceiveButton(){
		if (receiveEvent != null) {
			receiveEvent(receiveReinforcementPartsWindowPrefab, partsData.id);
		}
	}

	/*
	 *	時間短縮イベントの設定
	 */
	public void setShorteningTimeEvent(onShorteningTimeDelegate e)
    {
        // Assignment replaces any earlier handler instead of adding one, as in the two setters
        // below.
        shorteningTimeEvent = e;
	}

	/*
	 *  強化イベントの設定
	 */
	public void setReinforcementEvent(onReinforcementDelegate e)
    {
        reinforcementEvent = e;
	}

	/*
	 *	結果受取イベント
	 */
	public void setReceiveEvent(onReceiveDelegate e)
    {
        receiveEvent = e;
	}
}
