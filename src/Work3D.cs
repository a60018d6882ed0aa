/*
 * Builds the boss, the four worker trucks and the user's truck with their avatars, then plays
 * scripted or random attack exchanges between the user's truck and the boss truck held in
 * enemyTruckController_0. Spawning waits on the build status reported by TruckManager and
 * AvatarManager after every request, so each build is ready before the next starts. Update smooths
 * the boss's spline position toward targets that BossStepForward, SetBossBattlePosition and the
 * attack sequences set. Each sequence first pulls both trucks to the center lane and shows the
 * battle tunnel; most finish by freeing the camera, hiding the tunnel and restoring the boss
 * target rate 6.
 */
using UnityEngine;
using System.Collections;

public class Work3D : MonoBehaviour
{
    [SerializeField] EnvController userEnvController;
    [SerializeField] CameraController userCameraController;
    [SerializeField] DP_splineController splineController;
    [SerializeField] TruckController userTruckController;
    [SerializeField] TruckController enemyTruckController_0;
    [SerializeField] TruckController enemyTruckController_1;
    [SerializeField] TruckController enemyTruckController_2;
    [SerializeField] TruckController enemyTruckController_3;
    [SerializeField] TruckController enemyTruckController_4;
    [SerializeField] TruckManager.TruckParts[] bossTruckPartsLists;
    [SerializeField] TruckManager.TruckParts enemyTruck1TruckParts;
    [SerializeField] TruckManager.TruckParts enemyTruck2TruckParts;
    [SerializeField] TruckManager.TruckParts enemyTruck3TruckParts;
    [SerializeField] TruckManager.TruckParts enemyTruck4TruckParts;
    [SerializeField] TruckManager.TruckParts bossTruckGoldenParts;
    [SerializeField] AvatarManager.AvatarParts enemyAvatarParts;

    private static int state_center = Animator.StringToHash("Base Layer.center_lane");
    /// <summary>
    /// nearOffsetX times 0.8 gives the boss's sideways target of -3.84 while the boss truck is in
    /// full attack mode.
    /// </summary>
    private static float nearOffsetX = 4.8f;
    private static float farOffsetX = 6.8f;
    /// <summary>
    /// Each Velocity field is the running speed Mathf.SmoothDamp carries between frames for its
    /// matching value; it must persist across Update calls or the easing restarts from rest.
    /// </summary>
    private float bossPositionVelocity = 0.0f;
    private float bossPositionX = 0.0f;
    private float bossPositionTargetX = 0.0f;
    private float bossPositionXVelocity = 0.0f;
    /// <summary>
    /// The applied rate eases toward bossPositionTargetRate, which starts at 6, over roughly
    /// bossPositionSmoothTime seconds.
    /// </summary>
    private float bossPositionRate = 1.0f;
    private float bossPositionTargetRate = 6.0f;
    private float bossPositionSmoothTime = 0.8f;
    private float bossPositionXSmoothTime = 0.4f;

    void Start()
    {
    }

    // ゲームシーン開始の時に呼ばれる
    public void setTruckPartsInfo(PartsInfoList info)
    {
        // バリ, 発光
        userTruckController.initialize(info);
    }

    /// <summary>
    /// Polls TruckManager once per frame until the given truck type reports Ready; there is no
    /// timeout, so a build that never becomes Ready keeps the calling coroutine waiting.
    /// </summary>
    private IEnumerator WaitForTruckBuildStateIsReady(TruckManager.TruckType truckType)
    {
        while (true)
        {
            var buildStatus = TruckManager.GetBuildStatus(truckType);
            if (buildStatus == TruckManager.TruckBuildStatus.Ready)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same per-frame poll, against AvatarManager's status for one avatar type.
    /// </summary>
    private IEnumerator WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType avatarType)
    {
        while (true)
        {
            var buildStatus = AvatarManager.GetBuildStatus(avatarType);
            if (buildStatus == AvatarManager.AvatarBuildStatus.Ready)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Fixed order: the boss truck and avatar if requested, the four worker trucks, their four
    /// avatars, then the user's truck and avatar, and last the engine sound. Each build is awaited
    /// before the next request, so no two overlap.
    /// </summary>
    public IEnumerator StartSpawnTrucks(PartsInfoList userTruckPartsList, AvatarPartsInfoList userAvatarPartsInfoList, bool spawnBossTruck, int areaId)
    {
        if (spawnBossTruck) // ボス
        {
            TruckManager.TruckParts bossPartsInfoList = null;
            // Area 2001 leaves bossPartsInfoList null, so no boss truck or avatar is built even
            // though a boss was requested.
            switch (areaId)
            {
                case 1001: // ゴールド
                    bossPartsInfoList = bossTruckGoldenParts;
                    break;
                case 2001: // 期間限定のトラック
                    break;
                default: // それ以外
                    // Areas are 1-based against bossTruckPartsLists: area 3 selects element 2.
                    // With the debug flag set, the debug area id replaces areaId; an id outside
                    // 1..Length throws IndexOutOfRangeException.
                    bossPartsInfoList = bossTruckPartsLists[(DebugPanel.getBossDebugFlag() ? DebugPanel.getBossDebugAreaId() : areaId) - 1];// BOSSのトラック
                    break;
            }

            if (bossPartsInfoList != null)
            {
                enemyTruckController_0.initialize(bossPartsInfoList);
                yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.EnemyTruck));

                // The callback attaches the avatar whenever AvatarManager supplies it; the wait
                // that follows tracks only the build status, not the callback.
                AvatarManager.Instance.GetAvatarObject(
                    AvatarManager.AvatarType.EnemyAvatar, enemyAvatarParts, delegate(GameObject avatar)
                    {
                        enemyTruckController_0.setAvatar(avatar);
                    }
                );
                yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.EnemyAvatar));
            }
        }

        // 作業従業員
        enemyTruckController_1.initialize(enemyTruck1TruckParts);
        // Worker controllers pair with truck colours 1 blue, 2 yellow, 3 red, 4 rainbow; Attack
        // later maps colour ids 1, 2, 3 and 1001 to these same controllers.
        yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.WorkEnemyTruckBlue));
        enemyTruckController_2.initialize(enemyTruck2TruckParts);
        yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.WorkEnemyTruckYellow));
        enemyTruckController_3.initialize(enemyTruck3TruckParts);
        yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.WorkEnemyTruckRed));
        enemyTruckController_4.initialize(enemyTruck4TruckParts);
        yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.WorkEnemyTruckRainbow));

        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.WorkEnemyAvatarBlue, enemyAvatarParts, delegate(GameObject avatar)
            {
                enemyTruckController_1.setAvatar(avatar);
            }
        );
        yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.WorkEnemyAvatarBlue));
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.WorkEnemyAvatarYellow, enemyAvatarParts, delegate(GameObject avatar)
            {
                enemyTruckController_2.setAvatar(avatar);
            }
        );
        yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.WorkEnemyAvatarYellow));
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.WorkEnemyAvatarRed, enemyAvatarParts, delegate(GameObject avatar)
            {
                enemyTruckController_3.setAvatar(avatar);
            }
        );
        yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.WorkEnemyAvatarRed));
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.WorkEnemyAvatarRainbow, enemyAvatarParts, delegate(GameObject avatar)
            {
                enemyTruckController_4.setAvatar(avatar);
            }
        );
        yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.WorkEnemyAvatarRainbow));

        // パーツが揃うのが一番遅いのでユーザートラックはここ
        // バリ, 発光
        userTruckController.initialize(userTruckPartsList);
        yield return StartCoroutine(WaitForTruckBuildStateIsReady(TruckManager.TruckType.UserTruck));
        // 外見を揃えてトラックに取り付け
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.UserAvatar, userAvatarPartsInfoList, delegate(GameObject avatar)
            {
                avatar.SetActive(true);
                userTruckController.setAvatar(avatar);
            }
        );
        yield return StartCoroutine(WaitForAvatarBuildStateIsReady(AvatarManager.AvatarType.UserAvatar));

        // The engine sound component is found by the object name "TruckController" and started
        // only after every truck and avatar reports Ready.
        SEData enginese = GameObject.Find("TruckController").GetComponent<SEData>();
        enginese.enabled = true;
        enginese.play();
    }

    public void SpawnEventEnemy()
    {
    }

    // アバー変更で使う
    public void setAvatarPartsInfo(AvatarPartsInfoList info)
    {
        // Swaps the user's avatar without waiting on the build status, so the avatar is attached
        // whenever the callback fires.
        AvatarManager.Instance.GetAvatarObject(
            AvatarManager.AvatarType.UserAvatar, info, delegate(GameObject avatar)
            {
                avatar.SetActive(true);
                userTruckController.setAvatar(avatar);
            }
        );
    }

    /// <summary>
    /// Each frame eases rate and sideways offset toward their targets, then picks the sideways
    /// target from the boss's full attack mode; a new target takes effect from the next frame.
    /// </summary>
    void Update()
    {
        int userId = enemyTruckController_0.idOnSplineController;

        // Boss stepped forward.
        bossPositionRate = Mathf.SmoothDamp(bossPositionRate, bossPositionTargetRate, ref bossPositionVelocity, bossPositionSmoothTime);
        bossPositionX = Mathf.SmoothDamp(bossPositionX, bossPositionTargetX, ref bossPositionXVelocity, bossPositionXSmoothTime);
        // The clamp runs after smoothing, so the rate sent to the spline never drops under 1 even
        // if a lower target is set.
        if (bossPositionRate < 1.0f) bossPositionRate = 1.0f;

        if (enemyTruckController_0.IsFullAttackMode()) {
            bossPositionTargetX = -nearOffsetX * 0.8f;
        } else {
            bossPositionTargetX = 0;
        }

        if (enemyTruckController_0)
        {
            splineController.SetBossBattlePosition(bossPositionX, userId, bossPositionRate);
        }
    }

    // 群れに向かって攻撃する
    // 向こうの車両が
    // 1なら青に、2なら黄色に、3なら赤に攻撃
    public IEnumerator Attack(int enemyColorId, bool won)
    {
        // こっちは1か2か3かで相手を指定できる
        int enemyId = -1;
        // Colour ids 1, 2, 3 and 1001 pick worker trucks 1 to 4; any other id ends the coroutine
        // with no attack and no camera change.
        switch (enemyColorId)
        {
            case 1: enemyId = enemyTruckController_1.idOnSplineController; break;
            case 2: enemyId = enemyTruckController_2.idOnSplineController; break;
            case 3: enemyId = enemyTruckController_3.idOnSplineController; break;
            case 1001: enemyId = enemyTruckController_4.idOnSplineController; break;
            default:
                yield break;
        }
        Debug.Assert(enemyId != -1, "invalid enemy color " + enemyColorId + ".");

        userTruckController.Attack(enemyId, won, 0f);
        userCameraController.SetFollowTypeFree();

        yield return null;
    }

    /// <summary>
    /// Returns the user truck to the center lane with threshold 1, waits one second, switches the
    /// camera to follow the avatar, then starts Attack without waiting on it and clears full attack
    /// mode. enemyId goes to Attack as a colour id, so only 1, 2, 3 or 1001 lead to an attack.
    /// </summary>
    public IEnumerator FullAttack(int enemyId, bool won = true)
    {
        var attackThreshold = 1.0f;
        userTruckController.ReturnToCenterLaneAndSetAttackThreshold(enemyId, won, attackThreshold);
        yield return new WaitForSeconds(1.0f);

        userCameraController.SetFollowTypeAvatar();

        StartCoroutine(Attack(enemyId, won));
        userTruckController.SetFullAttackMode(false);
    }

    public void BossStepForward(float currExp)
    {
        // Maps currExp 0..1 onto a target rate 6..2, e.g. 0.5 gives (0.5 × 4) + 2 = 4; values
        // above 1.25 give a target below 1, which Update clamps.
        bossPositionTargetRate = (1.0f - currExp) * 4.0f + 2.0f;
    }

    public void SetBossBattlePosition(float targetRate)
    {
        bossPositionTargetRate = targetRate;
    }

    /// <summary>
    /// Everything before the wait happens in the first frame: both trucks get spline id 0 and
    /// threshold 1, the boss target rate drops to 1.43, the camera switches to boss-battle follow
    /// and the tunnel appears. Callers start this without awaiting it and wait 2.5 s themselves.
    /// </summary>
    private IEnumerator SetBothTruckToCenterLane()
    {
        var enemyId = 0;
        var attackThreshold = 1.0f;
        userTruckController.ReturnToCenterLaneAndSetAttackThreshold(enemyId, true, attackThreshold);
        enemyTruckController_0.ReturnToCenterLaneAndSetAttackThreshold(enemyId, true, attackThreshold);

        SetBossBattlePosition(1.43f);
        userCameraController.SetFollowTypeBossBattle();

        userEnvController.showBattleTunnel();

        yield return new WaitForSeconds(2.5f);
    }

    /// <summary>
    /// Scripted user win: 9 exchanges at 1.5 s each after the 2.5 s setup, 16 s in all, then both
    /// trucks leave full attack mode, the camera is freed, the tunnel hidden and the boss target
    /// rate returns to 6.
    /// </summary>
    public IEnumerator PlayFullAttackSequence_UserWin_1()
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);

        userTruckController.SetFullAttackMode(false);
        enemyTruckController_0.SetFullAttackMode(false);
        userCameraController.SetFollowTypeFree();
        userEnvController.hideBattleTunnel();
        SetBossBattlePosition(6.0f);
        userTruckController.SetFullAttackMode(false);
    }

    /// <summary>
    /// Scripted user win with 7 exchanges (2.5 + 7 × 1.5 = 13 s), ending the same way as
    /// PlayFullAttackSequence_UserWin_1.
    /// </summary>
    public IEnumerator PlayFullAttackSequence_UserWin_2()
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);

        userTruckController.SetFullAttackMode(false);
        enemyTruckController_0.SetFullAttackMode(false);
        userCameraController.SetFollowTypeFree();
        userEnvController.hideBattleTunnel();
        SetBossBattlePosition(6.0f);
        userTruckController.SetFullAttackMode(false);
    }

    /// <summary>
    /// Scripted enemy win: 10 exchanges including one BothAttacks, then setSucceed(false, false)
    /// and a 3.5 s hold with the camera not following and the boss target at 1.43, then target 1.0
    /// and setSucceed(true, false) before the same reset as the win sequences.
    /// </summary>
    public IEnumerator PlayFullAttackSequence_EnemyWin_1()
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        BothAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);

        userTruckController.setSucceed(false, false);
        userCameraController.SetFollowTypeNoFollow();
        SetBossBattlePosition(1.43f);
        yield return new WaitForSeconds(3.5f);
        SetBossBattlePosition(1.0f);
        userTruckController.setSucceed(true, false);

        userTruckController.SetFullAttackMode(false);
        enemyTruckController_0.SetFullAttackMode(false);
        userCameraController.SetFollowTypeFree();
        userEnvController.hideBattleTunnel();
        SetBossBattlePosition(6.0f);
        userTruckController.SetFullAttackMode(false);
    }

    /// <summary>
    /// Like PlayFullAttackSequence_EnemyWin_1 with 7 exchanges, but after setSucceed(true, false)
    /// it puts the user truck back into full attack mode and leaves the camera unfollowed, the
    /// tunnel shown and the boss target rate at 1.43.
    /// </summary>
    public IEnumerator PlayFullAttackSequence_EnemyWin_2()
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        BothAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        UserAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);
        EnemyAttacks(0);
        yield return new WaitForSeconds(1.5f);

        userTruckController.setSucceed(false, false);
        userCameraController.SetFollowTypeNoFollow();
        SetBossBattlePosition(1.43f);
        yield return new WaitForSeconds(3.5f);
        userTruckController.setSucceed(true, false);
        userTruckController.SetFullAttackMode(true);
    }

    public IEnumerator PlayShortAttackSequence_UserWin(int attackTimes)
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        // Each exchange draws one of 10 slots (Random.Range with int bounds excludes the upper
        // bound, so indices 0..9); 7 ones make about 70% of exchanges user attacks. attackTimes of
        // 0 or less skips the loop; total time is 2.5 + 1.5 × attackTimes seconds, e.g. 5 gives 10
        // s.
        int[] slot = new int[] { 1, 1, 1, 1, 1, 1, 1, 0, 0, 0 };
        for (int i = 0; i < attackTimes; ++i)
        {
            var ret = slot[Random.Range(0, slot.Length)];
            if (ret == 1)
            {
                UserAttacks(0);
            }
            else
            {
                EnemyAttacks(0);
            }
            yield return new WaitForSeconds(1.5f);
        }

        userTruckController.SetFullAttackMode(false);
        enemyTruckController_0.SetFullAttackMode(false);
        userCameraController.SetFollowTypeFree();
        userEnvController.hideBattleTunnel();
        SetBossBattlePosition(6.0f);
        userTruckController.SetFullAttackMode(false);
    }

    public IEnumerator PlayShortAttackSequence_EnemyWin(int attackTimes)
    {
        StartCoroutine(SetBothTruckToCenterLane());
        yield return new WaitForSeconds(2.5f);

        // Same draw with 3 ones in 10, so about 30% user attacks; the ending matches
        // PlayFullAttackSequence_EnemyWin_1.
        int[] slot = new int[] { 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        for (int i = 0; i < attackTimes; ++i)
        {
            var ret = slot[Random.Range(0, slot.Length)];
            if (ret == 1)
            {
                UserAttacks(0);
            }
            else
            {
                EnemyAttacks(0);
            }
            yield return new WaitForSeconds(1.5f);
        }

        userTruckController.setSucceed(false, false);
        userCameraController.SetFollowTypeNoFollow();
        SetBossBattlePosition(1.43f);
        yield return new WaitForSeconds(3.5f);
        SetBossBattlePosition(1.0f);
        userTruckController.setSucceed(true, false);

        userTruckController.SetFullAttackMode(false);
        enemyTruckController_0.SetFullAttackMode(false);
        userCameraController.SetFollowTypeFree();
        userEnvController.hideBattleTunnel();
        SetBossBattlePosition(6.0f);
        userTruckController.SetFullAttackMode(false);
    }

    /// <summary>
    /// These three helpers call Attack on both the user truck and the boss truck with the same id
    /// and differ only in the last argument: the named side gets 0 and the other 0.1 (UserAttacks)
    /// or 0.2 (EnemyAttacks), while BothAttacks gives 0 to both.
    /// </summary>
    void UserAttacks(int enemyId)
    {
        userTruckController.Attack(enemyId, true, 0f);
        enemyTruckController_0.Attack(enemyId, true, 0.1f);
    }

    void BothAttacks(int enemyId)
    {
        userTruckController.Attack(enemyId, true, 0f);
        enemyTruckController_0.Attack(enemyId, true, 0f);
    }

    void EnemyAttacks(int enemyId)
    {
        userTruckController.Attack(enemyId, true, 0.2f);
        enemyTruckController_0.Attack(enemyId, true, 0f);
    }

    public void AddUserTruckOnStartVibrationListeners(System.Action listener)
    {
        // Unity's overloaded null check also covers a destroyed controller, so the listener is
        // dropped without error when there is no user truck.
        if (userTruckController != null)
        {
            userTruckController.AddOnStartVibrationListeners(listener);
        }
    }

    public void setCameraEnabled(bool enabled)
    {
    }
}
