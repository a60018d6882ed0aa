/*
 * Shows a window for cheering a newcomer. setup fetches the newcomer list, fills in this player's
 * guts points before and after, shows the first user's images and stats, and remembers that user's
 * ID. OnSendButton posts the input text as a personal chat to that user under the stored schedule
 * ID. On success it shows a completion box, one of whose delegates runs the registered post
 * callback. onValueChanged makes the send button interactable only when the text is not blank
 * after trimming.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using game.common.button;
using game.common;
using game.common.window;

public class NewComerCheerWindow : WindowBase {

    public delegate void postPersonalChatCallbackDelegate();
    private postPersonalChatCallbackDelegate postPersonalChatCallbackEvent = null;

    [SerializeField]
    private UrlToImage truckImage;
    [SerializeField]
    private UrlToImage avatarImage;
    [SerializeField]
    private Text userName;
    [SerializeField]
    private Text level;
    [SerializeField]
    private Text totalParam;
    [SerializeField]
    private Text myGutsPointBeforeText;
    [SerializeField]
    private Text myGutsPointAfterText;
    [SerializeField]
    private Text otherGutsPointBeforeText;
    [SerializeField]
    private Text otherGutsPointAfterText;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private ButtonManager buttonManager;
    [SerializeField]
    private GameObject messageBoxPrefab;
    [SerializeField]
    private Button sendButton;

    private string targetUserId;
    private int scheduleId;

    public void setup(int scheduleId) {
        // Buttons tied to initial loading stay disabled until the list reply arrives, and an error
        // or null response never re-enables them.
        buttonManager.disableInitializeConnectedDisableButtons();
        this.scheduleId = scheduleId;
        personalChatApi.getNewComerList(this, delegate (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<personalChatApi._getNewComerListResponseBody> res) {
            if (error != null) {
                Debug.LogError("Error = " + error.message);
            } else if (res != null) {
                personalChatApi._getNewComerListResponseBody body = res.result.body;
                this.myGutsPointBeforeText.text = body.gutsPointBefore.ToString();
                this.myGutsPointAfterText.text = body.gutsPointAfter.ToString();
                if (body.users != null && body.users.Count > 0) {
                    // Only the first newcomer is shown, and any further users in the list are
                    // ignored.
                    personalChatApi.newComerData data = body.users[0];

                    this.truckImage.setUrl(data.truckImageUrl);
                    this.truckImage.excute();

                    this.avatarImage.setUrl(data.avatarImageUrl);
                    this.avatarImage.excute();

                    // OnSendButton posts to this ID. It stays null if the list held no users.
                    this.targetUserId = data.userId;

                    this.userName.text = data.userName;
                    this.level.text = "Lv " + data.level.ToString();
                    this.totalParam.text = data.totalParam.ToString();
                    this.otherGutsPointBeforeText.text = data.gutsPointBefore.ToString();
                    this.otherGutsPointAfterText.text = data.gutsPointAfter.ToString();
                } else {
                    Debug.LogError("Error = 新人情報が存在しません！\nウィンドウを破棄します");
                    // With no newcomers the window closes itself and is destroyed when its close
                    // animation ends.
                    OnCloseButton();
                }
                buttonManager.enableInitializeConnectedDisableButtons();
            }
        });
    }

    public void OnCloseButton() {
        setOnEndCloseAnimationEvent(() => {
            Destroy(gameObject);
        });
        disableButtons();
        close();
    }

    public void OnSendButton() {
        // Turning off the Button component stops further clicks while the post is in flight.
        sendButton.enabled = false;
        string text = inputField.text;
        // The schedule ID stored by setup is passed as the last argument.
        personalChatApi.postPersonalChat(this, targetUserId, text, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<personalChatApi._postPersonalChatResponseBody> res) => {
            if (error != null) {
                Debug.LogError("Error = " + error.message);
            } else if (res != null) {
                // The box is parented to this window. An error response is only logged and shows
                // no box.
                MessageBox.ShowMessageBox(
                    messageBoxPrefab,
                    transform,
                    "新人応援完了",
                    "新人応援のコメントを送信しました。\n根性Pが50回復しました。",
                    string.Empty,
                    string.Empty,
                    "閉じる",
                    false, false, true, null, null, null, null, null,
                    () => {
                        if (postPersonalChatCallbackEvent != null) { postPersonalChatCallbackEvent(); }
                    }, false, false, false);
            }
        }, scheduleId);
    }

    public void setPostPersonalChatCallbackEvent(postPersonalChatCallbackDelegate e) {
        postPersonalChatCallbackEvent = e;
    }

    public void onValueChanged(string value) {
        // Whitespace-only input counts as empty. For example, three spaces leave the button
        // non-interactable.
        string text = value.Trim();
        if (text.Length > 0) {
            sendButton.interactable = true;
        } else {
            sendButton.interactable = false;
        }
    }
}
