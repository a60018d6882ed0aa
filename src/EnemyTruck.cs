/*
 * One truck card on the work screen, or a dummy placeholder. AttachWorkItem fills the status
 * labels and starts the idle loop. OnBeginTransport, OnBeginStockMadonna or StartBonusTransport
 * mark the truck as transporting, stop the tap hint and start a timer that shows a waiting
 * indicator after two seconds. The caller then either runs OnTransportExecuted as a coroutine,
 * which clears that timer, plays the win or lose clip and calls back once the clip's end event
 * fires, or calls AbortTransport to undo. For a dummy truck, most display and transport methods
 * return at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class EnemyTruck : MonoBehaviour {

    public enum EnemyColorType
    {
        enemy_color_1 = 1,
        enemy_color_2 = 2,
        enemy_color_3 = 3,
        enemy_color_4 = 4,
        enemy_color_5 = 5,
        enemy_color_1001 = 1001
    }

    /// <summary>
    /// MadonnaCutin.Attach accepts kinds 6 to 9 as madonna trucks and asserts on the other members.
    /// </summary>
    public enum EnemyKindType
    {
        enemy_kind_1 = 1,
        enemy_kind_2 = 2,
        enemy_kind_3 = 3,
        enemy_kind_4 = 4,
        enemy_kind_5 = 5, 
        enemy_kind_6 = 6,
        enemy_kind_7 = 7,
        enemy_kind_8 = 8,
        enemy_kind_9 = 9,
        enemy_kind_1001 = 1001
    }

    // トラックの位置情報
    public enum EnemyPosition
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Other = 3,          // 左-中-右の３枠から漏れたのでその他
        StockedMadonna = 4,  
    };

    public delegate void OnBeginTransportDelegate(EnemyTruck enemyTruck);
    public delegate bool PreTransportDelegate(EnemyTruck enemyTruck);
    public delegate void OnTransportCompleteDegate(EnemyTruck enemyTruck);
    public delegate void onMadonnaMaxEventDelegate(bool madonnaMax);


    public delegate void onTransportTimeoutDelegate(EnemyTruck e);
    public onTransportTimeoutDelegate onTransportTimeout;

    public onMadonnaMaxEventDelegate onMadonnaMaxEvent;

    [SerializeField]
    private Text trackerName;

    [SerializeField]
    private Image enemyTruckImage;

    [SerializeField]
    private Image waitingCardImage;

    [SerializeField]
    private Animator tapImageAnimator;

    // タップ印
    [SerializeField]
    private GameObject tapImage;

    // ステータスパネル
    [SerializeField]
    private GameObject statusPanel;

    [SerializeField]
    private GameObject statusContainer;

    [SerializeField]
    private Text levelValue;
    [SerializeField]
    private Text successValue;
    [SerializeField]
    private Text expValue;
    [SerializeField]
    private Text dmValue;
    [SerializeField]
    private Text eventExpCoefficient;
    [SerializeField]
    private Text eventDmCoefficient;

    [SerializeField]
    private GameObject winImage;

    [SerializeField]
    private GameObject loseImage;

    [SerializeField]
    private SEData winSeData;

    [SerializeField]
    private SEData loseSeData;

    // 負け時に鳴らすSEData
    [SerializeField]
    private SEData overTakeSeData;

    // スタドンが効いた事が分かるエフェクト
    [SerializeField]
    private GameObject stadonUseEffect;

    // アニメーション終了時にイベントを呼ぶためのスクリプトを持ったオブジェクトへの参照
    [SerializeField]
    private EffectAnimation effectAnimation;
    // ワーク演出用アニメータ
    [SerializeField]
    private Animator animator;
    // トラックの画像になっているアニメータ
    [SerializeField]
    private Animator truckImageAnimator;
    /// <summary>
    /// State names in the truck image animator. They are hashed in AttachWorkItem, so both hashes
    /// stay zero until a non-dummy AttachWorkItem runs.
    /// </summary>
    [SerializeField]
    private string string_EnemyTruck_loop;
    [SerializeField]
    private string string_EnemyTruck_wait;
    private int hash_EnemyTruck_loop;
    private int hash_EnemyTruck_wait;

    private static int hash_EnemyTruck_Start = Animator.StringToHash("EnemyTruck_Start");
    private static int hash_EnemyTruck_WaitLoop = Animator.StringToHash("EnemyTruck_WaitLoop");
    private static int hash_EnemyTruck_Win = Animator.StringToHash("EnemyTruck_Win");
    private static int hash_EnemyTruck_Lose = Animator.StringToHash("EnemyTruck_Lose");

    [SerializeField]
    private GameObject indicatorPrefab;
    private GameObject indicatorIns;

    [SerializeField]
    private GameObject messageBoxPrefab;

    [SerializeField]
    private GameObject timeoutMmessageBox;

    /// <summary>
    /// Holds the running timeout coroutine so that AbortTransport and OnTransportExecuted can stop
    /// it. Those two set it to null after stopping it.
    /// </summary>
    IEnumerator transportTimeout;

    public MaddonaSwiper maddonaSwiper;

    public EnemyPosition enemyPosition;
    public WorkItem workItem;
    public PreTransportDelegate PreTransportEvent;
    public OnBeginTransportDelegate OnBeginTransportEvent;

    [SerializeField]
    private string workId;

    /// 直近輸送できるかのフラグ
    public bool Transportable = false;

    /// <summary>
    /// Marks a transport in progress. It is separate from Transportable, which only says whether a
    /// new transport may start.
    /// </summary>
    [SerializeField]
    private bool transporting;

    /// <summary>
    /// Set by OnTransportExecuted and cleared by the animation end event. The coroutine polls it
    /// every frame.
    /// </summary>
    private bool waitForTransportComplete;

    public bool IsTransportable
    {
        get { return Transportable; }
        set { Transportable = value; }
    }

    public bool Transporting {
        get { return transporting; }
        protected set { transporting = value; }
    }

    public bool IsStockedMadonna { get; set; }

    public void UpdateStadonFlag(long stadonFlag)
    {
        if (IsDummyTruck)
        {
            return;
        }

        // Any nonzero flag shows a fixed 100% in yellow with the effect on. Zero shows
        // workItem.success in white, e.g. 80 becomes "80%".
        if (stadonFlag != 0)
        {
            successValue.text = "100%";

            // 黄色表現
            successValue.color = Color.yellow;

            stadonUseEffect.SetActive(true);
        }
        else
        {
            successValue.text = Convert.ToString(workItem.success) + "%";
            // 成功率表示色
            successValue.color = Color.white;

            // スタドンが効いてないエフェクトは非表示
            stadonUseEffect.SetActive(false);
        }
    }

    public void UpdateEventCoefficient(int eventDmFlag, int eventExpFlag)
    {
        if (IsDummyTruck)
        {
            return;
        }

        // A value above zero shows as a multiplier, e.g. 2 gives "×2". Zero or a negative value
        // hides the label.
        if (eventDmFlag > 0)
        {
            this.eventDmCoefficient.text = string.Format("×{0}", eventDmFlag);

            this.eventDmCoefficient.gameObject.SetActive(true);
        }
        else
        {
            this.eventDmCoefficient.gameObject.SetActive(false);
        }

        if (eventExpFlag > 0)
        {
            this.eventExpCoefficient.text = string.Format("×{0}", eventExpFlag);

            this.eventExpCoefficient.gameObject.SetActive(true);
        }
        else
        {
            this.eventExpCoefficient.gameObject.SetActive(false);
        }
    }

    public bool IsDummyTruck { get; set; }

    public void AttachWorkItem(WorkItem workItem, long stadonFlag, int eventDmFlag, int eventExpFlag, bool isDummyTruck = false)
    {
        // IsDummyTruck, workItem and workId are set before the dummy return, so dummies still
        // carry their work data.
        IsDummyTruck = isDummyTruck;

        this.workItem = workItem;
        workId = this.workItem.workId;

        if (IsDummyTruck)
        {
            return;
        }

        // アニメーションパスパラメータ
        hash_EnemyTruck_loop = Animator.StringToHash(string_EnemyTruck_loop);
        // Both hashes must exist before the loop clip below plays and before StopCardAnimation can
        // play the wait state.
        hash_EnemyTruck_wait = Animator.StringToHash(string_EnemyTruck_wait);

        Transporting = false;

        trackerName.text = this.workItem.name;

        //トラックのステータスの表示
        levelValue.text = Convert.ToString(workItem.level);

        UpdateEventCoefficient(eventDmFlag, eventExpFlag);

        UpdateStadonFlag(stadonFlag);

        expValue.text = Convert.ToString(workItem.exp);
        dmValue.text = Convert.ToString(workItem.dm);

        // Layer -1 and time 0 restart the loop from its first frame.
        truckImageAnimator.Play(hash_EnemyTruck_loop, -1, 0f);
    }

    void Start()
    {
    }

	/// Update is called once per frame
    void Update()
    {
    }

    /// ドラッグして輸送するときに呼ばれるメソッド
    public void OnBeginTransport() {
        if (IsDummyTruck)
        {
            return;
        }

        // 輸送不可
        if (IsTransportable == false || (IsTransportable == true && Transporting))
        {
            // The condition reduces to "not transportable, or already transporting", and either
            // case rejects the request.
            Debug.Log("can't transport this item.");
            return;
        }

        // PreTransportEvent can veto by returning false. It runs before any state changes, so a
        // veto leaves the truck untouched.
        if (PreTransportEvent != null && !PreTransportEvent(this))
        {
            return;
        }

        // Transporting is set before listeners are notified, so they see the truck as busy.
        Transporting = true;

        StartTransportingAnimation();

        // カードを止める
        StopCardAnimation();

        // 輸送した事を通知
        if (OnBeginTransportEvent != null)
        {
            // MaddonaSwiper.AttachMadonna subscribes here to hide its swiper.
            OnBeginTransportEvent(this);
        }
    }

    /// マドンナを停めるときに呼ばれるメソッド
    public void OnBeginStockMadonna()
    {
        if (IsDummyTruck)
        {
            return;
        }

        // 輸送不可
        if (IsTransportable == false || (IsTransportable == true && Transporting))
        {
            Debug.Log("can't transport this item.");
            return;
        }

        // Unlike OnBeginTransport, this path asks for no veto, sends no begin event and skips the
        // start clip.
        Transporting = true;

        // マドンナの輸送発火
        StartTransportingAnimation(false);
    }

    /// ボーナスエフェクト用の輸送
    public void StartBonusTransport()
    {
        if (IsDummyTruck)
        {
            return;
        }

        // No Transportable or Transporting check here; the bonus path starts regardless of either
        // flag.
        StartTransportingAnimation(true);
        Transporting = true;
    }

    /// 輸送アニメーションの開始
    public void StartTransportingAnimation(bool playStartAnimation = true)
    {
        if (IsDummyTruck)
        {
            return;
        }

        // タップ煽りのアニメーションを止める
        tapImageAnimator.enabled = false;

        if (playStartAnimation)
        {
            animator.enabled = true;
            animator.Play(hash_EnemyTruck_Start);
        }

        // Each call creates a fresh coroutine and stores it so it can be stopped later.
        transportTimeout = timeoutCoroutine();
        StartCoroutine(transportTimeout);
    }

    /// 輸送中止
    public void AbortTransport()
    {
        if (IsDummyTruck)
        {
            return;
        }

        // Returns the truck to an idle, ready state: transport is allowed again and none is in
        // progress.
        Transportable = true;
        Transporting = false;
        StopTransportingAnimation();

        if (transportTimeout != null)
        {
            StopCoroutine(transportTimeout);
            transportTimeout = null;
        }

        if (timeoutMmessageBox != null)
        {
            // Unity's overloaded null check treats a destroyed object as null, so a second call
            // skips this.
            Destroy(timeoutMmessageBox);
        }
        if (indicatorIns != null)
        {
            Destroy(indicatorIns);
            indicatorIns = null;
        }
    }

    /// 輸送アニメーションの停止
    public void StopTransportingAnimation()
    {
        if (IsDummyTruck)
        {
            return;
        }

        // タップ煽りのアニメーションを戻す
        tapImageAnimator.enabled = true;
    }

    // 輸送実行時に勝利/敗北を表示して、その後コールバックを呼ぶ
    public IEnumerator OnTransportExecuted(bool workStatus, OnTransportCompleteDegate callback)
    {
        // Runs only when driven by StartCoroutine. It first does the same cleanup as
        // AbortTransport but leaves Transportable and Transporting unchanged.
        if (transportTimeout != null)
        {
            StopCoroutine(transportTimeout);
            transportTimeout = null;
        }
        if (timeoutMmessageBox != null)
        {
            Destroy(timeoutMmessageBox);
        }
        if (indicatorIns != null)
        {
            Destroy(indicatorIns);
            indicatorIns = null;
        }

        // 勝敗演出を行う
        StopTransportingAnimation();

        waitForTransportComplete = true;

        // 第一引数で受け取ったbool値で、勝利/敗北画像をいずれかの表示する
        // trueなら勝利状態、falseなら敗北状態
        winImage.SetActive(workStatus);
        loseImage.SetActive(!workStatus);

        // Clears waitForTransportComplete when effectAnimation reports that the win or lose clip
        // has ended.
        effectAnimation.onAnimationEndEvent += () =>
        {
            OnCompleteTransport();
        };

        animator.enabled = true;

        // 第一引数で受け取ったbool値で、勝利アニメ/敗北アニメをいずれかの表示する
        // trueなら勝利状態、falseなら敗北状態
        if (workStatus)
        {
            animator.Play(hash_EnemyTruck_Win);
            winSeData.play();
        }
        else
        {
            animator.Play(hash_EnemyTruck_Lose);
            loseSeData.play();

            if (overTakeSeData != null)
            {
                overTakeSeData.play();
            }
        }

        // Polls once per frame. The callback runs only after the end event, so a clip that never
        // raises it keeps this coroutine waiting.
        while (waitForTransportComplete)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback(this);
        }

        yield return null;
    }

    private void OnCompleteTransport()
    {
        waitForTransportComplete = false;
    }

    public void SetWaitingMode(bool waitingMode)
    {
        if (IsDummyTruck)
        {
            return;
        }

        if (waitingMode)
        {
            StopCardAnimation();
            stadonUseEffect.SetActive(false);
            tapImageAnimator.enabled = false;
        }
        else
        {
            // Restarts the loop only when another state is playing, so a truck that is already
            // looping is not snapped back to frame zero.
            if (!truckImageAnimator.GetCurrentAnimatorStateInfo(0).IsName(string_EnemyTruck_loop))
            {
                truckImageAnimator.Play(hash_EnemyTruck_loop, -1, 0f);
            }
            if (tapImageAnimator.enabled == false)
            {
                tapImageAnimator.enabled = true;
            }
        }

        // These three follow the mode in both directions. The stadon effect is not restored here;
        // UpdateStadonFlag does that.
        trackerName.gameObject.SetActive(!waitingMode);

        tapImage.SetActive(!waitingMode);
        statusPanel.SetActive(!waitingMode);
    }

    public void PauseAnimation() {
        if (IsDummyTruck)
        {
            return;
        }

        // Disabling the animators freezes their clips at the current frame. UnpauseAnimation
        // re-enables them, and the clips resume.
        truckImageAnimator.enabled = false;
        tapImageAnimator.enabled = false;
        if (maddonaSwiper != null)
        {
            maddonaSwiper.gameObject.SetActive(false);
        }
    }

    public void UnpauseAnimation()
    {
        if (IsDummyTruck)
        {
            return;
        }

        truckImageAnimator.enabled = true;
        tapImageAnimator.enabled = true;
        if (maddonaSwiper != null)
        {
            maddonaSwiper.gameObject.SetActive(true);
        }
    }

    public void StopCardAnimation()
    {
        if (IsDummyTruck)
        {
            return;
        }

        // Jumps the truck image to the wait state from its start. This is used when a transport
        // begins and when waiting mode is entered.
        truckImageAnimator.Play(hash_EnemyTruck_wait, -1, 0f);
    }

    public bool hasMaddonaSwiper()
    {
        return maddonaSwiper != null;
    }

    /// <summary>
    /// Forwards to onMadonnaMaxEvent. MaddonaSwiper uses it to hide itself on true and show itself
    /// on false.
    /// </summary>
    public void setMadonnaMax(bool madonnaMax) {
        if (onMadonnaMaxEvent != null) {
            onMadonnaMaxEvent(madonnaMax);
        }
    }

    private IEnumerator timeoutCoroutine()
    {
        // Waits two seconds before showing the indicator. If the coroutine is stopped within that
        // time, no indicator appears.
        yield return new WaitForSeconds(2);

        // Created as a child of this truck and centred on it. AbortTransport and
        // OnTransportExecuted destroy it.
        indicatorIns = GameObjectInstantiater.create(indicatorPrefab, transform);
        if (indicatorIns != null)
        {
            indicatorIns.transform.localPosition = Vector3.zero;
        }
    }
} // class
