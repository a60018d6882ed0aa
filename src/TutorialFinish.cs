/*
 * Runs the last tutorial step: registers the player through the tutorial API using the name and
 * prefecture held in the Depot, then waits for the finish button. ExecuteTutorialFinish keeps the
 * button disabled while SendExecTutorial runs. That coroutine loops over the API call and, on
 * failure, shows a message box whose OK callback sets goBackToUserNameInput or retryExecTutorial.
 * After a server rejection the scenario jumps to the user name input command. Otherwise the button
 * is enabled and OnFinishTutorial ends the wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using game.common.delivery;
using game.common;
using static decopriBaseApi;
using Live2D;
using game.scenario.commands;

/// <summary>
/// Tutorialで最後に会話が終わった時の挙動を定義
/// </summary>
public class TutorialFinish : MonoBehaviour
{
    // タップして次へ進むボタン
    [SerializeField]
    private Button finishButton;

    // メッセージボックスプレハブ
    [SerializeField]
    private GameObject messageBoxPrefab;

    /// <summary>
    /// Cleared by OnFinishTutorial to release the final wait in ExecuteTutorialFinish.
    /// </summary>
    private bool waitForFinish;

    /// <summary>
    /// The scenario's UI canvas; message boxes are created under it.
    /// </summary>
    private Transform parentTransform;

    /// <summary>
    /// Set by the OK callback of the box shown when the API returns result false. It ends the retry
    /// loop and redirects to user name input.
    /// </summary>
    private bool goBackToUserNameInput;
    /// <summary>
    /// Keeps SendExecTutorial looping. It is cleared on success or after a rejection, and set again
    /// by the OK callback after a communication failure.
    /// </summary>
    private bool retryExecTutorial;

    // チュートリアル処理実行
    public IEnumerator ExecuteTutorialFinish(ScenarioModeScene scenarioScene, ScenarioCommandBase scenarioCommand)
    {
        this.parentTransform = scenarioScene.scenarioMode.uiCanvas.transform;
        // Disabled until registration finishes, so the tutorial cannot be finished before the
        // server call has succeeded.
        this.finishButton.enabled = false;
        yield return StartCoroutine(this.SendExecTutorial(scenarioScene));

        if (this.goBackToUserNameInput)
        {
            // ユーザーネーム入力へ
            game.scenario.commands.FirstTutorialFinishCommand finishCommand = (game.scenario.commands.FirstTutorialFinishCommand)scenarioCommand;
            scenarioScene.SetNextCommand(finishCommand.UserNameInputCommandId);
            yield break;
        }
        finishButton.enabled = true;

        this.waitForFinish = true;
        while (this.waitForFinish)
        {
            yield return null;
        }
    }

    private IEnumerator SendExecTutorial(ScenarioModeScene scenarioScene)
    {
        // チュートリアルで登録する情報はデポに格納されているため、そこから読み込む
        Parcels p = game.common.ISingleton<Depot>.instance().get("tutorial", false);
        // The "tutorial" parcel must already hold prefecture and name entries when this runs.
        int prefId = p.get("prefecture").obtain<int>();
        string userName = p.get("name").obtain<string>();


        this.goBackToUserNameInput = false;
        this.retryExecTutorial = true;
        // A local flag captured by the callbacks. It stays true while a message box is open, so
        // the loop does not call the API again until OK is pressed.
        bool waitForMessageBox = false;
        // Example: a connection failure (null result) shows a box and sets waitForMessageBox.
        // Pressing OK sets retry and releases the wait, so the loop calls the API again. A false
        // result instead sets goBackToUserNameInput, and the check below leaves the loop.
        while (this.retryExecTutorial && !this.goBackToUserNameInput)
        {
            // メッセージボックス待ち
            while (waitForMessageBox)
            {
                yield return null;
            }

            if (!this.retryExecTutorial || this.goBackToUserNameInput)   // メッセージボックスで再実行以外を選ばれていばloopから抜ける
            {
                break;
            }

            yield return StartCoroutine(tutorialApi.execTutorialCoroutine(this, userName, 1, true, prefId,
                                                    delegate(responseBaseStruct<tutorialApi._execTutorialResponseBody> result)
                                                    {
                                                        // A null result is handled as a communication
                                                        // failure, which can be retried. A non-null result
                                                        // with body.result false is a server rejection that
                                                        // sends the player back to name input.
                                                        if (result != null)
                                                        {
                                                            if (result.result.body.result == false)
                                                            {
                                                                // APIの結果が失敗
                                                                Debug.Log("failed");
                                                                waitForMessageBox = true;
                                                                string errorMessage = result.result.body.errorMessage;
                                                                // The server's own error message is shown, and its
                                                                // OK delegate redirects to name input instead of
                                                                // retrying.
                                                                GameObject messageBox = MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, errorMessage,
                                                                                                                  "OK", string.Empty, true, false,
                                                                                                                  delegate
                                                                                                                  {
                                                                                                                      this.goBackToUserNameInput = true;
                                                                                                                      this.retryExecTutorial = false;
                                                                                                                      waitForMessageBox = false;
                                                                                                                  });
                                                                                                                  
                                                                messageBox.transform.SetParent(this.parentTransform, false);
                                                            }
                                                            else
                                                            {
                                                                // チュートリアル実行成功
                                                                Debug.Log("success");
                                                                // On success both loop conditions end the loop, and
                                                                // goBackToUserNameInput stays false, so the finish
                                                                // button is enabled.
                                                                this.retryExecTutorial = false;
                                                                waitForMessageBox = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // 通信に失敗
                                                            waitForMessageBox = true;
                                                            string errMessage = "ユーザーの登録に失敗しました。\n" +
                                                                                "通信環境の良い状態で「OK」ボタンを押して\n" +
                                                                                "お試しください。";

                                                            GameObject messageBox = MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, errMessage,
                                                                                                "OK", string.Empty, true, false,
                                                                                                delegate
                                                                                                {
                                                                                                    // Setting retry and releasing waitForMessageBox
                                                                                                    // makes the loop repeat the API call with the same
                                                                                                    // name and prefecture.
                                                                                                    this.retryExecTutorial = true;
                                                                                                    waitForMessageBox = false;
                                                                                                });

                                                            messageBox.transform.SetParent(this.parentTransform, false);
                                                        }
                                                    }));
        }
    }

    // チュートリアル終了処理のコール
    public void OnFinishTutorial()
    {
        // Clears the flag that ExecuteTutorialFinish polls; it has an effect only while that wait
        // is running.
        this.waitForFinish = false;
    }
}
