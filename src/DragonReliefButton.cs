/*
 * Asks for confirmation in a message box, then sends a relief request for the stored appear ID and
 * shows a success or failure box based on the server's reply. Call setup before the button can be
 * pressed, or appearId stays at its default of 0.
 */
using UnityEngine;

/// <summary>
/// ドラゴン戦での救援要請を送信するボタンです
/// </summary>
public class DragonReliefButton : MonoBehaviour {

	[SerializeField]
	GameObject messageBoxPrefab;

	int appearId = 0;

	public void setup(int appearId) {
		this.appearId = appearId;
	}

	/// <summary>
	/// 救援要請を送るボタンを押下
	/// </summary>
	public void OnClickReliefButton() {
		// The delegate passed here calls SendRelief, so the request is sent only from this dialog
		// and never directly on the click. All boxes are parented to this button's parent.
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "救援要請", "カンパニーメンバーに救援要請を送ります\nよろしいですか？\n\n<color='red'>※カンパニーメンバーにプッシュ\n通知で救援要請を送ります</color>", "救援要請", string.Empty, "しない", true, false, true, delegate() {
			SendRelief();
		}, null, null);
	}

	/// <summary>
	/// 救援要請のリクエストを送る
	/// </summary>
	void SendRelief() {
		dragonReliefApi.executeDragonRelief(
			this,
			appearId,
			delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<dragonReliefApi._getDragonReliefResponseBody> res) {
			// A transport error is only logged, and a null response with no error shows nothing,
			// so in both cases the user sees no result box.
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				// The server's own result flag picks the outcome, and on failure its message is
				// added below the failure text.
				if (res.result.body.result) {
					onReliefSendSucceeded();
				} else {
					onReliefSendFailed(res.result.body.message);
				}
			}
		});
	}

	/// <summary>
	/// 送信成功表示
	/// </summary>
	void onReliefSendSucceeded() {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "救援要請", "救援要請を送信しました。", "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);
    }

	/// <summary>
	/// 送信失敗表示
	/// </summary>
	/// <param name="message">Message.</param>
	void onReliefSendFailed(string message) {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "救援要請", "救援要請の送信に失敗しました。\n\n" + message, "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);
    }
}
