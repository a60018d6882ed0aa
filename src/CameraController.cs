/*
 * Drives a two-level camera rig each frame: this object is a stand that eases toward a position
 * chosen by the follow mode, and camObject eases toward a local offset from it. The stand also
 * swings toward random orbit angles, and in some modes it shakes slightly. The SetFollowType
 * methods switch the mode and clear all smoothing velocities. LateUpdate then picks the targets
 * for that mode and applies SmoothDamp to position, camera offset and angles. Update re-rolls the
 * shake offset, and LateUpdate adds it or clears it, depending on the mode.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	// Public
	public GameObject camObject;
	public Camera cam;
    public GameObject avatarHeadObject;
	public GameObject cabinObject;

	/// <summary>
	/// Chooses which branch of LateUpdate sets the targets. It is changed through the SetFollowType
	/// methods, so the velocities get reset along with it.
	/// </summary>
	public DP_camera_follow_type followType;
    /// <summary>
    /// Only read in free mode. It gives a closer camera with no shake and a narrower orbit, and it
    /// stops the random zoom.
    /// </summary>
    public bool workPageMode = false;

	// Private
	float camstandTargetSmoothTime = 1f;
	/// <summary>
	/// Smooth time for camObject's local offset. Modes that don't set it keep whatever value the
	/// last mode left.
	/// </summary>
	float camTrackupSmoothTime = 0.6f;
	float orbitSmoothTime = 2f;

	/// <summary>
	/// Angular velocity per axis for the three SmoothDampAngle calls. Its y part also decides when
	/// a new orbit target is rolled.
	/// </summary>
	Vector3 orbitVelocity = Vector3.zero;

	/// <summary>
	/// The current smoothed orbit angles that are applied to the stand's local rotation.
	/// </summary>
	Vector3 camstandTargetEulerAngle = Vector3.zero;

    /// <summary>
    /// Random orbit angles the stand eases toward. A new set is rolled only once the yaw motion has
    /// nearly stopped.
    /// </summary>
    Vector3 targetOrbitEuler = Vector3.zero;
    Vector3 camstandTargetVelocity = Vector3.zero;
    Vector3 camTargetVelocity = Vector3.zero;

    /// <summary>
    /// Per-axis shake of up to ±0.1, added to the stand's target position.
    /// </summary>
    Vector3 turbulencePos = Vector3.zero;

    // Use this for initialization
    void Awake () {
    }

	// Update is called once per frame
	void Update () {
        // Random.Range(0, 100) is above 0.05 in about 99.95% of calls, so the shake offset is
        // re-rolled on nearly every frame.
        if(Random.Range(0f, 100f) > 0.05f)
        {
            turbulencePos = new Vector3(
                            Random.Range(-0.1f, 0.1f),
                            Random.Range(-0.1f, 0.1f),
                            Random.Range(-0.1f, 0.1f) );
        }
    }

    /// <summary>
    /// カメラ字移動のトランスの初期初速度を0にする.
    /// </summary>
	public void ResetTransitionVelocity(){
        // Zeroes all three SmoothDamp velocities, so the first frame in a new mode starts from
        // rest instead of carrying speed from the old mode.
        camstandTargetVelocity = camTargetVelocity = orbitVelocity = Vector3.zero;
    }

    /// <summary>
    /// カメラのフリーモード.
    /// </summary>
	public void SetFollowTypeFree () {
		followType = DP_camera_follow_type.free;
        ResetTransitionVelocity();
    }

    /// <summary>
    /// アバター追跡に遷移する.
    /// </summary>
	public void SetFollowTypeAvatar () {
		followType = DP_camera_follow_type.avatar;
        ResetTransitionVelocity();
	}

    /// <summary>
    /// 鳥目カメラに変更する.
    /// </summary>
	public void SetFollowTypeBirdView () {
		followType = DP_camera_follow_type.birdview;
        ResetTransitionVelocity();
    }

    /// <summary>
    /// ボス戦カメラに変更する.
    /// </summary>
	public void SetFollowTypeBossBattle () {
		followType = DP_camera_follow_type.bossbattle;
        ResetTransitionVelocity();
    }

    /// <summary>
    /// 追跡しない.
    /// </summary>
	public void SetFollowTypeNoFollow () {
		followType = DP_camera_follow_type.no_follow;
        ResetTransitionVelocity();
    }

    // Update内でカメラ系は回して欲しい
    void LateUpdate () {
        // Defaults to the current position, so the stand holds still when no branch below matches
        // or its target object is null.
        var nextCamstandTargetPosition  = transform.position;
        var nextCamTargetLocalPosition = new Vector3(8f, 10f, 7f);

        if (followType == DP_camera_follow_type.free) {
            if (cabinObject != null) {
                if (workPageMode) {
                    // TransformPoint treats the offset as cabin-local, so the stand turns and
                    // moves with the cabin.
                    nextCamstandTargetPosition = cabinObject.transform.TransformPoint( new Vector3( 0f, 2.5f, 1.3f) );

                    nextCamTargetLocalPosition = new Vector3( 0f, 0f, 9f);

                    turbulencePos = Vector3.zero;

                    camstandTargetSmoothTime = 0.1f;
                } else {
                    nextCamstandTargetPosition = cabinObject.transform.TransformPoint( new Vector3( 0f, 2.5f, 1.3f) );

                    nextCamTargetLocalPosition = new Vector3( 0f, 0f, 8f);

                    camstandTargetSmoothTime = 0.3f;
                    camTrackupSmoothTime = 1f;
                }
                orbitSmoothTime = 2.5f;
                // The stand's velocity is cleared every frame before SmoothDamp, so each frame's
                // step starts from zero speed.
                camstandTargetVelocity = Vector3.zero;
            }
        }
        else if (followType == DP_camera_follow_type.avatar) {
            if (avatarHeadObject != null) {
                nextCamstandTargetPosition = avatarHeadObject.transform.TransformPoint( new Vector3( 0f, 0f , 0f) );

                // Update runs before LateUpdate, so clearing the shake here removes it from this
                // mode, even though Update re-rolls it.
                turbulencePos = Vector3.zero;

                nextCamTargetLocalPosition = new Vector3( 0f, 0f, 0.3f);
                
                camstandTargetSmoothTime = 0.1f;
                orbitSmoothTime = 0.3f;
                camstandTargetVelocity = Vector3.zero;

                camTrackupSmoothTime = 0.3f;
            }
        }
        else if (followType == DP_camera_follow_type.birdview) {
            if (cabinObject != null) {
                nextCamstandTargetPosition = cabinObject.transform.TransformPoint( new Vector3( 0f , 2f, 0.4f) );

                nextCamTargetLocalPosition = new Vector3( 0, 0, 18.5f);

                camstandTargetSmoothTime = 2f;
                orbitSmoothTime = 2.5f;
                camstandTargetVelocity = Vector3.zero;
            }
        }
		else if (followType == DP_camera_follow_type.bossbattle) {
			if ( avatarHeadObject != null) {
                // Unlike the other modes, this offset is in world space, so it stays 2.5 units
                // along −x however the head is turned.
                nextCamstandTargetPosition = avatarHeadObject.transform.position + new Vector3( -2.5f, 0f, 0f);

                turbulencePos = Vector3.zero;

                nextCamTargetLocalPosition = new Vector3( 0, 0.25f, 7f);

                camstandTargetSmoothTime = 0.3f;
                camTrackupSmoothTime = 1.5f;
                orbitSmoothTime = 0.5f;
                camstandTargetVelocity = Vector3.zero;
            }
		}
        else if (followType == DP_camera_follow_type.no_follow) {
            if(cabinObject != null){
				nextCamstandTargetPosition = cabinObject.transform.position;
                nextCamstandTargetPosition.z = 0f; // カメラのマトリクスがめり込む対策
    
                nextCamTargetLocalPosition = new Vector3(0f, 0f, 8f);

				camstandTargetSmoothTime = 2.5f;
                camTrackupSmoothTime = 2.5f;
                orbitSmoothTime = 2.5f;
				camstandTargetVelocity = Vector3.zero;
            }
		}

        // Added after the mode is chosen, so only modes that did not clear turbulencePos this
        // frame shake.
        nextCamstandTargetPosition += turbulencePos;

        transform.position = Vector3.SmoothDamp( transform.position, nextCamstandTargetPosition, ref camstandTargetVelocity, camstandTargetSmoothTime);

        {
            // A new orbit target is drawn only when the yaw speed is under 2 degrees per second,
            // so each swing mostly settles before the next one starts. No-follow mode has no
            // branch, so it keeps its last target.
            if (Mathf.Abs(orbitVelocity.y) < 2.0f)
            {
                if (followType == DP_camera_follow_type.free)
                {
                    if (workPageMode)
                    {
                        targetOrbitEuler = new Vector3(Random.Range(4f, 8f), Random.Range(-40f, 40f), Random.Range(-10f, 10f));
                    }
                    else
                    {
                        targetOrbitEuler = new Vector3(Random.Range(4f, 8f), Random.Range(-60f, 60f), Random.Range(-5f, 5f));
                    }
                }
                else if (followType == DP_camera_follow_type.avatar)
                {
                    targetOrbitEuler = new Vector3(Random.Range(2f, 4f), Random.Range(-1f, 1f), Random.Range(-2f, 2f));
                }
                else if (followType == DP_camera_follow_type.bossbattle)
                {
                    targetOrbitEuler = new Vector3(Random.Range(2f, 4f), Random.Range(-8f, 8f), Random.Range(-10f, 10f));
                }
                else if(followType == DP_camera_follow_type.birdview)
                {
                    targetOrbitEuler = new Vector3(
                        Random.Range(-40f, -60f),
                        Random.Range(-60f, 60f),
                        Random.Range(-5f, 5f)
                    );
				}
            }

            // The random zoom lasts only for the frame it is drawn. The next frame starts again
            // from the mode's fixed z, so a new distance is picked each time the dolly's z speed
            // drops below the threshold.
            if(followType != DP_camera_follow_type.avatar){
                if(followType == DP_camera_follow_type.birdview){
				    if(Mathf.Abs(camTargetVelocity.z) < 0.01f){
				        nextCamTargetLocalPosition.z = Random.Range(15f, 30f);
				    }
                }else if(followType == DP_camera_follow_type.bossbattle){
                    if(Mathf.Abs(camTargetVelocity.z) < 0.01f){
                        nextCamTargetLocalPosition.z = Random.Range(3f, 10f);
                    }
                }

                if (followType == DP_camera_follow_type.free)
                { 
                    if (!workPageMode && Mathf.Abs(camTargetVelocity.z) < 0.005f)
                    {
                        nextCamTargetLocalPosition.z = Random.Range(5f, 30f);
                    }
                }
            }
        }

        // Eases camObject's local position toward the offset, using its own velocity and the
        // mode's track-up smooth time.
        camObject.transform.localPosition = Vector3.SmoothDamp( camObject.transform.localPosition, nextCamTargetLocalPosition, ref camTargetVelocity, camTrackupSmoothTime );

        // SmoothDampAngle wraps at 360 degrees, so easing from 350 toward 10 takes the short
        // 20-degree path.
        camstandTargetEulerAngle.x = Mathf.SmoothDampAngle( camstandTargetEulerAngle.x, targetOrbitEuler.x, ref orbitVelocity.x, orbitSmoothTime );
        camstandTargetEulerAngle.y = Mathf.SmoothDampAngle( camstandTargetEulerAngle.y, targetOrbitEuler.y, ref orbitVelocity.y, orbitSmoothTime );
        camstandTargetEulerAngle.z = Mathf.SmoothDampAngle( camstandTargetEulerAngle.z, targetOrbitEuler.z, ref orbitVelocity.z, orbitSmoothTime );
        transform.localRotation = Quaternion.Euler( camstandTargetEulerAngle.x, camstandTargetEulerAngle.y, camstandTargetEulerAngle.z);
	}
}
