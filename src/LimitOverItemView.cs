/*
 * Keeps a pool of item nodes under the content object and fills them from a list. It relays each
 * node's two button events to handlers set by the owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitOverItemView : MonoBehaviour {

	public delegate void OnNodeLimitOverButtonPressDelegate ( LimitOverItemData data );
	public delegate void OnNodeExchangeButtonPressDelegate ( LimitOverItemData data );

	private event OnNodeLimitOverButtonPressDelegate onNodeLimitOverButtonPressEvent;
	private event OnNodeExchangeButtonPressDelegate onNodeExchangeButtonPressEvent;

	[SerializeField]
	private GameObject content;
	[SerializeField]
	private GameObject limitOverItemNodePrefab;

	/// <summary>
	/// Nodes are never destroyed, only hidden, so the pool grows to the largest list size seen so
	/// far.
	/// </summary>
	private List<GameObject> nodes = new List<GameObject> ();

	public void setOnNodeLimitOverButtonPressEvent ( OnNodeLimitOverButtonPressDelegate e ) {

		this.onNodeLimitOverButtonPressEvent = e;
	}

	private void onNodeLimitOverButtonPressed ( LimitOverItemData data ) {

		if ( this.onNodeLimitOverButtonPressEvent != null ) {

			this.onNodeLimitOverButtonPressEvent ( data );
		}
	}

	public void setOnNodeExchangeButtonPressEvent ( OnNodeExchangeButtonPressDelegate e ) {

		this.onNodeExchangeButtonPressEvent = e;
	}

	private void onNodeExchangeButtonPressed ( LimitOverItemData data ) {

		if ( this.onNodeExchangeButtonPressEvent != null ) {

			this.onNodeExchangeButtonPressEvent ( data );
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setup ( List<LimitOverItemData> datas ) {

		// リストに足りない分のノードを生成しておく
		// 足りない場合は生成する、多い場合は非表示にしておく
		if ( this.nodes.Count < datas.Count ) {

			// New nodes are wired to this view's private relays once, at creation. A later call to
			// either setter therefore reaches all nodes without rewiring.
			for (int i = this.nodes.Count; i < datas.Count; i++) {

				GameObject viewNode = Instantiate ( this.limitOverItemNodePrefab );
				viewNode.transform.SetParent ( this.content.transform );
				// Reset because reparenting keeps the world transform, which can leave the node
				// scaled by the content's scale.
				viewNode.transform.localScale = Vector3.one;

				this.nodes.Add ( viewNode );

				var node = viewNode.GetComponent<LimitOverItemNode> ();
				node.setOnLimitOverButtonPressEvent ( this.onNodeLimitOverButtonPressed );
				node.setOnExchangeButtonPressEvent ( this.onNodeExchangeButtonPressed );
			}
		} else if ( this.nodes.Count > datas.Count ) {

			for (int i = datas.Count; i < this.nodes.Count; i++) {

				GameObject viewNode = this.nodes [ i ];
				viewNode.SetActive ( false );
			}
		}

		// Example: with 5 nodes and 3 items, nodes 3 and 4 are hidden and 0-2 are filled. A later
		// list of 6 creates node 5, and this loop reactivates nodes 3 and 4.
		for (int i = 0; i < datas.Count; i++) {
			
			GameObject viewNode = this.nodes [ i ];
			viewNode.SetActive ( true );

			var node = viewNode.GetComponent<LimitOverItemNode> ();

			node.setup ( datas [ i ] );
		}
	}
}
