/*
 * Lists the reward tiers of a league. showWindow creates the window, clears the list container and
 * requests the prize list; the response adds one PrizeItem per tier. Closing plays the close
 * animation and then destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

public class RankingPrizeWindow : WindowBase
{
	private leaguePrizeApi._getLeaguePrizeListResponseBody res;

	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private Transform prizeListTrans;

	/// <summary>
	/// Nothing in this class reassigns these fields, so every request sends -1 and "default".
	/// </summary>
	private int leagueId = -1;
	private string classId = "default";


	// Window生成
	public static void showWindow(GameObject prefab)
	{
		GameObject windowGO = game.common.window.WindowInstantiater.create(prefab);
		RankingPrizeWindow window = windowGO.GetComponent<RankingPrizeWindow>();
		window.SetRankingPrize();
	}

	/**
	 * ランキング報酬を取得する
	 */
	public void SetRankingPrize()
	{
		//子要素を全て削除する
		foreach (Transform n in prizeListTrans){
			// Old rows are cleared before the request so a refresh does not stack entries.
			UnityEngine.Object.Destroy(n.gameObject);
		}

		//報酬を取得する
		GetRankingPrizeList();
	}

	/**
	 * 報酬リストの取得
	 */
	private void GetRankingPrizeList()
	{
		leaguePrizeApi.getLeaguePrizeList (
			this,
			leagueId,
			classId,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<leaguePrizeApi._getLeaguePrizeListResponseBody> res) => {
				if (error != null) {
					Debug.LogError("error = " + error.message);
				}
				// An error is only logged; the list is built whenever a response object arrives.
				if (res != null) {
					this.res = res.result.body;
					CreateList();
				}
			}
		);
	}

	private void CreateList() {
		foreach (leaguePrizeApi.prizeList tempP in this.res.prizeList) {
			GameObject obj = GameObject.Instantiate(itemPrefab);
			obj.transform.SetParent(prizeListTrans);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<PrizeItem>().SetPrizeInfo(this, tempP);
		}
	}


	public void onCloseButtonPressed()
	{
		// The window is destroyed only from the close animation's end callback.
		setOnEndCloseAnimationEvent( delegate () {
			UnityEngine.Object.Destroy(this.gameObject);
		});
		
		disableButtons();
		close();
	}
}
