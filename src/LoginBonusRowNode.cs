/*
 * Shows one row of day cells. Setup hides every cell, then shows and fills one cell per data
 * entry, up to the number of cells, and hides the underline on the last row. Load starts loading
 * the first cell and stores a callback that runs when onLoadedLastNode is invoked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusRowNode : MonoBehaviour {

	[SerializeField]
	GameObject underLine;

	[SerializeField]
	List<LoginBonusItemNode> nodes;

	System.Action onLoaded_;

	public void setup(List<LoginBonusItemData> datas, bool isLastLine) {

		foreach (LoginBonusItemNode node in this.nodes) {
			node.gameObject.SetActive (false);
		}

		for (int i = 0; i < datas.Count; i++) {
			// With 4 cells and 6 entries, entries 4 and 5 are dropped.
			if (this.nodes.Count <= i) {
				continue;
			}

			this.nodes [i].gameObject.SetActive (true);
			this.nodes [i].setup (datas[i]);
		}

		this.underLine.SetActive (!isLastLine);
	}

	public void load(System.Action onLoaded) {
		if (this.nodes == null) {
			onLoaded ();
			return;
		}
		if (this.nodes.Count <= 0) {
			onLoaded ();
			return;
		}
		this.onLoaded_ = onLoaded;
		// Only the first cell's load is started here. If that cell is inactive, or the list is
		// null or empty, the callback runs at once instead of being deferred.
		if (this.nodes [0].isActiveAndEnabled) {
			this.nodes [0].load ();
		} else {
			onLoaded ();
		}
	}

	public void onLoadedLastNode() {
		if (this.onLoaded_ != null) {
			this.onLoaded_ ();
		}
	}
}
