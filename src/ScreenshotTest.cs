/*
 * Test screen for sending stored screenshots. The send button is shown and enabled only while
 * ScreenshotManager reports unsent screenshots. Start sets that state, then loads the user's page
 * data and builds the user's truck under an object found by name. Pressing the button disables it
 * and sends the screenshots. When sending completes, the four angle items refresh and the button
 * state is recomputed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクリーンショット送信テスト
/// </summary>
public class ScreenshotTest : MonoBehaviour
{
    /// <summary>
    /// 未送信スクリーンショット送信ボタン
    /// </summary>
    [SerializeField]
    [Tooltip("未送信スクリーンショット送信ボタン")]
    Button sendUnsentScreenshotButton;

    /// <summary>
    /// アングル1
    /// </summary>
    [SerializeField]
    [Tooltip("アングル1")]
    ScreenshotTestItem angle1;

    /// <summary>
    /// アングル2
    /// </summary>
    [SerializeField]
    [Tooltip("アングル2")]
    ScreenshotTestItem angle2;

    /// <summary>
    /// アングル3
    /// </summary>
    [SerializeField]
    [Tooltip("アングル3")]
    ScreenshotTestItem angle3;

    /// <summary>
    /// アングル4
    /// </summary>
    [SerializeField]
    [Tooltip("アングル4")]
    ScreenshotTestItem angle4;

    // Use this for initialization
    void Start()
    {
        UpdateUnsentScreenshotButtonState();

        //ユーザのトラック情報を取得する(ローカルPlayerPrefsから)
        mypageApi.getMypage(this, (apiError, res) => {
            // Errors are not reported here; with no response, no truck is built.
            if (res != null)
            {
                var mypage = res.result.body;

                //トラックを生成する
                TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, mypage.partsInfoList,
                    (truckObject) =>
                    {
                        // Unity's overloaded equality reports a destroyed component as null, so
                        // the callback stops if this screen was destroyed while the truck loaded.
                        if (this == null)
                        {
                            return;
                        }

                        truckObject.SetActive(true);
                        // An object named "unity_base_truck_4_baked" must exist. Setting parent
                        // keeps the world pose, so localPosition is reset afterwards to place the
                        // truck at the parent's origin.
                        truckObject.transform.parent = GameObject.Find("unity_base_truck_4_baked").transform;
                        truckObject.transform.localPosition = Vector3.zero;
                    }
                    );
            }
        }
        );
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 送信ボタンの状態を更新
    /// </summary>
    public void UpdateUnsentScreenshotButtonState()
    {
        var hasUnsentScreenshot = ScreenshotManager.HasUnsentScreenshots();

        sendUnsentScreenshotButton.enabled = hasUnsentScreenshot;
        sendUnsentScreenshotButton.gameObject.SetActive(hasUnsentScreenshot);
    }

    /// <summary>
    /// 未送信スクリーンショット送信ボタンを押したときの処理
    /// </summary>
    public void OnSendUnsentScreenshotButton()
    {
        // Disabled before sending starts, so it cannot be pressed again until the completion
        // callback refreshes its state.
        sendUnsentScreenshotButton.enabled = false;
        ScreenshotManager.SendUnsentScreenshots(this, () =>
        {
            //送信ボタンを非表示
            sendUnsentScreenshotButton.gameObject.SetActive(false);

            //各アングルを更新
            angle1.UpdateScreenshotSendState();
            angle2.UpdateScreenshotSendState();
            angle3.UpdateScreenshotSendState();
            angle4.UpdateScreenshotSendState();

            // Recomputed after sending, so the button shows again if unsent screenshots remain.
            UpdateUnsentScreenshotButtonState();
        }
        );
    }
}
