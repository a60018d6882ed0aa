/*
 * Builds a horizontally snapping row of soul-tree nodes and forwards their presses to one
 * listener. Start hooks the snap's index change to a sound effect, then instantiates
 * soulLineageCountMax nodes under content and subscribes each one. setup later fills the nodes in
 * list order, so it must run after Start and must not be passed more items than nodes exist. The
 * arrows follow the scroll position, and the arrow buttons step the snap index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SoulTreePanel : MonoBehaviour {
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private GameObject soulTreePrefab;
	[SerializeField]
	private ScrollRectSnap scrollRectSnap;
	[SerializeField]
	private GameObject rightArrow;
	[SerializeField]
	private GameObject leftArrow;
	[SerializeField]
	private int soulLineageCountMax = 3;
	[SerializeField]
	private SEData scrollRectSnapSe;

	private List<GameObject> nodes = new List<GameObject>();
	private int selectedItemIndex;

	public delegate void onSoulNodePressDelegate(SoulData data);
	private event onSoulNodePressDelegate onSoulNodePressEvent;

	public void setOnSoulNodePressEvent(onSoulNodePressDelegate e) {
		// Assignment replaces any earlier listener instead of adding to it.
		onSoulNodePressEvent = e;
	}

	private void	onSoulNodePressed(SoulData data) {
		if(onSoulNodePressEvent != null) {
			onSoulNodePressEvent(data);
		}
	}

	public void onValueChanged(Vector2 value)
	{
		// value.x is the normalized horizontal scroll position. Below 0.1 counts as the left end,
		// where only the right arrow shows; above 0.9 counts as the right end, where only the left
		// arrow shows.
		if (value.x < 0.1f)
		{
			leftArrow.SetActive(false);
			rightArrow.SetActive(true);
		}
		else if (value.x > 0.9f)
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(false);
		}
		else
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);
		}
	}

	// Use this for initialization
	void Start () {
		scrollRectSnap.setUpdateIndexEvent (new ScrollRectSnap.updateIndexDelegate (scrollRectSnapSe.play));
		// Any nodes already in the list are destroyed before new ones are created.
		foreach(var i in nodes) {
			GameObject.Destroy(i);
		}

		for (int i = 0; i < soulLineageCountMax; ++i) {
			var go = game.common.GameObjectInstantiater.create (soulTreePrefab, content.transform);
			SoulTreeNode soulTreeNode = go.GetComponent<SoulTreeNode> ();
			soulTreeNode.setOnSoulNodePressEvent (new SoulTreeNode.onSoulNodePressDelegate (onSoulNodePressed));			
			nodes.Add (go);
		}
	}

	// Update is called once per frame
	void Update () { }

	public void setup(List<SoulTreeData> datas, bool isOnlyUpdateSelectedState = false, bool isFirst = false) {
		int soulIndex = 0;
		foreach (var data in datas) {
			// The nth data item goes to the nth node. With the default of 3 nodes, a fourth item
			// would index past the list.
			var soulTreeNodeObj = nodes [soulIndex];
			SoulTreeNode soulTreeNode =  soulTreeNodeObj.GetComponent<SoulTreeNode>();
			soulTreeNode.setup (data,isOnlyUpdateSelectedState, isFirst);
			++soulIndex;
		}
	}
	
	public void onRightButtonPressed() {
		int index = scrollRectSnap.hIndex;
		// The index advances while hIndex is below soulLineageCountMax. With 3, a press at index 2
		// requests index 3, and a press at index 3 does nothing.
		if (index < soulLineageCountMax) {
			++index;	
			scrollRectSnap.UpdateHorizontalIndex(index);
		}
	}

	public void onLeftButtonPressed() {
		int index = scrollRectSnap.hIndex;
		if (index > 0) {
			--index;
			scrollRectSnap.UpdateHorizontalIndex(index);
		}
	}
}
