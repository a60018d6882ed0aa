/*
 * Sends a surrender notice for the stored appear ID after a confirmation box, then shows a success
 * or failure box. It follows the same request and dialog flow as the relief button but uses the
 * retire API. setup supplies appearId, which is 0 if setup is never called.
 */
using UnityEngine;

/// <summary>
///ドラゴン戦での降参通知を送信するボタンです
/// </summary>
public class DragonRetireButton : MonoBehaviour {

	[SerializeField]
	GameObject messageBoxPrefab;

	int appearId;

	public void setup(int appearId) {
		this.appearId = appearId;
	}

	/// <summary>
	/// 降参通知を送るボタンを押下
	/// </summary>
	public void OnClickRetireButton() {
		// The confirm text here describes sending a surrender,
		// matching the title and the result dialogs.
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "降参送信", "降参を送信します\nよろしいですか？", "降参を送る", string.Empty, "閉じる", true, false, true, delegate() {
			// The retire request goes out only from this dialog delegate, never on the button
			// click itself.
			SendRetire();
		}, null, null);
	}

	/// <summary>
	/// 降参のリクエストを送る
	/// </summary>
	void SendRetire() {
		dragonRetireApi.executeDragonRetire(
			this,
			appearId,
			delegate(decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<dragonRetireApi._getDragonRetireResponseBody> res) {
            // Errors are only logged. A null response with no error leaves the screen unchanged,
            // so the user gets no result box in either case.
            if (error != null) {
                Debug.LogError("error = " + error.message);
            } else if (res != null) {
                // A false result from the server shows the server's message added to the failure
                // text.
                if (res.result.body.result) {
					onRetireSendSucceeded();
				} else {
					onRetireSendFailed(res.result.body.message);
				}
            }
        });
    }

    /// <summary>
    /// 送信成功表示
    /// </summary>
    void onRetireSendSucceeded() {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "降参送信", "降参を送信しました。", "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);
    }

	/// <summary>
	/// 送信失敗表示
	/// </summary>
	/// <param name="message">Message.</param>
	void onRetireSendFailed(string message) {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform.parent, "降参送信", "降参の送信に失敗しました。\n\n" + message, "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);
    }
}
