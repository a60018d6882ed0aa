/*
 * Collects a user name and home prefecture in the tutorial and registers them with the server.
 * InputUserProfile sets up the picker and loops. It waits until the confirm dialog from
 * OnCommitUserName clears waitForInput, then runs SendExecTutorial. It repeats until a successful
 * response clears waitForTutorialComplete. On failure the error dialog's OK sets waitForInput
 * again, so the loop waits for another commit. selectedPrefId ties the picker to both the
 * confirmation text and the request.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using game.common.button;
using game.common.selectItemWindow;

public class TutorialInputUserProfile : MonoBehaviour
{
	[SerializeField]
	private Canvas uiCanvas;

	[SerializeField]
	private Text userNameText;

	[SerializeField]
	private SelectButton selectPrefectureButton;

	[SerializeField]
	private ButtonController commitButtonController;

	[SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// Stays -1 until an item is picked. The commit button is enabled only for an id above 0.
	/// </summary>
	private int selectedPrefId = -1;

	/// <summary>
	/// The array index is the id sent to the server. Entry 0 is shown as the initial label, and
	/// picking it disables commit.
	/// </summary>
	private string[] prefList = new string[48]
	{
		"出身地（都道府県）", "北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県", "茨城県", "栃木県",
		"群馬県", "埼玉県", "千葉県", "東京都", "神奈川県", "新潟県", "富山県", "石川県", "福井県", "山梨県",
		"長野県", "岐阜県", "静岡県", "愛知県", "三重県", "滋賀県", "京都府", "大阪府", "兵庫県", "奈良県",
		"和歌山県", "鳥取県", "島根県", "岡山県", "広島県", "山口県", "徳島県", "香川県", "愛媛県", "高知県",
		"福岡県", "佐賀県", "長崎県", "熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県"
	};

	private bool waitForInput;

	private bool waitForTutorialComplete;

	private Transform parentTransform;

	private void InitPrefectureButton()
	{
		List<SelectItemData> list = new List<SelectItemData>();
		// For this one-dimensional array GetLength(0) equals Length, giving items with ids 0 to
		// 47.
		for (int i = 0; i < prefList.GetLength(0); i++)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("prefecture", i);
			SelectItemData item = new SelectItemData(prefList[i], prefList[i] + "出身のユーザーを検索します。", dictionary);
			list.Add(item);
		}
		selectPrefectureButton.setCurrentSelectedItem(prefList[0]);
		selectPrefectureButton.setDatas(list.ToArray());
		selectPrefectureButton.onSelectedItemDataEvent += delegate(SelectItemData data)
		{
			// For example, picking index 13 sets id 13 and enables commit, while picking index 0
			// disables it.
			selectedPrefId = (int)data.Objects["prefecture"];
			if (selectedPrefId > 0)
			{
				commitButtonController.enable();
			}
			else
			{
				commitButtonController.disable();
			}
		};
	}

	public IEnumerator InputUserProfile(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
	{
		// Commit stays disabled until a prefecture above index 0 is picked.
		commitButtonController.disable();
		InitPrefectureButton();
		// Message boxes created later are given this parent before being moved under uiCanvas.
		parentTransform = scenarioScene.scenarioMode.uiCanvas.transform;
		waitForInput = true;
		waitForTutorialComplete = true;
		while (waitForTutorialComplete)
		{
			while (waitForInput)
			{
				yield return null;
			}
			yield return StartCoroutine(SendExecTutorial());
		}
		// Runs only after success: it refreshes sub-tutorial states, then pauses one second.
		yield return StartCoroutine(InterScenarioModeController.GetScenarioModeController().GetSubTutorialStates());
		yield return new WaitForSeconds(1f);
	}

	private IEnumerator SendExecTutorial()
	{
		// Disabled while the request is in flight. Each failure path re-enables it.
		commitButtonController.disable();
		bool waitForMessageBox = false;
		yield return StartCoroutine(tutorialApi.execTutorialCoroutine(this, userNameText.text, (int)FirstTutorialData.GetTruckType(), FirstTutorialData.GetGenderType(), selectedPrefId, delegate(decopriBaseApi.responseBaseStruct<tutorialApi._execTutorialResponseBody> result)
		{
			// A null result is treated as a communication failure and gets the fixed message in
			// the else branch.
			if (result != null)
			{
				if (!result.result.body.result)
				{
					Debug.Log("failed");
					// Prefers the body's error message and falls back to the error's display
					// message when that is empty.
					string text = result.result.body.errorMessage;
					if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(result.result.error.displayMessage))
					{
						text = result.result.error.displayMessage;
					}
					// Holds this coroutine until OK is pressed. OK also sets waitForInput, so the
					// outer loop waits for a new commit.
					waitForMessageBox = true;
					GameObject failedMessageBox = MessageBox.ShowMessageBox(messageBoxPrefab, parentTransform, text, "OK", string.Empty, posButtonActive: true, negButtonActive: false, delegate
					{
						waitForMessageBox = false;
						waitForInput = true;
					}, null);
					failedMessageBox.transform.SetParent(uiCanvas.transform, worldPositionStays: false);
					commitButtonController.enable();
				}
				else
				{
					Debug.Log("success");
					// Ending the outer loop, registering the name for the %USER_NAME% placeholder
					// and clearing stored tutorial data all happen only on success.
					waitForTutorialComplete = false;
					ScenarioModeSerifItem.PutSerifReplacementText("%USER_NAME%", userNameText.text);
					FirstTutorialData.ClearFirstTutorialData();
				}
			}
			else
			{
				string message = "ユーザーの登録に失敗しました。\n通信環境の良い状態で「決定」ボタンを押して\nお試しください。";
				waitForMessageBox = true;
				GameObject errorMessageBox = MessageBox.ShowMessageBox(messageBoxPrefab, parentTransform, message, "OK", string.Empty, posButtonActive: true, negButtonActive: false, delegate
				{
					waitForMessageBox = false;
					waitForInput = true;
				}, null);
				errorMessageBox.transform.SetParent(uiCanvas.transform, worldPositionStays: false);
				commitButtonController.enable();
			}
		}));
		// On success the flag was never set, so this returns at once.
		while (waitForMessageBox)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Renames the two tutorial screenshots found among unsent files to per-user send names in the
	/// same directory. It marks each angle1 send state false, then sends all unsent screenshots
	/// with an empty callback.
	/// </summary>
	private void SendScreenshots()
	{
		string[] unsentScreenshotFileList = ImageCacheManager.GetUnsentScreenshotFileList();
		foreach (string path in unsentScreenshotFileList)
		{
			string fileName = Path.GetFileName(path);
			if (fileName.Equals("tutorial_truck.png"))
			{
				string truckFileName = ScreenshotManager.CreateSendFileName(decopriBaseApi.getUserId(), "truck", "angle1");
				// Swaps only the file-name part of the path, so the file stays in its directory.
				string destFileName = path.Replace(fileName, truckFileName);
				File.Move(path, destFileName);
				ScreenshotManager.SetTruckrScreenshotSendState("angle1", false);
			}
			else if (fileName.Equals("tutorial_avatar.png"))
			{
				string avatarFileName = ScreenshotManager.CreateSendFileName(decopriBaseApi.getUserId(), "avatar", "angle1");
				string avatarDestFileName = path.Replace(fileName, avatarFileName);
				File.Move(path, avatarDestFileName);
				ScreenshotManager.SetAvatarScreenshotSendState("angle1", false);
			}
		}
		ScreenshotManager.OnUnsentScreenshotsSent arg = delegate
		{
		};
		ScreenshotManager.SendUnsentScreenshots(this, arg);
	}

	/// <summary>
	/// An empty name or one longer than 8 gets an informational dialog only. Otherwise a
	/// confirmation dialog appears whose positive button clears waitForInput, releasing
	/// InputUserProfile.
	/// </summary>
	public void OnCommitUserName()
	{
		string text = userNameText.text;
		if (!string.IsNullOrEmpty(text))
		{
			// Length counts UTF-16 code units, so 8 passes and 9 is rejected.
			if (text.Length > 8)
			{
				GameObject tooLongMessageBox = MessageBox.ShowMessageBox(messageBoxPrefab, parentTransform, "入力した名前が長すぎます。\n8文字以内の名前を入力してください。", string.Empty, string.Empty, posButtonActive: true, negButtonActive: false, null, null);
				tooLongMessageBox.transform.SetParent(uiCanvas.transform, worldPositionStays: false);
			}
			else
			{
				string confirmText = string.Format("名前：{0}\n出身地：{1}\nに決定しますか？", text, prefList[selectedPrefId]);
				GameObject confirmMessageBox = MessageBox.ShowMessageBox(messageBoxPrefab, parentTransform, confirmText, string.Empty, string.Empty, posButtonActive: true, negButtonActive: true, delegate
				{
					waitForInput = false;
				}, null);
				confirmMessageBox.transform.SetParent(uiCanvas.transform, worldPositionStays: false);
			}
		}
		else
		{
			GameObject emptyMessageBox = MessageBox.ShowMessageBox(messageBoxPrefab, parentTransform, "名前を入力してください。", string.Empty, string.Empty, posButtonActive: true, negButtonActive: false, null, null);
			emptyMessageBox.transform.SetParent(uiCanvas.transform, worldPositionStays: false);
		}
	}
}
