/*
 * Runs the my-page 3D scene: every frame it first updates a left/right alert, then acts on any
 * pending flick. A left or right flick sets the user truck's lane animation and turn threshold,
 * plays a delayed sound and may try for a reward. An up or down flick switches the camera mode
 * instead. The public flickDirection is read and reset to None once handled, so each flick value
 * acts once. Setup code passes server parts and avatar data in through setTruckPartsInfo and
 * setAvatarPartsInfo. A flick toward the shown alert may take the first entry of flickIncentives
 * and report it to the server.
 */
using System;
using UnityEngine;
using game.common;
using game.common.window;
using System.Collections;
using System.Collections.Generic;



public class Mypage3D : MonoBehaviour
{
    /// <summary>
    /// Base alert interval in seconds. Each frame it is multiplied by a fresh random factor in 0.5
    /// to 1.0, so a new alert is picked once idle time passes a value between 4 and 8 seconds.
    /// </summary>
    private readonly float alertIntervalTime = 8.0f;
    /// <summary>
    /// Pending flick; UpdateFlickEffect handles it on the next frame and sets it back to None.
    /// </summary>
    public FlickEventArgs.Direction4 flickDirection = FlickEventArgs.Direction4.None;

	[SerializeField]
	private BiyakuEffect biyakuEffect;
	[SerializeField]
	private EngineHeatController engineHeatController;

    // alert用
	[SerializeField]
	private GameObject leftAlert;
	[SerializeField]
	private GameObject rightAlert;

    /// <summary>
    /// Counts up every frame between alert picks, even when no alert is active; at 3 seconds it
    /// clears the alert and hides both objects.
    /// </summary>
    private float alertElapsedTime = 0f;
    /// <summary>
    /// Idle time; it grows only while no alert is active, the truck is not locked in a turn and
    /// incentives remain.
    /// </summary>
    private float alertIntervalElapsedTime = 0f;
    private enum AlertType{
        None,
        Left,
        Right,
    }
    private AlertType alertActive = AlertType.None;

    /// <summary>
    /// Full-path hash of the pivot animator's center lane state, compared with fullPathHash to see
    /// that the truck is back in the center.
    /// </summary>
    private static int state_center = Animator.StringToHash("Base Layer.center_lane");

    void Update()
    {
        // Alert runs first, so the flick check reads this frame's alert visibility.
        UpdateAlert();
        UpdateFlickEffect();
    }

    void Start()
    {
    
    }


	[SerializeField]
	private EnvController userEnvController;
	[SerializeField]
	private CameraController userCameraController;
	[SerializeField]
	private TruckController userTruckController;
	[SerializeField]
	private TruckController enemyTruckController;
	[SerializeField]
	private AvatarManager.AvatarParts avatarParts;

	public void setTruckPartsInfo(PartsInfoList info, Action<GameObject, Action> onUserTruckCreatedCallback = null)
	{
		// Both trucks are built from the same parts list; only the user truck gets the creation
		// callback.
		userTruckController.initialize(info, onUserTruckCreatedCallback);
		enemyTruckController.initialize(info, null);
	}

	public void setAvatarPartsInfo(AvatarPartsInfoList info)
	{
		// The avatar arrives asynchronously; it is activated and attached to the user truck only
		// inside the callback.
		AvatarManager.Instance.GetAvatarObject(AvatarManager.AvatarType.UserAvatar, info, (avatar) => {
			avatar.SetActive(true);
			userTruckController.setAvatar(avatar);
		});
	}

	[SerializeField]
	private SEData flickSe;

	/// <summary>
	/// Reward queue. GetBiyaku takes from the front, and alerts are shown only while the list is
	/// non-empty.
	/// </summary>
	public List<mypageApi.flickInsentiveInfo> flickIncentives;

    private void UpdateAlert()
    {
        // alert切り替え
        if (alertIntervalElapsedTime >  alertIntervalTime * UnityEngine.Random.Range( 0.5f, 1.0f)){
            if (userTruckController.GetLane() == TruckController.LaneStatus.Center){
                // A 50/50 pick between left and right.
                if (UnityEngine.Random.Range(0f, 1f) > 0.5f ) {
                    alertActive = AlertType.Left;
                }
                else{
                    alertActive = AlertType.Right;
                }
            }
            else if (userTruckController.GetLane() == TruckController.LaneStatus.Left) {
                alertActive = AlertType.Left;
            }
            else {
                alertActive = AlertType.Right;
            }

            // Both timers restart, so the new alert is shown for up to 3 seconds.
            alertIntervalElapsedTime = 0f;
            alertElapsedTime = 0f;
        }
        else{
            alertElapsedTime += Time.deltaTime;
        }

        if (alertElapsedTime > 3.0f){
            alertActive = AlertType.None;
            alertElapsedTime = 0f;
            leftAlert.SetActive(false);
            rightAlert.SetActive(false);
        }

        // alert表示
        if(!userTruckController.isLockInTurn() && flickIncentives != null && flickIncentives.Count > 0){
            if (alertActive == AlertType.Left){
                leftAlert.SetActive(true);
            }
            else if (alertActive == AlertType.Right){
                rightAlert.SetActive(true);
            }
            else{
                alertIntervalElapsedTime += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Returns early while the truck parts or pivot animator are missing, leaving flickDirection
    /// pending until they exist.
    /// </summary>
    private void UpdateFlickEffect()
    {
        TruckManager.TruckParts kTruckParts = TruckManager.GetTruckPartsRefs(TruckManager.TruckType.UserTruck);
        if (kTruckParts == null){
            return;
        }
        
        Animator kPivotAnimator = kTruckParts.accelPivotAnimator;
        if (kPivotAnimator == null){
            return;
        }

        // フリック成功後にcenter_laneに戻る
        if(kPivotAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash == state_center){
            kPivotAnimator.SetBool("to_center_lane", false);
            kPivotAnimator.SetBool("to_left_lane", false);
            kPivotAnimator.SetBool("to_right_lane", false);
        }

        // 右フリック
        if (flickDirection == FlickEventArgs.Direction4.Right)
        {
            // The sign of turnThreshold gives the turn side: +1 for this branch and -1 for the
            // left flick.
            userTruckController.turnThreshold = 1.0f;

            kPivotAnimator.SetBool("to_center_lane", false);
            kPivotAnimator.SetBool("to_left_lane", true);

            // The coroutine is started by name; it waits 0.5 seconds before playing the sound.
            StartCoroutine("flickSECall");

            // With no alert shown, the flick counts as a success with the second flag false. With
            // an alert shown, it succeeds only when the flick matches the visible side, and only
            // then is GetBiyaku called.
            if (!leftAlert.activeSelf && !rightAlert.activeSelf){
                userTruckController.setSucceed(true, false);
            }
            else
            {
                userTruckController.setSucceed(rightAlert.activeSelf, true);

                if (rightAlert.activeSelf){
                    GetBiyaku();
                }
            }

            flickDirection = FlickEventArgs.Direction4.None;
            Debug.Log("flick.Right");
        }
        // 左フリック
        else if (flickDirection == FlickEventArgs.Direction4.Left)
        {
            userTruckController.turnThreshold = -1.0f;

            kPivotAnimator.SetBool("to_center_lane", false);
            kPivotAnimator.SetBool("to_right_lane",  true);

            StartCoroutine("flickSECall");

            if (!leftAlert.activeSelf && !rightAlert.activeSelf)
            {
                userTruckController.setSucceed(true, false);
            }
            else
            {
                userTruckController.setSucceed(leftAlert.activeSelf, true);

                if (leftAlert.activeSelf){
                    GetBiyaku();
                }
            }

            flickDirection = FlickEventArgs.Direction4.None;
            Debug.Log("flick.Left");
        }
        // 上フリック
        else if (flickDirection == FlickEventArgs.Direction4.Up)
        {
            // An up flick switches to bird view; the transition velocity is reset so the camera
            // change starts fresh.
            userCameraController.SetFollowTypeBirdView();
            userCameraController.ResetTransitionVelocity();
            flickDirection = FlickEventArgs.Direction4.None;
            Debug.Log("flick.Up");
        }
        // 下フリック
        else if (flickDirection == FlickEventArgs.Direction4.Down)
        {
            userCameraController.SetFollowTypeFree();
            userCameraController.ResetTransitionVelocity();
            flickDirection = FlickEventArgs.Direction4.None;
            Debug.Log("flick.Down");
        }
    }

    /// <summary>
    /// Sets engine heat even when no incentive is left, then rolls 0 to 100 against the first
    /// entry's percentageSuccess. For example, with percentageSuccess 30, a roll of 42.5 returns
    /// and keeps the entry for a later flick, while a roll of 12 removes it, shows its message and
    /// applies it on the server.
    /// </summary>
    private void GetBiyaku(){
		engineHeatController.SetHeat (true);

        // フリック成功でなんか貰えるやつ

		if (flickIncentives.Count <= 0) {
			return;
		}

		// ビヤク発表会で失敗する確率を見る
		mypageApi.flickInsentiveInfo insentive = flickIncentives[0];
		float rand = UnityEngine.Random.Range (0.0f, 100.0f);
		if (rand > insentive.percentageSuccess) {
			return;
		}
		// The entry is removed and shown before the server replies, so the display does not wait
		// on the response.
		flickIncentives.RemoveAt (0);

		// ビヤク発表会表示
		biyakuEffect.ShowBiyaku(insentive.message);

		mypageApi.applyFlickInsentive(this, insentive.id, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<mypageApi._applyFlickInsentiveResponseBody> result) => {
			// A reply other than "OK" is only logged.
			if (result.result.body.result != "OK"){
				Debug.Log("applyInsentive: " + result.result.body.result);
			}
		});
    }

    IEnumerator flickSECall()
    {
        // Delay before playing the flick sound.
        yield return new WaitForSeconds(0.5f);
        flickSe.play();
    }
}
