using System.Collections.Generic;
using UnityEngine;

public class SalaryItemView : MonoBehaviour {

	/// <summary>
	/// コンテンツビュー.
	/// </summary>
	[SerializeField] private GameObject itemViewContent;

	/// <summary>
	/// アイテムノード格納用.
	/// </summary>
	[SerializeField] private GameObject itemNodePrefab;

	/// <summary>
	/// 賞与報酬アイテムノード群.
	/// </summary>
	private List<GameObject> itemNodeList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void setParam(List<SalaryItemData> datas ){
		
		// Existing nodes are reused. Nodes beyond datas.Count are hidden, not destroyed, so 5
		// nodes with 3 entries leave 2 hidden.
		var index = 0;

		// 使用可能ノードを利用する.
		foreach( var node in itemNodeList ) {
			node.SetActive( index < datas.Count );
			++ index;
		}

		// ノードが足りなければ生成する.
		if ( index < datas.Count ) {
			for( ; index < datas.Count; ++ index ) {

				// Nodes are created only for the shortfall. Scale is reset because SetParent keeps
				// world scale by default.
				var node = Instantiate( itemNodePrefab );
				node.transform.SetParent( itemViewContent.transform );
				node.transform.localScale = Vector3.one;
				itemNodeList.Add( node );
			}
		}
		
		index  = 0;
		// Node i always shows datas[i], so the list order is kept.
		for( ; index < datas.Count; ++ index ) {
			var data = datas[ index ];
			var node = itemNodeList[ index ];

			var itemNode = node.GetComponent<SalaryItemNode>();
			itemNode.setParam( data );
		}
	}
}
