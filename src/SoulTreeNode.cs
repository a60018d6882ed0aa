/*
 * Draws one soul tree as five soul nodes plus a lineage icon and passes any node press on to a
 * single handler. Start hooks all five nodes to the forwarder, and setup hands each node its soul
 * with the same update flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SoulTreeNode : MonoBehaviour {

	public delegate void onSoulNodePressDelegate(SoulData data);

	event onSoulNodePressDelegate onSoulNodePressEvent;



	[SerializeField]
	Image soulLineageIcon;
	[SerializeField]
	List<Sprite> soulLineageImageList;
	[SerializeField]
	SoulNode lowSoulNode;
	[SerializeField]
	SoulNode	highSoulNode1;
	[SerializeField]
	SoulNode	highSoulNode2;
	[SerializeField]
	SoulNode	topSoulNode1;
	[SerializeField]
	SoulNode topSoulNode2;

	public void setOnSoulNodePressEvent(onSoulNodePressDelegate e)
	{
		onSoulNodePressEvent = e;
	}

	void onSoulNodePressed(SoulData data)
	{
		if (onSoulNodePressEvent != null)
		{
			onSoulNodePressEvent(data);
		}
	}

	// Use this for initialization
	void Start () {

		lowSoulNode.setOnPressEvent(onSoulNodePressed);
		highSoulNode1.setOnPressEvent(onSoulNodePressed);
		highSoulNode2.setOnPressEvent(onSoulNodePressed);
		topSoulNode1.setOnPressEvent(onSoulNodePressed);
		topSoulNode2.setOnPressEvent(onSoulNodePressed);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setup(SoulTreeData data, bool isOnlyUpdateSelectedState, bool isFirst)
	{
		lowSoulNode.setup(data.lowRankSoul,isOnlyUpdateSelectedState, isFirst);
		// Each tree needs at least two high-rank and two top-rank souls; any extra ones are not
		// shown.
		highSoulNode1.setup(data.highRankSoulList[0],isOnlyUpdateSelectedState, isFirst);
		highSoulNode2.setup(data.highRankSoulList[1],isOnlyUpdateSelectedState, isFirst);
		topSoulNode1.setup(data.topRankSoulList[0],isOnlyUpdateSelectedState, isFirst);
		topSoulNode2.setup(data.topRankSoulList[1],isOnlyUpdateSelectedState, isFirst);
		// type is 1-based: type 1 selects the first sprite and type 3 the third.
		int iconIndex = data.lowRankSoul.type - 1;
		soulLineageIcon.sprite = soulLineageImageList[iconIndex];
	}
}
