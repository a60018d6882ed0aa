using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Present box window: lists the presents not yet received (getPresentList), receives one or all
/// of them (execReceivePresent) and tells onCloseEvent when it has closed.
/// </summary>
public class PresentWindow : WindowBase {

	[SerializeField]
	private GameObject content;
	[SerializeField]
	private GameObject itemNodePrefab;
	[SerializeField]
	private GameObject noPresentObject;
	[SerializeField]
	private GameObject receiveAllButton;
	[SerializeField]
	private Text receivedCountText;

	public delegate void OnCloseDelegate();
	public event OnCloseDelegate onCloseEvent;

	private List<PresentItemData> datas = new List<PresentItemData>();
	private List<GameObject> nodes = new List<GameObject>();

	protected override void initialize() {
		loadList();

		// Listeners hear of the close after the close animation, then the window goes.
		setOnEndCloseAnimationEvent(() => {
			if (onCloseEvent != null) {
				onCloseEvent();
			}
			Destroy(gameObject);
		});
	}

	public void onCloseButtonPressed() {
		disableButtons();
		close();
	}

	/// <summary>
	/// Receives every listed present in one call.
	/// </summary>
	public void onReceiveAllButtonPressed() {
		receive(datas.ConvertAll(d => d.id));
	}

	private void loadList() {
		presentApi.getPresentList(this, false, (error, res) => {
			if (error != null) {
				Debug.LogError("Error = " + error.message);
				return;
			}
			setList(res.result.body.presentData);
		});
	}

	private void setList(List<presentApi.presentData> presents) {
		foreach (GameObject node in nodes) {
			Destroy(node);
		}
		nodes.Clear();
		datas = presents == null ? new List<PresentItemData>() : presents.ConvertAll(p => new PresentItemData(p));

		foreach (PresentItemData data in datas) {
			GameObject ins = Instantiate(itemNodePrefab);
			ins.transform.SetParent(content.transform, false);
			PresentItemNode node = ins.GetComponent<PresentItemNode>();
			node.setParam(data, data.isOpen);
			node.setOnOpenTapEvent(d => receive(new List<int> { d.id }));
			node.downloadImages();
			nodes.Add(ins);
		}
		noPresentObject.SetActive(datas.Count == 0);
		receiveAllButton.SetActive(datas.Count > 0);
	}

	/// <summary>
	/// The reply carries the list that is left, which replaces the shown one; the count tells how
	/// many could be held.
	/// </summary>
	private void receive(List<int> ids) {
		if (ids.Count == 0) {
			return;
		}
		presentApi.openPresent(ids, this, (error, res) => {
			if (error != null) {
				Debug.LogError("Error = " + error.message);
				return;
			}
			var body = res.result.body;
			receivedCountText.text = body.successReceivedCount + "/" + ids.Count;
			if (body.presentData != null) {
				setList(body.presentData);
			} else {
				loadList();
			}
		});
	}
}
