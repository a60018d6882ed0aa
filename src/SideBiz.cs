/*
 * Runs the side-job screen. Start fetches the status, and each reply, from the status call or a
 * start, rebuilds the button list and then shows either the list or the status panel. Viewing a
 * finished job's result opens SideBizResult, whose close handler fetches the status again. A reply
 * with a missing response, result or body is dropped and nothing changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 副業画面。副業の状態を取得し、副業をしていなければ副業の一覧を、していればその状態を表示する。
/// 完了した副業は結果画面で受け取る。
/// </summary>
public class SideBiz : MonoBehaviour {
	[SerializeField] SideBizStatus sideBizStatus = null; //副業中のステータス表示
	[SerializeField] GameObject sideBizListPanel = null; //副業を選ぶ一覧（副業をしていない時に表示）
	[SerializeField] GameObject sideBizButtonPrefab = null; //一覧の副業ボタンのPrefab（副業の説明とコストを表示）
	[SerializeField] Text goldText = null; //所持ゴールド
	[SerializeField] GameObject sideBizResultPrefab = null; //副業のResult画面のPrefab

	void Start () {
		UpdateSideBizStatus();
	}

	//副業の状態を取得して表示を更新する
	void UpdateSideBizStatus() {
		sideBizApi.getSideBizStatus(this, (response) => {
			if (response == null || response.result == null || response.result.body == null) {
				return;
			}
			goldText.text = response.result.body.gold.ToString();
			ShowList(response.result.body.sideBizList);
			ShowStatus(response.result.body.sideBizStatus);
		});
	}

	// sideBizType -1 means no side job is set: the list is shown to pick one; otherwise its status.
	void ShowStatus(sideBizApi.SideBizStatus status) {
		// A null status also counts as idle, so the list is shown.
		bool working = status != null && status.sideBizType >= 0;
		sideBizListPanel.SetActive(!working);
		sideBizStatus.gameObject.SetActive(working);
		if (working) {
			sideBizStatus.Attach(status);
		}
	}

	//サーバーの副業一覧を、副業ごとのボタンで表示する（押すとその副業を開始する）
	void ShowList(List<sideBizApi.SideBizItem> sideBizList) {
		// Destroy runs at the end of the frame, after the new buttons are added, so both sets sit
		// under the panel for that frame.
		foreach (Transform button in sideBizListPanel.transform) {
			Destroy(button.gameObject);
		}
		foreach (sideBizApi.SideBizItem item in sideBizList) {
			GameObject button = Instantiate(sideBizButtonPrefab, sideBizListPanel.transform);
			button.GetComponentInChildren<Text>(true).text = item.sideBizDescription + "\n" + item.sideBizCost + "ゴールド　チケット" + item.ticketCount + "枚";
			// Copied to a local so each button's listener keeps the type it was built with.
			int sideBizType = item.sideBizType;
			button.GetComponent<Button>().onClick.AddListener(() => OnStartSideBiz(sideBizType));
		}
	}

	//一覧のボタンから副業を開始する
	public void OnStartSideBiz(int sideBizType) {
		sideBizApi.startSideBiz(this, sideBizType, (response) => {
			if (response == null || response.result == null || response.result.body == null) {
				return;
			}
			ShowList(response.result.body.sideBizList);
			ShowStatus(response.result.body.sideBizStatus);
		});
	}

	//完了した副業の結果を受け取り、Result画面を表示する。閉じたら状態を取り直す
	public void ViewSideBisResult() {
		sideBizApi.resultSideBiz(this, (response) => {
			if (response == null || response.result == null || response.result.body == null) {
				return;
			}
			SideBizResult view = SideBizResult.Spawn(sideBizResultPrefab, transform, response.result.body);
			// Set after Spawn returns; the status is fetched again only when the result view
			// invokes this handler.
			view.OnCloseSideBizResult = UpdateSideBizStatus;
		});
	}
}
