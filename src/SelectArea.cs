using UnityEngine;
using game.common.delivery;
using UnityEngine.UI;
using game.common;
using static decopriBaseApi;
using static areaRouteApi;
using System;
using System.Collections.Generic;

/// <summary>
/// Area buttons are indexed by area id minus one, so areaButtons must hold a button for every
/// regular area id in order.
/// </summary>
public class SelectArea : MonoBehaviour {
	/// <summary>
	/// エリアを選択するデリゲート
	/// </summary>
	public delegate void OnAreaSelectedDelegate(int areaId);

	#region 外部参照設定

	[SerializeField]
	private AreaButton[] areaButtons;

	/// <summary>フェードアウト用パネル alphaを1にしてフェードアウト</summary>
	[Tooltip("フェードアウト用")]
	[SerializeField]
	private Image mapFadePanel;

	#endregion

	#region デリゲート変数

	/// <summary>エリアボタンがクリックされたときのイベント引数付き</summary>
	public OnAreaSelectedDelegate OnAreaSelected = null;

	#endregion

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// エリア選択ボタンを表示設定
	/// </summary>
	public void ShowAreaButtons() {
		foreach (var button in areaButtons) {
			button.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// エリア選択ボタンを非表示設定
	/// </summary>
	public void HideAreaButtons() {
		foreach (var button in areaButtons) {
			button.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// エリア情報の更新
	/// </summary>
	/// <param name="areaList">Area list.</param>
	public void UpdateAreaInfo(List<AreaInfo> areaList) {
		foreach (AreaInfo info in areaList) {
			// Ids of 1000 and above are event areas with no button here; without this skip they
			// would index past the array.
			if (info.areaId >= 1000) {
				// イベント関係は飛ばす
				continue;
			}
			// An area id of 0, or one above the button count, throws IndexOutOfRangeException.
			areaButtons[info.areaId - 1].SetAreaName(info.areaName);

			// Any nonzero status is treated as a boss being present.
			bool isBossArrival = (info.status != 0);
			bool isNewest = info.isNewest;

			SetAreaEnabled(info.areaId - 1, info.availableFlag != 0, isBossArrival, isNewest, info.areaInfoText);
		}
	}

	/// <summary>
	/// インデックスで指定したエリアを操作可能状態に設定する。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	private void SetAreaEnabled(int index, bool enabled, bool running, bool isNewest, string enemyNumText) {
		areaButtons[index].SetAreaButtonEnabled(enabled, running, isNewest, enemyNumText);
	}
}
