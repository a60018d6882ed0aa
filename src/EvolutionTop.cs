/*
 * Shows two lists of items fetched from EvolutionApi and switches between them with tabs. Start
 * wires the tab controller and the item view's two node callbacks, then requests the list. The
 * response fills both lists and renders whichever tab is selected. An exchange press stores the
 * item and opens a confirmation dialog whose handler exchanges by the item's rarity and then
 * re-fetches the list. A limit-over press hands the item to the PartsList scene through the Depot
 * and loads that scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvolutionTop : MonoBehaviour {

	[SerializeField] private LimitOverItemView itemView;
	[SerializeField]
	private GameObject messageBoxPrefab; // OK, NGダイアログボックスのプレハブ
	[SerializeField]
	private GameObject canvas;

	[SerializeField] private game.common.selectTab.SelectTabController tabController;
	[SerializeField] private UnityEngine.UI.Text itemViewMessageText;
	[SerializeField] private UnityEngine.UI.Text itemViewTitleText;

	[SerializeField] private game.common.button.ButtonManager buttonManager;

	/// <summary>
	/// Starts as "Cluster", so the first render after the list arrives shows clusterDatas.
	/// setupItemView matches only "Cluster" and "Debri".
	/// </summary>
	private string selectTabName = "Cluster";

	/// <summary>
	/// Both lists stay null until the first successful list response, and each later fetch replaces
	/// them.
	/// </summary>
	private List<LimitOverItemData> debriExchangeDatas;
	private List<LimitOverItemData> clusterDatas;
	private LimitOverItemData exchangeItem;
		
	// Use this for initialization
	void Start () {
		exchangeItem = null;

		tabController.setEvent ( onTabButtonPressed );
		itemView.setOnNodeLimitOverButtonPressEvent ( onNodeLimitOverButtonPressed );
		itemView.setOnNodeExchangeButtonPressEvent ( onNodeExchangeButtonPressed );

		connectToGetEvolutionList ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// 限界突破のボタンが押された時に来る
	private void onNodeLimitOverButtonPressed ( LimitOverItemData data ) {

		// トラックパーツのリストに飛ぶ
		game.common.delivery.Parcels parcels = new game.common.delivery.Parcels();
		parcels.add(game.common.delivery.Parcel.create<LimitOverItemData>("data", data));
		// 限界突破のフラグを立てる
		parcels.add(game.common.delivery.Parcel.create<bool>("isEvolution", true));
		// The item and a true isEvolution flag are stored under the same key as the scene name,
		// before the scene load starts.
		game.common.ISingleton<game.common.delivery.Depot>.instance().add("PartsList", parcels);
		string sceneName = "PartsList";
		SceneUtils.Instance.LoadScene(sceneName, SceneUtils.SceneEffectType.fade, "EvolutionTop", false);
	}

	// 交換ボタンが押された場合に来る
	private void onNodeExchangeButtonPressed ( LimitOverItemData data ) {

		// Kept in a field because the dialog handler runs later and reads it from here. A second
		// press before confirming replaces it.
		exchangeItem = data;

		MessageBox.ShowMessageBox(
			messageBoxPrefab,
			canvas.transform,
			"虹のカケラ交換",
			exchangeItem.getDialogMessage(),
			"キャンセル",
			"交換",
			string.Empty, // 強制登録ボタンのラベル
			true, // キャンセルボタンを表示するかどうか
			true, // 執行ボタンを表示するかどうか
			false, // 注意ボタン（強制）を表示するかどうか
			null, // 執行ボタンが押された時のイベントハンドラー
			() => {
				onConfirmationWindowExchangeButtonPressed();
			}, // キャンセルボタンが押された時のイベントハンドラー
			null // 注意ボタン（強制）が押された時のイベントハンドラー
		);
	}

	// 確認ウィンドウの交換ボタンが押された場合に来る
	private void onConfirmationWindowExchangeButtonPressed () {

		// Only the item's rarity is sent. On an error the message is logged and neither the dialog
		// nor the refresh happens, and a null response is ignored too.
		EvolutionApi.exchangeEvolutionItem ( this, exchangeItem.getRarity(), ( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EvolutionApi._exchangeEvolutionItemResponseBody> res ) => {
			if (error != null)
			{
				Debug.Log("error = " + error.message);
				return;
			}

			// APIから以下レスポンスが返ってくる
			if (res != null) {
				
				EvolutionApi._exchangeEvolutionItemResponseBody response = res.result.body;

				MessageBox.ShowMessageBox(
					messageBoxPrefab,
					canvas.transform,
					"交換完了",
					response.dialogMessage,
					"閉じる",
					string.Empty, // 強制登録ボタンのラベル
					string.Empty, // 執行ボタンのラベル
					true, // キャンセルボタンを表示するかどうか
					false, // 執行ボタンを表示するかどうか
					false, // 注意ボタン（強制）を表示するかどうか
					null, // 執行ボタンが押された時のイベントハンドラー
					null, // キャンセルボタンが押された時のイベントハンドラー
					null // 注意ボタン（強制）が押された時のイベントハンドラー
				);

				// Re-fetching rebuilds both lists, so the possession counts and button states
				// reflect the exchange.
				connectToGetEvolutionList ();
			}
		});
	}

	private void onTabButtonPressed ( string buttonName ) {

		// Re-renders only when the tab actually changes, so pressing the current tab again does
		// nothing.
		if ( selectTabName != buttonName ) {

			selectTabName = buttonName;

			setupItemView ();
		}
	}

	private void connectToGetEvolutionList () {

		EvolutionApi.getEvolutionItemList ( this, ( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<EvolutionApi._getEvolutionItemListResponseBody> res ) => {
			if (error != null)
			{
				Debug.Log("error = " + error.message);
				return;
			}

			// APIから以下レスポンスが返ってくる
			if (res != null) {
				EvolutionApi._getEvolutionItemListResponseBody body = res.result.body;

				// Piece entries become exchangeable items and lump entries become limit-over
				// items. The LimitOverItemData constructor picked by each element type sets that
				// flag.
				debriExchangeDatas = body.pieceItemInfo.ConvertAll<LimitOverItemData>( (EvolutionApi.pieceData d) => {
					return new LimitOverItemData ( d );
				} );

				clusterDatas = body.evoItemInfo.ConvertAll<LimitOverItemData>( (EvolutionApi.lumpItemData d) => {
					return new LimitOverItemData ( d );
				} );

				// Buttons are enabled only once a list has been received, just before the view is
				// filled.
				buttonManager.enableInitializeConnectedDisableButtons ();

				setupItemView ();
			}
		});
	}

	private void setupItemView () {

		if (selectTabName == "Cluster") {

			itemViewMessageText.text = "パラメータがMAXのトラックパーツは\n虹の塊を使って限界突破しよう！";
			itemViewTitleText.text = "虹の塊を選択";
			itemView.setup (clusterDatas);

		} else if (selectTabName == "Debri") {

			itemViewMessageText.text = "虹のカケラを集めて虹の塊をゲットしよう！";
			itemViewTitleText.text = "虹のカケラを選択";
			itemView.setup (debriExchangeDatas);
		}
	}
}
