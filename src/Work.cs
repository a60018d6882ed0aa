/*
 * Runs the delivery screen: it fetches the route's work item list, turns each item into an enemy
 * truck parented to one of twelve holder slots, and sends, stocks or bonus-delivers those trucks
 * through server calls. A tap on a front-row truck passes PreTransPort's short lock, then
 * OnBeginTransPort hands it to a WorkTaskManager whose finished tasks land in WorkTaskList, and
 * WorkTaskCoroutine runs them one at a time through ExecuteWorkTask. Server results are stored in
 * workItemUpdateQueue and set forceUpdateWorkScene. WorkSceneUpdateCoroutine rebuilds the list
 * once executingWorkIdList is empty. Boss battles, gold event polling, item use, the madonna
 * stock, and the streak, drop and fever effects are driven by the same responses and flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Linq;
using game.common.window;
using game.common.delivery;

/// <summary>
/// Unity calls Awake, Start, Update and OnDestroy on this component; most other entry points are UI
/// button callbacks, truck events or lambdas run when a server response arrives, all on the main
/// thread.
/// </summary>
public class Work : MonoBehaviour
{

	/// <summary>
	/// Parent of the whole truck display; onBeginBossBattle hides it and onEndBossBattle shows it
	/// again, so trucks cannot be tapped during a battle.
	/// </summary>
	public GameObject enemies;
	/// <summary>
	/// Twelve slots, index-aligned with enemyHolder; a null entry is an empty slot. Indexes 0 to 2
	/// are the tappable front row (Left, Center, Right in AttachEnemies), and later indexes wait.
	/// Awake fills it with twelve nulls so code can index it before the first response arrives.
	/// </summary>
	public List<EnemyTruck> enemyTruckList;

    /// <summary>
    /// 敵車のプレハブ（リスト順）
    /// </summary>
    [SerializeField]
    private GameObject enemyTruckPrefabBlue;
    [SerializeField]
    private GameObject enemyTruckPrefabYellow;
    [SerializeField]
    private GameObject enemyTruckPrefabRed;
    [SerializeField]
    private GameObject enemyTruckPrefabRainbow;
    /// <summary>
    /// Kinds 6 to 9 in SpawnEnemyTruck pick these four madonna prefabs directly, without looking at
    /// the item's color.
    /// </summary>
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaNormal;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaBronze;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaSilver;
    [SerializeField]
    private GameObject enemyTruckPrefabMadonnaGold;
	/// <summary>
	/// 敵車を処理するボタンのプレハブ
	/// </summary>
	public GameObject maddonaSwiperPrefab;
	/// <summary>
	/// エリアボス登場のプレハブ
	/// </summary>
	public GameObject areaBossArivalPrefab;
	/// <summary>
	/// エリアボス戦開始
	/// </summary>
	public GameObject areaBossFightPrefab;
	/// <summary>
	/// エリアボス勝利
	/// </summary>
	public GameObject areaBossWinPrefab;
	/// <summary>
	/// エリアボス敗北
	/// </summary>
	public GameObject areaBossLosePrefab;
	/// <summary>
	/// レベルアップ演出のプレハブ
	/// </summary>
	public GameObject levelUpPrefab;
	/// <summary>
	/// 配送結果演出のプレハブ
	/// </summary>
	public GameObject dropResultPrefab;
    /// <summary>
    /// 待機時の敵車のプレハブ（リスト順）
    /// </summary>
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabBlue;
    /// <summary>
    /// These staging variants replace the matching prefabs above when SpawnEnemyTruck gets
    /// createDummy, which FillEnemy passes for items at index 3 and later.
    /// </summary>
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabYellow;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabRed;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabRainbow;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabMadonnaNormal;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabMadonnaBronze;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabMadonnaSilver;
    [SerializeField]
    private GameObject stagingEnemyTruckPrefabMadonnaGold;
	/// <summary>
	/// イベントボス攻撃のプレハブ
	/// </summary>
	[SerializeField]
	private GameObject eventBossAttackPrefab;
	/// <summary>
	/// ボーナス配送成功演出のプレハブ
	/// </summary>
	[Tooltip("ボーナスチャンス用プレハブ")]
	[SerializeField]
	private GameObject bonusChancePrefab;
	/// <summary>
	/// マドンナストック画面のプレハブ
	/// </summary>
	[SerializeField]
	[Tooltip("マドンナストック")]
	private MadonnaStock madonnaStock;
    /// <summary>
    /// マドンナストックボタン
    /// </summary>
    [Tooltip("ストックしているマドンナの表示を切り替えるボタン")] 
    public Button madonnaStockButton;
	/// <summary>
	/// マドンナ所持数のコンテナ
	/// </summary>
	[Tooltip("ストックしているマドンナ数")] 
    public GameObject NumOfMadonna;
	/// <summary>
	/// マドンナ所持数テキスト
	/// </summary>
	[Tooltip("ストックしているマドンナ数")] 
    public Text NumOfMadonnaText;
    /// <summary>
    /// マドンナストックオーバーフローメッセージ
    /// </summary>
	[Tooltip("マドンナストックがいっぱいだった場合のメッセージ")] 
    public Image MadonnaOverflowImage;
	/// <summary>
	/// ワークシーンパネル
	/// </summary>
	[SerializeField]
	private GameObject workScenePanel;
	/// <summary>
	/// １Ｐ車表示コンテナ
	/// </summary>
	[SerializeField]
	private GameObject bossContainer;
	/// <summary>
	/// Holds at most one gold fever cut-in: SpawnWorkEventGoldFever spawns into it when it has no
	/// child and otherwise resets child 0 with the new result.
	/// </summary>
	[SerializeField]
	private GameObject eventFeverContainer;

	/// <summary>
	/// ナガすステータス
	/// </summary>
	[Tooltip("ナガすステータス")]
	[SerializeField] 
    private WorkStatus workStatus;

    /// <summary>
    /// 黄金街道ステータス
    /// </summary>
    [SerializeField]
    [Tooltip("黄金街道ステータス")]
    private WorkEventGoldStatus eventGoldStatus;
    /// <summary>
    /// Reriefボタン
    /// </summary>
    [SerializeField]
	private WorkEventReriefButton eventReriefButton;

    /// <summary>
    /// Instantiated by OnGetWorkItemInfo when workItemUseWindow is null; later item info for either
    /// item is attached to that same window.
    /// </summary>
    [SerializeField]
    private GameObject useItemPanelPrefab;

    /// <summary>
    /// 地域選択表示ボタン
    /// </summary>
    [Tooltip("地域選択表示ボタン")] 
    public Button areaSelectButton;

	/// <summary>
	/// 現在選択されている地域
	/// </summary>
	[Tooltip("現在選択されている地域のID")] 
    public int currentAreaId;
	/// <summary>
	/// 現在選択されている路線
	/// </summary>
	[Tooltip("現在選択されている路線のID")] 
    public int currentRouteId;

	[SerializeField]
	private Animator cameraShakeAnimation;

	/// <summary>
	/// 配送成功連続演出のプレハブ
	/// </summary>
	[Tooltip("連続配送成功数演出")] 
    [SerializeField]
    private GameObject winningStreakEffectPrefab;
	/// <summary>
	/// 現在の連続配送成功演出
	/// </summary>
	private WorkWinningStreakEffect currentWorkWinningStreakEffect;

	/// <summary>
	/// すた丼使用中にすた丼を使用できなくするためのマスク
	/// </summary>
	[Tooltip("すた丼使用中にすた丼を使用できなくするためのマスク")] 
    public GameObject stadonUseMask;

    /// <summary>
    /// 左から来る車を一時待機するためのコンテナ
    /// </summary>
    [Tooltip("配送中の敵車を隔離するためのコンテナ")] 
	public GameObject transportStageLeft;
	/// <summary>
	/// 中央から来る車を一時待機するためのコンテナ
	/// </summary>
	[Tooltip("配送中の敵車を隔離するためのコンテナ")] 
	public GameObject transportStageCenter;
	/// <summary>
	/// 右から来る車を一時待機するためのコンテナ
	/// </summary>
	[Tooltip("配送中の敵車を隔離するためのコンテナ")] 
	public GameObject transportStageRight;
    /// <summary>
    /// 配送中のマドンナ車が非表示にならないよう配送ステージに移動させる場所
    /// </summary>
	[Tooltip("配送中のマドンナを隔離するための場所")] 
    [SerializeField]
    private GameObject transportingMadonna;
	/// <summary>
	/// エリアボスのプレハブ
	/// </summary>
	[Tooltip("ボス")]
	[SerializeField]
	private GameObject bossPrefab;
	/// <summary>
	/// エリアボスに攻撃するだけのボタン
	/// </summary>
	[SerializeField]
	[Tooltip("ボスに攻撃")]
	private GameObject bossAttackPrefab;
	/// <summary>
	/// Parent for the DropResult effects from normal deliveries, madonna cut-in follow-ups and the
	/// three bonus drops.
	/// </summary>
	[SerializeField]
	[Tooltip("配送ドロップのコンテナ")]
	private GameObject dropResultContainer;
	/// <summary>
	/// Parent of the single WorkWinningStreakEffect kept in currentWorkWinningStreakEffect; hidden
	/// while a boss battle runs.
	/// </summary>
	[SerializeField]
	[Tooltip("連勝演出のコンテナ")]
	private GameObject winningStreakContainer;
	/// <summary>
	/// Holds at most one BonusChance: CheckFever spawns only when it has no child, and
	/// setShowBonusChance toggles child 0 around boss battles.
	/// </summary>
	[SerializeField]
	[Tooltip("ボーナス配送チャンス演出のコンテナ")]
	private GameObject feverEffectContainer;
	/// <summary>
	/// Spawned through DropResult.Spawn for every item drop shown on this screen, whether queued in
	/// normalItemDropEffects or spawned directly by the bonus flow.
	/// </summary>
	[SerializeField]
	[Tooltip("配送ドロップ演出のプレハブ")]
	private GameObject dropEffectPrefab;
	/// <summary>
	/// Spawned as an AddStatusEffect both for madonna drop 1 and for each continuous bonus returned
	/// by a bonus delivery.
	/// </summary>
	[SerializeField]
	[Tooltip("継続効果発動演出のプレハブ")]
	private GameObject continuousBonusEffectPrefab;
	/// <summary>
	/// 継続設定を表示するためのコンテナ
	/// </summary>
	[Tooltip("継続効果発動演出のプレハブ")]
	[SerializeField]
	private AddStatusList continuousEffectContainer;
	/// <summary>
	/// マドンナストック演出のプレハブ
	/// </summary>
	[SerializeField]
	[Tooltip("マドンナストック演出のプレハブ")]
	private GameObject madonnaStockPrefab;
	/// <summary>
	/// マドンナカットイン演出のプレハブ
	/// </summary>
	[SerializeField]
	[Tooltip("マドンナカットイン演出のプレハブ")]
	private GameObject madonnaCutinPrefab;
	/// <summary>
	/// イベントフィーバーカットインのプレハブ
	/// </summary>
	[Tooltip("イベントフィーバーカットイン演出のプレハブ")]
	[SerializeField]
	private GameObject eventFeverCutinPrefab;
	/// <summary>
	/// 猫使用ボタン
	/// </summary>
	[SerializeField]
	[Tooltip("猫ボタン")]
	private UnityEngine.UI.Button nekoButton;
	/// <summary>
	/// すた丼使用ボタン
	/// </summary>
	[SerializeField]
	[Tooltip("すた丼ボタン")]
	private UnityEngine.UI.Button stadonButton;
	/// <summary>
	/// 猫演出のプレハブ
	/// </summary>
	[SerializeField]
	[Tooltip("猫使用演出プレハブ")]
	private GameObject nekoEffectPrefab;
	/// <summary>
	/// すた丼演出のプレハブ
	/// </summary>
	[Tooltip("丼使用演出プレハブ")]
	[SerializeField]
	private GameObject stadonEffectPrefab;
	/// <summary>
	/// イベント中にすた丼の使用を促すバルーン
	/// </summary>
	[Tooltip("イベント中にすた丼の使用を促すバルーン")]
	[SerializeField]
	private GameObject eventStadonPrompt;
	/// <summary>
	/// すた丼使用中
	/// </summary>
	[SerializeField]
	[Tooltip("すた丼使用中")]
	private GameObject stadonInUse;
	/// <summary>
	/// 猫の数（文字列整形用）
	/// </summary>
	[Tooltip("ストックしている猫の数")]
	public GameObject numOfNeko;
	/// <summary>
	/// すた丼の数（文字列整形用）
	/// </summary>
	[Tooltip("ストックしているすた丼の数")]
	public GameObject numOfStadon;
	/// <summary>
	/// 猫の数
	/// </summary>
	[Tooltip("ストックしている猫の数")]
	public UnityEngine.UI.Text numOfNekoText;
	/// <summary>
	/// すた丼の数
	/// </summary>
	[Tooltip("ストックしているすた丼の数")]
	public UnityEngine.UI.Text numOfStadonText;
	/// <summary>
	/// メッセージボックスプレハブ
	/// </summary>
	[SerializeField]
	private GameObject messageBoxPrefab;
	/// <summary>
	/// 脱走ドラゴンイベントコントローラ
	/// </summary>
	[SerializeField]
	private WorkEventScrapDragon workEventScrapDragon;

	/// <summary>
	/// スタ丼使用中のフラグタイムアウト時刻
	/// </summary>
	long stadonRemainSecond;
	/// <summary>
	/// スタ丼開始パーツを使った日
	/// </summary>
	private DateTime? stadonStartTime = null;

	/// <summary>
	/// ラッシュ中かどうか
	/// </summary>
	[SerializeField]
	[Tooltip("ラッシュ中かどうか")]
	private long rushFlag;

	/// <summary>
	/// イベント配送DMブースト
	/// </summary>
	int eventDmFlag;
	/// <summary>
	/// イベント配送EXPブースト
	/// </summary>
	int eventExpFlag;

	/// <summary>
	/// Played whenever UpdateWorkStatus sees no remaining stadon time and when UpdateStadonUseFlag
	/// finds the time has run out.
	/// </summary>
	[SerializeField]
	[Tooltip("スタ丼未使用時に再生するBGM")]
	private BgmData stadonDisableBgmData;
	/// <summary>
	/// Replayed once a second by UpdateStadonUseFlag for as long as stadon time remains.
	/// </summary>
	[SerializeField]
	[Tooltip("スタ丼使用中に再生するBGM")]
	private BgmData stadonEnableBgmData;
	/// <summary>
	/// Played as soon as an item exchange succeeds, while the completion message box is still
	/// showing.
	/// </summary>
	[SerializeField]
	private SEData exchangeSeData;

    /// <summary>
    /// Handle of the running UpdateStadonUseFlag coroutine; a non-null value stops a second timer
    /// from starting, and the coroutine sets it back to null when the time runs out.
    /// </summary>
    private Coroutine stadonCounter = null;

    /// <summary>
    /// The 3D truck and boss view. Its camera is turned off while cut-ins, level-up windows, item
    /// effects, the stock screen and some scenarios cover the screen, and turned back on in their
    /// end callbacks.
    /// </summary>
    [SerializeField]
    private Work3D work3d;
    /// <summary>
    /// Switched between showSutadon and hideSutadon in step with the stadon in-use state.
    /// </summary>
    [SerializeField]
	private EnvController envController;
    /// <summary>
    /// Played when a level-up window destroys itself after being tapped.
    /// </summary>
    [SerializeField]
    private SEData levelUpWindowTapSeData;
	/// <summary>
	/// 配送トラック待機中のアニメーション管理
	/// </summary>
	[SerializeField]
    private Animator enemyHolderAnimator;
    /// <summary>
    /// UI初期表示インアニメーション管理
    /// </summary>
 	[SerializeField]
    private EffectAnimation workUiEffectAnimation;
    /// <summary>
    /// UI初期表示インアニメーションの再生と同じタイミングでずれるため、
    /// ステート制御に無関係なアニメーションの間は消して置くためのGameObj
    /// </summary>
 	[SerializeField]
    private InvalidSe enemyHolderSeDisabler;

    /// <summary>
    /// トラックの初期表示が中断されないようにするフラグ
    /// </summary>
	private bool truckBuildCompleted = false;
    /// <summary>
    /// マップ再読み込み時チュートリアルを無効化するフラグ
    /// </summary>
	private bool cancelWorkEmptyScenario = false;
	/// <summary>
	/// マップ更新中フラグ
	/// </summary>
	private bool workSceneUpdating = false;
	/// <summary>
	/// ボーナスチャンス中かどうかフラグ
	/// </summary>
	private bool bonusProccessing = false;
	/// <summary>
	/// ゴールドイベントボス戦
	/// </summary>
	private bool eventBossFighting = false;
	/// <summary>
	/// ギミック用のアニメーションフラグ
	/// </summary>
	private bool enemyHolderAnimating = false;
	/// <summary>
	/// ボスウィンドウ表示中かどうか
	/// </summary>
    private bool isExistBossWindow = false;
    /// <summary>
    /// 猫のための使用ポップアップ
    /// </summary>
    private WorkItemUseWindow workItemUseWindow;

    /// <summary>
    /// アイドル状態監視コルーチン
    /// </summary>
    private IEnumerator workSceneIdleMonitor;

	/// <summary>
	/// Raised with the list response after the first fetch, after each UpdateWorkScene, after each
	/// UpdateWorkStatus, and after each executed delivery, stock, bonus or item use. Handlers run
	/// synchronously inside those response callbacks.
	/// </summary>
	public Action<workApi._getWorkItemListResponseBody> onInitWorkSceneEvent;
	public Action<workApi._getWorkItemListResponseBody> onUpdateWorkSceneEvent;
	public Action<workApi._getWorkItemListResponseBody> onUpdateWorkStatusEvent;
	public Action<workApi._getWorkItemListResponseBody> onExecuteWorkEvent;


	/// <summary>
	/// Scratch list for the rewind step in WorkSceneUpdateCoroutine; it is created once with twelve
	/// nulls and reused on later passes.
	/// </summary>
	List<EnemyTruck> trucksBeforePool;
	/// <summary>
	/// Set on the first Update and not reset, so a single update loop runs for the life of the
	/// component.
	/// </summary>
	IEnumerator workSceneUpdateCoroutine;

	/// <summary>
	/// Created on the first tap in OnBeginTransPort and reused for later deliveries.
	/// </summary>
	WorkTaskManager workTaskManager;
	/// <summary>
	/// FIFO of tasks the manager reported complete, null until the first one. WorkTaskCoroutine
	/// removes the head only after ExecuteWorkTask returns, so Count above zero means a task is
	/// queued or running; boss battles wait for it to drain.
	/// </summary>
	List<WorkTask> WorkTaskList;
    /// <summary>
    /// タスク処理用コルーチンの開始フラグ
    /// </summary>
    bool WorkTaskCoroutineStarted = false;
    /// <summary>
    /// Work ids whose server call or end animation is still running. Ids are added before a request
    /// and removed when the truck's end animation finishes or the call fails. The list update and
    /// boss battles wait until it is empty, so an id that stays here stalls them.
    /// </summary>
    List<string> executingWorkIdList = new List<string> ();
	/// <summary>
	/// Twelve slot parents. A truck's holder index equals its index in enemyTruckList;
	/// AttachEnemies maps holders 0, 1 and 2 to the Left, Center and Right positions.
	/// </summary>
	public GameObject[] enemyHolder = new GameObject[12];
	/// <summary>
	/// Parallel set of twelve parents. Trucks are moved here while the holder start animation plays
	/// or a madonna stock card animates, and they are returned to the same index afterwards.
	/// </summary>
	[SerializeField]
	private GameObject[] enemyHolderEscape = new GameObject[12];
	/// <summary>
	/// Animator state hashes computed once per instance; StartEnemyHolderAnimation picks one from
	/// which of the three front holders are empty.
	/// </summary>
	private int hash_EnemyHolderAnim_Left =
		Animator.StringToHash("EnemyHolderAnim_Left");
	private int hash_EnemyHolderAnim_center =
		Animator.StringToHash("EnemyHolderAnim_center");
	private int hash_EnemyHolderAnim_Right =
		Animator.StringToHash("EnemyHolderAnim_Right");
	private int hash_EnemyHolderAnim_LeftCenter =
		Animator.StringToHash("EnemyHolderAnim_LeftCenter");
	private int hash_EnemyHolderAnim_CenterRight =
		Animator.StringToHash("EnemyHolderAnim_CenterRight");
	private int hash_EnemyHolderAnim_LeftRight =
		Animator.StringToHash("EnemyHolderAnim_LeftRight");
	private int hash_EnemyHolderAnim_LeftCenterRight =
		Animator.StringToHash("EnemyHolderAnim_LeftCenterRight");
	/// <summary>
	/// Boss fight windows made with WindowInstantiater. They are removed from this list when a
	/// battle ends normally and destroyed by onExitWorkScene if the scene is left mid-battle.
	/// </summary>
	private List<GameObject> mustBeDestroyedOnExit = new List<GameObject>();

    /// <summary>
    /// allEnemyTrucksのリスト。再利用することでnew発行のオーバーヘッド削減。
    /// </summary>
    List<EnemyTruck> tempAllEnemyTrucks = new List<EnemyTruck>(12);
    /// <summary>
    /// マドンナスワイプのタップ不能用フラグ
    /// </summary>
    bool transportLocked = false;


	/// <summary>
	/// Pending list updates keyed by work id, or by "workitem" plus the item id for item use.
	/// AddWorkExecute registers before the call, SetWorkResult stores the response,
	/// RemoveWorkExecute drops it on failure, and WorkSceneUpdateCoroutine takes what
	/// GetAvailableWorkItemList returns along with its rewind, animation and empty-check options.
	/// </summary>
	private WorkItemUpdateQueue workItemUpdateQueue = new WorkItemUpdateQueue();

	/// <summary>
	/// Effect queues fed with factories that return an EffectAnimation and, optionally, an end
	/// callback; a madonna cut-in's end callback queues its item drop into normalItemDropEffects.
	/// </summary>
	private SequentialEffectStore normalItemDropEffects = new SequentialEffectStore();
	private SequentialEffectStore madonnaCutinEffects = new SequentialEffectStore();
	private SequentialEffectStore addStatusEffects = new SequentialEffectStore();

	/// <summary>
	/// Awake runs before Start, so the twelve slots exist and the stock-hide handler is attached
	/// before any coroutine or response touches them.
	/// </summary>
	private void Awake()
	{
		enemyTruckList = new List<EnemyTruck> (12);
		for (int i = 0; i < 12; i++) {
			enemyTruckList.Add (null);
		}
		// onHideMadonnaStock unpauses the trucks that OnMaddonaClicked paused when the stock was
		// opened.
		madonnaStock.onHideMadonnaStockEvent += onHideMadonnaStock;
		cancelWorkEmptyScenario = false;
	}
	/// <summary>
	/// 開始時の更新処理
	/// </summary>
	void Start ()
    {
		// The scrap dragon controller is optional in the scene; when it is present it is handed
		// this component.
		if (workEventScrapDragon != null) {
			workEventScrapDragon.Attach (this);
		}

		game.common.MonoSingleton<SharedScene>.instance ().ForceUpdate ("Work");
        // Plays the FirstWork scenario only if it has not been completed; the random present
        // scenario and the sub tutorials in UpdateWorkScene both check that same completion.
        ProccessFirstWorkSubTutorial();
        // First list fetch: isFirstTime starts the three-minute idle monitor once the response
        // arrives, and resetEventFetch starts gold event polling when the area is 1001.
        StartCoroutine(ForceUpdateWorkSceneCoroutine(true, true));
		// Polls continuous effects every five seconds from the start. Early calls can send the
		// inspector's area and route ids, because the first list response that sets them arrives
		// asynchronously.
		InvokeRepeating("CheckContinuous", 0.0f, 5.0f);
		// Reads the cat and stadon stock counts one after the other, so the two buttons are
		// re-enabled in that order.
		StartCoroutine(InitWorkItem());
		// Closing the stock re-allows the empty-list tutorial and turns the 3D camera back on;
		// OnMaddonaClicked turned both off.
		madonnaStock.setOnCloseMadonnaStock(() => {
			cancelWorkEmptyScenario = false;
                    work3d.setCameraEnabled(true);
                });
        // Leaving the scene runs onExitWorkScene, which destroys any boss fight window still
        // registered in mustBeDestroyedOnExit.
        SceneUtils.Instance.AddExitSceneEventLlistener(onExitWorkScene);

    }

    /// <summary>
    /// The enumerator is kept so StopCoroutine can stop this exact instance later.
    /// </summary>
    private void StartWorkSceneIdleMonitorCoroutine()
    {
        workSceneIdleMonitor = workSceneIdleMonitorCoroutine();
        StartCoroutine(workSceneIdleMonitor);
    }

    /// <summary>
    /// Called after every user action here (delivery, stock, item use) so the three-minute wait
    /// counts from the last action.
    /// </summary>
    private void RestartWorkSceneIdleMonitorCoroutine()
    {
        StopWorkSceneIdleMonitorCoroutine();
        StartWorkSceneIdleMonitorCoroutine();
    }

    private void StopWorkSceneIdleMonitorCoroutine()
    {
        if (workSceneIdleMonitor != null)
        {
            StopCoroutine(workSceneIdleMonitor);
            workSceneIdleMonitor = null;
        }
    }

    /// <summary>
    /// 3分間放置されているとリスト更新する
    /// </summary>
    private IEnumerator workSceneIdleMonitorCoroutine()
    {
            // Refetches the whole list after 180 seconds with no restart. ForceUpdateWorkScene
            // destroys the trucks first and restarts the gold poll. Example: a delivery 100 s
            // after start restarts the wait, so the refresh comes 280 s after start, and then
            // every 180 s.
            while (true)
            {
                yield return new WaitForSeconds (180.0f);
            ForceUpdateWorkScene(false, true);
        }
    }

    /// <summary>
    /// UIアニメーションの終了を待って敵車表示を開始し、表示完了を記録するフラグを立てる
    /// </summary>
	private IEnumerator StartSpawnTrucks(PartsInfoList userTruckPartsList, AvatarPartsInfoList userAvatarPartsInfoList, bool spawnBossTruck)
    {
        // Waits for the UI in-animation's "EndState" event; the handler clears itself so it fires
        // only once.
        bool uiAnimationEnd = false;
        workUiEffectAnimation.setAnimationEndEvent(() => {
            workUiEffectAnimation.clearAnimationEndEvent();
            uiAnimationEnd = true;
        }, "EndState");
        while (!uiAnimationEnd)
        {
            yield return null;
        }

        // Then waits until the holder animator leaves the state it is in now, one state change,
        // before turning the holder sound effects back on.
        var animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
        var startHash = animStateInfo.fullPathHash;
        while (true)
        {
            animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
            var currentHash = animStateInfo.fullPathHash;
            if (currentHash != startHash)
            {
                break;
            }
            yield return null;
        }
        // Undoes the mute that ForceUpdateWorkSceneCoroutine applies when the list comes back
        // empty.
        setEnemyHolderSeEnabled(true);

        yield return StartCoroutine(work3d.StartSpawnTrucks(userTruckPartsList, userAvatarPartsInfoList, spawnBossTruck, currentAreaId));

        // Set only after work3d finishes spawning. Scenarios, boss battles, work3d part updates,
        // boss gauge steps and the fever full attack wait on or check this flag. The shown code
        // does not set it back to false.
        truckBuildCompleted = true;
    }

    /// <summary>
    /// 初回のみチュートリアル再生
    /// </summary>
    private void ProccessFirstWorkSubTutorial()
    {
        InterScenarioModeController.StartScenarioIfNotCompleted("FirstWork", null);
    }

	/// <summary>
	/// Looks the arguments object up by name among active objects; GameObject.Find returns null
	/// when there is none.
	/// </summary>
	private GameObject FindWorkSceneArguments()
	{
		return GameObject.Find ("WorkSceneArguments");
	}

    /// <summary>
    /// アイテムの状態を表示する
    /// </summary>
    /// <returns>The work item.</returns>
	private IEnumerator InitWorkItem()
	{
        // The cat count is fetched first and the stadon count second, each waiting for its own
        // request.
        yield return StartCoroutine(UpdateNeko());

        yield return StartCoroutine(UpdateStadon());
	}

	/// <summary>
	/// Item 6 is stadon and 12 is cat, as in the inline notes; other ids refresh nothing.
	/// </summary>
	private void UpdateWorkItem(int itemId)
	{
		switch (itemId)
		{
		case 6: // すた丼
			StartCoroutine(UpdateStadon());
			break;
		case 12: // 猫
			StartCoroutine(UpdateNeko());
			break;

		default:
			break;
		}
	}


	/// <summary>
	/// The cancel flag is checked both before and after waiting for the trucks, because a boss
	/// battle, the item window or the stock screen can set it during the wait.
	/// </summary>
	private IEnumerator PlayWorkEmptyScenario(int scenarioId)
    {
        if (cancelWorkEmptyScenario)
        {
            yield break;
        }

        while (!truckBuildCompleted)
        {
            yield return null;
        }

        if (cancelWorkEmptyScenario)
        {
            yield break;
        }

        // The camera stays off for the scenario and is turned back on in the scenario's end
        // callback.
        work3d.setCameraEnabled(false);
        var scenarioName = InterScenarioModeController.GetScenarioName(scenarioId);
	    InterScenarioModeController.ForceStartScenario(scenarioName, () =>
	    {
            work3d.setCameraEnabled(true);
        });
	}

    /// <summary>
    /// Waits for the trucks to finish building. forceStart replays the scenario even if it was
    /// completed before; otherwise it plays only if not yet completed.
    /// </summary>
    private IEnumerator PlayWorkSceneScenario(string scenarioName, bool forceStart)
    {
        while (!truckBuildCompleted)
        {
            yield return null;
        }
        if (forceStart)
        {
            InterScenarioModeController.ForceStartScenario(scenarioName, () => { });
        }
        else
        {
            InterScenarioModeController.StartScenarioIfNotCompleted(scenarioName, () => { });
        }
    }

    /// <summary>
    /// 猫のの数の更新
    /// </summary>
    /// <returns>The neko.</returns>
    private IEnumerator UpdateNeko()
    {
        // While the request runs, the button is disabled and the count hidden. UpdateNekoButton
        // shows the count only when it is above zero, and the button is re-enabled after the call
        // whatever the count.
        nekoButton.enabled = false;
        numOfNeko.SetActive(false);

        yield return StartCoroutine(workApi.getWorkItemInfoCoroutine(this, 12,
            (int itemId, decopriBaseApi.responseBaseStruct<workApi._getWorkItemInfoResponseBody> response) =>
            {
                UpdateNekoButton(response.result.body.count);
            }));

        nekoButton.enabled = true;
    }

    /// <summary>
    /// すた丼ストックの更新
    /// </summary>
    /// <returns>The stadon.</returns>
    private IEnumerator UpdateStadon()
    {
        // Same flow as UpdateNeko, using item 6 and UpdateStadonButton.
        stadonButton.enabled = false;
        numOfStadon.SetActive(false);
        yield return StartCoroutine(workApi.getWorkItemInfoCoroutine(this, 6,
            (int itemId, decopriBaseApi.responseBaseStruct<workApi._getWorkItemInfoResponseBody> response) =>
            {
                UpdateStadonButton(response.result.body.count);
            }));
        stadonButton.enabled = true;
    }

    /// <summary>
    /// A count of zero or less only hides the number; the button's enabled state is left as it was.
    /// </summary>
    private void UpdateStadonButton(int count)
    {
        if (count > 0)
        {
            numOfStadonText.text = Convert.ToString(count);
            stadonButton.enabled = true;
            numOfStadon.SetActive(true);
        }
        else
        {
            numOfStadon.SetActive(false);
        }
    }

    private void UpdateNekoButton(int count)
    {
        if (count > 0)
        {
            numOfNekoText.text = Convert.ToString(count);
            nekoButton.enabled = true;
            numOfNeko.SetActive(true);
        }
        else
        {
            numOfNeko.SetActive(false);
        }
    }

    /// <summary>
    /// 1F、リスト更新が予約されていた場合リスト更新を行う。
    /// 2F、ギミック用のアニメーションが指定されていた場合コルーチンを再生する。
    /// 3F、トラックの入れ替えがある場合処理を行い、コルーチンを再生する。
    /// </summary>
    void Update () 
	{	
		// Starts the task runner the first time a task is queued. The runner loops forever, so
		// this flag is not cleared again.
		if (
			!WorkTaskCoroutineStarted &&
			WorkTaskList != null &&
			WorkTaskList.Count > 0)
		{
			WorkTaskCoroutineStarted = true;
			StartCoroutine (WorkTaskCoroutine ());
		}
		// Starts the list update loop on the first frame; the field stays set afterwards, so it is
		// started once.
		if(workSceneUpdateCoroutine == null)
		{
			workSceneUpdateCoroutine = WorkSceneUpdateCoroutine();
			StartCoroutine(workSceneUpdateCoroutine);
		}
	}

	private bool forceUpdateWorkScene;
	/// <summary>
	/// Runs one update pass per forceUpdateWorkScene request; several requests raised before a pass
	/// starts merge into that one pass.
	/// </summary>
	private IEnumerator WorkSceneUpdateCoroutine()
	{
		while (true) {
			if (forceUpdateWorkScene == true) {
				workSceneUpdating = true;

				// Every truck is locked first so no tap starts a delivery while the list is being
				// rebuilt.
				foreach (var holder in enemyHolder)
				{
					for (int i = 0; i < holder.transform.childCount; ++i)
					{
						var child = holder.transform.GetChild(i);
						var truck = child.GetComponent<EnemyTruck>();
                        if (truck != null)
                        {
                            truck.IsTransportable = false;
                        }
					}
				}

				// Cleared before the waits below, so a request raised during this pass causes
				// another pass afterwards.
				forceUpdateWorkScene = false;
				// Waits while tasks are queued and ids are executing; it stops waiting as soon as
				// no ids are executing, even if tasks remain.
				if (
					WorkTaskList != null
				) {
					while (WorkTaskList.Count > 0) {
						if (executingWorkIdList.Count > 0) {
							yield return null;
						} else {
							break;
						}
					}
				}
				// Waits for every in-flight delivery, stock and madonna call to release its id
				// before the list is replaced.
				while(executingWorkIdList.Count > 0) {
					yield return null;
				}

				// Can be null when no queued result is ready; then only the front-row unlock below
				// runs.
				var info = workItemUpdateQueue.GetAvailableWorkItemList();
				if (info != null)
				{
					// Before the slide-in, the first three non-transporting trucks in slot order
					// show as active and later ones wait. Example: slot 0 transporting and slots 1
					// to 4 filled make trucks 1, 2 and 3 active and truck 4 waiting.
					if (info.startEnemyHolderAnimation)
					{
                        int enemies = 0;
                        for (int i = 0; i < enemyTruckList.Count; i++)
                        {
                            var truck = enemyTruckList[i];
                            if (truck != null)
                            {
                                if (truck.Transporting == false)
                                {
                                    if (enemies >= 3)
                                    {
                                        truck.SetWaitingMode(true);
                                    }
                                    else
                                    {
                                        enemies++;
                                        truck.SetWaitingMode(false);
                                    }
                                }
                            }
                        }

						// Plays the slide-in for whichever of the three front holders are empty.
						yield return StartEnemyHolderAnimation(info.responce.workItemList);
					}

					// Rewind snapshot: non-null trucks are packed from index 0 and lastIndex marks
					// the last one. Example: trucks in slots 0, 2 and 5 land in pool 0, 1 and 2,
					// and lastIndex becomes 2.
					int lastIndex = -1;
					if (info.rewindEnemyHolder)
					{
						if (trucksBeforePool == null)
						{
							trucksBeforePool = new List<EnemyTruck>();
							for (int i = 0; i < 12; ++i)
							{
								trucksBeforePool.Add(null);
							}
						}
                        int index = 0;
						for (int i = 0; i < enemyTruckList.Count; ++i)
						{
							trucksBeforePool[index] = enemyTruckList[i];
                            if (enemyTruckList[i] != null)
                            {
                                lastIndex = index;
                                ++index;
                            }
						}
					}

					// Rebuilds the trucks from the queued response with fever and boss checks on;
					// RestartTruckImageAnimation then resets which trucks show as waiting.
					UpdateWorkScene(info.responce, true, true, info.checkWorkEmpty, info.extraExp);
                    RestartTruckImageAnimation(enemyTruckList);

                    // Up to lastIndex, a pooled truck that differs from the truck now at that
                    // index is replaced by the new one, so the parking step uses the post-update
                    // trucks wherever they changed.
                    if (info.rewindEnemyHolder)
					{
						for (int i = 0; i < trucksBeforePool.Count; ++i)
						{
							if (i > lastIndex)
							{
								break;
							}
							if (
								trucksBeforePool[i] != null &&
								trucksBeforePool[i].Equals(enemyTruckList[i]) == false
							)
							{
								trucksBeforePool[i] = enemyTruckList[i];
							}
						}

						// Parks the pooled trucks under the escape holders of the same index while
						// the start animation plays.
						for (int i = 0; i < trucksBeforePool.Count; ++i)
						{
							if (trucksBeforePool[i] != null)
							{
								trucksBeforePool[i].transform.SetParent(enemyHolderEscape[i].transform, false);
							}
						}
					}

					if (info.rewindEnemyHolder)
					{
						var hashstart = Animator.StringToHash("EnemyHolderAnim_Start"); 
						enemyHolderAnimator.Play("EnemyHolderAnim_Start", -1, 0f);
						// One frame lets Play take effect before the current state hash is
						// sampled; the loop below then waits for one state change.
						yield return null;
                        var animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
                        var startHash = animStateInfo.fullPathHash;
                        while (true)
                        {
                            animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
                            var currentHash = animStateInfo.fullPathHash;
                            if (currentHash != startHash)
                            {
                                break;
                            }
                            yield return null;
                        }
					}

					// After the animation the parked trucks go back under enemyHolder at the same
					// index.
					if (info.rewindEnemyHolder)
					{
						for (int i = 0; i < trucksBeforePool.Count; ++i)
						{
							if (trucksBeforePool[i] != null)
							{
								trucksBeforePool[i].transform.SetParent(enemyHolder[i].transform, false);
							}
						}
					}
				}

				// The front row becomes tappable again unless the three form a fever; in that case
				// CheckFever keeps them locked for the bonus swipe.
				var isFeverChance = IsFeverChance();
				if (isFeverChance == false)
				{
					if (enemyTruckList != null && enemyTruckList[0] != null)
					{
						enemyTruckList[0].IsTransportable = true;
					}
					if (enemyTruckList != null && enemyTruckList[1] != null)
					{
						enemyTruckList[1].IsTransportable = true;
					}
					if (enemyTruckList != null && enemyTruckList[2] != null)
					{
						enemyTruckList[2].IsTransportable = true;
					}
				}

				workSceneUpdating = false;
			} else {
				yield return null;
			}
		}
	}

    /// <summary>
    /// trueのときリスト更新を実行する
    /// </summary>
    public void ForceUpdateWorkScene(bool isFirstTime = false, bool resetEventFetch = true)
	{
		// Destroys every child of the holders before refetching, so the response rebuilds trucks
		// from scratch instead of matching the old ones.
		foreach (var holder in enemyHolder)
        {
            for (int i = 0; i < holder.transform.childCount; ++i)
            {
                var child = holder.transform.GetChild(i);
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        StartCoroutine(ForceUpdateWorkSceneCoroutine(isFirstTime, resetEventFetch));
	}
	private IEnumerator ForceUpdateWorkSceneCoroutine(bool isFirstTime = false, bool resetEventFetch = true)
    {
        bool updateWorkSceneCompleted = false;

        // A null or error response only ends the wait; the scene, ids and polls stay as they were.
        yield return workApi.getWorkItemListCoroutine(this, -1, -1, (decopriBaseApi.responseBaseStruct<workApi._getWorkItemListResponseBody> response) =>
        {
            if (response == null || response.result.error != null)
            {
                updateWorkSceneCompleted = true;
                return;
            }

            // The area, route and event boost flags are stored before UpdateWorkScene, which uses
            // them for the route scenario check and for new trucks.
            workStatus.SetRouteName(response.result.body.routeInfo.routeName);
            currentAreaId = response.result.body.routeInfo.areaId;
            currentRouteId = response.result.body.routeInfo.routeId;
            eventDmFlag = response.result.body.eventDmFlag;
            eventExpFlag = response.result.body.eventExpFlag;

            // A full refresh runs the fever, boss and empty-list checks.
            UpdateWorkScene(response.result.body, true, true, true);
			UpdateWorkWinningStreak(response.result.body, response.result.body.extraExp);

			// エリアチェック
			var spawnBossTruck = false;
            // Area 1001 shows the boss truck and, when resetEventFetch is set, restarts the
            // five-second gold event poll. Area 2001 loads the GhostWork scene if Work is active.
            // Other areas show the boss truck unless bossStatus is 3.
            switch (currentAreaId)
            {
                case 1001:
                    spawnBossTruck = true;
                    if (resetEventFetch)
                    {
                        CancelInvoke("FetchGoldEventWorkInfo");
					    InvokeRepeating("FetchGoldEventWorkInfo", 0.0f, 5.0f);
                    }
                    break;

				case 2001:
					spawnBossTruck = false;
					if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Work"))
					{
						SceneUtils.Instance.LoadSceneWithFade("GhostWork");
					}
					break;

                default:
                    spawnBossTruck = (response.result.body.bossStatus != 3);
                    break;
            }

			// 次に復帰するときのためにエリアと路線を保存
			game.common.ISingleton<Depot>.instance ().add ("LastWorkAreaRoute", Parcel.create("areaId", this.currentAreaId));
			game.common.ISingleton<Depot>.instance ().add ("LastWorkAreaRoute", Parcel.create("routeId", this.currentRouteId));

			// An empty list mutes the holder sounds until StartSpawnTrucks turns them back on.
			if (response.result.body.normalizedWorkItemList.Count == 0)
            {
                setEnemyHolderSeEnabled(false);
            }
            enemyHolderAnimator.enabled = true;

			// Started without waiting so this callback can finish; truckBuildCompleted flips when
			// the spawn ends.
			StartCoroutine(StartSpawnTrucks(response.result.body.partsInfoList, response.result.body.avatarPartsInfoList, spawnBossTruck));
			if(isFirstTime) {
				StartWorkSceneIdleMonitorCoroutine();
			}

			// ボスがいないときはランダムでプレゼントのシナリオを出す
			if(
				InterScenarioModeController.GetScenarioCompleted("FirstWork") == true &&
				response.result.body.bossInfo == null &&
				response.result.body.bossEventInfo == null
			) {
                // One true entry out of ten gives a one-in-ten chance of a present scenario when
                // there is no boss or event boss. Level 5 or below plays the first, 6 to 30 the
                // second, and higher levels get none.
                bool[] selectRandom = new bool[]
                {
                    false,false,true,false,false,false,false,false,false,false
                };
                if (selectRandom[UnityEngine.Random.Range(0, selectRandom.Length)])
                {
                    if (response.result.body.userLevel <= 5)
                    {
                        StartCoroutine(PlayWorkSceneScenario("FirstWorkpresent1", true));
                    }
                    else if (response.result.body.userLevel <= 30)
                    {
                        StartCoroutine(PlayWorkSceneScenario("FirstWorkpresent2", true));
                    }
                }
            }

			if (this.onInitWorkSceneEvent != null) {
				onInitWorkSceneEvent(response.result.body);
			}

			updateWorkSceneCompleted = true;
        });

        while (!updateWorkSceneCompleted)
        {
            yield return null;
        }

        // Runs after the callback has set the new trucks, resetting which ones show as waiting.
        RestartTruckImageAnimation(enemyTruckList);
    }


    /// <summary>
    /// 継続演出の確認
    /// </summary>
	private void CheckContinuous()
	{
		// The request lambda fills in the current area and route each time, so polls follow route
		// changes.
		workApi.getWorkContinuous(
			this
			, (argRequest) => {
				argRequest.areaId = currentAreaId;
				argRequest.routeId = currentRouteId;
			}
			, response => {
				UpdateContinuousResult(response.result.body);
			}
		);
	}

	/// <summary>
	/// 継続コンテナ内情報の更新処理
	/// </summary>
	/// <param name="response">Response.</param>
	private void UpdateContinuousResult(workApi._getWorkContinuousResponseBody response)
	{
		// Both lists go through AddContinuousResult, which sends each id either to the shared
		// container or to the fever cut-in.
		if(response.continuousResultMine != null) {
			foreach (var result in response.continuousResultMine)
			{
				AddContinuousResult (result);
			}
		}

		if (response.continuousResultAll != null) {
			foreach (var result in response.continuousResultAll)
			{
				AddContinuousResult (result);
			}
		}

		// Both lists share one container, so it keeps only the continuous effects whose ids are in
		// either list. Any effect missing from both and without a time limit is removed.
		if (response.continuousResultMine != null || response.continuousResultAll != null) {
			var none = new workApi.ContinuousResult[0];
			var keepIds = (response.continuousResultMine ?? none).Concat (response.continuousResultAll ?? none).Select (r => r.id).ToArray ();
			this.continuousEffectContainer.cleanupNotExistingOfNoTimeLimit (keepIds);
		}

		// The event boost flags from this poll are passed to every truck present and to the stock
		// screen.
		foreach (var truck in enemyTruckList) {
			if (truck != null) {
				truck.UpdateEventCoefficient (response.eventDmFlag, response.eventExpFlag);
			}
		}
		madonnaStock.UpdateEventCoefficient (response.eventDmFlag, response.eventExpFlag);
	}
   
    /// <summary>
	/// ゴールドイベント：全体進捗状況情報取得API
    /// </summary>
	private void FetchGoldEventWorkInfo()
	{
		// Polled every five seconds in area 1001. The relief button, event status, event boss and
		// other players' beats are all refreshed from one response.
		workEventApi.getGoldEventWorkInfo (
			this
			, (request) => { }
			, (goldResponse) => {
				this.eventReriefButton.UpdateRerief (goldResponse.result.body.relief);
				this.eventGoldStatus.UpdateGoldEventStatus (goldResponse.result.body.relief);
				this.GotoEventBoss(goldResponse.result.body.bossEventInfo);
				this.CheckEventGoldOthersBossBeat(goldResponse.result.body);
				this.eventGoldStatus.UpdateGoldEventStatus (goldResponse.result.body.bossEventInfo);
				// A received relief refreshes the list with resetEventFetch false so the poll
				// keeps its current schedule.
				if(goldResponse.result.body.relief.isReceived) {
					this.ForceUpdateWorkScene (isFirstTime: false, resetEventFetch: false);
				}
			}
		);
    }

	/// <summary>
	/// 連続配送成功演出を検証し、必要に応じて新規に起動する。
	/// </summary>
	/// <param name="responce">Responce.</param>
	/// <param name="extraExp">経験値ブースト適用による経験値</param>
	private void UpdateWorkWinningStreak(workApi._getWorkItemListResponseBody responce, int extraExp = -1, bool repeatUntilReach=false)
	{
		// Two or more successes in a row show the streak effect: it is spawned the first time and
		// updated afterwards. Below two, an existing effect is ended and dropped. An extraExp of
		// -1 selects the plain count update; any other value goes through the extra-EXP update.
		if (responce.successWorkCount >= 2) {
			if (null == this.currentWorkWinningStreakEffect) {
				if(extraExp != -1)
				{
					this.currentWorkWinningStreakEffect = WorkWinningStreakEffect.Spawn(this.winningStreakEffectPrefab, this.winningStreakContainer.transform, new Action<WorkWinningStreakEffect>(c => {
						c.UpdateSuccessWorkCountWithExtraExp(responce.successWorkCount, extraExp, false);	
					}));
				}else {
					this.currentWorkWinningStreakEffect = WorkWinningStreakEffect.Spawn(this.winningStreakEffectPrefab, this.winningStreakContainer.transform, new Action<WorkWinningStreakEffect>(c => {
						c.UpdateSuccessWorkCount(responce.successWorkCount, false, repeatUntilReach);				
					}));

				}
			} else {
				if(extraExp != -1)
				{
					this.currentWorkWinningStreakEffect.UpdateSuccessWorkCountWithExtraExp(responce.successWorkCount, extraExp, true);
				}else
				{
					this.currentWorkWinningStreakEffect.UpdateSuccessWorkCount(responce.successWorkCount, true, repeatUntilReach);

				}
			}
		} else if (null != this.currentWorkWinningStreakEffect) {
			this.currentWorkWinningStreakEffect.EndWorkWinningStreakEffect();
			this.currentWorkWinningStreakEffect = null;
		}
	}

    /// <summary>
    /// リスト更新
    /// </summary>
    /// <param name="responce">Responce.</param>
    /// <param name="checkBonusChance">フィーバー判定するならtrue</param>
    /// <param name="checkBoss">boss状態ならtrue</param>
    /// <param name="checkWorkEmpty">チュートリアル判定するならtrue</param>
    private void UpdateWorkScene(workApi._getWorkItemListResponseBody responce, bool checkBonusChance, bool checkBoss, bool checkWorkEmpty, int extraExp = -1)
    {
        // The status header is updated before the route scenario check, so it refreshes even when
        // a scenario stops the rest.
        UpdateWorkStatus(responce);

        // 路線シナリオを再生した場合は以降の更新を行わない
        if (ScenarioModeController.GetScenarioModeController().ProccessRouteScenario(currentAreaId, currentRouteId, responce.totalSuccessWorkCountInRoute))
        {
            return;
        }

        // Trucks are rebuilt before the madonna list so setMadonnaMax reaches the new trucks.
        ResetAllItems(responce.normalizedWorkItemList, responce.stadonUseFlag);

        UpdateMadonnaList(responce.madonnaList, responce.stadonUseFlag);

        game.common.MonoSingleton<SharedScene>.instance().updateNavigationBar();

        if (checkBonusChance)
        {
            CheckFever();
        }

        if (checkBoss)
        {
            // An area boss takes precedence; the event boss is shown only when there is no area
            // boss.
            if (responce.bossInfo != null)
            {
                GotoBoss(responce.bossInfo);
            }
            else if (responce.bossEventInfo != null)
            {
                GotoEventBoss(responce.bossEventInfo);
            }
        }
        if (InterScenarioModeController.GetScenarioCompleted("FirstWork"))
        {
            // counter is the number of items with a non-empty work id. The relief button is shown
            // only when an event boss exists and no such item remains; a nonzero subTutorialId
            // starts that tutorial once the trucks are built, unless cancelled.
            int counter = 0;
            foreach (var item in responce.normalizedWorkItemList)
            {
                if (item != null && item.workId != null && item.workId != "")
                {
                    counter++;
                }
            }
            if(responce.subTutorialId != 0)
            {
                StartCoroutine(PlayWorkEmptyScenario(responce.subTutorialId));
            }
            eventReriefButton.gameObject.SetActive(responce.bossEventInfo != null && counter == 0);
        }

        if (this.onUpdateWorkSceneEvent != null)
		{
			onUpdateWorkSceneEvent(responce);
		}

        // Before the first spawn finishes, the parts info reaches work3d through StartSpawnTrucks
        // instead.
        if (truckBuildCompleted)
        {
            work3d.setTruckPartsInfo(responce.partsInfoList);
            work3d.setAvatarPartsInfo(responce.avatarPartsInfoList);
        }

        if (responce.normalizedWorkItemList != null)
        {
            // Free slots times the wait per item. Example: max 12 with 9 items and a wait of 5
            // gives 15, so the full-list push is rescheduled; a full list gives 0, and the old
            // push is only cancelled.
            int remainNum = (responce.workCountMax - responce.normalizedWorkItemList.Count()) * responce.workWaitMinute;
            NativeUtils.Instance.CancelLocalPushSchedule(NativeUtils.PushType.JOB);
            if (remainNum > 0)
            {
                PushManager.SetJobFullPushSchedule(remainNum);
            }
        }
    }

    /// <summary>
    /// マドンナエフェクトに渡す用の空オブジェクトを生成する
    /// </summary>
    /// <returns></returns>
    private static GameObject GenerateMadonnaArguments(int drop)
    {
        // Creates a scene-root object that carries the drop value in a MadonnaArguments component;
        // the caller owns its lifetime.
        GameObject madonnaArgument = new GameObject("MadonnaArguments");
        MadonnaArguments argument = madonnaArgument.AddComponent<MadonnaArguments>();
        argument.drop = drop;
        return madonnaArgument;
    }

	/// <summary>
	/// display boss
	/// </summary>
	private void GotoBoss (workApi.BossInfo bossInfo)
	{
		// Skips when an active object with the boss prefab's name already exists, so repeated
		// responses do not stack bosses. On a first meeting, the attack button and arrival
		// scenario wait for the entry animation to end; otherwise the button is prepared at once.
		if (GameObject.Find (bossPrefab.name) == null) {
			GameObject spawnedBoss = UnityEngine.Object.Instantiate (bossPrefab);
			spawnedBoss.name = bossPrefab.name;
			WorkBoss workBoss = spawnedBoss.GetComponent<WorkBoss> ();
			workBoss.Attach (bossInfo);
			spawnedBoss.transform.SetParent (bossContainer.transform, false);
			EffectAnimation animationEffect = spawnedBoss.GetComponent<EffectAnimation> ();
			if (bossInfo.firstMeeting) {
				animationEffect.onAnimationEndEvent += () => {
					animationEffect.clearAnimationEndEvent ();
					onReadyForAttackingToBoss (bossInfo, workBoss);
                    StartCoroutine(PlayWorkSceneScenario("AreaBossArrival", true));
				};
			} else {
				onReadyForAttackingToBoss (bossInfo, workBoss);
			}
		}
	}

	private void CheckEventGoldOthersBossBeat(workEventApi._getGoldEventWorkInfoResponseBody responce)
	{
		// Other players' beats arrive through the gold poll; each one is shown in a result window
		// that waits for a tap.
		if (responce != null && responce.bossBeatInfo != null) {
			StartCoroutine (showEventGoldBossOthersBeat (responce.bossBeatInfo));
		}
	}

	private void GotoEventBoss (workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo)
	{
		// ボス戦管理フラグが立っていたらボス戦が終わるまでボス表示を操作しない
		if (eventBossFighting) {
			return;
		}

		// ボスがいてスタ丼ボタンが有効ならスタ丼の使用を促す
		eventStadonPrompt.SetActive(this.stadonButton.enabled && (false == bossEventInfo.isBossMissing()));

		WorkBoss workBoss = null;
        // The boss is spawned only when it is present and no object with its name exists; workBoss
        // is then looked up by name below.
        if (bossEventInfo.isBossMissing() == false &&
            GameObject.Find(bossPrefab.name) == null)
		{
			SpawnEventBoss(bossEventInfo, workBoss);
		}

		if (GameObject.Find(bossPrefab.name) != null)
		{
			workBoss = GameObject.Find(bossPrefab.name).GetComponent<WorkBoss>();
		}
		// A missing boss is still attached and passed on, so onReadyForAttackingToGoldEventBoss
		// can remove a stale attack button, and is then hidden.
		if (workBoss != null)
		{
			workBoss.Attach(bossEventInfo);
			onReadyForAttackingToGoldEventBoss(bossEventInfo, workBoss);

			if (bossEventInfo.isBossMissing())
			{
				workBoss.gameObject.SetActive(false);
			}
		}

        // While the boss is missing, the gauge shows the company's progress ratio; for example, 30
        // of 120 steps it to 0.25. A present boss fills the gauge to 1.
        if (truckBuildCompleted)
        {
            if (bossEventInfo.isBossMissing())
            {
                // Progress
                float progress = (float)bossEventInfo.successCountCompany / (float)bossEventInfo.successCountCompanyMax;
                work3d.BossStepForward(progress);
            }
            else
            {
                work3d.BossStepForward(1.0f);
            }
        }
	}

	private void SpawnEventBoss (workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo, WorkBoss workBoss)
	{
		// The new boss is parented under bossContainer. On a first meeting,
		// onReadyForAttackingToGoldEventBoss also runs when the entry animation ends.
		var spawnedBoss = UnityEngine.Object.Instantiate(this.bossPrefab);
		spawnedBoss.name = this.bossPrefab.name;
		workBoss = spawnedBoss.GetComponent<WorkBoss>();
		var animationEffect = spawnedBoss.GetComponent<EffectAnimation>();
		spawnedBoss.transform.SetParent(bossContainer.transform, false);
		if (bossEventInfo.firstMeeting)
		{
			animationEffect.onAnimationEndEvent += () =>
			{
				animationEffect.clearAnimationEndEvent();
				onReadyForAttackingToGoldEventBoss(bossEventInfo, workBoss);
			};
		}
	}

	private void onReadyForAttackingToBoss(workApi.BossInfo bossInfo, WorkBoss workBoss)
	{
		// attack button
		if (GameObject.Find(this.bossAttackPrefab.name) == null)
		{
			WorkBossAttackButton.Spawn(this.bossAttackPrefab, bossContainer.transform, attackButton =>
			{
				// isExistBossWindow lets a tap open the attack scenario only once until fight or
				// escape clears it. Fight destroys the boss and button and calls the server;
				// escape only clears the flag.
				if (isExistBossWindow == false)
				{
					isExistBossWindow = true;

					//ウィンドウ表示
					AreaBossAttack.setOnFightBoss(() =>
					{
						Destroy(workBoss.gameObject);
						Destroy(attackButton.gameObject);
						onFightBoss(bossInfo);
					});
					AreaBossAttack.setOnEscapeBoss(() =>
					{
						onEscapeBoss(bossInfo);
					});
					StartCoroutine(InterScenarioModeController.GetScenarioModeController().ExecuteAreaBossAttackScenario(currentAreaId));
				}
			});
		}
	}

	private void onFightBoss(workApi.BossInfo bossInfo)
	{
		isExistBossWindow = false;

            // Sends the boss id, level, area and route from the original BossInfo. An error only
            // asserts in development builds, leaving the screen without a battle.
            workApi.executeWorkBoss(this, bossInfo.bossId, bossInfo.bossLevel, bossInfo.areaId, bossInfo.routeId, true,
            (decopriBaseApi.responseBaseStruct<workApi._executeWorkBossResponseBody> response) =>
            {
                if (response.result.error == null)
                {
					StartCoroutine (StartBossBattle (response.result.body));
                }
                else
                {
                    Debug.Assert(false);
                }
            });
	}

	private void onEscapeBoss(workApi.BossInfo bossInfo)
	{
		isExistBossWindow = false;
	}

    /// <summary>
    /// ゴーストバトルへ遷移する前の処理
    /// </summary>
    public void onBeforeGotoGhostBattle ()
	{
		// Used before leaving for the ghost battle, so the screen is stripped as for a boss
		// battle.
		onBeginBossBattle ();
	}
		public void onGotoGhostBattle ()
		{
			work3d.gameObject.SetActive (false);
		}

		/// <summary>
		/// Hides the trucks, streak, continuous effects, fever swipe and stadon prompt;
		/// onEndBossBattle shows the first four again but leaves the prompt to the next event
		/// update.
		/// </summary>
		public void onBeginBossBattle ()
		{
			this.enemies.SetActive (false);
			this.winningStreakContainer.SetActive (false);
			this.continuousEffectContainer.gameObject.SetActive (false);

			this.hideBonusChance ();
			this.eventStadonPrompt.SetActive (false);
		}

		private void onEndBossBattle ()
		{
			this.enemies.SetActive (true);
			// Replays the holder start animation, then resets which trucks show as waiting.
			StartCoroutine (RestartEnemyHolderAnimation ());
			this.winningStreakContainer.SetActive (true);
			this.continuousEffectContainer.gameObject.SetActive (true);

			this.showBonusChance ();
		}

		private IEnumerator RestartEnemyHolderAnimation ()
		{
			var hash = Animator.StringToHash ("EnemyHolderAnim_Start");
			this.enemyHolderAnimator.Play ("EnemyHolderAnim_Start", -1, 0f);
			yield return null;
			var animStateInfo = this.enemyHolderAnimator.GetCurrentAnimatorStateInfo (0);
			var startHash = animStateInfo.fullPathHash;
			while (true) {
				animStateInfo = this.enemyHolderAnimator.GetCurrentAnimatorStateInfo (0);
				var currentHash = animStateInfo.fullPathHash;
				if (currentHash != startHash) {
					break;
				}
				yield return null;
			}

            RestartTruckImageAnimation(enemyTruckList);
        }

        /// <summary>
        /// トラックの待機モードを設定し直す。先頭3台以外は待機モードにする。
        /// </summary>
        /// <param name="enemyTrucks">呼び出し対象</param>
        private void RestartTruckImageAnimation(List<EnemyTruck> enemyTrucks)
        {
			// Counts non-null trucks in slot order, so the first three present trucks are active
			// even when earlier slots are empty. Example: slot 0 empty and slots 1 to 4 filled
			// make trucks 1, 2 and 3 active and truck 4 waiting.
			int count = 0;
			for (int i = 0; i < enemyTrucks.Count; i++)
			{
				var truck = enemyTruckList[i];
				if (truck != null)
				{
					truck.SetWaitingMode(count >= 3);
					++count;
				}
			}
		}

		private IEnumerator StartBossBattle (workApi._executeWorkBossResponseBody result)
        {
            // ボス遷移時のチュートリアル再生済みフラグ
            cancelWorkEmptyScenario = true;

            // HACK: ボス戦遷移時、経験値配送を行ったままボス戦へ行く不具合を防ぐため、以下の配送状態を変更しないよう待つ
            while (workSceneUpdating)
            {
                 yield return null;
            }
            while (bonusProccessing)
            {
                yield return null;
            }
            // After the update and bonus flags clear, waits for the task queue and then the
            // executing ids to empty, so no delivery result lands during the battle.
            if (WorkTaskList != null)
			{
				while (WorkTaskList.Count > 0)
				{
					yield return null;
				}
			}
			while(executingWorkIdList.Count > 0)
			{
				yield return null;
			}

			// ワーク画面から隔離
			onBeginBossBattle ();

			// ボス戦演出
			var areaBossFight = WindowInstantiater.create(areaBossFightPrefab);
			var areaBossFightAnimator = areaBossFight.GetComponent<Animator>();
			// Registered so onExitWorkScene destroys the window if the scene is left mid-battle;
			// removed again below once the battle ends.
			this.mustBeDestroyedOnExit.Add(areaBossFight);

			// トラック生成完了待ち
			while (this.truckBuildCompleted == false)
			{
				yield return null;
			}

			// ボス戦勝敗でアニメ変える
			var won = result.bossStatus;
			if (won) {
				yield return work3d.StartCoroutine(work3d.PlayShortAttackSequence_UserWin(4));
				areaBossFightAnimator.SetTrigger ("FinishWin");
			} else {
				yield return work3d.StartCoroutine(work3d.PlayShortAttackSequence_EnemyWin(4));
				areaBossFightAnimator.SetTrigger ("FinishLose");
			}
			// After the trigger, waits for the fight animator to change state once, then stops it
			// and destroys the window.
			yield return null;
			var stateInfo = areaBossFightAnimator.GetCurrentAnimatorStateInfo (0);
			var currentHash = stateInfo.fullPathHash;
			while (true) {
				stateInfo = areaBossFightAnimator.GetCurrentAnimatorStateInfo (0);
				if(currentHash != stateInfo.fullPathHash) {
					areaBossFightAnimator.Stop ();
					break;
				}
				yield return null;
			}

			this.mustBeDestroyedOnExit.Remove (areaBossFight);
			UnityEngine.Object.Destroy (areaBossFight);

			onEndBossBattle ();

			// An area clear goes to GotoAreaClear. A win without a clear opens route select for
			// the next area. A loss refreshes the list and plays the lost scenario. The tutorial
			// flag is cleared only on the two non-clear paths.
			if (result.areaClearFlag) {
				StartCoroutine (GotoAreaClear (result.nextAreaId, result.nextRouteId));
			} else {
				if (won) {
					SelectRouteController.setSelectRouteDirect(result.nextAreaId);
					SceneUtils.Instance.LoadScene ("AreaRouteSelect");
				} else {
					ForceUpdateWorkScene (false, true);
					StartCoroutine(PlayWorkSceneScenario("AreaBossLosed", true));
                }
                // チュートリアル抑止フラグを解除する
                cancelWorkEmptyScenario = false;
            }
        }

		private IEnumerator GotoAreaClear (int nextAreaId, int nextRouteId)
        {
			// Sets the next route. On success it stores the cleared area id and hands over to the
			// area clear scenario; on a false status it calls itself again with the same ids.
			yield return StartCoroutine (areaRouteApi.setRouteCoroutine (this, nextAreaId, nextRouteId, (int areaId, int routeId, decopriBaseApi.responseBaseStruct<areaRouteApi._setRouteResponseBody> response) => {
				Debug.Log (response.result.body.status);
				if (response.result.body.status) {
                    game.common.ISingleton<Depot>.instance().add("areaClearInfo", Parcel.create("clearedAreaId", this.currentAreaId));
                    var prologueSceneName = String.Format("AreaClear_{0:d2}", this.currentAreaId);
					if (!ScenarioModeController.GetScenarioModeController ().ProccessAreaClearScenario (this.currentAreaId, nextAreaId, nextRouteId)) {
						Debug.Assert (false);
					}
				} else {
					StartCoroutine (GotoAreaClear(nextAreaId, nextRouteId));
                }
            }));
        }

	private void onReadyForAttackingToGoldEventBoss(workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo, WorkBoss workBoss)
	{
		// ボスが登場できない状態だったらボスの画像もattackButtonも出さない。
		if (bossEventInfo.canAttackToBoss() == false)
		{
			var destroyTarget = GameObject.Find(this.bossAttackPrefab.name);
			if (null != destroyTarget)
			{
				Destroy(destroyTarget);
			}
			return;
		}

		// A tap destroys the boss and the button and starts the event battle directly, without a
		// confirmation window.
		if (GameObject.Find(this.bossAttackPrefab.name) == null)
		{
			WorkBossAttackButton.Spawn(this.bossAttackPrefab, bossContainer.transform, attackButton =>
			{
				Destroy(workBoss.gameObject);
				Destroy(attackButton.gameObject);
				AttackToEventBoss();
			});
		}

	}

	private void AttackToEventBoss()
	{
		StartCoroutine(StartEventGoldBossBattle());
	}

	/// <summary>
	/// ゴールドイベント、ボス戦スタート
	/// </summary>
	/// <returns>The event gold boss battle.</returns>
	private IEnumerator StartEventGoldBossBattle ()
	{
        // ボス遷移時のチュートリアル再生済みフラグ
        cancelWorkEmptyScenario = true;

        // イベントボス戦開始処理中は一度ボス遷移用ボタンやブラボー！ウィンドウを出さないように
        eventBossFighting = true;
        // HACK: ボス戦遷移時、経験値配送を行ったままボス戦へ行く不具合を防ぐため、以下の配送状態を変更しないよう待つ
        while (workSceneUpdating)
        {
            yield return null;
        }
        while (bonusProccessing)
        {
            yield return null;
        }
        if (WorkTaskList != null)
        {
            while (WorkTaskList.Count > 0)
            {
                yield return null;
            }
        }
		while(executingWorkIdList.Count > 0)
		{
			yield return null;
		}

		// ワーク画面から隔離
		this.onBeginBossBattle ();

        // ボス戦演出
        var areaBossFight = WindowInstantiater.create(areaBossFightPrefab);
		var areaBossFightAnimator = areaBossFight.GetComponent<Animator>();
		this.mustBeDestroyedOnExit.Add(areaBossFight);

		// response stays null on a missing or error result. The two early exits below undo the
		// battle state, stop the window's sounds and destroy it.
		workEventApi._executeGoldEventBossResponseBody response = null;
		yield return StartCoroutine(workEventApi.getexecuteGoldEventBossCoroutine(this, null, (decopriBaseApi.responseBaseStruct<workEventApi._executeGoldEventBossResponseBody> response_) => {
			if (response_ == null || response_.result.error != null) {
			}else {
				response = response_.result.body;
			}
        }));

		if (response == null) {
			this.onEndBossBattle ();
			this.eventBossFighting = false;
			this.mustBeDestroyedOnExit.Remove(areaBossFight);
			var failedFightSe = areaBossFight.GetComponent<AnimationSEData>();
			if(null != failedFightSe) {
				failedFightSe.stopAll();
			}
			GameObject.Destroy(areaBossFight);
			yield break;
		}

		// ボス戦結果が無効だったら（攻撃地域が解放されていなかったら）
		// やられなかったフリしてワーク画面に戻して
		if (response.isValid == false)
		{
			this.onEndBossBattle();
			this.eventBossFighting = false;

			// ボス戦演出削除
			this.mustBeDestroyedOnExit.Remove(areaBossFight);
			var sedata = areaBossFight.GetComponent<AnimationSEData>();
			if(null != sedata) {
				sedata.stopAll();
			}
			GameObject.Destroy(areaBossFight);
			yield break;
		}

		// ボス戦勝敗でアニメ変える
		var success = response.isSuccess;
		if (success) {
			yield return work3d.StartCoroutine(work3d.PlayShortAttackSequence_UserWin(2));
			areaBossFightAnimator.SetTrigger ("FinishWin");
		} else {
			yield return work3d.StartCoroutine(work3d.PlayShortAttackSequence_EnemyWin(2));
			areaBossFightAnimator.SetTrigger ("FinishLose");
        }

        // ボス戦演出削除
        this.mustBeDestroyedOnExit.Remove(areaBossFight);
		var sesdata = areaBossFight.GetComponent<AnimationSEData>();
		if(null != sesdata) {
			sesdata.stopAll();
		}
		GameObject.Destroy(areaBossFight);

		// ゴールドイベントボスアタック結果表示
		var waitForTap = true;
		WorkEventGoldBossResult.Spawn(this.eventBossAttackPrefab, c => {
			c.Attach (response, response.bossBeatInfo);
			c.setOnTapEvent (() => {
				Destroy (c.gameObject);
				waitForTap = false;
			});
		});

		// ボス状態更新
		this.GotoEventBoss(response.bossEventInfo);
		this.eventGoldStatus.UpdateGoldEventStatus (response.bossEventInfo);

		// 通常ワーク画面に戻る
		onEndBossBattle ();
		this.eventBossFighting = false;
		this.FetchGoldEventWorkInfo ();

		// 結果表示がタップされるのを待つ
		while (waitForTap) {
			yield return null;
		}

        // ボス遷移時のチュートリアル再生済みフラグ
        cancelWorkEmptyScenario = false;
    }

	private IEnumerator showEventGoldBossOthersBeat(workEventApi.GoldEventWorkInfo.BossBeatInfo bossBeatInfo)
	{
		// Completes when the window is tapped. The poll starts it without waiting, so each poll
		// that carries a beat spawns another window.
		var waitForTap = true;
		WorkEventGoldBossResult.Spawn(this.eventBossAttackPrefab, c => {
			c.Attach (bossBeatInfo);
			c.setOnTapEvent (() => {
				Destroy (c.gameObject);
				waitForTap = false;
			});
		});
		while (waitForTap) {
			yield return null;
		}
	}

    /// <summary>
    /// ナガすの画面[上]の更新
    /// </summary>
    private void UpdateWorkStatus(workApi._getWorkItemListResponseBody responce)
    {
        var now = System.DateTime.Now;
        var stadonUseDate = UnixTime.FromUnixTime(responce.stadonUseFlag);
        // Remaining stadon seconds are counted from the local time when this response arrives.
        // Example: 120 s received at time t ends the in-use state once UpdateStadonUseFlag sees a
        // time past t plus 120 s.
        if (responce.stadonRemainSecond > 0)
        {
            stadonInUse.SetActive(true);
            stadonButton.enabled = false;
            stadonRemainSecond = responce.stadonRemainSecond;
            stadonStartTime = DateTime.Now;
            madonnaStock.UpdateStadonFlag(stadonRemainSecond);
            // Only one timer coroutine runs; a later response only moves the start time and
            // remaining seconds that it reads.
            if (this.stadonCounter == null)
            {
                this.stadonCounter = StartCoroutine(UpdateStadonUseFlag());
            }
            envController.showSutadon();
        }
        else
        {
            stadonRemainSecond = 0;
            this.stadonStartTime = null;
            stadonInUse.SetActive(false);
            stadonButton.enabled = true;
            madonnaStock.UpdateStadonFlag(0);

            stadonDisableBgmData.play();
            envController.hideSutadon();
        }

        var rushFlagDate = UnixTime.FromUnixTime(responce.rushFlag);
        // rushFlag is a Unix time and is kept only when it lies in the future; a past value leaves
        // the stored one unchanged.
        if (responce.rushFlag > UnixTime.FromDateTime(now))
        {
            rushFlag = responce.rushFlag;
        }

        this.workStatus.UpdateWorkStatus(responce);
        eventGoldStatus.UpdateGoldEventStatus(responce.bossEventInfo);

        // ①ゴールドイベント時はイベントボス残量バー
        if (responce.bossEventInfo != null)
        {
        }
        // ②以下の場合はボスのゲージ
        // - デバッグ時は、フルゲージ
        // - ボス撃破済みの時は、ゲージを空にする
        // - その他はパーセンテージで制御
        else if (this.truckBuildCompleted)
        {
            // routeAchieve is a percentage, so 40 steps the gauge to 0.4; bossStatus 3 empties it,
            // and the debug flag fills it.
            if (DebugPanel.getBossDebugFlag())
            {
                this.work3d.BossStepForward(1.0f);
            }
            else if(responce.bossStatus == 3) {
				this.work3d.BossStepForward (0.0f);
			} else {
				this.work3d.BossStepForward (responce.routeAchieve / 100.0f);
			}
        }

		if (this.onUpdateWorkStatusEvent != null)
		{
			this.onUpdateWorkStatusEvent(responce);
		}

	}

	/// <summary>
	/// すた丼使用中の状態を監視し、終了したらボタンなどを元に戻す
	/// </summary>
	/// <returns>The work item update.</returns>
	private IEnumerator UpdateStadonUseFlag()
	{
		// Checks once a second. While in use, it re-sends the limit time to the continuous
		// container and the stock and replays the stadon BGM. When time runs out, it resets the
		// state, shows the prompt in area 1001, clears the trucks' stadon flags and ends, clearing
		// stadonCounter so a new timer can start.
		while (true) {
			var stadonAvailable = false;
			var now = System.DateTime.Now;
			if (this.stadonRemainSecond > 0)
			{
				// Both writers set stadonStartTime together with a positive stadonRemainSecond,
				// and both resets clear them together, so Value is present here.
				var stadonStartTime = this.stadonStartTime.Value;
				var stadonLimit = stadonStartTime.AddSeconds (this.stadonRemainSecond);
				if (now <= stadonLimit)
				{
					stadonAvailable = true;
				}
			}
			if (stadonAvailable)
			{
                var stadonLimit = this.stadonStartTime.Value.AddSeconds(this.stadonRemainSecond);
                stadonInUse.SetActive(true);
				stadonButton.enabled = false;
				continuousEffectContainer.AddStadon(UnixTime.FromDateTime(stadonLimit), false);
				madonnaStock.UpdateStadonFlag(UnixTime.FromDateTime(stadonLimit));
				eventStadonPrompt.SetActive(false);

				stadonEnableBgmData.play();

				yield return new WaitForSeconds(1.0f);
			}
			else
			{
				this.stadonRemainSecond = 0;
				this.stadonStartTime = null;
				stadonInUse.SetActive(false);
				stadonButton.enabled = true;
				madonnaStock.UpdateStadonFlag(0);
				continuousEffectContainer.AddStadon(UnixTime.FromDateTime(System.DateTime.Now), false);
			    switch (this.currentAreaId)
				{
				//黄金街道イベント
				case 1001:
					eventStadonPrompt.SetActive(true);
					break;

				default:
					break;
				}

                foreach (var truck in enemyTruckList)
                {
                    if (truck != null)
                    {
						truck.UpdateStadonFlag(0);
                    }
                }

				stadonDisableBgmData.play();

				envController.hideSutadon();
				stadonCounter = null;
				break;
			}
		}

	}

	/// <summary>
	/// 配送待機列リストの車両更新
	/// </summary>
	/// <param name="workItemList">Work item list.</param>
	private void ResetAllItems(List<WorkItem> workItemList, long stadonUseFlag)
	{
        // tempAllEnemyTrucks is a reused twelve-slot snapshot of the old list. enemyTruckList is
        // then cleared so FillEnemy can match old trucks by work id and place them at their new
        // indexes.
        int i;
        if (tempAllEnemyTrucks.Count == 0)
        {
            for (i = 0; i < 12; i++)
            {
                tempAllEnemyTrucks.Add(null);
            }
        }
        else
        {
            for (i = 0; i < tempAllEnemyTrucks.Count; i++)
            {
                tempAllEnemyTrucks[i] = null;
            }
        }
        for (i = 0; i < enemyTruckList.Count; i++)
        {
            tempAllEnemyTrucks[i] = enemyTruckList[i];
        }

        for (i = 0; i < enemyTruckList.Count; i++)
        {
            enemyTruckList[i] = null;
        }

		// FillEnemy decides which truck sits at each index; AttachEnemies then reparents them to
		// the holders and sets tappability and positions.
		this.FillEnemy (ref this.enemyTruckList, ref workItemList, tempAllEnemyTrucks, stadonUseFlag);
		this.AttachEnemies (ref this.enemyTruckList, ref this.enemyHolder);

		// Trucks in the rebuilt list whose work id is absent from the response are destroyed.
		if (workItemList.Count > 0) {
			foreach (var truck in enemyTruckList) {
				var enemiesCount =
					workItemList.FindAll(wi =>
						{
						    return wi != null && !string.IsNullOrEmpty(wi.workId) &&
						    truck != null &&
						    truck.workItem.workId == wi.workId; 
						}).Count;
				if (enemiesCount == 0 &&
					truck != null
				) {
					Debug.Log ("deleting missing truck " + truck.workItem.workId + ".");
					GameObject.Destroy (truck.gameObject);
				}
			}
		} else {
			foreach (var truck in enemyTruckList) {
				if (truck == null) {
					continue;
				}
				Debug.Log ("deleting missing truck " + truck.workItem.workId + ".");
				GameObject.Destroy (truck.gameObject);
			}
		}
	}

	/// <summary>
	/// 待機マドンナリストの更新（9以上はMAX表示）
	/// </summary>
	private void UpdateMadonnaList(List<workApi.Madonna> madonnaList, long stadonFlag)
	{
		// Nine or more stocked madonnas show MAX and mark every truck as madonna-max. A null list
		// hides the count and clears the mark; an empty list hides the count.
		if (madonnaList != null) {

			madonnaStock.UpdateMadonnaStock(madonnaList, this.stadonRemainSecond, this.eventDmFlag, this.eventExpFlag);
			if (madonnaList.Count == 0) {
				NumOfMadonna.SetActive (false);
			} else {
				NumOfMadonnaText.text = (madonnaList.Count >= 9) ? "MAX" : Convert.ToString (madonnaList.Count);
				NumOfMadonna.SetActive (true);
			}
			foreach (var truck in enemyTruckList) {
				if (truck != null) {
					truck.setMadonnaMax (madonnaList.Count >= 9);
				}
			}
			
		} else {
			NumOfMadonna.SetActive (false);
			foreach (var truck in enemyTruckList) {
				if (truck != null) {
					truck.setMadonnaMax (false);
				}
			}
		}

	}

	/// <summary>
	/// Kinds 1 to 5 and 1001 choose by color: 1 blue, 2 yellow, 3 red, 4 and 1001 rainbow, 5 blue.
	/// Kinds 6 to 9 choose the madonna prefabs. createDummy picks the staging variant. The truck is
	/// returned unparented, for the caller to place.
	/// </summary>
	private EnemyTruck SpawnEnemyTruck(EnemyTruck.EnemyKindType workType, EnemyTruck.EnemyColorType color, bool createDummy)
	{
		GameObject spawnEnemyTruckPrefab = null;

		switch (workType) {
		case EnemyTruck.EnemyKindType.enemy_kind_1:
		case EnemyTruck.EnemyKindType.enemy_kind_2:
		case EnemyTruck.EnemyKindType.enemy_kind_3:
		case EnemyTruck.EnemyKindType.enemy_kind_4:
		case EnemyTruck.EnemyKindType.enemy_kind_5:
		case EnemyTruck.EnemyKindType.enemy_kind_1001:
			switch (color) {
			case EnemyTruck.EnemyColorType.enemy_color_1:
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabBlue : this.enemyTruckPrefabBlue;
				break;
			case EnemyTruck.EnemyColorType.enemy_color_2:
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabYellow : this.enemyTruckPrefabYellow;
				break;
			case EnemyTruck.EnemyColorType.enemy_color_3:
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabRed : this.enemyTruckPrefabRed;
				break;
			case EnemyTruck.EnemyColorType.enemy_color_4:
					Debug.Assert(false);
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabRainbow : this.enemyTruckPrefabRainbow;
				break;
			case EnemyTruck.EnemyColorType.enemy_color_5:
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabBlue : this.enemyTruckPrefabBlue;
				break;
			case EnemyTruck.EnemyColorType.enemy_color_1001:
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabRainbow : this.enemyTruckPrefabRainbow;
				break;
			default:
				Debug.Assert(false);
				spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabBlue : this.enemyTruckPrefabBlue;
				break;
			}
			break;
		case EnemyTruck.EnemyKindType.enemy_kind_6:
			spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabMadonnaNormal : this.enemyTruckPrefabMadonnaNormal;
			break;
		case EnemyTruck.EnemyKindType.enemy_kind_7:
			spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabMadonnaBronze : this.enemyTruckPrefabMadonnaBronze;
			break;
		case EnemyTruck.EnemyKindType.enemy_kind_8:
			spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabMadonnaSilver : this.enemyTruckPrefabMadonnaSilver;
			break;
		case EnemyTruck.EnemyKindType.enemy_kind_9:
			spawnEnemyTruckPrefab = createDummy ? this.stagingEnemyTruckPrefabMadonnaGold : this.enemyTruckPrefabMadonnaGold;
			break;
		}


		Debug.Assert (spawnEnemyTruckPrefab != null);
		var spawnedEnemyTruckObject = GameObject.Instantiate(spawnEnemyTruckPrefab);
		var spawnedEnemyTruck = spawnedEnemyTruckObject.GetComponent<EnemyTruck>();

		return spawnedEnemyTruck;
	}

	/// <summary>
	///　リストに入っているアイテムの配送前ステート更新と、追加排出トラックを敵車管理リストに所属させる
	/// </summary>
	/// <param name="dstWorkItemList">Destination work item list.</param>
	/// <param name="srcWorkItemList">Source work item list.</param>
  /// <param name="allEnemyTrucks">All enemy trucks.</param>
	private void FillEnemy(ref List<EnemyTruck> dstWorkItemList, ref List<WorkItem> srcWorkItemList, 
        List<EnemyTruck> allEnemyTrucks,long stadonUseFlag)
	{
		// Walks the response in order, so each truck's index equals its item's position. Matching
		// is by work id against the old snapshot. A null or empty work id leaves that index null;
		// a kept truck gets the new stadon flag.
		for (var i=0; i<srcWorkItemList.Count; i++)
		{
			var w = srcWorkItemList[i];
			var truck = allEnemyTrucks.Find(delegate(EnemyTruck obj) {
				return obj != null &&
                w != null 
                 && obj.workItem.workId == w.workId;
			});
			if (w == null || string.IsNullOrEmpty (w.workId)) {
				continue;
			}

			// 待機列スロットが3つあって4つ以上来た場合は待機ステートにする
			var isWaitTruck = (i >= 3);

			// 追加排出されたトラックなのでダミートラックからダミートラックでないトラックに変更する
			if ((isWaitTruck == false) && (truck != null) && (truck.IsDummyTruck == true))
			{
				Destroy(truck.gameObject);
				truck = null;
			}

			// A kept truck keeps its existing event subscriptions; only new trucks are subscribed
			// below.
			if (truck != null)
			{
				dstWorkItemList[i] = truck;
				truck.UpdateStadonFlag(stadonUseFlag);
			}
			else
			{
				// 範囲チェック
				if (i >= dstWorkItemList.Count)
				{
					continue;
				}

				// 車を生成して敵車待機リストに置く
				var createWorkTruck = w;
				if (createWorkTruck != null)
				{
					// Items at index 3 and later are spawned from staging prefabs. The two
					// transport events send taps to PreTransPort and OnBeginTransPort.
					var enemyTruck = SpawnEnemyTruck((EnemyTruck.EnemyKindType)createWorkTruck.workType, (EnemyTruck.EnemyColorType)createWorkTruck.color, isWaitTruck);
					enemyTruck.gameObject.name = "EnemyTruck_" + createWorkTruck.workId;
					enemyTruck.IsStockedMadonna = false;
					enemyTruck.AttachWorkItem(createWorkTruck, stadonUseFlag, this.eventDmFlag, this.eventExpFlag, isWaitTruck);
					enemyTruck.PreTransportEvent += PreTransPort;
					enemyTruck.OnBeginTransportEvent += OnBeginTransPort;
					dstWorkItemList[i] = enemyTruck;
					Debug.Log("enemy truck " + enemyTruck.gameObject.name + " was born.");
				}
			}
		}
	}

	/// <summary>
	/// Parents each non-transporting truck to the holder at the same index. Any other child already
	/// there is destroyed with an assert, so a holder ends up holding just its assigned truck.
	/// </summary>
	private void AttachEnemies(ref List<EnemyTruck> enemyTruckList, ref GameObject[] holderList)
	{
		if (enemyTruckList != null)
		{
			foreach (var tuple in enemyTruckList.Select((value, index) => new {value, index}))
			{
				if (tuple.value == null)
				{
					continue;
				}
				// A transporting truck stays on its transport stage, so it keeps playing there
				// while the list changes.
				if (tuple.value.Transporting)
				{
					// 搬出中トラックなので触らない
					continue;
				}

				var holder = holderList[tuple.index];
				if (holder.transform.childCount > 0)
				{
					for (var i = 0; i < holder.transform.childCount; ++i)
					{
						var child = holder.transform.GetChild(i).gameObject;
						var childTruck = child.GetComponent<EnemyTruck>();
						if (childTruck != null)
						{
							if (childTruck.Equals(tuple.value) == false)
							{
								Debug.Assert(false, "invalid enemy exists! " + childTruck.workItem.workId);
								UnityEngine.Object.Destroy(child);
							}
						}
						else
						{
							Debug.Assert(false, "invalid enemy exists! " + tuple.value.workItem.workId);
							UnityEngine.Object.Destroy(child);
						}
					}
				}
				tuple.value.transform.SetParent(holder.transform, false);
				tuple.value.transform.localRotation = holder.transform.localRotation;

				// Indexes 0 to 2 become tappable with Left, Center and Right positions, and a
				// color 5 truck there gets one MaddonaSwiper. Later indexes are untappable with
				// position Other.
				if (tuple.index < 3)
				{
					tuple.value.IsTransportable = true;

					switch (tuple.index)
					{
						case 0:
							tuple.value.enemyPosition = EnemyTruck.EnemyPosition.Left;
							break;
						case 1:
							tuple.value.enemyPosition = EnemyTruck.EnemyPosition.Center;
							break;
						case 2:
							tuple.value.enemyPosition = EnemyTruck.EnemyPosition.Right;
							break;
					}

					if (tuple.value.workItem.color == 5 && tuple.value.hasMaddonaSwiper() == false)
					{
						var maddonaSwiper = UnityEngine.Object.Instantiate(maddonaSwiperPrefab);
						var ms = maddonaSwiper.GetComponentInChildren<MaddonaSwiper>();
						ms.AttachMadonna(this, tuple.value);
						maddonaSwiper.transform.SetParent(tuple.value.gameObject.transform);
						maddonaSwiper.transform.localScale = Vector3.one;
						maddonaSwiper.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, 180f);
					}
				}
				else
				{
					tuple.value.IsTransportable = false;
					tuple.value.enemyPosition = EnemyTruck.EnemyPosition.Other;
				}

				tuple.value.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
				tuple.value.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns false while a tap is inside the 0.1 s lock, so two quick taps start just one
	/// delivery.
	/// </summary>
	public bool PreTransPort(EnemyTruck enemyTruck)
	{
		if (this.transportLocked)
		{
			return false;
		}
		// The lock clears when the timer runs out, not when the delivery ends.
		this.transportLocked = true;

		// 連続タップで同時に複数の配送が始まらないよう、少しの間ロックする
		Invoke("UnlockTransport", 0.1f);
		return true;
	}
	private void UnlockTransport()
	{
		this.transportLocked = false;
	}

	/// <summary>
	/// A stocked madonna comes from the stock screen and skips the stage move below.
	/// </summary>
	public void OnBeginTransPort(EnemyTruck enemyTruck)
	{
		if (enemyTruck.IsStockedMadonna == false)
		{
			Debug.Assert(transportLocked);
			// 追い出された配送車が非表示にならないよう配送ステージへ移動させる
			switch (enemyTruck.enemyPosition)
			{
				case EnemyTruck.EnemyPosition.Left:
					enemyTruck.transform.SetParent(transportStageLeft.transform, false);
				break;
				case EnemyTruck.EnemyPosition.Center:
					enemyTruck.transform.SetParent(transportStageCenter.transform, false);
				break;
				case EnemyTruck.EnemyPosition.Right:
					enemyTruck.transform.SetParent(transportStageRight.transform, false);
				break;
			}
		}

		// 配送タスク・配送処理
		if (workTaskManager == null)
		{
			workTaskManager = new WorkTaskManager ();
		}

		// The manager calls back when a task is complete; the task leaves the manager and is
		// appended to WorkTaskList, which Update and WorkTaskCoroutine pick up.
		workTaskManager.PostWorkItem (enemyTruck, enemyTruck.IsStockedMadonna, (workTask) => {
			workTask.TaskCompleted = true;
			workTaskManager.RemoveWorkTask (workTask);	
			if (WorkTaskList == null) {
				WorkTaskList = new List<WorkTask> ();
			}
			WorkTaskList.Add (workTask);
		});
		RestartWorkSceneIdleMonitorCoroutine();
	}

	/// <summary>
	/// Runs one task at a time: waits for any list update pass to finish, runs the head task, then
	/// removes it. When idle, it also yields while an update is pending.
	/// </summary>
	private IEnumerator WorkTaskCoroutine ()
	{
		while (true) {
			if (WorkTaskList.Count == 0) {
				while (forceUpdateWorkScene == true) {
					yield return null;
				}
				yield return null;
			} else {
				while (this.workSceneUpdating) {
					yield return null;
				}
				var workTask = WorkTaskList.ElementAt (0);

				// タスクアイテムの処理
				yield return StartCoroutine (ExecuteWorkTask (workTask));

				// 処理が完了したタスクを削除
				WorkTaskList.RemoveAt (0);
			}
		}
	}
    // マドンナをストックする処理
	public void StockMaddona(GameObject maddonaSwiperContainer, MaddonaSwiper maddonaSwiper, EnemyTruck madonna)
	{
		// Moves the madonna to its position's stage and plays the matching flick on a new stock
		// card. It registers the work id in the update queue and the executing list before calling
		// the server.
		madonna.OnBeginStockMadonna();
		GameObject madonnaStockObject = UnityEngine.Object.Instantiate(madonnaStockPrefab);
		var madonnaEffectAnimation = madonnaStockObject.GetComponent<EffectAnimation>();
		var animator = madonnaStockObject.GetComponent<Animator>();
		switch (madonna.enemyPosition) {
			case EnemyTruck.EnemyPosition.Left:
				madonna.transform.SetParent(transportStageLeft.transform, false);
				madonnaStockObject.GetComponent<Animator>().Play("CardEffect_MadonnaFlick_Left");
				break;
			case EnemyTruck.EnemyPosition.Center:
				madonna.transform.SetParent(transportStageCenter.transform, false);
				madonnaStockObject.GetComponent<Animator>().Play("CardEffect_MadonnaFlick_Center");
				break;
			case EnemyTruck.EnemyPosition.Right:
				madonna.transform.SetParent(transportStageRight.transform, false);
				madonnaStockObject.GetComponent<Animator>().Play("CardEffect_MadonnaFlick_Right");
				break;
		}

		madonnaStockObject.transform.SetParent(this.workScenePanel.transform, false);
        workItemUpdateQueue.AddWorkExecute (madonna.workItem.workId, checkWorkEmpty: true, rewindEnemyHolder: true, startEnemyHolderAnimation: false);
        executingWorkIdList.Add(madonna.workItem.workId);
        StartCoroutine (workApi.executeWorkItemMadonnaCoroutine(
			this
			, currentAreaId
			, currentRouteId
			, madonna.workItem.workId
			, false
			, (string workId, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemMadonnaResponseBody> response) => {
				if (madonna != null) {
					madonna.StopTransportingAnimation ();
				} else {
					Debug.Assert (false);
				}
				// A null response or a nonzero error code counts as failure. Code 14775555 is the
				// inactive madonna case named in the inline note; any other failure goes to
				// onExecuteWorkItemError.
				if (response == null || response.result.error != null && response.result.error.code != 0) {
					if (response != null && response.result.error.code == 14775555) {
						// error=WORK_ITEM_MADONNA_INACTIVE : 非アクティブな待機マドンナです もうストック取れないのでリスト更新
						var missingTruck = FindEnemyTruck(workId);
						if (missingTruck != null) {
							missingTruck.AbortTransport();
						} else {
							Debug.Log("madonna missing! (" + workId + ")");
							ForceUpdateWorkScene (false, true);
						}

						// マドンナカードストックアニメを削除
						UnityEngine.Object.Destroy (madonnaStockObject);

                        // 専用メソッドをコールしてスワイプ関連のステートを巻き戻す
                        maddonaSwiper.RewindSwipe();

						// マドンナカードを再び出す
						madonna.OnBeginTransport ();
                        workItemUpdateQueue.RemoveWorkExecute(workId);
                        executingWorkIdList.Remove(workId);
					}else {
                        // 想定外エラー処理
                        onExecuteWorkItemError(madonna.workItem.workId);
					}
				} else {
					// On success the result list should no longer contain this id; if it does, an
					// assert fires and the truck is aborted.
					if (response.result.body.normalizedWorkItemList.Find (obj => {
						return obj.workId == workId;
					}) != null) {
						Debug.Assert (false);
						FindEnemyTruck (workId).AbortTransport ();
					}

					// The card animation is awaited in PostMadonnaStockResult, which records the
					// result and releases the id.
					StartCoroutine (PostMadonnaStockResult (madonna, madonnaEffectAnimation, response.result.body));
				}
			}
			, null
		)
		); 

		this.RestartWorkSceneIdleMonitorCoroutine();
	}

    /// <summary>
    /// マドンナストック演出の終了を待って、ストック結果を反映する
    /// </summary>
    /// <returns></returns>
	private IEnumerator PostMadonnaStockResult(EnemyTruck madonna, EffectAnimation madonnaEffectAnimation, workApi._getWorkItemListResponseBody responce)
	{
		// マドンナストックアニメーションが終わるまでオブジェクトを退避させておく
		switch (madonna.enemyPosition) {
				// Left, Center and Right park the madonna in escape holders 0, 1 and 2 while the
				// stock card animates; position Other leaves it where it is.
				case EnemyTruck.EnemyPosition.Left:
					madonna.transform.SetParent(enemyHolderEscape [0].transform, false);
				break;
				case EnemyTruck.EnemyPosition.Center:
					madonna.transform.SetParent(enemyHolderEscape [1].transform, false);
				break;
				case EnemyTruck.EnemyPosition.Right:
					madonna.transform.SetParent(enemyHolderEscape [2].transform, false);
				break;
			}
			// Waits until the stock card's animator disables itself, then destroys the card and
			// the madonna and records the result. The id is released just before the update
			// request.
			var madonnaEffectAnimator = madonnaEffectAnimation.GetComponent<Animator>();
        while (madonnaEffectAnimator.enabled)
        {
				yield return null;
			}

			Destroy (madonnaEffectAnimation.gameObject);
			Destroy (madonna.gameObject);

            workItemUpdateQueue.SetWorkResult(madonna.workItem.workId, responce, extraExp: -1);

			if (this.onExecuteWorkEvent != null)
			{
				this.onExecuteWorkEvent(responce);
			}

            executingWorkIdList.Remove(madonna.workItem.workId);
            forceUpdateWorkScene = true;
		}


		/// <summary>
		/// FIFOで続けて配送処理をさせる
		/// </summary>
	private IEnumerator ExecuteWorkTask(WorkTask workTask)
		{
			// bossAriival is shared by all item callbacks in this task, so only the first response
			// that carries a boss shows it.
			bool bossAriival = false;

			// Calls are started without waiting, so the task ends on the next frame while
			// responses arrive later; executingWorkIdList keeps list updates waiting for them.
			foreach (var workItemInfo in workTask.workItemList)
			{
                executingWorkIdList.Add(workItemInfo.enemyTruck.workItem.workId);
				var isMadonna = (workItemInfo.enemyTruck.workItem.color == 5);

                // A stocked madonna never sat in a holder, so it skips the empty-list check and
                // the holder rewind.
                var checkWorkEmpty = workItemInfo.isStockedMadonna == false;

                workItemUpdateQueue.AddWorkExecute (workItemInfo.enemyTruck.workItem.workId,
                    checkWorkEmpty: checkWorkEmpty, rewindEnemyHolder: !workItemInfo.isStockedMadonna, startEnemyHolderAnimation: false);
				// Three paths: a stocked color 5 truck calls executeMadonnaCoroutine, a color 5
				// truck in the row calls executeWorkItemMadonnaCoroutine, and other trucks call
				// executeWorkItemCoroutine.
				if (isMadonna)
				{
					if (workItemInfo.isStockedMadonna)
					{
						StartCoroutine (workApi.executeMadonnaCoroutine(
								this
								, currentAreaId
								, currentRouteId
								, workItemInfo.enemyTruck.workItem.workId
						    , (string workId, decopriBaseApi.responseBaseStruct<workApi._executeMadonnaResponseBody> response) => {
								if (null == response || null != response.result.error)
								{
									// Failure here reloads the saved route through ReloadWorkScene
									// rather than refreshing the list.
									ReloadWorkScene();
								}
								else
								{
									if (response.result.body.workStatus)
									{
										if (0 != response.result.body.drop)
										{
                                            StartMadonnaItemDrop((EnemyTruck.EnemyKindType)workItemInfo.enemyTruck.workItem.workType, response.result.body.drop, response.result.body.dropMessage, response.result.body.imageUrl, response.result.body.rushFlag);
                                            // Drop 1 also marks the queued result to rewind the
                                            // holders on the next list update.
                                            if (response.result.body.drop == 1)
                                            {
                                                workItemUpdateQueue.setRewindEnemyHolder(workId, true);
                                            }
										}
									}
									onExecuteMadonna(
											workItemInfo.enemyTruck
											, workId
											, response
									);
									UpdateWorkWinningStreak(response.result.body, response.result.body.extraExp);
								}
								}
						       )
						       );
					}
					else
					{
						StartCoroutine (workApi.executeWorkItemMadonnaCoroutine(
								this
								, currentAreaId
								, currentRouteId
								, workItemInfo.enemyTruck.workItem.workId
								, true
						    , (string workId, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemMadonnaResponseBody> response) => {
								if (null == response || null != response.result.error)
								{
									this.onExecuteWorkItemError(workItemInfo.enemyTruck.workItem.workId);
								}
								else
								{
									if (bossAriival == false)
									{
										if (response.result.body.bossInfo != null)
										{
											bossAriival = true;
											GotoBoss(response.result.body.bossInfo);
										} else if (response.result.body.bossEventInfo != null)
										{
											bossAriival = true;
											GotoEventBoss(response.result.body.bossEventInfo);
										}

									}
									onExecuteWorkItemMadonna(
											workId
											, (EnemyTruck.EnemyKindType)workItemInfo.enemyTruck.workItem.workType
											, response
									);
									UpdateWorkWinningStreak(response.result.body, response.result.body.extraExp);
								}
								},
						(decopriBaseApi.error apiError, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemMadonnaResponseBody> lowResponse) => {
							// A low-level API error triggers a full list refresh.
							if (null != apiError)
							{
								this.ForceUpdateWorkScene();
							}
							}
						));
					}
				}
				else
				{
					StartCoroutine (workApi.executeWorkItemCoroutine(
							this
							, currentAreaId
							, currentRouteId
							, workItemInfo.enemyTruck.workItem.workId
							, (string workId, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemResponseBody> response) => {
								if (null == response || null != response.result.error)
								{
									this.onExecuteWorkItemError(workItemInfo.enemyTruck.workItem.workId);
								}
								else
								{
									if (bossAriival == false)
									{
										if (response.result.body.bossInfo != null)
										{
											bossAriival = true;
											GotoBoss(response.result.body.bossInfo);
										} else if (response.result.body.bossEventInfo != null)
										{
											bossAriival = true;
											GotoEventBoss(response.result.body.bossEventInfo);
										}
									}

									onExecuteWorkItem(
											workId
											, response
									);
									UpdateWorkWinningStreak(response.result.body, response.result.body.extraExp);
								}
								}
						)
						);
				}

			}
			yield return null;
		}

	/// <summary>
	/// Drop 1 shows the continuous bonus effect and asks the next update to rewind and animate the
	/// holders. Other nonzero drops show the cut-in and then the item drop. The id is released and
	/// an update requested once the truck's end animation finishes.
	/// </summary>
	private void onExecuteWorkItemMadonna(string workId, EnemyTruck.EnemyKindType madonnaType, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemMadonnaResponseBody> response)
	{
		var enemyTruck = this.FindEnemyTruck(workId);
		var drop = response.result.body.drop;
		var dropMessage = response.result.body.dropMessage;
		if (drop != 0)
		{
			this.StartMadonnaItemDrop(madonnaType, drop, dropMessage, response.result.body.imageUrl, response.result.body.rushFlag);
			if (response.result.body.drop == 1)
			{
				workItemUpdateQueue.setRewindEnemyHolder(workId, true);
                workItemUpdateQueue.setStartEnemyHolderAnimation(workId, true);
            }
		}

        workItemUpdateQueue.SetWorkResult(workId, response.result.body, extraExp: -1);

		madonnaStock.UpdateStadonFlag(response.result.body.stadonRemainSecond);

		if (this.onExecuteWorkEvent != null)
		{
			this.onExecuteWorkEvent(response.result.body);
		}

		if (response.result.body.levelUpFlag)
		{
			SpawnLevelUp(levelUpPrefab != null, response.result.body.lvupUpFrom, response.result.body.lvupUpTo, response.result.body.lvupPresent);
		}

		enemyTruck.StartCoroutine(enemyTruck.OnTransportExecuted(
				response.result.body.workStatus,
				(e_) => {
					UnityEngine.Object.Destroy(e_.gameObject);
					executingWorkIdList.Remove(workId);
					forceUpdateWorkScene = true;
				}));

	}

	/// <summary>
	/// The stock screen finishes the madonna; the third argument is true when the returned stock is
	/// empty. The update is requested at once, but the update loop still waits until the callback
	/// releases the id.
	/// </summary>
	private void onExecuteMadonna(EnemyTruck madonna, string workId, decopriBaseApi.responseBaseStruct<workApi._executeMadonnaResponseBody> response)
	{
        workItemUpdateQueue.SetWorkResult(workId, response.result.body, extraExp: -1);

		if (this.onExecuteWorkEvent != null)
		{
			this.onExecuteWorkEvent(response.result.body);
		}

		madonnaStock.StartCoroutine(madonnaStock.OnCompleteExecuteMadonna(
            madonna, 
            response.result.body.workStatus, 
            ((response.result.body.madonnaList != null) && (response.result.body.madonnaList.Count > 0)) == false, 
            (e_) => {
                executingWorkIdList.Remove(workId);
            }));

		if (response.result.body.levelUpFlag)
		{
			SpawnLevelUp(levelUpPrefab != null, response.result.body.lvupUpFrom, response.result.body.lvupUpTo, response.result.body.lvupPresent);
		}

		forceUpdateWorkScene = true;
	}

	/// <summary>
	/// Destroys the truck, drops its id from both queues and refetches the list, so the screen
	/// matches the server again.
	/// </summary>
	private void onExecuteWorkItemError(string workId)
	{
		var enemyTruck = this.FindEnemyTruck(workId);
		if (enemyTruck != null)
		{
			UnityEngine.Object.Destroy(enemyTruck.gameObject);
		}
        executingWorkIdList.Remove(workId);
        workItemUpdateQueue.RemoveWorkExecute(workId);

		// 失敗したのでリストを更新
		this.ForceUpdateWorkScene ();
	}

	/// <summary>
	/// On success the result is queued with its extra EXP, drops appear at the truck's side,
	/// continuous drops are handled, and the 3D attack and end animation run.
	/// </summary>
	private void onExecuteWorkItem(string workId, decopriBaseApi.responseBaseStruct<workApi._executeWorkItemResponseBody> response)
	{
		var enemyTruck = this.FindEnemyTruck(workId);
		if (response.result.error != null)
		{
			ReloadWorkScene ();
		}
		else
		{
			workItemUpdateQueue.SetWorkResult(workId, response.result.body, response.result.body.extraExp);

			madonnaStock.UpdateStadonFlag(response.result.body.stadonRemainSecond);

			if (this.onExecuteWorkEvent != null)
			{
				this.onExecuteWorkEvent(response.result.body);
			}

			if (response.result.body.levelUpFlag)
			{
				SpawnLevelUp(levelUpPrefab != null, response.result.body.lvupUpFrom, response.result.body.lvupUpTo, response.result.body.lvupPresent);
			}

			if (response.result.body.workStatus)
			{
				var drop = response.result.body.drop;
				var imageUrl = response.result.body.imageUrl;
				if (drop != 0)
				{
                    switch (enemyTruck.enemyPosition)
					{
						case EnemyTruck.EnemyPosition.Left:
							StartNormalItemDrop(
							drop,
							response.result.body.dropMessage,
							DropResult.DropType.Left, imageUrl);
							break;

						case EnemyTruck.EnemyPosition.Center:
							StartNormalItemDrop(
							drop,
							response.result.body.dropMessage,
							DropResult.DropType.Center, imageUrl);
							break;

						case EnemyTruck.EnemyPosition.Right:
							StartNormalItemDrop(
							drop,
							response.result.body.dropMessage,
							DropResult.DropType.Right, imageUrl);
							break;
					}
				}

				if (response.result.body.continuous != null) {
					foreach (var result in response.result.body.continuous)
					{
						AddDroppedContinuousResult (result);
					}
				}
			}

			if (response.result.body.workStatus)
			{
                StartCoroutine (work3d.Attack (enemyTruck.workItem.color, response.result.body.workStatus));
            }
			else
			{
                StartCoroutine (work3d.Attack (enemyTruck.workItem.color, response.result.body.workStatus));
            }

			// OnTransportExecuted releases the id and requests the list update once the end
			// animation finishes.
			enemyTruck.StartCoroutine(enemyTruck.OnTransportExecuted(response.result.body.workStatus, OnTransportExecuted));
		}
	}

	private void OnTransportExecuted(EnemyTruck e)
	{
		UnityEngine.Object.Destroy (e.gameObject);
		executingWorkIdList.Remove (e.workItem.workId);
		forceUpdateWorkScene = true;
	}

	/// <summary>
	/// Only the six known normal drop types are queued; any other value asserts and returns false
	/// without showing an effect.
	/// </summary>
	private bool StartNormalItemDrop(int drop, string dropMessage, DropResult.DropType dropType, string imageUrl, EffectAnimation.OnAnimationEndDelegate onNormalItemDropEnd = null)
	{
		switch ((workApi.NormalDropType)drop) {
			case workApi.NormalDropType.NormalDrop1:
				break;
			case workApi.NormalDropType.NormalDrop2:
				break;
			case workApi.NormalDropType.NormalDrop3:
				break;
			case workApi.NormalDropType.NormalDrop4:
				break;
			case workApi.NormalDropType.NormalDrop5:
				break;
			case workApi.NormalDropType.NormalDrop101:
				break;
			default:
				Debug.Assert (false, "unknown drop type: " + drop);
				return false;
		}

		this.normalItemDropEffects.AddEffect(() =>
		{
			return DropResult.Spawn(this.dropEffectPrefab, this.dropResultContainer.transform, c =>
			{
				c.StartNormalItemDrop((workApi.NormalDropType)drop, dropMessage, dropType, imageUrl);
			}).GetComponent<EffectAnimation>();
		}, onNormalItemDropEnd);
		return true;
	}

	/// <summary>
	/// 通常配送でドロップした継続効果を処理する
	/// </summary>
	/// <returns><c>true</c>, if drop was succeeded, <c>false</c> otherwise.</returns>
	/// <param name="drop">Drop.</param>
	private bool AddDroppedContinuousResult(workApi.ContinuousResult drop)
	{
		// Delivery drops act only on the gold rainbow fever, shown with stayNow false. The other
		// known ids return false here; the five-second poll adds those to the container through
		// AddContinuousResult.
		switch (drop.id)
		{
			case workApi.ContinuousType.BonusDrop1:
			case workApi.ContinuousType.BonusDrop2:
			case workApi.ContinuousType.BonusDrop3:
			case workApi.ContinuousType.BonusDrop4:
			case workApi.ContinuousType.BonusDrop5:
			case workApi.ContinuousType.MadonnaRush:
            case workApi.ContinuousType.EventRainbowFeverUp:
				return false;

            case workApi.ContinuousType.EventRainbowFever:
                SpawnWorkEventGoldFever(drop, false);
                return true;

			default:
				Debug.Assert(false);
				return false;
		}
	}

	/// <summary>
	/// Polled ids go to the container through AddNormal, and the gold rainbow fever spawns or
	/// resets the cut-in with stayNow true.
	/// </summary>
	private bool AddContinuousResult(workApi.ContinuousResult drop)
	{
		switch (drop.id)
		{
			case workApi.ContinuousType.BonusDrop1:
			case workApi.ContinuousType.BonusDrop2:
			case workApi.ContinuousType.BonusDrop3:
			case workApi.ContinuousType.BonusDrop4:
			case workApi.ContinuousType.BonusDrop5:
			case workApi.ContinuousType.MadonnaRush:
			case workApi.ContinuousType.StartDush:
			case workApi.ContinuousType.StartDushRush:
			case workApi.ContinuousType.EventRainbowFeverUp:
			case workApi.ContinuousType.EventContainer:
                continuousEffectContainer.AddNormal(drop, false);
				return true;

            case workApi.ContinuousType.EventRainbowFever:
                SpawnWorkEventGoldFever(drop, true);
                return true;

			default:
				Debug.Assert(false);
				return false;
		}
	}

    /// <summary>
    /// イベント時のラッシュフィーバー発生エフェクトを展開する
    /// </summary>
    /// <param name="drop"></param>
    private void SpawnWorkEventGoldFever(workApi.ContinuousResult drop, bool stayNow)
    {
        // A new cut-in is spawned only into an empty container; otherwise the existing one is
        // reset with the new result.
        if (this.eventFeverContainer.transform.childCount == 0)
        {
            WorkEventGoldFever.Spawn(this.eventFeverCutinPrefab, this.eventFeverContainer.transform, c => {
                c.Init(drop, stayNow);
            });
        }
        else
        {
            var workEventGoldFever = this.eventFeverContainer.transform.GetChild(0).GetComponent<WorkEventGoldFever>();
            workEventGoldFever.Reset(drop);
        }
    }

	/// <summary>
	/// Drop 1 queues the continuous bonus effect. Other drops queue a madonna cut-in whose end
	/// callback queues the item drop, so the drop appears after the cut-in.
	/// </summary>
	private void StartMadonnaItemDrop(EnemyTruck.EnemyKindType madonnaType, int drop, string dropMessage, string imgUrl, long rushFlag)
	{
		if (drop == 1)
		{
			this.addStatusEffects.AddEffect(() => {
				var container = AddStatusEffect.Spawn(this.continuousBonusEffectPrefab, this.workScenePanel.transform, c =>{
					c.InitMadonna(this.continuousEffectContainer, drop, rushFlag);
				});

                var animation = container.GetComponent<EffectAnimation>();
                return animation;
            });
		}
		else
		{
            // The camera is turned off when the cut-in is queued and back on when its animation
            // ends.
            work3d.setCameraEnabled(false);
            this.addStatusEffects.AddEffect(() => {
				var madonnaCutin = MadonnaCutin.Spawn(this.madonnaCutinPrefab, this.workScenePanel.transform, c => {
					c.Attach(madonnaType, drop);
					c.setAnimationEndEvent(() =>
					{
						work3d.setCameraEnabled(true);
					});
				});
                var animation = madonnaCutin.GetComponent<EffectAnimation>();

                return animation;
            }, () => {
				// カットインが終わったら、配送ドロップを表示する
				this.normalItemDropEffects.AddEffect(() => {
				return DropResult.Spawn(this.dropEffectPrefab, this.dropResultContainer.transform, c =>
					{
						c.StartMadonnaItemDrop(dropMessage, imgUrl);                    
					}).GetComponent<EffectAnimation>();
                }
                );
				}
				);
		}
	}

    /// <summary>
    /// Hides the overflow message one second after this coroutine starts.
    /// </summary>
    private IEnumerator HideMadonnaOverflowImage()
    {
        yield return new WaitForSeconds(1.0f);
        MadonnaOverflowImage.gameObject.SetActive(false);
    }

	/// <summary>
	/// Returns the first truck in the slot list with that work id, or null; a truck no longer in
	/// enemyTruckList is not found.
	/// </summary>
	private EnemyTruck FindEnemyTruck(string workId)
	{
		return enemyTruckList.Find (e => {
			return (e != null) &&
				(workId == e.workItem.workId); 
		});
	}

	private void CheckLevelup()
	{
	}

	/// <summary>
	/// レベルアップ演出を起動する。
	/// </summary>
	/// <returns>The level up.</returns>
	/// <param name="levelUpFlag">Level up flag.</param>
	private LevelUp SpawnLevelUp(bool levelUpFlag, int lvupUpFrom, int lvupUpTo, sideBizApi.LevelupPresent lvupPresent)
	{
        // HACK: レベルアップ演出中に戻った時、未回収のレベルアップ演出を削除して上書きする
        if (null != currentLevelUp && null != currentLevelUp.Target && currentLevelUp.IsAlive)
        {
            // A still-live earlier window is destroyed, so only the newest level-up window is
            // tracked.
            Destroy((currentLevelUp.Target as LevelUp).gameObject);
        }

        work3d.setCameraEnabled(false);
		// 演出を起動
		var levelUp = LevelUp.ShowLevelUp(this.levelUpPrefab, lvupUpFrom, lvupUpTo, lvupPresent.equipPoint, lvupPresent.message);
		// When the window destroys itself, it clears currentLevelUp, plays the tap sound and turns
		// the camera back on.
		levelUp.OnSelfDestroy += (destroyedLevelUp) => {
			this.currentLevelUp = null;
            this.levelUpWindowTapSeData.play();
            work3d.setCameraEnabled(true);
        };
        // Kept as a WeakReference; the next call checks IsAlive and Target before replacing the
        // window.
        this.currentLevelUp = new WeakReference(levelUp);
        return levelUp;
    }

	private System.WeakReference currentLevelUp = null;

    /// <summary>
    /// True when all three front trucks exist, share one color, that color is 1 to 4 or 1001, and
    /// none is transporting. Example: three color 2 trucks give true, while a mixed row or color 5
    /// gives false.
    /// </summary>
    private bool IsFeverChance()
    {
        if (this.enemyTruckList[0] == null)
        {
            return false;
        }
        if (this.enemyTruckList[1] == null)
        {
            return false;
        }
        if (this.enemyTruckList[2] == null)
        {
            return false;
        }
        var fever =
            new EnemyTruck[]
            {
                this.enemyTruckList[0],
                this.enemyTruckList[1],
                this.enemyTruckList[2]
            }.GroupBy(o => o.workItem.color).Count() == 1
            && (
                this.enemyTruckList[0].workItem.color == 1 ||
                this.enemyTruckList[0].workItem.color == 2 ||
                this.enemyTruckList[0].workItem.color == 3 ||
                this.enemyTruckList[0].workItem.color == 4 ||
                this.enemyTruckList[0].workItem.color == 1001) &&
            (
                this.enemyTruckList[0].Transporting == false &&
                this.enemyTruckList[1].Transporting == false &&
                this.enemyTruckList[2].Transporting == false
            );
        return fever;
    }

    /// <summary>
    /// A fever locks the front row and starts the 3D full attack once the trucks are built. It
    /// spawns the bonus swipe if the container is empty; the swipe's end calls StartBonusOmen.
    /// </summary>
    private void CheckFever()
	{
		var fever = IsFeverChance();
		if (fever == true)
		{
			this.enemyTruckList[0].IsTransportable = false;
			this.enemyTruckList[1].IsTransportable = false;
			this.enemyTruckList[2].IsTransportable = false;
			if (this.truckBuildCompleted)
			{
			this.StartCoroutine(this.work3d.FullAttack(this.enemyTruckList[0].workItem.color, true));
        }
			if (this.feverEffectContainer.transform.childCount == 0)
			{
				var bonus = BonusChance.Spawn(this.bonusChancePrefab, this.feverEffectContainer.transform, this.enemyTruckList[0], this.enemyTruckList[1], this.enemyTruckList[2]);
    			bonus.onSwipeEnd += StartBonusOmen;
            }
		}
	}

	private void showBonusChance ()
	{
		setShowBonusChance (true);
	}
		private void hideBonusChance ()
		{
			setShowBonusChance (false);
		}

		/// <summary>
		/// Only the first child is toggled, as the container holds at most one swipe.
		/// </summary>
		private void setShowBonusChance (bool show)
		{
			if (0 < this.feverEffectContainer.transform.childCount) {
				var feverEffect = this.feverEffectContainer.transform.GetChild (0).gameObject;
				feverEffect.SetActive (show);
			}
		}



		/// <summary>
		/// bonusProccessing holds boss battles back until OnBonusResult clears it. Meanwhile the
		/// item and stock buttons are disabled and the stock button is dimmed to 0.7 alpha. The
		/// work ids are sent in Left, Center, Right order.
		/// </summary>
		private void StartBonusOmen(EnemyTruck enemyTruck1, EnemyTruck enemyTruck2, EnemyTruck enemyTruck3)
		{
			bonusProccessing = true;

			this.nekoButton.enabled = false;
			this.stadonButton.enabled = false;
			this.madonnaStockButton.enabled = false;
			this.madonnaStockButton.GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 0.7f);

			enemyTruck1.StartBonusTransport();
			enemyTruck2.StartBonusTransport();
			enemyTruck3.StartBonusTransport();
			workApi.executeBonusItem(
				this
				, new string[3] { enemyTruck1.workItem.workId, enemyTruck2.workItem.workId, enemyTruck3.workItem.workId }
				, (decopriBaseApi.responseBaseStruct<workApi._executeBonusItemResponseBody> response) =>{
					if (null == response || null != response.result.error)
					{
						ReloadWorkScene ();
					}
					else
					{
						this.StartCoroutine(OnBonusResult(response));
					}
				}
			);
		}

		/// <summary>
		/// Known drop types wait a third of a second when waitAnimation is set, count the effect
		/// through onAddEffect and spawn the drop at the given side. Other types only count.
		/// </summary>
		private IEnumerator ProccessBonusDrop(workApi.OriginWork ow, EnemyTruck enemyTruck, DropResult.DropType dropType, string dropMessage, bool waitAnimation, Action onAddEffect)
		{
			switch ((workApi.NormalDropType)ow.drop)
			{
				case workApi.NormalDropType.NormalDrop1:
				case workApi.NormalDropType.NormalDrop2:
				case workApi.NormalDropType.NormalDrop3:
				case workApi.NormalDropType.NormalDrop4:
				case workApi.NormalDropType.NormalDrop5:
				case workApi.NormalDropType.NormalDrop101:
						if (waitAnimation)
						{
							var sw = new Stopwatch();
							sw.Start();
							while (sw.ElapsedMilliseconds < 1000.0f / 3.0f)
							{
								yield return null;
							}
						}

						onAddEffect();

						DropResult.Spawn(this.dropEffectPrefab, this.dropResultContainer.transform, c =>
						{
							c.StartNormalItemDrop((workApi.NormalDropType)ow.drop, dropMessage, dropType, ow.imageUrl);
						}).GetComponent<EffectAnimation>();

					break;

				default:
						onAddEffect();
					break;
			}

			// Every truck's continuous drops go through AddDroppedContinuousResult, so only a gold
			// rainbow fever has a visible effect here.
			foreach (var result in ow.continuous)
			{
				AddDroppedContinuousResult(result);
			}
		}

		/// <summary>
		/// All three coroutines start together: the left drop runs at once, and the center and
		/// right drops each wait a third of a second.
		/// </summary>
		private void ProccessBonusDrop(decopriBaseApi.responseBaseStruct<workApi._executeBonusItemResponseBody> response, Action onAddEffect)
		{
			var enemyTruck1 = this.FindEnemyTruck(response.result.body.originWork[0].workId);
			var enemyTruck2 = this.FindEnemyTruck(response.result.body.originWork[1].workId);
			var enemyTruck3 = this.FindEnemyTruck(response.result.body.originWork[2].workId);
			StartCoroutine(ProccessBonusDrop(response.result.body.originWork[0], enemyTruck1, DropResult.DropType.Left, response.result.body.originWork[0].dropMessage, false, onAddEffect: onAddEffect));
			StartCoroutine(ProccessBonusDrop(response.result.body.originWork[1], enemyTruck2, DropResult.DropType.Center, response.result.body.originWork[1].dropMessage, true, onAddEffect: onAddEffect));
			StartCoroutine(ProccessBonusDrop(response.result.body.originWork[2], enemyTruck3, DropResult.DropType.Right, response.result.body.originWork[2].dropMessage, true, onAddEffect: onAddEffect));
		}

		private IEnumerator OnBonusResult(decopriBaseApi.responseBaseStruct<workApi._executeBonusItemResponseBody> response)
		{
			var enemyTruck1 = this.FindEnemyTruck(response.result.body.originWork[0].workId);
			var enemyTruck2 = this.FindEnemyTruck(response.result.body.originWork[1].workId);
			var enemyTruck3 = this.FindEnemyTruck(response.result.body.originWork[2].workId);

			// count rises once for each truck's onAddEffect and falls once for each truck's end
			// animation; the wait below holds until it is back at zero or below. Example: three
			// trucks raise it to 3 and their three end callbacks bring it back to 0.
			var count = 0;
			this.ProccessBonusDrop(response, onAddEffect: () => { count += 1; });

			UpdateWorkWinningStreak(response.result.body, response.result.body.extraExp, true);
            StartCoroutine(this.work3d.Attack(enemyTruck1.workItem.color, true));

            if (this.onExecuteWorkEvent != null)
            {
                this.onExecuteWorkEvent(response.result.body);
            }

            // Each continuous bonus spawns its own effect; after the first, each waits a third of
            // a second, so three bonuses appear over about two thirds of a second.
            if (response.result.body.workStatus && (response.result.body.continuousBonus != null))
			{
				for (var i = 0; i < response.result.body.continuousBonus.Length; ++i)
				{
					var continuous = response.result.body.continuousBonus[i];
					Func<AddStatusEffect> spawnEffect = () =>
					{
						return AddStatusEffect.Spawn(this.continuousBonusEffectPrefab, this.workScenePanel.transform, c =>
						{
							c.Init(this.continuousEffectContainer, continuous, enemyTruck1.workItem.color);
						});
					};
					SequentialEffectStore.EffectFactory effectFactory = () =>
					{
						var effect = spawnEffect();
						var animation = effect.GetComponent<EffectAnimation>();
						return animation;
					};
					if (i > 0)
					{
						var sw = new Stopwatch();
						sw.Start();
						while (sw.ElapsedMilliseconds < 1000.0f / 3.0f)
						{
							yield return null;
						}
					}
					spawnEffect();
				}
			}

			enemyTruck1.StartCoroutine(enemyTruck1.OnTransportExecuted(
					response.result.body.originWork[0].workStatus,
					(e) =>
					{
						count -= 1;
						UnityEngine.Object.Destroy(e.gameObject);
					})
			);
			enemyTruck2.StartCoroutine(enemyTruck2.OnTransportExecuted(
					response.result.body.originWork[1].workStatus,
					(e) =>
					{
						count -= 1;
						UnityEngine.Object.Destroy(e.gameObject);
					})
			);
			enemyTruck3.StartCoroutine(enemyTruck3.OnTransportExecuted(
					response.result.body.originWork[2].workStatus,
					(e) =>
					{
						count -= 1;
						UnityEngine.Object.Destroy(e.gameObject);
					})
			);

			while (count > 0)
			{
				yield return null;
			}

			if (response.result.body.levelUpFlag)
			{
				SpawnLevelUp(levelUpPrefab != null, response.result.body.lvupUpFrom, response.result.body.lvupUpTo, response.result.body.lvupPresent);
			}

			// The front row is unlocked and the holders slide in for all three. The scene is then
			// updated from the bonus response without a fever check, and CheckFever runs once
			// afterwards.
			if (enemyTruckList != null && enemyTruckList[0] != null)
			{
				enemyTruckList[0].IsTransportable = true;
			}
			if (enemyTruckList != null && enemyTruckList[1] != null)
			{
				enemyTruckList[1].IsTransportable = true;
			}
			if (enemyTruckList != null && enemyTruckList[2] != null)
			{
				enemyTruckList[2].IsTransportable = true;
			}

			yield return StartEnemyHolderAnimation(true, true, true);
            UpdateWorkScene(response.result.body, false, true, true);
            CheckFever();
            RestartTruckImageAnimation(enemyTruckList);

            this.madonnaStockButton.enabled = true;
			this.nekoButton.enabled = true;
			this.stadonButton.enabled = true;
			this.madonnaStockButton.GetComponent<Image>().color = Color.white;

			bonusProccessing = false;
		}

	/// <summary>
	/// A front holder counts as empty when it has no children.
	/// </summary>
	private IEnumerator StartEnemyHolderAnimation(workApi.WorkItemList workItemList)
	{
		var l = this.enemyHolder[0].transform.childCount == 0;
		var c = this.enemyHolder[1].transform.childCount == 0;
		var r = this.enemyHolder[2].transform.childCount == 0;

		yield return StartEnemyHolderAnimation(l, c, r);
	}
		/// <summary>
		/// Passing true turns the disabler off, so the holder sounds play.
		/// </summary>
		private void setEnemyHolderSeEnabled(bool enabled)
		{
			if(enabled) {
				enemyHolderSeDisabler.off();
			}else {
				enemyHolderSeDisabler.on();
			}
		}
	/// <summary>
	/// Maps which front holders are empty to one of seven animation states; if all three are false
	/// it stays -1 and returns at once. Example: l and r true with c false picks LeftRight.
	/// </summary>
	private IEnumerator StartEnemyHolderAnimation(bool l, bool c, bool r)
    {
			this.enemyHolderAnimating = true;

			int animationName = -1;
		if ((l == true) && (c == false) && (r == false))
			{
				animationName = this.hash_EnemyHolderAnim_Left;
			}
		if ((l == false) && (c == true) && (r == false))
			{
				animationName = this.hash_EnemyHolderAnim_center;
			}
		if ((l == false) && (c == false) && (r == true))
			{
				animationName = this.hash_EnemyHolderAnim_Right;
			}
		if ((l == true) && (c == true) && (r == false))
			{
				animationName = this.hash_EnemyHolderAnim_LeftCenter;
			}
		if ((l == false) && (c == true) && (r == true))
			{
				animationName = this.hash_EnemyHolderAnim_CenterRight;
			}
		if ((l == true) && (c == false) && (r == true))
			{
				animationName = this.hash_EnemyHolderAnim_LeftRight;
			}
		if ((l == true) && (c == true) && (r == true))
			{
				animationName = this.hash_EnemyHolderAnim_LeftCenterRight;
			}

		if (animationName == -1)
			{
				this.enemyHolderAnimating = false;
				yield break;
			}

			// Trucks in every holder are made untappable before the animation; the list update or
			// bonus flow unlocks the front row afterwards.
			foreach (var holder in enemyHolder)
			{
				for (int i = 0; i < holder.transform.childCount; ++i)
				{
					var child = holder.transform.GetChild(i);
					var truck = child.GetComponent<EnemyTruck>();
					if (truck != null)
					{
						truck.IsTransportable = false;
					}
				}
			}

			// トラックが避けてくるアニメを再生し、アニメ再生終了まで待つ
			this.enemyHolderAnimator.Play(animationName, -1, 0f);
			yield return null;
			var animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
			var startHash = animStateInfo.fullPathHash;
			while (true)
			{
				animStateInfo = enemyHolderAnimator.GetCurrentAnimatorStateInfo(0);
				var currentHash = animStateInfo.fullPathHash;
				if (currentHash != startHash)
				{
					break;
				}
				yield return null;
			}

			this.enemyHolderAnimating = false;
    }

	public void OnNekoClicked()
	{
        // アイテムウィンドウ表示中はチュートリアルを抑止する
        cancelWorkEmptyScenario = true;

        // Item 12 is the cat. The item window is created or updated, and the tutorial flag set
        // above is cleared when that window is destroyed.
        workApi.getWorkItemInfo(this, 12, (int itemId, decopriBaseApi.responseBaseStruct<workApi._getWorkItemInfoResponseBody> response) =>
        {
			OnGetWorkItemInfo (itemId, response);
			UpdateNekoButton (response.result.body.count);
		});
	}

	public void OnStadonClicked()
	{
        cancelWorkEmptyScenario = true;
        // Same flow as OnNekoClicked for item 6, stadon.
        workApi.getWorkItemInfo(this, 6, (int itemId, decopriBaseApi.responseBaseStruct<workApi._getWorkItemInfoResponseBody> response) =>
        {
			OnGetWorkItemInfo (itemId, response);
			UpdateStadonButton (response.result.body.count);
		});
	}

	private void OnGetWorkItemInfo(int itemId, decopriBaseApi.responseBaseStruct<workApi._getWorkItemInfoResponseBody> response)
	{
		// The window is created once with exchange and use handlers. Each call attaches the latest
		// item info and the fixed list 1, 2, 3, 4, 5, 10.
		if(workItemUseWindow == null) {
			
			var cupuse = WindowInstantiater.create(this.useItemPanelPrefab);
			workItemUseWindow = cupuse.GetComponent<WorkItemUseWindow>();
			workItemUseWindow.gameObject.SetActive(true);

			workItemUseWindow.setOnExcangeItemEvent(OnExchangeItem);
			workItemUseWindow.addOnUseItemListener(OnUseItem);
            workItemUseWindow.setIsCloseWhenExchange(false);
			workItemUseWindow.OnCloseWindow = this.OnCloseItemPanel;
			workItemUseWindow.onDestroyEvent += (window) => {
                cancelWorkEmptyScenario = false;
            };
        }
		workItemUseWindow.AttachWorkItem(transform, response.result.body, itemId, new int[] { 1, 2, 3, 4, 5, 10 });
	}

	public void OnCloseItemPanel()
	{
    }

    /// <summary>
    /// アイテムを使用する
    /// </summary>
    public void OnUseItem(int itemId, Action onComplete=null)
	{
		// 既に押してるので無効にしておく
		this.nekoButton.enabled = false;
		// Both buttons stay disabled until OnExecuteUseWorkItem re-enables them.
		this.stadonButton.enabled = false;

        // The result is queued under "workitem" plus the id; only the cat (12) asks for the holder
        // animation. onComplete runs right after the request is sent, before the response.
        workItemUpdateQueue.AddWorkExecute("workitem" + itemId, checkWorkEmpty: false, rewindEnemyHolder: false, startEnemyHolderAnimation: itemId == 12);

        workApi.useWorkItem(this, itemId, OnExecuteUseWorkItem);
		if (onComplete != null)
		{
			onComplete();
		}

        this.RestartWorkSceneIdleMonitorCoroutine();
    }

	public void OnExchangeItem(int itemId, int amount, string itemName, int totalPrice, Action onComplete=null)
	{
		// A transport error shows an error box whose OK reloads the current scene. A server error
		// shows nothing. Success shows a completion box whose OK refreshes the item window and
		// count; the sound plays at once.
		itemShopApi.execItemExchange(this, itemId, amount, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<itemShopApi._execItemExchangeResponseBody> response) => {
			if (error != null)
			{
				var okDelegate = new MessageBox.OnPositiveButtonPressedDelegate(() => {
					// 通信出来なかったら無かったことにする（再読み込み）
					SceneUtils.Instance.LoadScene(Application.loadedLevelName);
				});
				MessageBox.ShowMessageBox(this.messageBoxPrefab, base.gameObject.transform, "エラー", string.Empty, string.Empty, true, false, okDelegate);
			}
			else
			{
				if (response.result.error != null)
				{
				}
				else
				{
					var okDelegate = new MessageBox.OnPositiveButtonPressedDelegate(() => {
						// アイテムを獲得したので表示に行く
						if (onComplete != null)
						{
							onComplete ();
						}
						workApi.getWorkItemInfo(this, itemId, OnGetWorkItemInfo);
						UpdateWorkItem (itemId);
					});
					MessageBox.ShowMessageBox(this.messageBoxPrefab
							, base.gameObject.transform, "交換完了", "交換完了しました", string.Empty, string.Empty, string.Empty
							, true, false, false, null, null, null, okDelegate, null, null, false, false, false);
					this.exchangeSeData.play ();
				}
			}
		});
	}

    private void OnExecuteUseWorkItem(int itemId, decopriBaseApi.responseBaseStruct<workApi._useWorkItemResponseBody> response)
    {
		// Re-enables both buttons, stores the result for the next list update and shows the use
		// effect before the stadon check.
		this.nekoButton.enabled = true;
		this.stadonButton.enabled = true;
		InitWorkItem ();
        workItemUpdateQueue.SetWorkResult("workitem" + itemId, response.result.body, extraExp: -1);

		if (this.onExecuteWorkEvent != null)
		{
			this.onExecuteWorkEvent(response.result.body);
		}
		UpdateWorkItem (itemId);

		SpawnUseItemEffect (itemId);
		// For stadon, a positive remaining time starts the in-use state and the timer in the same
		// way as UpdateWorkStatus.
		if (itemId == 6)
		{
			var now = System.DateTime.Now;
			if (response.result.body.stadonRemainSecond > 0)
			{
				stadonInUse.SetActive(true);
				stadonButton.enabled = false;
				stadonRemainSecond = response.result.body.stadonRemainSecond;
				stadonStartTime = DateTime.Now;
				madonnaStock.UpdateStadonFlag(stadonRemainSecond);
				if (this.stadonCounter == null)
				{
					this.stadonCounter = StartCoroutine(UpdateStadonUseFlag());
				}
				envController.showSutadon();
			}
		}

        this.forceUpdateWorkScene = true;
    }

	/// <summary>
	/// 使用演出
	/// </summary>
	/// <param name="itemId"></param>
	private void SpawnUseItemEffect(int itemId)
	{
		// Item 6 uses the stadon effect and 12 the cat effect; another id leaves the prefab null.
		GameObject effectPrefab = null;
		switch (itemId)
		{
			case 6: // すた丼
				effectPrefab = this.stadonEffectPrefab;
				break;
			case 12: // 猫
				effectPrefab = this.nekoEffectPrefab;
				break;

			default:
				break;
		}

        // The camera is off during the effect and turned back on by its end event.
        work3d.setCameraEnabled(false);
        WorkItemUseEffect.Spawn(effectPrefab, null, c => {
			c.Init();
			c.setAnimationEndEvent(() =>
			{
				work3d.setCameraEnabled(true);
            });
		});
    }

	/// <summary>
	/// マドンナストックの表示を切り替え、表示する時はトラックのアニメーションを停止する
	/// </summary>
	public void OnMaddonaClicked()
	{
        // Opening the stock blocks the tutorial, turns off the camera and pauses every truck that
        // is not transporting. Closing only toggles; the handlers wired in Start and Awake undo
        // those steps.
        if (false == madonnaStock.gameObject.activeSelf)
        {
            cancelWorkEmptyScenario = true;
			this.work3d.setCameraEnabled(false);
			for (int i = 0; i < enemyTruckList.Count; ++i)
			{
				var truck = enemyTruckList[i];
				if (truck != null)
				{
					if (truck.Transporting)
					{
						continue;
					}
					truck.PauseAnimation();
				}
			}
		}
		madonnaStock.ToggleMadonnaStock();
	}
		/// <summary>
		/// マドンナストック非表示時にトラックのアニメーションを再開する
		/// </summary>
		private void onHideMadonnaStock ()
		{
			// Trucks in transport were not paused, so they are skipped here too.
			for (int i = 0; i < enemyTruckList.Count; ++i) {
				var truck = enemyTruckList [i];
				if (truck != null) {
					if (truck.Transporting) {
						continue;
					}
					truck.UnpauseAnimation ();
				}
			}
		}

		/// <summary>
		/// [GUI]エリアと路線のセレクトボタンイベント
		/// </summary>
		public void OnSelectAreaRoute()
		{
			// Opens route select on the current area with a fade.
			SelectRouteController.setSelectRouteDirect(currentAreaId);
			SceneUtils.Instance.LoadScene("AreaRouteSelect", SceneUtils.SceneEffectType.fade);
		}


        /// <summary>
        /// 現在選択されている路線で更新のみを行う
        /// </summary>
        private void ReloadWorkScene()
        {
            // Returns to the area and route saved by the last list fetch; without a saved entry it
            // reloads the Work scene.
            Parcels routeParcels = game.common.ISingleton<Depot>.instance().get("LastWorkAreaRoute", true);
            if (routeParcels != null)
            {
                var selectedAreaId = routeParcels.get("areaId").obtain<int>();
                var selectedRouteId = routeParcels.get("routeId").obtain<int>();
                SelectRouteController.GotoRoute(this, selectedAreaId, selectedRouteId);
            }
            else
            {
                // 路線が不明の場合はワーク画面へ遷移し直す
                SceneUtils.Instance.LoadScene("Work");
            }
        }

        private void OnDestroy()
        {
			// The madonna stock object is destroyed together with this component.
			if (this.madonnaStock != null)
			{
            UnityEngine.Object.Destroy(this.madonnaStock.gameObject);
        }
    }
        private void onExitWorkScene()
        {
			// Destroys the boss fight windows still registered, which exist only if the scene is
			// left during a battle.
			foreach (var gameObject in this.mustBeDestroyedOnExit)
            {
                GameObject.Destroy(gameObject);
            }
	}
}
