/// <summary>
/// パーツ一覧を表示するビュー（ナビゲーション）
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Goメコンガラージ
/// 
/// パーツ一覧を表示するビュー
/// </summary>
public class GaragePartsItemView : MonoBehaviour {

	[SerializeField]
	private GameObject content;
	
	[SerializeField]
	private GameObject partsItemRowNodePrefab;

	// パーツ詳細ウィンドウ
	[SerializeField]
	private GameObject garagePartsDetailWindowPrefab;

	// 乙女詳細ウィンドウ
	[SerializeField]
	private GameObject summonGirlDetailWindowPrefab;

	[SerializeField]
	private GameObject messageBoxPrefab;

	[SerializeField]
	private GameObject canvas;

	[SerializeField]
	private GameObject cursor;

	private List<GameObject> rowNodeList = new List<GameObject>();

	[SerializeField]
	private int rowNodeMax = 4;
	
	public delegate void OnSellDelegate(GaragePartsItemData data);

	private event OnSellDelegate onSellEvent;

	public delegate void OnEnhanceDelegate(GaragePartsItemData data);

	private event OnEnhanceDelegate onEnhanceEvent;

	public delegate void OnNodePressDelegate(GaragePartsItemData data);

	private event OnNodePressDelegate onNodePressEvent;

	public delegate void OnNodeRemoveButtonPressDelegate();

	private event OnNodeRemoveButtonPressDelegate onNodeRemoveButtonPressEvent;

	public void setSellEvent(OnSellDelegate e) {
		this.onSellEvent = e;
	}

	public void setEnhanceEvent(OnEnhanceDelegate e) {
		this.onEnhanceEvent = e;
	}

	public void setOnNodePressEvent(OnNodePressDelegate e) {
		this.onNodePressEvent = e;
	}

	private void onNodePressed(GaragePartsItemNode node) {
		// カーソル物を移動
		this.cursor.transform.SetParent(node.getCursorTransform());
		this.cursor.transform.localScale = Vector3.one;
		this.cursor.transform.localPosition = Vector3.zero;

		this.cursor.transform.SetAsFirstSibling();

		if (this.onNodePressEvent != null) {
			this.onNodePressEvent(node.data);
		}
	}

	public void onNodeImageLongPressed(GaragePartsItemData data) {

		if (data != null) {
			if (data.category == "girl") {
				// 乙女詳細ウィンドウを開く
				GameObject sgdwo = game.common.window.WindowInstantiater.create(this.summonGirlDetailWindowPrefab);
				SummonGirlDetailWindow sw = sgdwo.GetComponent<SummonGirlDetailWindow>();

				sw.setup(data);

				sw.setupThreeButtonView();

				sw.setEnhanceEvent(new SummonGirlDetailWindow.OnEnhanceButton(this.onReinforceParts));
				sw.setSellEvent(new SummonGirlDetailWindow.OnSellButton(this.onSellParts));
			} else {
				// パーツ詳細ウィンドウを開く
				GameObject gdwo = game.common.window.WindowInstantiater.create(this.garagePartsDetailWindowPrefab);
				GaragePartsDetailWindow w = gdwo.GetComponent<GaragePartsDetailWindow>();

				w.setupThreeButtonView(data, true, true, false);

				w.setEnhanceEvent(new GaragePartsDetailWindow.OnEnhanceButton(this.onReinforceParts));
				w.setSellEvent(new GaragePartsDetailWindow.OnSellButton(this.onSellParts));
			}
		}
	}

	public void setOnNodeRemoveButtonPressEvent(OnNodeRemoveButtonPressDelegate e) {
		this.onNodeRemoveButtonPressEvent = e;
	}

	private void onNodeRemoveButtonPressed(Transform removeButtonTransform) {
		// カーソル物を移動
		this.cursor.transform.SetParent(removeButtonTransform);
		this.cursor.transform.localScale = Vector3.one;
		this.cursor.transform.localPosition = Vector3.zero;

		this.cursor.transform.SetAsFirstSibling();

		if (this.onNodeRemoveButtonPressEvent != null) {
			this.onNodeRemoveButtonPressEvent();
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void setup(List<GaragePartsItemData> datas, int equipedNumber = 0, bool isExistRemoveButton = true) {
		// ノード数を計算
		int nodeCount = datas.Count / this.rowNodeMax + 1;
		if (isExistRemoveButton == false) {
			if (datas.Count % this.rowNodeMax == 0) {
				nodeCount--;
			}
		}

		// ノードを用意
		if (this.rowNodeList.Count < nodeCount) {
			for (int i = this.rowNodeList.Count; i < nodeCount; i++) {
				GameObject obj = game.common.GameObjectInstantiater.create(this.partsItemRowNodePrefab, this.content.transform);

				GaragePartsItemRowNode node = obj.GetComponent<GaragePartsItemRowNode>();

				node.setOnNodePressEvent(new GaragePartsItemRowNode.OnNodePressDelegate(this.onNodePressed));

				node.setOnNodeImageLongPressEvent(new GaragePartsItemRowNode.OnNodeImageLongPressDelegate(this.onNodeImageLongPressed));

				// 削除ボタンイベントセット
				node.setOnRemoveButtonPressEvent(new GaragePartsItemRowNode.OnRemoveButtonPressDelegate(this.onNodeRemoveButtonPressed));

				this.rowNodeList.Add(obj);
			}
		}

		// 必要な分だけ表示
		for (int i = 0; i < this.rowNodeList.Count; i++) {
			this.rowNodeList[i].SetActive((i < nodeCount));
		}

		// セット

		int nodeIndex = 0;
		List<GaragePartsItemData> tmpDatas = new List<GaragePartsItemData>();

		if (datas.Count > 0) {
			foreach(GaragePartsItemData data in datas) {
				if ((nodeIndex == 0 && isExistRemoveButton == true && tmpDatas.Count >= (this.rowNodeMax - 1)) || tmpDatas.Count >= this.rowNodeMax) {
					// ノードが最大数に達したので行ノードに格納
					GameObject obj = this.rowNodeList[nodeIndex];
					GaragePartsItemRowNode node = obj.GetComponent<GaragePartsItemRowNode>();

					if (nodeIndex == 0 && isExistRemoveButton == true) {
						node.setup(tmpDatas, true, equipedNumber);
					} else {
						node.setup(tmpDatas, false, equipedNumber);
					}

					// インデックスインクリメント
					nodeIndex++;

					tmpDatas.Clear();
				}

				tmpDatas.Add(data);
			}

			// 残ってたら行ノードに格納
			if (tmpDatas.Count > 0) {
				GameObject obj = this.rowNodeList[nodeIndex];
				GaragePartsItemRowNode node = obj.GetComponent<GaragePartsItemRowNode>();

				if (nodeIndex == 0 && isExistRemoveButton == true) {
					node.setup(tmpDatas, true, equipedNumber);
				} else {
					node.setup(tmpDatas, false, equipedNumber);
				}
			}
		} else if (this.rowNodeList.Count > nodeIndex) {
			GameObject obj = this.rowNodeList[nodeIndex];
			GaragePartsItemRowNode node = obj.GetComponent<GaragePartsItemRowNode>();

			node.setup(tmpDatas, isExistRemoveButton, 0);
		}
		
	}

	// 一覧側で強化が選択された場合はここでハンドリング
	private void onReinforceParts(GaragePartsItemData data) {
		if (onEnhanceEvent != null) {
			onEnhanceEvent(data);
		}
	}

	// 一覧側で売却が選択された場合はここでハンドリング
	private void onSellParts(GaragePartsItemData data) {

		// 売却可能判定
		if (data.isSellableOrMaterial == true) {

			if (this.onSellEvent != null) {
				this.onSellEvent(data);
			}
		} else {
			MessageBox.ShowMessageBox(this.messageBoxPrefab, this.transform, "確認", "このパーツは売却することができません。", string.Empty, string.Empty, "閉じる", false, false, true, null, null, null);
		}
	}
}
