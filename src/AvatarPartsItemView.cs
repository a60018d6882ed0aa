/*
 * Lays out avatar parts items as rows of prefab row nodes inside a content object, with a remove
 * button in the first slot of the first row, and moves one shared cursor object onto the selected
 * slot. setup creates or reuses row nodes, fills them in order and places the cursor. Row nodes
 * report presses and long presses back through onNodePressed and onNodeImageLongPressed, which
 * pass the item data to the single handler registered through the matching setter. The remove
 * button goes through onRemoveButtonPressed, which moves the cursor and then calls its own
 * handler.
 */
using System.Collections.Generic;
using game.common;
using UnityEngine;



/// <summary>
/// アバターパーツアイテムビュー
/// </summary>
public class AvatarPartsItemView : MonoBehaviour
{
	/// <summary>
	/// デリゲート(ノードを押したとき)
	/// </summary>
	public delegate void OnNodePressDelegate( AvatarPartsItemData data );
	/// <summary>
	/// 長押し時のデリゲート
	/// </summary>
	public delegate void OnNodeImageLongPressDelegate( AvatarPartsItemData data );
	/// <summary>
	/// デリゲート(リムーブボタンを押したとき)
	/// </summary>
	public delegate void OnRemoveButtonPressDelegate();



	[SerializeField]
	private GameObject content;							// コンテント
	[SerializeField]
	private GameObject partsItemRowNodePrefab;			// パーツアイテムノード横並びプレハブ
	/// <summary>
	/// Row nodes created by setup. They are kept across calls and reused; rows beyond the current
	/// need are only deactivated, never destroyed.
	/// </summary>
	private List<GameObject> rowNodeList = new List<GameObject>(); // 横並びノードリスト
	[SerializeField]
	private GameObject canvas;
	[SerializeField]
	private GameObject cursor;							// カーソル
	[SerializeField]
	private GameObject removeButtonNode;				// リムーブボタン用ノード
	[SerializeField]
	private Transform removeButtonCursorTransform;		// リムーブボタンのカーソル用Transform
	/// <summary>
	/// Slots per row. Row 0 holds one data item fewer because its first slot is the remove button.
	/// </summary>
	[SerializeField]
	private int rowNodeMax = 4;							// 横並びノード最大数
	private event OnNodePressDelegate onNodePressEvent;				// 押下イベント
	/// <summary>
	/// The cursor moves only onto equippable parts, but the registered handler is called for every
	/// press.
	/// </summary>
	private void onNodePressed( AvatarPartsItemNode node ){
		// カーソル移動
		if( node.partsData.isEnableEquip ){
			cursor.transform.SetParent( node.getCursorTransform() );
			cursor.transform.localScale = Vector3.one;
			cursor.transform.localPosition = Vector3.zero;
			// As first sibling, the cursor draws behind the node's other UI children.
			cursor.transform.SetAsFirstSibling();
		}

		if( this.onNodePressEvent != null ){
			this.onNodePressEvent( node.partsData );
		}
	}
	/// <summary>
	/// Assignment replaces any earlier handler, so only one listener is kept; the other setters
	/// work the same way.
	/// </summary>
	public void setNodePressEvent( OnNodePressDelegate e ){
		this.onNodePressEvent = e;
	}

	private event OnRemoveButtonPressDelegate onRemoveButtonPressEvent;				// リムーブ押下イベント
	private event OnNodeImageLongPressDelegate onNodeImageLongPressEvent;
	public void setNodeImageLongPressEvent( OnNodeImageLongPressDelegate e ){
		this.onNodeImageLongPressEvent = e;
	}
	public void onNodeImageLongPressed( AvatarPartsItemNode node ){
		if( this.onNodeImageLongPressEvent != null ){
			this.onNodeImageLongPressEvent( node.partsData );
		}
	}
	// リムーブボタンが押下されたとき
	public void setRemoveButtonPressed( OnRemoveButtonPressDelegate e ){
		this.onRemoveButtonPressEvent = e;
	}
	public void onRemoveButtonPressed( Transform removeButtonTransform ){
		cursor.transform.SetParent( removeButtonTransform );
		cursor.transform.localScale = Vector3.one;
		cursor.transform.localPosition = Vector3.zero;
		cursor.transform.SetAsFirstSibling();

		if( this.onRemoveButtonPressEvent != null ){
			this.onRemoveButtonPressEvent();
		}
	}

	private void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 表示にデータセット
	/// </summary>
	/// <param name="datas">データリスト</param>
	/// <param name="cursorIndex">選択済のインデックス</param>
	public void setup( List<AvatarPartsItemData> datas, int cursorIndex ){
		// カーソルを Removeに設定
		if( cursorIndex == 0 ){
			// cursorIndex 0 means the remove button is selected.
			cursor.transform.SetParent( removeButtonCursorTransform );
			cursor.transform.localScale = Vector3.one;
			cursor.transform.localPosition = Vector3.zero;
			cursor.transform.SetAsFirstSibling();
		}
		// コンテントの中に、パーツアイテムリストの必要数作成
		int m_rowNodeMax = datas.Count / this.rowNodeMax + 1;
		// 足りなければ作る
		if( this.rowNodeList.Count < m_rowNodeMax ){
			// The row count is datas.Count / rowNodeMax + 1. For example, 7 items at 4 per row
			// gives 2 rows: the remove button plus 3 items, then 4 items. Empty input still gives
			// 1 row for the remove button. Handlers are wired only once, when a row is first
			// created.
			for( int i = rowNodeList.Count; i < m_rowNodeMax; i++ ){
				GameObject node = GameObjectInstantiater.create(this.partsItemRowNodePrefab, this.content.transform);
				rowNodeList.Add( node );
				// 押下イベントセット
				AvatarPartsItemRowNode rowNode = node.GetComponent<AvatarPartsItemRowNode>();
				rowNode.setOnNodePressEvent( this.onNodePressed );
				rowNode.setOnNodeImageLongPressEvent( this.onNodeImageLongPressed );
			}
		}
		
		// 表示アクティブ
		for( int i = 0; i < rowNodeList.Count; i++ ){
			// Rows left over from a larger earlier list are hidden.
			rowNodeList[i].SetActive( i < m_rowNodeMax );
		}
		// 表示にセット
		int rListIndex = 0;
		List<StatusData> rowNodeDatas = new List<StatusData>();
		if( datas.Count > 0 ){
			// Items gather in rowNodeDatas. Before each item is added, a full batch (rowNodeMax -
			// 1 on row 0, rowNodeMax after that) is handed to the current row and the batch starts
			// again.
			foreach( AvatarPartsItemData data in datas ){
				// 0時は、プラス1の個数分データをつっこめる
				if( (rListIndex == 0 && rowNodeDatas.Count >= ( this.rowNodeMax - 1 )) || rowNodeDatas.Count >= this.rowNodeMax ){
					// 新規Node
					GameObject node = rowNodeList[ rListIndex ];
					AvatarPartsItemRowNode rowNode = node.GetComponent<AvatarPartsItemRowNode>();
					// 表示segnセット
					if( rListIndex == 0 ){
						rowNode.setup( rowNodeDatas, removeButtonNode );	// 先頭にリムーブボタンをいれる
					}else{
						rowNode.setup( rowNodeDatas );
					}
					// 選択済ならカーソルセット
					if( cursorIndex > 0 && (cursorIndex / this.rowNodeMax) == rListIndex ){
						// cursorIndex counts slots including the remove button. For example,
						// cursorIndex 5 with 4 per row selects row 1, column 1.
						rowNode.setCursor( (int)(cursorIndex % this.rowNodeMax) );
					}
					
					rListIndex++;
					// The same list object is cleared and reused for the next row.
					rowNodeDatas.Clear();
				}
				
				rowNodeDatas.Add( data );
			}
			// 残りをセットして終了
			if( rowNodeDatas.Count > 0 ){
				// 新規Node
				GameObject node = rowNodeList[ rListIndex ];
				AvatarPartsItemRowNode rowNode = node.GetComponent<AvatarPartsItemRowNode>();
				// 表示segn1 枚目のノードの場合は、リムーブボタン入れる
				if( rListIndex == 0 ){
					rowNode.setup( rowNodeDatas, removeButtonNode );
				}else{
					rowNode.setup( rowNodeDatas );
				}
				// 選択済ならカーソルセット
				if( cursorIndex > 0 && (cursorIndex / this.rowNodeMax) == rListIndex ){
					rowNode.setCursor( (int)(cursorIndex % this.rowNodeMax) );
				}
			}
		}else{
			// With no items, row 0 shows only the remove button.
			GameObject node = rowNodeList[ rListIndex ];
			AvatarPartsItemRowNode rowNode = node.GetComponent<AvatarPartsItemRowNode>();
			rowNode.setup( rowNodeDatas, removeButtonNode );
		}
	}

}
