/*
 * Shows one timed status entry in a list. Init builds the text from a ContinuousResult, refreshes
 * the remaining time once per second and plays the intro animation. Each EndState callback from
 * effectAnimation moves the item to its next clip: the intro leads into the limit clip. After the
 * end time passes, the next EndState plays the end clip, and the one after that destroys the
 * object. An endTime of -1 means no limit, and Spawn passes the new item to an optional
 * initializer where Init can be called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AddStatusListItem : MonoBehaviour
{
    // ステータスリスト追加項目名を表示するテキスト
    [SerializeField]
    private Text statusText;
    // 残り時間を表示するテキスト
    [SerializeField]
    private Text remainTimeText;
    // アニメーション終了時にイベントを呼ぶためのスクリプトを持ったオブジェクトへの参照
    [SerializeField]
    private EffectAnimation effectAnimation;
    // 登場時、終了時のアニメーション用アニメータ
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// Built once in Init. Reset replaces drop but not this text, so the label keeps the first
    /// result's wording while the end time follows the new result.
    /// </summary>
    private string messageBody;

    private static int AddStatusList_hash = Animator.StringToHash("AddStatusList");
    private static int AddStatusList_End_hash = Animator.StringToHash("AddStatusList_End");
    private static int AddStatusList_Limit_hash = Animator.StringToHash("AddStatusList_Limit");

    workApi.ContinuousResult drop;

    public delegate void InitComponentDelegate(AddStatusListItem c);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Run once per item. InvokeRepeating with zero delay fills both labels at once, then refreshes
    /// them every second.
    /// </summary>
    public void Init(workApi.ContinuousResult drop)
    {
        this.drop = drop;
        this.messageBody = workApi.FormatBonusResultText(drop);

        Debug.Assert(!string.IsNullOrEmpty(messageBody));

        InvokeRepeating("UpdateMessageText", 0, 1.0f);

        StartAnimation();
    }

    public void Reset(workApi.ContinuousResult drop)
    {
        this.drop = drop;
    }

    private void StartAnimation()
    {
        // When the intro clip reaches its EndState, switch to the limit clip and clear the handler
        // so that later EndStates do nothing here.
        effectAnimation.setAnimationEndEvent(
            () =>
            {
                animator.Play(AddStatusList_Limit_hash);
                effectAnimation.setAnimationEndEvent(null, "EndState");
            }
            , "EndState");

        animator.Play(AddStatusList_hash);
    }

    private void UpdateMessageText()
    {
        var t = DateTime.Now;

        // Still active when the result has no limit (-1) or when its end time, in Unix time, is
        // later than now.
        if (drop.endTime == -1 || drop.endTime > UnixTime.FromDateTime(t))
        {
            statusText.text = messageBody;

            if (drop.endTime == -1)
            {
                remainTimeText.text = "あと--:--";
            }
            else
            {
                // Only the Minute and Second of the converted difference are formatted, each
                // padded to two digits: Minute 2 and Second 5 give "あと02:05".
                var remainTime = UnixTime.FromUnixTime(drop.endTime - UnixTime.FromDateTime(t));
                string tmStr = string.Format("あと{0:D2}:{1:D2}", remainTime.Minute, remainTime.Second);
                remainTimeText.text = tmStr;
            }
        }
        else
        {
            // Expired: this handler is set again on every one-second tick until it fires. The next
            // EndState plays the end clip, and the EndState after that removes the item.
            effectAnimation.setAnimationEndEvent(
                () =>
                {
                    animator.Play(AddStatusList_End_hash);
                    effectAnimation.setAnimationEndEvent(
                        () =>
                        {
                            FinishContinuousResult();
                        }
                        , "EndState");
                }
                , "EndState");
        }
    }

    private void FinishContinuousResult()
    {
        // Stop the repeating refresh before destroying, so no further tick runs.
        CancelInvoke("UpdateMessageText");
        Destroy(gameObject);
    }

    public static AddStatusListItem Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent)
    {
        var outl = Instantiate(prefab);
        var outc = outl.GetComponent<AddStatusListItem>();
        if (initComponent != null)
        {
            initComponent(outc);
        }

        // Parenting happens after the initializer. Passing false keeps the prefab's local
        // position, rotation and scale.
        outl.transform.SetParent(parent, false);

        return outc;
    }

    // 同じステータスかを調べる
    public bool IsExactContinuousResult(workApi.ContinuousResult drop)
    {
        return this.drop.IsExactResult(drop);
    }

    public bool hasTimeLimit()
    {
        return drop.endTime != -1;
    }
}
