/*
 * Shows the player's own league reward. showWindow creates the window from the prefab and
 * immediately requests the list. The response either shows the server's error message or fills the
 * subtitle, the receive buttons and one MyPrizeItem per entry. The receive button sends a receive
 * request, and the result opens a message box whose close destroys the window; on success the
 * static callback fires first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

public class RankingMyPrizeWindow : WindowBase
{
	public delegate void OnReceivedPrizeDelegate();

	/// <summary>
	/// Static, so one handler is shared by every instance and stays set after a window is
	/// destroyed; the setter replaces any earlier handler.
	/// </summary>
	public static event OnReceivedPrizeDelegate onReceivedPrizeEvent;

	private leaguePrizeApi._getLeagueMyPrizeListResponseBody res;

	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private Transform listTrans;
	[SerializeField]
	private Text subTitle;
	[SerializeField]
	private GameObject receiveButton;
	[SerializeField]
	private GameObject alreadyReceivedButton;

	[SerializeField]
	private GameObject messageBoxPrefab;
	[SerializeField]
	private GameObject cautionTextObj;

	public static void setOnReceivedPrizeEvent(OnReceivedPrizeDelegate e)
	{
		onReceivedPrizeEvent = e;
	}


	// Window生成
	public static void showWindow(GameObject prefab)
	{
		GameObject windowGO = game.common.window.WindowInstantiater.create(prefab);
		RankingMyPrizeWindow window = windowGO.GetComponent<RankingMyPrizeWindow>();
		window.SetRankingPrize();
	}
	
	/**
	 * マイリワードを取得する
	 */
	public void SetRankingPrize()
	{
		//子要素を全て削除する
		foreach (Transform n in listTrans){
			// Destroy takes effect at the end of the frame, so the loop still sees every child
			// while it enumerates them.
			UnityEngine.Object.Destroy(n.gameObject);
		}
		
		//リワードを取得する
		GetRankingPrizeList();
	}
	
	/**
	 * リワードリストの取得
	 */
	private void GetRankingPrizeList()
	{
		leaguePrizeApi.getLeagueMyPrizeList (
			this,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<leaguePrizeApi._getLeagueMyPrizeListResponseBody> res) => {
				// An error is only logged; whether anything is shown depends only on whether a
				// response arrived.
				if (error != null) {
					Debug.LogError("error = " + error.message);
				}
				if (res != null) {
					this.res = res.result.body;
					// A non-empty errorMsg shows the caution text in place of the list. SetInfo
					// and CreateList run only when errorMsg equals string.Empty.
					if (this.res.errorMsg != string.Empty) {
						cautionTextObj.SetActive(true);
						cautionTextObj.GetComponent<Text>().text = this.res.errorMsg;
					} else {
						SetInfo();
						CreateList();
					}
				}
			}
		);
	}

	private void SetInfo() {
		subTitle.text = this.res.classId + "　" + this.res.block + "　" + this.res.rank + "位　報酬";
		// Exactly one of the two buttons is visible, chosen by isReceived.
		receiveButton.SetActive (!this.res.isReceived);
		alreadyReceivedButton.SetActive (this.res.isReceived);
	}

	private void CreateList() {
		foreach (leaguePrizeApi.myPrizeList mypl in this.res.prizeList) {
			GameObject obj = GameObject.Instantiate(itemPrefab);
			obj.transform.SetParent(listTrans);
			// SetParent keeps world scale by default, so the local scale is set back to one after
			// reparenting.
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<MyPrizeItem>().SetMyPrizeInfo(this, mypl);
		}
	}

	public void OnClickReceiveButton() {
		leaguePrizeApi.revceiveLeaguePrize (
			this,
			(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<leaguePrizeApi._receiveLeaguePrizeResponseBody> res) => {
				if (error != null) {
					Debug.LogError("error = " + error.message);
				}
				if (res != null) {
					if (res.result.body.isSuccess) {
						ShowSuccessMessageBox();
					} else {
						ShowFailureMessageBox();
					}
				}
			}
		);
	}

	private void ShowSuccessMessageBox() {
		MessageBox.ShowMessageBox(
			messageBoxPrefab,
			transform,
			"ランキング報酬受け取り",
			"ランキング報酬を受け取りました\nプレゼントにてご確認ください",
			"閉じる",
			string.Empty,
			string.Empty,
			true, false, false,
			delegate() {
				// The received callback runs before the window destroys itself.
				if (RankingMyPrizeWindow.onReceivedPrizeEvent != null) {
					RankingMyPrizeWindow.onReceivedPrizeEvent();
				}
				UnityEngine.Object.Destroy(this.gameObject);
			}, null, null
		);
	}

	private void ShowFailureMessageBox() {
		MessageBox.ShowMessageBox(
			messageBoxPrefab,
			transform,
			"ランキング報酬受け取り",
			"ランキング報酬を受け取りに失敗しました",
			"閉じる",
			string.Empty,
			string.Empty,
			true, false, false,
			delegate() {
				UnityEngine.Object.Destroy(this.gameObject);
			}, null, null
		);
	}


	public void onCloseButtonPressed()
	{
		// Destruction is registered to run when the close animation ends, and the buttons are
		// disabled before the animation starts.
		setOnEndCloseAnimationEvent( delegate () {
			UnityEngine.Object.Destroy(this.gameObject);
		});
		
		disableButtons();
		close();
	}
}
