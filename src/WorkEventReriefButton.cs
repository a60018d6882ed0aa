/*
 * Sends a relief request for the gold event. The button is enabled only while no request has been
 * sent. A confirmation box must be accepted before the request goes to the server, and the
 * server's result flag decides which message box follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkEventReriefButton : MonoBehaviour
{
	[SerializeField]
	private Button reriefButotn;

	[SerializeField]
	private GameObject sentText;

	[SerializeField]
	private GameObject messageBoxPrefab;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void UpdateRerief(workEventApi.GoldEventWorkInfo.Relief relief)
	{
		if (relief != null)
		{
			reriefButotn.enabled = !relief.isAlreadyRelief;
		}
		else
		{
			reriefButotn.enabled = false;
		}
		// The "sent" marker appears only when relief data exists and says a request was already
		// sent.
		sentText.SetActive(relief != null && relief.isAlreadyRelief);
	}

	public void onSendReliefButtonClicked()
	{
		// SendRelief runs only from the confirm callback of this box.
		MessageBox.ShowMessageBox(messageBoxPrefab, base.transform.parent, "救援要請送信", "カンパニーメンバーに救援要請を送ります\nよろしいですか？\n\n<color='red'>※送った救援要請をメンバーが受けた時、\n救援要請を受けた側と送った側双方に\n敵トラックが3台出現します</color>", "救援要請を送る", string.Empty, "閉じる", true, false, true, delegate
		{
			SendRelief();
		});
	}

	private void SendRelief()
	{
		// The request is sent with no request-body setup. The response's result flag picks the
		// success message or the failure message with the server's text.
		workEventApi.executeGoldEventRelief(this, null, delegate(decopriBaseApi.responseBaseStruct<workEventApi._executeGoldEventReliefResponseBody> response)
		{
			if (response.result.body.result)
			{
				onReliefSendSucceeded();
			}
			else
			{
				onReliefSendFailed(response.result.body.message);
			}
		});
	}

	private void onReliefSendSucceeded()
	{
		MessageBox.ShowMessageBox(messageBoxPrefab, base.transform.parent, "救援要請送信", "救援要請を送信しました。", "閉じる");
	}

	private void onReliefSendFailed(string message)
	{
		MessageBox.ShowMessageBox(messageBoxPrefab, base.transform.parent, "救援要請送信", "救援要請の送信に失敗しました。\n\n" + message, "閉じる");
	}
}
