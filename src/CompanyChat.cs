/*
 * Polls the company chat list every UPDATE_INTERVAL seconds with a coroutine, and restarts that
 * poll whenever a message is sent. GetChatList waits for the request and, if effectAnim is set,
 * for the animation to reach "EndState". It then toggles the empty-chat notice and rebuilds the
 * balloon list only when the total count has changed. updateList replaces every child with one
 * balloon per chat, one per frame. The input field handler strips newlines and enables sending
 * only for non-blank text.
 */
using UnityEngine;
using System.Collections;
using game.common.delivery;
using game.common;
using System.Text;
using UnityEngine.UI;
using game.common.button;
using game.common.window;
using static companyChatApi;

public class CompanyChat : MonoBehaviour
{
    const double UPDATE_INTERVAL = 5.0;

    public GameObject chatMyBalloonItem;
    public GameObject chatOtherBalloonItem;
    public InputField inputFiled;
    [SerializeField]
    private GameObject staticTextWindow;
    [SerializeField]
    private GameObject noticeTextObject;
    [SerializeField]
    private ButtonController sendMessageButton;

    private int nowTotalCount;
    public bool isBattleScene = false;
    [SerializeField]
    private EffectAnimation effectAnim;
    IEnumerator getChatListCoroutine;

    /// <summary>
    /// Starting at the interval makes the first Update poll at once: 5.0 plus any positive
    /// deltaTime is above 5.0.
    /// </summary>
    double timeSum = UPDATE_INTERVAL;


    void Start()
    {
        // Sending stays disabled until onValueChangeInInputField sees non-whitespace text.
        sendMessageButton.disable();
    }

    void Update()
    {
        timeSum += Time.deltaTime;
        if(timeSum > UPDATE_INTERVAL)
        {
            // A poll still running is stopped first, so only one GetChatList coroutine is ever
            // live.
            if (getChatListCoroutine != null)
            {
                StopCoroutine(getChatListCoroutine);
            }
            getChatListCoroutine = GetChatList();
            StartCoroutine(getChatListCoroutine);
            timeSum = 0d;
        }
    }

    void PostChatMessage(string message)
    {
        companyChatApi._getCompanyChatListPostRequestBody reqBody = new companyChatApi._getCompanyChatListPostRequestBody();
        reqBody.message = message;
        reqBody.stampId = 0;
        reqBody.type = "message";
        // On a successful post the list is refetched at once and the timer reset, so the next
        // periodic poll comes a full interval later.
        companyChatApi.postCampanyChatMessage(this, reqBody, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyChatApi._getCompanyChatListResponseBody> res) =>
        {
            if (res != null)
            {
                if (getChatListCoroutine != null)
                {
                    StopCoroutine(getChatListCoroutine);
                }
                getChatListCoroutine = GetChatList();
                StartCoroutine(getChatListCoroutine);
                timeSum = 0d;
            }
        });
    }

    IEnumerator GetChatList()
    {
        companyChatApi._getCompanyChatListResponseBody response = null;
        bool requestDone = false;
        companyChatApi.getCompanyChatList(this, 0, 100, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyChatApi._getCompanyChatListResponseBody> res) =>
        {
            if (res != null)
            {
                response = res.result.body;
            }
            // Set on failure too, so the wait loop below ends; response then stays null and
            // nothing is updated.
            requestDone = true;
        }
        );

        // The request is already in flight, so the network wait and the animation wait overlap
        // rather than add up.
        if(effectAnim != null)
        {
            bool animationEnd = false;
            effectAnim.setAnimationEndEvent(() =>
            {
                effectAnim.clearAnimationEndEvent();
                animationEnd = true;
            }, "EndState");

            while (!animationEnd)
            {
                yield return null;
            }
        }

        while (!requestDone)
        {
            yield return null;
        }
        if (response != null)
        {
            if(response.totalCount == 0)
            {
                if(noticeTextObject != null)
                {
                    noticeTextObject.SetActive(true);
                }
            }else
            {
                if (noticeTextObject != null)
                {
                    noticeTextObject.SetActive(false);
                }
            }
            // A rebuild happens only on a count change: if the count stays 12, edited entries are
            // not redrawn. The count starts at 0, so an empty first response shows the notice
            // without a rebuild.
            if (response.totalCount != nowTotalCount)
            {
                StartCoroutine(updateList(response));
                // Moves the list container back to its origin, which resets the scroll position
                // after a rebuild.
                transform.localPosition = Vector3.zero;
                nowTotalCount = response.totalCount;
            }
            // The badge is cleared on every successful response, changed or not.
            NavigationBar.RemoveCompanyChatBadge();
        }
    }

    IEnumerator updateList(companyChatApi._getCompanyChatListResponseBody log)
    {
        if (log.chatList == null)
        {
            yield break;
        }

        // Every existing balloon is destroyed before the new set is built.
        foreach (Transform t in transform)
        {
            GameObject.Destroy(t.gameObject);
        }

        foreach (companyChatApi.chat chat in log.chatList)
        {
            bool isMySelf = chat.isMine;
            // isMine picks the own-message template; every other chat uses the other-user
            // template.
            GameObject copy_item = Instantiate(isMySelf == false ? chatOtherBalloonItem : chatMyBalloonItem);
            copy_item.transform.SetParent(this.transform);
            copy_item.transform.localScale = Vector3.one;
            // In the battle scene each new balloon is moved to the end of the sibling order.
            if (isBattleScene)
            {
                copy_item.transform.SetAsLastSibling();
            }
            ChatBalloonItemPanel item = copy_item.GetComponent<ChatBalloonItemPanel>();
            item.setup(new ChatBalloonItemData(chat.timeStamp, chat.userName, chat.userId, chat.avatarImageUrl, chat.message));

            StringBuilder sb;
            sb = new StringBuilder();
            sb.Append(chat.message);

            // Yielding spreads the work across frames: 100 chats take about 100 frames to appear.
            yield return null;
        }
    }

    public void OnPostButtonDown()
    {
        string postText = inputFiled.text;
        // Only exactly empty text is rejected here; whitespace-only input is stopped by the
        // disabled send button.
        if (postText == string.Empty)
            return;
        PostChatMessage(postText);
        // The field is cleared at once, before the post request completes.
        inputFiled.text = string.Empty;
    }

    public void onShowSubPanel()
    {
        GameObject w = WindowInstantiater.create(staticTextWindow);
        StaticTextWindow staticTextWin = w.GetComponent<StaticTextWindow>();
        // Text picked in the window is appended to the current input, not swapped in for it.
        staticTextWin.setOnSelectStaticTextEvent(OnStaticTextButtonDown);
    }

    void OnStaticTextButtonDown(string message)
    {
        inputFiled.text = inputFiled.text + message;
    }

    public void onStampButtonDown(int id)
    {
        PostChatMessage("オラオラ");
    }

    public void onValueChangeInInputField(string value)
    {
        // The stripped text is written back, but the check below trims the original value. Trim
        // also removes newlines, so both agree.
        inputFiled.text = value.Replace("\n", string.Empty);
        string str = value;
        str = str.Trim();
        if (str.Length > 0)
        {
            sendMessageButton.enable();
        }else
        {
            sendMessageButton.disable();
        }
    }
}
