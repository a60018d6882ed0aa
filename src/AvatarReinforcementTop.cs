/*
 * Drives the reinforcement top screen. Start requests the top info, and its callback fills the
 * ticket and gold texts and shows either the empty field or the in-progress field. While a part is
 * reinforcing, the callback also sets up the detail panel and wires its three events back to
 * methods here. Time shortening runs in three steps: confShorteningTime fetches the cost,
 * showConfShorteningTimeWindow stores needGold and primaryId, and shorteningTime re-checks the
 * time, executes, forces the panel to finished and subtracts needGold from the cached userGold.
 * Receiving opens a confirm window whose result reaches execReceiveParts, and resuming the app
 * re-reads the remaining time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarReinforcementTop : MonoBehaviour {
	[SerializeField] Text			normalTicketCount;
	[SerializeField] Text			bronzeTicketCount;
	[SerializeField] Text			silverTicketCount;
	[SerializeField] Text			goldTicketCount;
	[SerializeField] Text			userGoldText;
	[SerializeField] GameObject		reinforcementEmptyField;							// 空のフィールド
	[SerializeField] GameObject		duaringReinforcementField;							// 強化中のフィールド
	[SerializeField] AvatarPartsReinforcementPanel reinforcementPanel;					// 強化中のパーツ詳細ビュー
	[SerializeField] GameObject		messageBox;											// メッセージボックスプレハブ

	/// <summary>
	/// Set only when the top info reports a reinforcing part; compared with "mens" when the receive
	/// window opens.
	/// </summary>
	private string partsGender;
	private int userGold;
	/// <summary>
	/// needGold and primaryId are stored by the confirm window because shorteningTime, called from
	/// the dialog button, takes no arguments.
	/// </summary>
	private int needGold;
	private int primaryId;

	void Start(){
		getAvatarReinforcementTopInfo ();
	}

	/*
	 *	パーツ強化トップ情報の取得
	 */
	private void getAvatarReinforcementTopInfo(){
		avatarApi.getAvatarReinforcementTopInfo (this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._getAvatarReinforcementTopInfoResponseBody> res) => {

			// Errors are only logged and the screen keeps its previous state; every request in
			// this class follows the same pattern.
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				avatarApi._getAvatarReinforcementTopInfoResponseBody resBody = res.result.body;

				// チケット情報設定
				this.normalTicketCount.text = "ｘ" + resBody.normalTicketCount;
				this.bronzeTicketCount.text = "ｘ" + resBody.bronzeTicketCount;

				// 所持ゴールド設定
				this.userGoldText.text = toCommaString(resBody.userGold);
				this.userGold = resBody.userGold;

				// 強化中かの判定
				changeView(resBody.isReinforce);

				// 強化中なら詳細パネルの設定
				if(resBody.isReinforce){
					// The panel is set up before its events are wired; each refresh assigns the
					// handlers again, replacing the earlier ones.
					reinforcementPanel.setup (
						new AvatarPartsItemData(resBody.avatarData.id,
							resBody.avatarData.name,
							resBody.avatarData.category,
							resBody.avatarData.avatarImageUrl,
							resBody.avatarData.gender,
							resBody.avatarData.atk,
							resBody.avatarData.def,
							resBody.avatarData.hissatsuAtk,
							resBody.avatarData.hissatsuDef,
							resBody.avatarData.enableEquipLevel,
							resBody.avatarData.enhance,
							resBody.avatarData.enhanceMax,
							resBody.avatarData.sellPrice,
							resBody.avatarData.isEquiped,
							resBody.avatarData.isReinforcement
						)
						, resBody.needTime
					);

					reinforcementPanel.setReinforcementEvent (new AvatarPartsReinforcementPanel.onReinforcementDelegate (reinforcementEvent));
					reinforcementPanel.setReceiveEvent (new AvatarPartsReinforcementPanel.onReceiveDelegate (createReceiveReinforcementPartsWindow));
					reinforcementPanel.setShorteningTimeEvent (new AvatarPartsReinforcementPanel.onShorteningTimeDelegate (confShorteningTime));

					this.partsGender = resBody.avatarData.gender;

					// ローカルプッシュの設定
					if (resBody.needTime > 0) {
						PushManager.SetAvatarPartsEnhanceLocalPushSchedule (resBody.needTime);
					}
				}

			}
		});
	}

	/* 
	 *	フィールドの設定変更
	 */
	private void changeView(bool isReinforce){
		// Exactly one of the two fields is active at a time.
		reinforcementEmptyField.SetActive (!isReinforce);
		duaringReinforcementField.SetActive (isReinforce);
	}

	/*
	 *	受取確認ウィンドウの作成
	 */
	private void createReceiveReinforcementPartsWindow(GameObject prefab, int primaryId){
		GameObject gameObject = game.common.window.WindowInstantiater.create (prefab);
		ReceiveReinforcementPartsWindow script = gameObject.GetComponent<ReceiveReinforcementPartsWindow> ();
		// Any value other than exactly "mens", null included, counts as not mens.
		bool isMens = (partsGender == "mens") ? true : false;
		script.setup (primaryId, isMens);
		script.setEvent (new ReceiveReinforcementPartsWindow.onReceiveDelegate (execReceiveParts));
	}

	/*
	 *	パーツ受取の実行
	 */
	private void execReceiveParts(bool isEquip, int primaryId){
		avatarApi.execReceiveReinforcementAvatar (this, isEquip, primaryId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._execReceiveReinforcementPartsResponseBody> res) => {
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				avatarApi._execReceiveReinforcementPartsResponseBody resBody = res.result.body;
				// パーツ受取成功ならば
				if(resBody.status){
					// After a successful receive, only the field switches to empty; tickets and
					// gold are not re-read, and a false status shows nothing.
					changeView(false);
					MessageBox.ShowMessageBox(messageBox, this.transform, "受け取り完了", "受け取りました", string.Empty, string.Empty, "閉じる",
						false, false, true, null, null, null);
				}
			}
		});
	}

	/*
	 *	時間短縮確認
	 */
	private void confShorteningTime(int primaryId){
		avatarApi.confShorteningTime (this, primaryId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._confShorteningTimeResponseBody> res) => {
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				avatarApi._confShorteningTimeResponseBody responseBody = res.result.body;
				bool isEnough = true;
				// Equal amounts count as enough, e.g. 500 needed and 500 owned leaves 0.
				if(responseBody.needGold > responseBody.userGold){
					isEnough = false;
				}
				showConfShorteningTimeWindow(primaryId, responseBody.needGold, responseBody.userGold, isEnough);
			}
		});
	}

	/*
	 *	時間短縮確認ウィンドウを表示
	 */
	private void showConfShorteningTimeWindow(int primaryId, int needTicket, int userTicket, bool isEnough){
		// Despite the parameter names, needTicket and userTicket carry gold amounts.
		needGold = needTicket;		// 所持ゴールド更新のために必要ゴールドを記憶
		// ゴールドが不足している場合のメッセージ
		string mes = "ゴールドが不足しています\n\n" +
			"<color=red>" +
			"所持ゴールド：" + toCommaString (userTicket) + "\n" +
			"必要ゴールド：" + toCommaString (needTicket) + "" +
			"</color>";
		string positiveString = "ショップへ";
		// The default positive action opens the gold shop; it is replaced only when the gold
		// suffices.
		MessageBox.OnPositiveButtonPressedDelegate onPosi = transitionShopScene;

		// 消費ゴールドを使用するならメッセージ変更
		if (isEnough) {
			// ゴールドをつかうならprimaryIdを記憶する
			this.primaryId = primaryId;
			// E.g. 1200 needed and 5000 owned shows 1,200 to use and the balance going from 5,000
			// to 3,800.
			mes = toCommaString (needTicket) + "ゴールド使用して\n" +
				"強化を今すぐ完了しますか？" +
				"\n\n" +
				"所持ゴールド数：\n" +
				toCommaString (userTicket) + "\n" +
				"↓\n" +
				"<color=red>" + toCommaString (userTicket - needTicket) + "</color>";
			positiveString = "使用する";
			onPosi = shorteningTime;
		}

		MessageBox.ShowMessageBox(messageBox, this.transform, mes, positiveString, "閉じる",
			true, true, onPosi, null);
	}

	/*
	 *	時間短縮の実行
	 */
	private void shorteningTime(){
		// 短縮できる時間を取得しなおす
		avatarApi.getReinforcementNeedTime( this, (error, res) => {
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				avatarApi._getReinforcementNeedTimeResponseBody responseBody = res.result.body;

				// 既に0秒なら戻る
				if(responseBody.needTime <= 0){
					// The time is re-read because the countdown may end while the dialog is open;
					// at 0 or less, the shortening request is not sent.
					MessageBox.ShowMessageBox(messageBox, this.transform, 
						"既に強化が完了しています", string.Empty, "閉じる",
						false, true, null, null);
					return;
				}


				// Uses the primaryId stored when the confirm window was shown.
				avatarApi.execShorteningTime (this, primaryId, (shorteningError, shorteningResult) => {
					if(shorteningError != null) {
						Debug.LogError("Error = " + shorteningError.message);
					}
					else if (shorteningResult != null)
					{
						avatarApi._execShorteningTimeResponseBody shorteningResponseBody = shorteningResult.result.body;
						if(shorteningResponseBody.status){
							// Zeroing the time lets a running countdown end on its next tick,
							// while onFinishCountDown switches the layout at once.
							reinforcementPanel.setTime(0);
							reinforcementPanel.onFinishCountDown();
							// 所持ゴールド数を更新
							userGoldText.text = (userGold - needGold).ToString ("#,0");
							userGold -= needGold;
							// The push scheduled for the old finish time is cancelled.
							NativeUtils.Instance.CancelLocalPushSchedule (NativeUtils.PushType.AVATAR_PARTS_ENHANCE);
						}
					}
				});
			}
		});

	}

	/*
	 *	ショップへ遷移
	 */
	private void transitionShopScene(){
		game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
		parcels.add(game.common.delivery.Parcel.create("TabName", "GoldTab"));
		// The parcel asking for the gold tab is stored under the ItemShop key before LinkButton
		// changes the scene.
		game.common.ISingleton<game.common.delivery.Depot>.instance().add ("ItemShop", parcels);

		LinkButton link = new LinkButton();
		link.SceneName = "ItemShop";
		// The back scene is the level currently loaded.
		link.BackSceneName = Application.loadedLevelName;
		link.OnClick();
	}

	/*
	 * チケットにより強化.
	 */
	private void reinforcementEvent(GameObject prefab, int primaryId){
		// getAvatarReinforcementTopInfo is passed as the callback so the screen can refresh after
		// the ticket window.
		SelectTicketWindow.createInstance (prefab, primaryId, 1, getAvatarReinforcementTopInfo);
	}

	/*
	 *	所要時間の再取得
	 */
	private void timeUpdate(){
		// Only the panel's counter is refreshed; the layout is left as it is.
		avatarApi.getReinforcementNeedTime (this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<avatarApi._getReinforcementNeedTimeResponseBody> res) => {
			if(error != null) {
				Debug.LogError("Error = " + error.message);
			}
			else if (res != null)
			{
				avatarApi._getReinforcementNeedTimeResponseBody resBody = res.result.body;

				reinforcementPanel.setTime (resBody.needTime);
			}
		});
	}

	/*
	 *	アプリ切り替え時の通知
	 */
	void OnApplicationPause( bool pauseStatus ) {
		// Only resuming does work; pausing is ignored.
		if (pauseStatus) {
			// ポーズ時に行う
		} else {
			// ゲーム中に戻ったときに行う
			timeUpdate ();
		}
	}

	/*
	 *	ゴールド購入ボタン
	 */
	public void onGoldShopButtonPressed()
	{
		// Unlike transitionShopScene, these button handlers only store the parcel and change no
		// scene here.
		game.common.delivery.Parcels parcels = new game.common.delivery.Parcels ();
		parcels.add (game.common.delivery.Parcel.create ("TabName", "GoldTab"));
		game.common.ISingleton<game.common.delivery.Depot>.instance().add ("ItemShop", parcels);
	}

	/*
	 *	強化チケット購入ボタン
	 */
	public void onTicketShopButtonPressed()
	{
		game.common.delivery.Parcels parcels = new game.common.delivery.Parcels ();
		parcels.add (game.common.delivery.Parcel.create ("TabName", "SideBizTab"));
		game.common.ISingleton<game.common.delivery.Depot>.instance().add ("ItemShop", parcels);
	}

	/*
	 *	カンマ区切りの文字列を返す
	 */
	string toCommaString(int number){
		// Groups digits with the current culture's separator, e.g. 1234567 becomes 1,234,567 where
		// the separator is a comma.
		return string.Format ("{0:#,0}", number);
	}
}
