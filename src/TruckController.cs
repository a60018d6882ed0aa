/*
 * Drives one truck's procedural motion on a lane-changing road: it builds or receives the truck
 * model, then animates roll, drift, bounce, wheel spin and lane turns every frame. Callers request
 * a turn by setting turnThreshold or animator lane flags; Update turns that request into a lock
 * and two tickers, and LateUpdate advances a phase clock (turnElapsedTime) whose integer part
 * selects a TurnCondition. User and enemy trucks share the code, but only enemies register with
 * the spline controller and slide sideways, and only the user truck follows the fail-action
 * position target. Attack and ReturnToCenterLaneAndSetAttackThreshold script attack turns on top
 * of this cycle.
 */
using UnityEngine;
using System.Collections;
using System;
using CysaVelExtensions;

public class TruckController : MonoBehaviour
{

    /// <summary>
    /// Wheel spin rate in degrees per second, scaled by Time.deltaTime so the spin speed does not
    /// depend on frame rate.
    /// </summary>
    private const float wheelSpinDelta = 942.47784f;

    /// <summary>
    /// Enemy trucks register here through AddEnemyNodes; the user truck calls RunThruEnemy on it
    /// when a turn phase changes.
    /// </summary>
    public DP_splineController splineController;

    public TruckManager.TruckType truckType;

    /// <summary>
    /// Scales the random bounce amplitude: Range(0.01, 0.05) times 0.9 gives a volume of 0.009 to
    /// 0.045.
    /// </summary>
    public float max_bouncing = 0.9f;
    /// <summary>
    /// Multiplies every phase timer (turn clock, fail action, roll, bounce), so 0.6 makes a
    /// one-unit phase take about 1.67 seconds.
    /// </summary>
    public float speed = 0.6f;
    /// <summary>
    /// Length of the roll-in inside Turn_in, in turnTime units; turnTime grows by deltaTime times
    /// the phase speed.
    /// </summary>
    public float turn_during_time = 0.6f;
    /// <summary>
    /// Number of half sine waves in a bounce: 6 gives three full oscillations over the bounce.
    /// </summary>
    public float spring_rate = 6f;
    /// <summary>
    /// One-frame turn request: Update starts a turn only when its magnitude is above 0.9 and then
    /// sets it back to 0, so a request must be set again if it arrives too early.
    /// </summary>
    public float turnThreshold = 0.5f;
    /// <summary>
    /// 1 while the accel animator is in its left_turn state, -1 otherwise; it is recomputed every
    /// Update and sets the sign of every roll and drift.
    /// </summary>
    public float leftTurnSign = 1.0f;
    /// <summary>
    /// False arms the fail action through setSucceed and blocks the user's RunThruEnemy and
    /// vibration triggers.
    /// </summary>
    public bool succeed = true;

    public CameraController cameraController;
    private GameObject chassisObject;
    private GameObject avatarObject;

    private Vector3 roll_pivot_localRotationEuler = new Vector3(0f,0f,0f);
    private Vector3 drift_pivot_localRotationEuler = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Position the user chassis is eased toward with SmoothDamp; the fail action moves it
    /// backwards and then returns it to zero.
    /// </summary>
    private Vector3 target_localPosition = new Vector3(0f, 0f, 0f);
    private Vector3 target_localPosition_velocity = Vector3.zero;
    /// <summary>
    /// SmoothDamp smooth time in seconds; larger values make the chassis follow the target more
    /// slowly.
    /// </summary>
    private float target_localPosition_smoothness = 0.2f;

    private Animator accel_pivot_animator;
    private Animator avatar_animator;

    private float bouncingVolume = 0.05f;

    /// <summary>
    /// The phase clock advances only while both tickers are 1. turnTimeTicker is also cleared by
    /// Turn_in and the side-lane stop, while timeTicker is set only by Update and Reset.
    /// </summary>
    private float turnTimeTicker = 0f;
    private float timeTicker = 0f;

    /// <summary>
    /// Roll-in timer inside Turn_in; it is separate from the phase clock, which is frozen while it
    /// runs.
    /// </summary>
    private float turnTime = 0f;
    /// <summary>
    /// Phase clock: its integer part is the TurnCondition ordinal and its fractional part drives
    /// the easing inside that phase.
    /// </summary>
    private float turnElapsedTime = 0f;

    private float failActionElapsedTime = 0f;
    private float bounceElapsedTime = 0f;

    /// <summary>
    /// These durations are set again in each initialize, and longTermRollDuringTime becomes 1.66
    /// there.
    /// </summary>
    private float bounceDuringTime = 0.66f;
    private float bounceWheelDuringTime = 0.33f;
    private float longTermRollDuringTime = 2.00f;
    public bool useStandardDPShader = false;

    public GameObject root3d;
    public GameObject enemyTruckSrc;

    /// <summary>
    /// Set when Turn_in finishes its roll-in; the ReTurning phase reads and clears it.
    /// </summary>
    private bool reached_sidelane = false;
    private bool in_bouncing = false;
    /// <summary>
    /// True while the truck is parked in a side lane, between finishing a turn and receiving the
    /// next turn request; GetLane reads it.
    /// </summary>
    private bool on_sidelane = false;
    private bool in_longTermRoll = false;
    /// <summary>
    /// Set by Update when a turn request is accepted, and cleared on arriving in the side lane and
    /// at Reset; AttackCoroutine waits for it to clear.
    /// </summary>
    private bool lock_in_turn = false;
    private bool play_fail_action = false;
    private bool in_fail_action = false;
    private bool show_enemy = false;

    private float longTermRollElapsedTime = 0f;

    private GameObject accel_pivot;
    private GameObject steer_pivot;
    private GameObject drift_pivot;
    private GameObject roll_pivot;

    private GameObject Wheel_FL;
    private GameObject Wheel_FR;
    private GameObject Wheel_RL;
    private GameObject Wheel_RR;

    private GameObject Wheel2_RL;
    private GameObject Wheel2_RR;

    private DP_WorkCamVibration wcv;
    private bool fullAttackSequence = false;
    /// <summary>
    /// Turn direction used by AttackCoroutine when the truck is in the center lane during full
    /// attack mode; it is stored by ReturnToCenterLaneAndSetAttackThreshold.
    /// </summary>
    private float attackThreshold;

    public bool workPageMode = false;

    [SerializeField]
    private bool keepWindowOnDP = false;

    /// <summary>
    /// Enemy sideways drift writes only x on top of this saved position, and Return and Reset
    /// restore it.
    /// </summary>
    private Vector3 initial_accel_pivot_localPosition = Vector3.zero;

    [SerializeField]
    private SEData attackSE;

    /// <summary>
    /// prev_condition keeps the last frame's phase, so a transition event fires only on the frame
    /// the phase changes.
    /// </summary>
    private TurnCondition condition;
    private TurnCondition prev_condition;

    public enum LaneStatus {
        Center = 0,
        Left,
        Right,
    }

    /// <summary>
    /// Every truck type except UserTruck and SplashTruck is treated as an enemy.
    /// </summary>
    private bool isEnemy()
    {
        return (truckType != TruckManager.TruckType.UserTruck && truckType != TruckManager.TruckType.SplashTruck);
    }

    /// <summary>
    /// The ordinals matter because LateUpdate casts floor(turnElapsedTime) to this enum; a value of
    /// 5 or more reaches the default case, which sets the clock back to 0.
    /// </summary>
    enum TurnCondition
    {
        TurnIn = 0,
        Turn,
        ReTurning,
        Return,
        Reset,
    }

    public Animator AccelPivotAnimator() {
        return accel_pivot_animator;
    }

    /// <summary>
    /// Clears any fail action in progress; a false flag arms a new one, which LateUpdate starts on
    /// its next pass.
    /// </summary>
    public void setSucceed (bool flag, bool _show_enemy) {
        succeed = flag;
        failActionElapsedTime = 0f;
        play_fail_action = false;
        in_fail_action = false;
        show_enemy = _show_enemy;
        if( !succeed ){
            play_fail_action = true;
            in_fail_action = true;
        }
    }

    /// <summary>
    /// The side is taken from leftTurnSign, so a parked truck reads Left only while the animator
    /// stays in the left_turn state.
    /// </summary>
    public LaneStatus GetLane() {
        if( ! on_sidelane ) {
            return LaneStatus.Center;
        }
        if( leftTurnSign > 0 ) {
            return LaneStatus.Left;
        }else{
            return LaneStatus.Right;
        }
    }

    /// <summary>
    /// The user truck comes asynchronously from TruckManager, and the Update and LateUpdate loops
    /// do nothing until initUserTruck attaches the chassis. When onTruckCreatedCallback is given,
    /// it receives the truck and an action that finishes setup; the truck stays inactive until the
    /// caller invokes that action.
    /// </summary>
    public void initialize(PartsInfoList list, Action<GameObject, Action> onTruckCreatedCallback = null) 
    {
        // A chassis is already attached, so the truck is not built again.
        if (chassisObject != null) return;

        wcv = GetComponent<DP_WorkCamVibration>();
        bounceDuringTime = 0.66f;
        bounceWheelDuringTime = 0.33f;
        longTermRollDuringTime = 1.66f;

        if (!isEnemy())
        {
			TruckManager.Instance.GetTruckObject(TruckManager.TruckType.UserTruck, list, delegate(GameObject truckObject) {
                // Unity's overloaded equality makes a destroyed controller compare equal to null,
                // so a truck delivered after destruction is ignored.
                if (this == null) return;
                if (onTruckCreatedCallback != null) {
                    onTruckCreatedCallback(truckObject, () => { initUserTruck(truckObject); });
                } else {
                    initUserTruck(truckObject);
                }
			});
        }
        else
        {
            GameObject obj = Instantiate(enemyTruckSrc);
            initOtherTruck(obj);
        }
    }

    /// <summary>
    /// The truckType parameter shadows the field: isEnemy checks the field, while the assert and
    /// the GetTruckObject request use the parameter.
    /// </summary>
    public void initializeEnemyFromAssetBundle(TruckManager.TruckType truckType, PartsInfoList list)
    {
        if (chassisObject != null) return;

        wcv = GetComponent<DP_WorkCamVibration>();
        bounceDuringTime = 0.66f;
        bounceWheelDuringTime = 0.33f;
        longTermRollDuringTime = 1.66f;

        if (!isEnemy())
        {
            Debug.Assert(false);
        }
        else
        {
            Debug.Assert( true == (truckType != TruckManager.TruckType.UserTruck));
            TruckManager.Instance.GetTruckObject(truckType, list, delegate(GameObject enemyTruck) {
                initOtherTruck(enemyTruck);
            });
        }
    }

    /// <summary>
    /// Same flow as the other initialize, but both branches request the truck by this controller's
    /// truckType with a TruckParts list.
    /// </summary>
    public void initialize(TruckManager.TruckParts list)
    {
        bool _isEnemy = true;
        if (chassisObject != null) return;

        wcv = GetComponent<DP_WorkCamVibration>();
        bounceDuringTime = 0.66f;
        bounceWheelDuringTime = 0.33f;
        longTermRollDuringTime = 1.66f;


        if (!isEnemy())
        {
            Debug.Assert(false == isEnemy());
            TruckManager.Instance.GetTruckObject(truckType, list, delegate(GameObject truckObject) {
                if (this == null) return;
                initUserTruck(truckObject);
            });
        }
        else
        {
            Debug.Assert(_isEnemy == isEnemy());
            TruckManager.Instance.GetTruckObject(truckType, list, delegate(GameObject enemyTruck) {
                initOtherTruck(enemyTruck);
            });
        }
            
    }
        
    /// <summary>
    /// Places the delivered truck under root3d at the origin with its local rotation, then caches
    /// part references from TruckManager's registry for truckType rather than searching the model.
    /// Assigning chassisObject is what enables Update and LateUpdate.
    /// </summary>
    private void initUserTruck(GameObject truck)
    {
        truck.SetActive(true);
        if (root3d)
        {
            truck.transform.SetParent(root3d.transform, false);
        }
        truck.transform.localPosition = Vector3.zero;
        truck.transform.localRotation = Quaternion.Euler(270f, 0, 0);

        cameraController.cabinObject = TruckManager.GetTruckPartsRefs(truckType).cabin;

        Wheel_FL = TruckManager.GetTruckPartsRefs(truckType).wheels.frontLeft;
        Wheel_FR = TruckManager.GetTruckPartsRefs(truckType).wheels.frontRight;
        Wheel_RL = TruckManager.GetTruckPartsRefs(truckType).wheels.rearLeft;
        Wheel_RR = TruckManager.GetTruckPartsRefs(truckType).wheels.rearRight;
        Wheel2_RL = TruckManager.GetTruckPartsRefs(truckType).wheels.rear2Left;
        Wheel2_RR = TruckManager.GetTruckPartsRefs(truckType).wheels.rear2Right;
        accel_pivot = TruckManager.GetTruckPartsRefs(truckType).pivots.accel;
        steer_pivot = TruckManager.GetTruckPartsRefs(truckType).pivots.steer;
        drift_pivot = TruckManager.GetTruckPartsRefs(truckType).pivots.drift;
        roll_pivot = TruckManager.GetTruckPartsRefs(truckType).pivots.roll;

        initial_accel_pivot_localPosition = accel_pivot.transform.localPosition;

        accel_pivot_animator = accel_pivot.GetComponent<Animator>();

        chassisObject = truck;

        // The shader swap works on the chassis reference, so it must run after that reference is
        // available.
        if (useStandardDPShader)
        {
            TruckManager.ReplaceStandardWithDP(TruckManager.GetTruckPartsRefs(truckType).chassis, keepWindowOnDP);
        }else{
            TruckManager.RestoreStandardShaders(TruckManager.GetTruckPartsRefs(truckType).chassis);
        }

        if (root3d)
        {
            TruckManager.SetProbeAnchor(TruckManager.GetTruckPartsRefs(truckType).chassis, root3d);
        }
    }

    /// <summary>
    /// Id returned by AddEnemyNodes for this enemy; it stays -1 for the user truck.
    /// </summary>
    public int idOnSplineController = -1;

    /// <summary>
    /// Enemy parts are found by name anywhere in the model. The truck is parented under root3d only
    /// when root3d is set, and is then handed to the spline controller along with the current
    /// speed.
    /// </summary>
    private void initOtherTruck(GameObject truck)
    {
		truck.name = "EnemyTruck_" + gameObject.name;

        chassisObject = truck;

        Wheel_FL = chassisObject.findObject("Wheel_FL", true);
        Wheel_FR = chassisObject.findObject("Wheel_FR", true);
        Wheel_RL = chassisObject.findObject("Wheel_RL", true);
        Wheel_RR = chassisObject.findObject("Wheel_RR", true);

        Wheel2_RL = chassisObject.findObject("Wheel2_RL", true);
        Wheel2_RR = chassisObject.findObject("Wheel2_RR", true);


        accel_pivot = chassisObject.findObject("accel_pivot", true);
        steer_pivot = chassisObject.findObject("steer_pivot", true);
        drift_pivot = chassisObject.findObject("drift_pivot", true);
        roll_pivot = chassisObject.findObject("roll_pivot", true);


        initial_accel_pivot_localPosition = accel_pivot.transform.localPosition;

        accel_pivot_animator = accel_pivot.GetComponent<Animator>();

        if (useStandardDPShader)
        {
            TruckManager.ReplaceStandardWithDP(chassisObject,keepWindowOnDP);
        }else{
            TruckManager.RestoreStandardShaders(chassisObject);
        }

        if (root3d)
        {
            truck.transform.SetParent(root3d.transform, false);
            TruckManager.SetProbeAnchor(chassisObject, root3d);
        }

        idOnSplineController = splineController.AddEnemyNodes(truck);
        splineController.enemySpeed = speed;
    }

    public bool isLockInTurn() {
        return lock_in_turn;
    }

    /// <summary>
    /// Full-path hashes computed once and compared with fullPathHash, so the state names must
    /// include the layer prefix.
    /// </summary>
    private static int state_left = Animator.StringToHash("Base Layer.left_turn");
    private static int state_right = Animator.StringToHash("Base Layer.right_turn");
    private static int state_center = Animator.StringToHash("Base Layer.center_lane");

    /// <summary>
    /// Runs before LateUpdate each frame, so the lock and tickers set here take effect in the same
    /// frame's phase step.
    /// </summary>
    void Update()
    {
        if (chassisObject == null)
        {
            return;
        }

        AnimatorStateInfo info = accel_pivot_animator.GetCurrentAnimatorStateInfo(0);
        if (info.fullPathHash == state_left) {
            leftTurnSign = 1.0f;
        }else{
            leftTurnSign = -1.0f;
        }

        // A request is accepted from the center lane, or from a side lane only once the animator
        // is already in a turn state; accepting it sets both tickers to 1 so the phase clock
        // starts moving.
        if( turnThreshold > 0.9f || turnThreshold < -0.9f ){
            if( ! on_sidelane
                || (on_sidelane && (info.fullPathHash == state_right || info.fullPathHash == state_left))
            ){
                lock_in_turn = true;
                timeTicker = 1f;
                turnTimeTicker = 1f;
            }
        }else{
            // Without a lock and without a request the clock freezes, which parks the truck in
            // ReTurning after it arrives in a side lane.
            if( ! lock_in_turn ){
                timeTicker = 0f;
                turnTimeTicker = 0f;
            }
        }

        if(isEnemy())
        {
            splineController.enemySpeed = speed;
        }

        // Consumes the request, so each accepted request starts at most one lock.
        turnThreshold = 0f;
    }

    /// <summary>
    /// Two steps: until reached_sidelane it rolls in with the clock frozen (turnTimeTicker 0);
    /// after that it eases the roll out with the clock running again, using hermite from the phase
    /// easing.
    /// </summary>
    private void Turn_in(float turnin_roll, float turnout_roll, float hermite, float time_var)
    {
        if (!reached_sidelane)
        {
            float berp = DP_Mathfx.Berp(0f, 1f, Mathf.Clamp01(turnTime / turn_during_time));
            // With turnin_roll 6 and a positive sign, the roll starts at 6 degrees and moves
            // toward 6 - 2 = 4 as berp rises; a negative turnin_roll mirrors this.
            roll_pivot_localRotationEuler = Vector3.up * turnin_roll * leftTurnSign - Mathf.Sign(turnin_roll) * (Vector3.up * 2.0f * leftTurnSign * berp);
            turnTimeTicker = 0f;
        }
        else
        {
            roll_pivot_localRotationEuler = Vector3.up * turnout_roll * leftTurnSign * (1f - DP_Mathfx.Berp2(0f, 1f, hermite));
            turnTimeTicker = 1f;
        }
        // time_var is the phase speed, so in the attack Turn phase at speed 0.6 the roll-in
        // advances at 3.0 per second and ends after 0.2 seconds.
        turnTime += Time.deltaTime * time_var;
        if (turnTime > turn_during_time)
        {
            // Crossing the end sets turnTime back to 0, so the same timer counts again during the
            // roll-out.
            turnTime = 0f;
            reached_sidelane = true;
        }
    }

    /// <summary>
    /// Sideways lane offsets in world units: the drift range for enemies, and the near and far
    /// offsets passed to RunThruEnemy and used to derive fireOffsetX.
    /// </summary>
    private static float enemySideDriftRange = 1f;
    private static float nearOffsetX = 4.8f;
    private static float farOffsetX = 6.8f;

    /// <summary>
    /// About sin(25 degrees), roughly 0.4226; a steer dot product of this size maps to pi in the
    /// idle-turn sine.
    /// </summary>
    private static float max_dot = Vector3.Dot(Quaternion.AngleAxis(25f, Vector3.up) * Vector3.forward, Vector3.right);

    /// <summary>
    /// Steps the turn phase, triggers transition events, runs the fail action, the long roll and
    /// the bounce, then writes pivot rotations, spins the wheels and feeds the avatar's idle turn.
    /// </summary>
    void LateUpdate()
    {
        if (chassisObject == null)
        {
            return;
        }

        float speed_time_var = speed;
        // Enemies drift opposite to the turn sign: with leftTurnSign 1 the boundary is -1.
        float horizontal_boundary = -leftTurnSign * enemySideDriftRange;

        // With turnElapsedTime at 2.3, the condition is ReTurning and timeStamp is 0.3.
        condition = (TurnCondition)(int)Mathf.Floor(turnElapsedTime);
        var timeStamp = turnElapsedTime - (int)condition;
        float hermie = 0f;
        // Work-page mode picks a different easing for each phase; in other modes every phase uses
        // Hermite.
        if (workPageMode) {
            if (!fullAttackSequence) {
                if (condition == TurnCondition.TurnIn)
                {
                    hermie = DP_Mathfx.Coserp(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.Turn)
                {
                    hermie = DP_Mathfx.Sinerp(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.ReTurning)
                {
                    hermie = DP_Mathfx.Coserp(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.Return)
                {
                    hermie = DP_Mathfx.Coserp(0f, 1f, timeStamp);
                }
                else
                {
                    hermie = DP_Mathfx.Hermite(0f, 1f, timeStamp);
                }
            }
            else
            {//attack sequence
                // In full attack, TurnIn runs at twice the speed and Turn at five times the speed,
                // and the later phases run at normal speed.
                if (condition == TurnCondition.TurnIn)
                {
                    speed_time_var = speed * 2f;
                    hermie = DP_Mathfx.Coserp(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.Turn)
                {
                    speed_time_var = speed * 5f;
                    hermie = DP_Mathfx.Hermite(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.ReTurning)
                {
                    speed_time_var = speed * 1f;
                    hermie = DP_Mathfx.Sinerp(0f, 1f, timeStamp);
                }
                else if (condition == TurnCondition.Return)
                {
                    speed_time_var = speed * 1f;
                    hermie = DP_Mathfx.Sinerp(0f, 1f, timeStamp);
                }
                else
                {
                    hermie = DP_Mathfx.Hermite(0f, 1f, timeStamp);
                }
            }
        }
        else
        {
            hermie = DP_Mathfx.Hermite(0f, 1f, timeStamp);
        }


        // Combined blend value for the animator: ReTurning with an eased 0.3 gives 2.3, so both
        // blend trees see the phase and its progress as one number.
        float cont_local1 = hermie + (int) condition;
        float cont_local2 = 1f;

        // The clock moves only while both tickers are 1; at speed 0.6 a phase takes about 1.67
        // seconds.
        turnElapsedTime += Time.deltaTime * speed_time_var * turnTimeTicker * timeTicker;

        // On the TurnIn-to-Turn or ReTurning-to-Return frame, a successful user truck with
        // show_enemy moves enemies past, 1.5 units opposite to the turn sign.
        if (!isEnemy() && show_enemy && succeed )
        {
            if (
                prev_condition == TurnCondition.TurnIn && condition == TurnCondition.Turn
                ||
                prev_condition == TurnCondition.ReTurning && condition == TurnCondition.Return
            )
            {
                splineController.RunThruEnemy(leftTurnSign * -1.5f);
            }
        }

        // Shakes the work camera from a point on the steer pivot shifted by fireOffsetX and plays
        // the attack sound; in full attack only the TurnIn-to-Turn transition fires.
        if (workPageMode && wcv && (succeed||fullAttackSequence))
        {
            if (
                prev_condition == TurnCondition.TurnIn && condition == TurnCondition.Turn
                ||
                prev_condition == TurnCondition.ReTurning && condition == TurnCondition.Return && !fullAttackSequence
             )
            {
                Vector3 _pos = steer_pivot.transform.TransformPoint(fireOffsetX, -1f, 0.3f);
                wcv.StartVibration(_pos);
                attackSE.play();
            }
        }

        // Stored after both transition checks so each check sees the frame of the change only
        // once.
        prev_condition = condition;

        if (accel_pivot_animator && accel_pivot_animator.isInitialized)
        {
            accel_pivot_animator.SetFloat("LeftTurnBlend", cont_local1);
            accel_pivot_animator.SetFloat("RightTurnBlend", cont_local1);
        }
        switch (condition)
        {
            case TurnCondition.TurnIn:
                roll_pivot_localRotationEuler = Vector3.up * 6.0f * leftTurnSign * DP_Mathfx.Sinerp(0f, 1f, hermie);
                break;
            case TurnCondition.Turn:
                // The roll-in freezes the clock here until reached_sidelane is set.
                Turn_in(6f, 4f, hermie, speed_time_var);
                if(isEnemy())
                {
                    var accelLocalPos = initial_accel_pivot_localPosition;
                    // The enemy slides from its base x to the boundary as the phase eases: with
                    // boundary -1 and hermie 0.5, x is -0.5.
                    accelLocalPos.x = horizontal_boundary * hermie;
                    accel_pivot.transform.localPosition = accelLocalPos;
                }
                cont_local2 = -1f;
                break;
            case TurnCondition.ReTurning:
                // Arrival in the side lane: rolling stops, the clock snaps to exactly 2.0 and the
                // lock is released, so the clock freezes until a new request.
                if (reached_sidelane)
                {
                    reached_sidelane = false;
                    turnTime = 0f;
                    roll_pivot_localRotationEuler = Vector3.zero;
                    turnTimeTicker = 0f;
                    on_sidelane = true;
                    turnElapsedTime = (int)condition;
                    lock_in_turn = false;
                    if( fullAttackSequence ) {
                        // In full attack the sign is flipped and a request is posted at once, so
                        // the next Update starts the turn back. Update then sets leftTurnSign
                        // again from the animator.
                        leftTurnSign *= -1;
                        turnThreshold = leftTurnSign;
                    }
                }
                // A request taken while parked clears on_sidelane and restarts the clock, so the
                // next frames roll back the other way.
                if( on_sidelane ){
                    if( lock_in_turn ){
                        on_sidelane = false;
                        turnTimeTicker = 1f;
                    }
                }else{
                    roll_pivot_localRotationEuler = Vector3.up * -6.0f * leftTurnSign * DP_Mathfx.Sinerp(0f, 1f, hermie);
                }
                if(isEnemy())
                {
                    var accelLocalPos = initial_accel_pivot_localPosition;
                    // The enemy eases back from the boundary toward its base x.
                    accelLocalPos.x = horizontal_boundary - horizontal_boundary * hermie;
                    accel_pivot.transform.localPosition = accelLocalPos;
                }
                break;
            case TurnCondition.Return:
                Turn_in(-6f, -4f, hermie, speed_time_var);
                cont_local2 = -1f;
                if(isEnemy())
                {
                    accel_pivot.transform.localPosition = initial_accel_pivot_localPosition;
                }
                break;
            // End of the cycle: every timer and flag is cleared, the truck returns to its saved
            // position and the animator is told to head for the center lane.
            case TurnCondition.Reset:
                lock_in_turn = false;
                turnTime = 0f;
                reached_sidelane = false;
                roll_pivot_localRotationEuler = Vector3.zero;
                turnElapsedTime = 0f;
                turnTimeTicker = 0f;
                timeTicker = 0f;
                if(isEnemy())
                {
                    accel_pivot.transform.localPosition = initial_accel_pivot_localPosition;
                }

                accel_pivot_animator.SetBool("to_center_lane", true);
                accel_pivot_animator.SetBool("to_left_lane", false);
                accel_pivot_animator.SetBool("to_right_lane", false);

                break;
            // Covers clock values of 5 or more.
            default:
                turnElapsedTime = 0f;
                break;
        }

        // The first frame chooses a target and smoothing by mode and truck kind, and later frames
        // count toward the return. An enemy's target is not applied to its chassis.
        if( play_fail_action ) {
            if( in_fail_action ) {
                if( fullAttackSequence ) {
                    if( isEnemy() ){
                        target_localPosition = new Vector3(26f, 0f, -4f);
                        target_localPosition_smoothness = 1.5f;
                    } else {
                        target_localPosition = new Vector3(0f, 0f, -10f);
                        target_localPosition_smoothness = 0.2f;
                    }
                }else{
                    target_localPosition = new Vector3(0f, 0f, -6f);
                    target_localPosition_smoothness = 0.25f;
                }
                in_fail_action = false;
            }else{
                // The timer is scaled by speed: 0.7 units take about 1.17 seconds at speed 0.6,
                // and a full-attack user truck holds for 10 units.
                failActionElapsedTime += Time.deltaTime * speed_time_var;
                if( fullAttackSequence && !isEnemy() ) {
                    if(failActionElapsedTime>10f){
                        failActionElapsedTime = 0f;
                        play_fail_action = false;
                        target_localPosition = Vector3.zero;
                        target_localPosition_smoothness = 0.7f;
                    }
                }else
                if(failActionElapsedTime>0.7f){
                    failActionElapsedTime = 0f;
                    play_fail_action = false;
                    target_localPosition = Vector3.zero;
                    target_localPosition_smoothness = 0.7f;
                }
            }
        }
        // Only the user chassis eases toward the target; enemy trucks are placed by the spline
        // controller.
        if(!isEnemy()) {
            chassisObject.transform.localPosition = Vector3.SmoothDamp(chassisObject.transform.localPosition, target_localPosition, ref target_localPosition_velocity, target_localPosition_smoothness);
        }

        // A slow yaw wobble on the drift pivot: at elapsed 0 the sine term is 0, so the yaw is 1
        // degree.
        if (in_longTermRoll)
        {
            longTermRollElapsedTime += Time.deltaTime * speed_time_var;
            float elapsed = Mathf.Clamp01(longTermRollElapsedTime / longTermRollDuringTime);
            drift_pivot_localRotationEuler.y = 1f - 2f * Mathf.Sin(elapsed / 2f) * DP_Mathfx.Hermite2(0f, 1f, elapsed);

            if (longTermRollElapsedTime > longTermRollDuringTime)
            {
                longTermRollElapsedTime = 0f;
                in_longTermRoll = false;
            }
        }
        else
        {
            // While idle, each frame has an 80 percent chance of starting a new roll, so the
            // wobble restarts almost at once.
            if (UnityEngine.Random.Range(0.0f, 100.0f) > 20f) {
                in_longTermRoll = true;
            }
        }

        // Each frame has a 4 percent chance of starting a bounce. The bounce pitches the roll
        // pivot, with a random share of that pitch applied to its z rotation, pitches the drift
        // pivot and lifts the wheels, and every part decays as prog reaches 1.
        if (in_bouncing)
        {
            bounceElapsedTime += Time.deltaTime * speed_time_var;
            float prog = Mathf.Clamp01(bounceElapsedTime / bounceDuringTime);
            // The lag of a quarter duration (0.165 of 0.66) keeps prog_delay, and so the roll
            // pitch sine, at 0 at first.
            float prog_delay = Mathf.Clamp01((bounceElapsedTime - bounceDuringTime / 4f) / bounceDuringTime);
                
            roll_pivot_localRotationEuler.x = bouncingVolume * (-7.5f) * Mathf.Clamp01(1f - prog) * Mathf.Sin(prog_delay * Mathf.PI * spring_rate);
            drift_pivot_localRotationEuler.x = bouncingVolume * (-3.5f) * Mathf.Clamp01(1f - prog_delay) * Mathf.Sin(prog * Mathf.PI * spring_rate);
            roll_pivot_localRotationEuler.z = roll_pivot_localRotationEuler.x / 2f * UnityEngine.Random.Range(-1f, 1f);

            var _local_pos = drift_pivot.transform.localPosition;
            _local_pos.z = (-0.03f * Mathf.Sin(prog / 4f) * DP_Mathfx.Hermite2(0f, 1f, prog / 4f));
            drift_pivot.transform.localPosition = _local_pos;

            // The front wheels lag by 1/16 of the duration and the rear wheels by another 1/8, so
            // the bump travels from front to back.
            float prog_wheel_delay = bounceElapsedTime - bounceDuringTime / 16f;

            // Wheel positions are replaced with (0, 0, z) rather than offset, and they keep their
            // last value after the bounce ends.
            Wheel_FL.transform.localPosition =
                Wheel_FR.transform.localPosition =
            new Vector3(0f,0f,bouncingVolume * 1f * DP_Mathfx.Bounce(Mathf.Clamp01(prog_wheel_delay / bounceWheelDuringTime)));

            Wheel_RL.transform.localPosition =
                Wheel_RR.transform.localPosition =
            new Vector3(0f,0f,bouncingVolume * 1f * DP_Mathfx.Bounce(Mathf.Clamp01((prog_wheel_delay - bounceDuringTime / 8f) / bounceWheelDuringTime)));

            // The optional second rear axle copies the first rear axle's position, and later its
            // rotation.
            if (Wheel2_RL && Wheel2_RR) {
                Wheel2_RL.transform.localPosition =
                    Wheel2_RR.transform.localPosition =
                    Wheel_RL.transform.localPosition;
            }

            if (bounceElapsedTime > bounceDuringTime)
            {
                in_bouncing = false;
                bounceElapsedTime = 0f;
            }
        }
        else
        {
            if (UnityEngine.Random.Range(0.0f, 100.0f) > 96f)
            {
                in_bouncing = true;
                bouncingVolume = UnityEngine.Random.Range(0.01f, 0.05f) * max_bouncing;
                bounceElapsedTime = 0f;
            }
        }

        // The Euler values built above are applied once here, after turn, roll and bounce have all
        // written into them.
        roll_pivot.transform.localRotation = Quaternion.Euler(roll_pivot_localRotationEuler);
        drift_pivot.transform.localRotation = Quaternion.Euler(drift_pivot_localRotationEuler);


        // Rotate works in local space, so each wheel spins about its own x axis.
        Wheel_FL.transform.Rotate(Vector3.right * Time.deltaTime * wheelSpinDelta);
        Wheel_FR.transform.Rotate(Vector3.right * Time.deltaTime * wheelSpinDelta);
        Wheel_RL.transform.Rotate(Vector3.right * Time.deltaTime * wheelSpinDelta);
        Wheel_RR.transform.Rotate(Vector3.right * Time.deltaTime * wheelSpinDelta);

        if (Wheel2_RL && Wheel2_RR) {
            Wheel2_RL.transform.localRotation =
                Wheel2_RR.transform.localRotation =
                Wheel_RL.transform.localRotation;
        }

        // Both vectors are axis directions flattened onto the ground plane: the chassis's local x
        // axis and the steer pivot's local y axis.
        Vector3 avatarFoward = chassisObject.transform.TransformPoint(1.0f, 0, 0) - chassisObject.transform.position;
        avatarFoward.y = 0f;
        avatarFoward.Normalize();
        Vector3 steer_local = steer_pivot.transform.TransformPoint(0f, 1f, 0f) - steer_pivot.transform.position;
        steer_local.y = 0;
        steer_local.Normalize();

        // The dot product is divided by max_dot and multiplied by pi: a dot of about 0.211 gives
        // sin(pi/2) = 1, and a dot of about 0.4226 returns to 0.
        float sin_idle_turn = Mathf.Sin(Vector3.Dot(steer_local, avatarFoward) / max_dot * Mathf.PI);

        if (avatar_animator && avatar_animator.isActiveAndEnabled){
            // cont_local2 is -1 in the Turn and Return phases, which mirrors the avatar's lean
            // there.
            avatar_animator.SetFloat("idle_turnLR", sin_idle_turn * cont_local2);
        }
    }

    /// <summary>
    /// Starts the attack sequence as a coroutine on this component.
    /// </summary>
    public void Attack (int enemyId, bool won, float _attackWaitTime) {
        StartCoroutine(AttackCoroutine(enemyId,won,_attackWaitTime));
    }

    private IEnumerator AttackCoroutine (int enemyId, bool won, float _attackWaitTime) {
        yield return new WaitForSeconds(_attackWaitTime);
        // Waits until any turn in progress has released its lock, so the attack turn is not
        // dropped by Update.
        yield return new WaitUntil(()=> isLockInTurn()==!true);

        var _turnThreshold = 0f;
        var offsetX = 0f;
        // A side lane turns back toward center with the near offset. The center lane turns with
        // the far offset, using the stored threshold in full attack mode.
        if( GetLane()==LaneStatus.Right ) {
            _turnThreshold = 1f;
            offsetX = -nearOffsetX;
        }else
        if( GetLane()==LaneStatus.Left ) {
            _turnThreshold = -1f;
            offsetX = nearOffsetX;
        }else
        if( GetLane()==LaneStatus.Center ) {
            if( fullAttackSequence ) {
                _turnThreshold = attackThreshold;
            }else{
                // The integer Range returns -1, 0 or 1; 0 counts as the non-positive case, which
                // gives a right-lane turn and an offset of +6.8.
                _turnThreshold = UnityEngine.Random.Range(-1,2);
            }
            if( _turnThreshold > 0 ){
                offsetX = -farOffsetX;
            }else{
                offsetX = farOffsetX;
            }
        }

        // Full attack fixes the fire point at -4.8 times 0.25, which is -1.2; otherwise a center
        // turn with threshold 1 gives -6.8 times 0.25, which is -1.7.
        if( fullAttackSequence ) {
            fireOffsetX = -nearOffsetX*0.25f;
        }else{
            fireOffsetX = offsetX*0.25f;
        }

        var accel_pivot_animator = AccelPivotAnimator();

        var info = accel_pivot_animator.GetCurrentAnimatorStateInfo(0);
        // Clears leftover lane flags while the animator sits in center, before the new turn flag
        // is set.
        if( info.fullPathHash == state_center ){
            accel_pivot_animator.SetBool("to_center_lane", false);
            accel_pivot_animator.SetBool("to_left_lane", false);
            accel_pivot_animator.SetBool("to_right_lane", false);
        }
        if( won ){
            if( _turnThreshold > 0 ){
                turnThreshold = 1f;
                accel_pivot_animator.SetBool("to_center_lane", false);
                accel_pivot_animator.SetBool("to_left_lane", true);
                setSucceed( won, false );
            }else
            if( _turnThreshold <= 0 ){
                turnThreshold = -1f;
                accel_pivot_animator.SetBool("to_center_lane", false);
                accel_pivot_animator.SetBool("to_right_lane", true);
                // In full attack a right-lane turn is passed to setSucceed as a failure, which
                // starts the full-attack fail action.
                if( fullAttackSequence ) {
                    setSucceed( false, false );
                } else {
                    setSucceed( won, false );
                }
            }
        }else{
            // A lost attack only arms the fail action and halves the run-through offset, so 4.8
            // becomes 2.4.
            setSucceed( won, false );
            offsetX *= 0.5f;
       }

        // Full attack mode skips the run-through here.
        if( !fullAttackSequence ) {
            splineController.RunThruEnemy(offsetX, enemyId, won);
        }
    }

    public void SetFullAttackMode(bool flag) {
        fullAttackSequence = flag;
    }

    public bool IsFullAttackMode() {
        return fullAttackSequence;
    }

    /// <summary>
    /// From a side lane, this requests a turn back toward center marked as success. It then
    /// switches on full attack mode and stores the direction that AttackCoroutine uses from the
    /// center lane.
    /// </summary>
    public void ReturnToCenterLaneAndSetAttackThreshold( int enemyId, bool won, float _attackThreshold) {
        var accel_pivot_animator = AccelPivotAnimator();
        if( GetLane()==LaneStatus.Right ) {
            turnThreshold = 1f;
            accel_pivot_animator.SetBool("to_center_lane", false);
            accel_pivot_animator.SetBool("to_left_lane", true);
            setSucceed( true, false );
        } else

        if( GetLane()==LaneStatus.Left ) {
            turnThreshold = -1f;
            accel_pivot_animator.SetBool("to_center_lane", false);
            accel_pivot_animator.SetBool("to_right_lane", true);
            setSucceed( true, false );
        }
        var info = accel_pivot_animator.GetCurrentAnimatorStateInfo(0);
        if( info.fullPathHash == state_center ){
            accel_pivot_animator.SetBool("to_center_lane", false);
            accel_pivot_animator.SetBool("to_left_lane", false);
            accel_pivot_animator.SetBool("to_right_lane", false);
        }
        SetFullAttackMode(true);
        attackThreshold = _attackThreshold;
    }

    /// <summary>
    /// Waits for the truck build to finish, then mounts the avatar on the truck's avatar pivot.
    /// </summary>
    public void setAvatar(GameObject avatar) {
        StartCoroutine(_setAvatar(avatar));
    }

    IEnumerator _setAvatar(GameObject avatar) {
        // Polls once per frame, because the avatar pivot comes from the registry only after the
        // build reaches Ready.
        while( TruckManager.GetBuildStatus(truckType) != TruckManager.TruckBuildStatus.Ready ) {
            yield return null;
        }
        avatarObject = avatar;

        GameObject avatar_pivot = TruckManager.GetTruckPartsRefs(truckType).pivots.avatar;

        // The avatar sits at the pivot's origin with a local rotation of Euler(90, 0, 0); its
        // animator drives the idle_turnLR value set in LateUpdate.
        avatarObject.transform.parent = avatar_pivot.transform;
        avatarObject.transform.localPosition = Vector3.zero;
        avatarObject.transform.localRotation = Quaternion.Euler(90, 0, 0);

        avatar_animator = avatarObject.GetComponent<Animator>();
        avatar.SetActive(true);
        avatar_pivot.SetActive(true);
        avatar_animator.Play("drive");

        // Gives the camera the avatar's head bone.
        cameraController.avatarHeadObject = avatarObject.findObject("ORG-head", true);
    }

    /// <summary>
    /// Looks up the vibration component again, so listeners can be added before initialize has run.
    /// </summary>
    public void AddOnStartVibrationListeners (Action listener) {
        wcv = GetComponent<DP_WorkCamVibration>();

        if (wcv != null)
        {
            wcv.AddOnStartVibrationListeners(listener);
        }
    }

    //for truck fire position
    public float fireOffsetX = 0f;
}
