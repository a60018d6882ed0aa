/*
 * Fills one of two list views, either owned parts or parts to pick for reinforcement, with one
 * node per item, reusing node objects from a pool that only grows. setup picks the root and
 * content for the mode and shows an empty message when there is nothing to list. setupListView
 * then activates, creates and binds the nodes, and each node's click passes through nodeClick to
 * the handler set by setEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AvatarPartsView : MonoBehaviour {
	[SerializeField] GameObject listViewRoot;			// 表示させたいリストビューのルート
	[SerializeField] GameObject listViewContent;		// 表示させたいリストビューのコンテント
	[SerializeField] GameObject partsListViewRoot;		// 所持パーツ一覧リストビューのルート
	[SerializeField] GameObject partsListViewContent;   // 所持パーツ一覧リストビューのコンテント
	[SerializeField] GameObject selectReinforcementPartsViewRoot;		// 強化パーツ選択リストビューのルート
	[SerializeField] GameObject selectReinforcementPartsViewContent;	// 強化パーツ選択リストビューのコンテント

	[SerializeField] GameObject nodeListViewPrefab;     // ノードのプレハブ
	[SerializeField] GameObject nonePartsMessage;		// パーツ無し時のメッセージ

	/// <summary>
	/// Node pool shared by both modes; extra nodes are hidden and never destroyed.
	/// </summary>
	List<GameObject>	nodesListView = new List<GameObject>();

	void Start () {
	}

	void Update () {
	}

	/*
	 * @brief 前処理(パーツ一覧表示)
	 */
	public void setup(List<AvatarPartsItemData> datas, bool isReinforcement) {
		if (isReinforcement == true) {
			listViewRoot = selectReinforcementPartsViewRoot;
			listViewContent = selectReinforcementPartsViewContent;
		} else {
			listViewRoot = partsListViewRoot;
			listViewContent = partsListViewContent;
		}

		// Null or empty input hides the list and shows the message, leaving the pooled nodes as
		// they were.
		if (datas == null || datas.Count <= 0) {
            listViewRoot.SetActive(false);
			nonePartsMessage.SetActive (true);
            return;
		}

		// リストビューの設定
        setupListView(datas, isReinforcement);
    }

    /*
	 *	@brief リストビューの設定
	 */
    void setupListView(List<AvatarPartsItemData> datas, bool isReinforcement) {
		listViewRoot.SetActive (true);
		nonePartsMessage.SetActive (false);

		// リストビューの表示設定
		int count = 0;
		// With 5 pooled nodes and 3 items, the first three are shown and two are hidden; count
		// ends at 5, so no node is created.
		foreach(GameObject node in nodesListView){
			node.SetActive ((count < datas.Count) ? true : false);
			count++;
		}

		// リストビューのノードの追加
		if(count < datas.Count){
			// With 2 pooled nodes and 4 items, count starts at 2 and two new nodes are added under
			// the current content.
			for(; count < datas.Count; count++){
				GameObject nodeObj = game.common.GameObjectInstantiater.create(nodeListViewPrefab, listViewContent.transform);
				nodesListView.Add (nodeObj);
			}
		}

		// リストビューに表示
		for(count = 0; count < datas.Count; count++){
			GameObject node = nodesListView [count];
			AvatarPartsItemData data = datas [count];
			AvatarPartsItemDetailPanel script = node.GetComponent<AvatarPartsItemDetailPanel> ();
			script.setParam (data, isReinforcement);
			// The click handler is bound again on every fill, for reused nodes as well as new
			// ones.
			script.setEvent(new AvatarPartsItemDetailPanel.OnClickEvent(nodeClick));
		}
	}

	/*
	 *	@brief 選択中の装備パーツを更新
	 */
	public void setSellIndex(List<AvatarPartsItemData> datas) {
		if (datas != null) {
			// Entry i updates pooled node i, so datas has to match the order and length of the
			// last list shown.
			for (int i = 0; datas.Count > i; i++) {
				AvatarPartsItemData data = datas [i];
				GameObject node = nodesListView [i];
				AvatarPartsItemDetailPanel script = node.GetComponent<AvatarPartsItemDetailPanel> ();
				script.setSellIndex (data.selectIndex);
			}
		}
	}

    /*
	 *	ノードをクリックしたときの処理
	 */
	void nodeClick(AvatarPartsItemData data){
		if(clickEvent != null){
			clickEvent(data);
		}
	}

	/// <summary>
	/// ノード選択時通知デリゲート
	/// </summary>
	public delegate void OnClickDelegate(AvatarPartsItemData data);
	event OnClickDelegate clickEvent;

	/*
	 *	イベントの設定
	 */
	public void setEvent(OnClickDelegate e){
		clickEvent = e;
	}
}
