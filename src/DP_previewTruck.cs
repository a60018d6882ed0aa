/*
 * Loads the scene prefab, finds the light, camera and alert UI by name, and runs two
 * truck-creation coroutines one after the other before collecting seven bones under the road root.
 * Start is a coroutine, so the bone lookups wait until both trucks finish. Other methods turn
 * inspector flags into camera follow modes and scenery visibility, rescale a camera viewport to
 * the device aspect ratio, and apply one of two tuning presets to the truck controller.
 * findObject, a recursive depth-first name search, does every child lookup here.
 */
using UnityEngine;
using System.Collections;




public class DP_previewTruck : MonoBehaviour {

    public bool nagasu;

    //global options
    public GameObject chassis;
    public GameObject cabin;
    public GameObject andon;
    public GameObject fbumper;
    public GameObject sbumper;
    public GameObject mirrorstay;
    public GameObject visor;
    public GameObject hako;
    public Texture hakoe;
    [Space(16)]
    public GameObject bg; 
    private DP_splineController splineController;
	public GameObject eelRoadRoot;
	private GameObject eel_road_bone1;
	private GameObject eel_road_bone2;
	private GameObject eel_road_bone3;
	private GameObject eel_road_bone4;
	private GameObject eel_road_bone5;
	private GameObject eel_road_bone6;
	private GameObject eel_road_bone7;
	public GameObject buildings_right;
	public GameObject buildings_left;
	public GameObject trees_right;
	public GameObject trees_left;
	public GameObject roadLights;
	public GameObject sutadon_tunnel;
    [Space(16)]
    public GameObject uiAlerts;
    private GameObject leftAlert;
    private GameObject rightAlert;
    private int alertActive;
    private float alertElapsedTime;
    private float alertIntervalElapsedTime;
    private float alertIntervalTime = 8f;



    private GameObject sceneObject;
    private GameObject sceneDirLight;
    private GameObject cameraObject;
    private GameObject camstandObject;
    private GameObject truckObject;
    private TruckController truckController;
    private CameraController cameraFollow;
    /// <summary>
    /// Start overwrites this with the camera's scene position before any truck is created.
    /// </summary>
    private Vector3 initialCameraLocalPosition = new Vector3(0f, 0f, 0f);

    //inspector UI
    public bool show_buills_L;
    public bool show_buills_R;
    public bool show_trees_L;
    public bool show_trees_R;
    public bool show_sutadon;
    public bool cam_avatar;
    public bool cam_front;
    public bool bloom_on = true;
    public bool show_road_lights = true;
    public bool change_avatar;
    public FlickEventArgs.Direction4 flickDirection = FlickEventArgs.Direction4.None;



	//Global objects for truck animation
	private GameObject chassisObject;
    Animator accel_pivot_animator;
    /// <summary>
    /// These full-path hashes are computed once for the class, so animator state checks can compare
    /// ints instead of strings.
    /// </summary>
    private static int state_center = Animator.StringToHash("Base Layer.center_lane");
    private static int state_left = Animator.StringToHash("Base Layer.left_turn");
    private static int state_right = Animator.StringToHash("Base Layer.right_turn");

    // Use this for initialization
    IEnumerator Start () {

        //initialize
        sceneObject = Instantiate (Resources.Load ("YD_scene"), Vector3.zero, Quaternion.identity) as GameObject;
        sceneDirLight = GameObject.Find("DP_dirLight");
        cameraObject = GameObject.Find ("Camera");
        // The container stays active while both child alerts start hidden, so either alert can
        // later be shown on its own.
        uiAlerts.SetActive(true);
        leftAlert = findObject(uiAlerts, "left", true);
        rightAlert = findObject(uiAlerts, "right", true);
        // If no descendant is named exactly left, findObject returned null and this call throws.
        leftAlert.SetActive(false);
        rightAlert.SetActive(false);
        initialCameraLocalPosition = cameraObject.transform.localPosition;

		

        cameraObject.SetActive(true);
        splineController = bg.GetComponent<DP_splineController>();
        // Yielding on StartCoroutine waits for each truck coroutine to finish, so the main truck
        // is built before the second one.
        yield return StartCoroutine(createNewTruck(true, chassis, cabin, andon, fbumper, sbumper, mirrorstay, visor, hako, hakoe));
        yield return StartCoroutine(createNewTruck(false, chassis, cabin, andon, fbumper, sbumper, mirrorstay, visor, hako, hakoe));

        // retrieve eel road bones
        eel_road_bone1 = findObject (eelRoadRoot, "Bone1", true);
        eel_road_bone2 = findObject (eelRoadRoot, "Bone2", true);
        eel_road_bone3 = findObject (eelRoadRoot, "Bone3", true);
        eel_road_bone4 = findObject (eelRoadRoot, "Bone4", true);
        eel_road_bone5 = findObject (eelRoadRoot, "Bone5", true);
        eel_road_bone6 = findObject (eelRoadRoot, "Bone6", true);
        eel_road_bone7 = findObject (eelRoadRoot, "Bone7", true);
    }

    void setCameraFollowType()
    {
        //UI boolean merges component feature
        if (!cameraFollow)
        {
            return;
        }

        // When both flags are set the avatar mode wins, and clearing the other flag keeps the two
        // toggles exclusive.
        if (cam_avatar)
        {
            cam_front = false;
            cameraFollow.followType = DP_camera_follow_type.avatar;
        }
        else if (cam_front)
        {
            cam_avatar = false;
            cameraFollow.followType = DP_camera_follow_type.birdview;
        }
        else
        {
            cameraFollow.followType = DP_camera_follow_type.free;
        }
    }

    void setDisplayBG()
    {
        // The tunnel overrides the rest: with show_sutadon true every other group is hidden,
        // whatever its own flag says.
        sutadon_tunnel.SetActive(show_sutadon);
        buildings_right.SetActive(show_buills_L && !show_sutadon);
        buildings_left.SetActive(show_buills_R && !show_sutadon);
        trees_right.SetActive(show_trees_L && !show_sutadon);
        trees_left.SetActive(show_trees_R && !show_sutadon);
        roadLights.SetActive(show_road_lights && !show_sutadon);
    }

    Rect setCameraRect(Camera cam, float width, float height)
    {
        /* recalc camera rect */
        Rect rect = new Rect(0f, 0.27f, 1f, 0.56f);

        // Example: a 1080x1920 layout on a 1080x2400 screen gives ratios 1.78 and 2.22, so
        // adjustRatio is 1.25; y becomes 0.5 - 0.23/1.25 = 0.316 and height 0.56/1.25 = 0.448. A
        // zero width divides by zero.
        float vertical_camRatio = height / width;
        float device_camRatio = (float)Screen.height / (float)Screen.width;
        float adjustRatio = device_camRatio / vertical_camRatio;
        float yAbove = 0.5f - rect.y;
        float yAboveAdjusted = yAbove / adjustRatio;
        rect.y = 0.5f - yAboveAdjusted;
        rect.height = rect.height / adjustRatio;

        return rect;
    }

    /// <summary>
    /// Checks obj itself before its children, so the first pre-order match wins. Exact mode needs
    /// CompareTo to return zero; otherwise a substring match is enough. Returns null when nothing
    /// matches, and a null obj throws.
    /// </summary>
    public static GameObject findObject(GameObject obj, string name, bool exactMatch = true)
    {
        if (exactMatch)
        {
            if (obj.name.CompareTo(name) == 0)
            {
                return obj;
            }
        }
        else
        {
            if (obj.name.Contains(name))
            {
                return obj;
            }
        }

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform child = obj.transform.GetChild(i);
            GameObject ret = findObject(child.gameObject, name, exactMatch);
            if (ret != null)
            {
                return ret;
            }
        }

        return null;
    }



    public void setTruckControllerParamFor(int type)
    {
        // Type 0 gives lower bounce and speed with a stiffer spring. Any value other than 0 or 1
        // leaves the controller unchanged.
        switch (type)
        {
            case 0:
                truckController.max_bouncing = .9f;//0.9
                truckController.speed = .6f;//0.6
                truckController.turn_during_time = .6f;//.6
                truckController.spring_rate = 9f;//9f -> hardness
                break;

			case 1:
                truckController.max_bouncing = 1.0f;//1.0
                truckController.speed = 1.0f;//1.0
                truckController.turn_during_time = .6f;//.6
                truckController.spring_rate = 5.2f;//5.2
                break;
        }
    }


    void changeAvatar()
    {
        // The coroutine is not awaited, so the caller continues before the new truck coroutine
        // finishes.
        StartCoroutine(createNewTruck(true, chassis, cabin, andon, fbumper, sbumper, mirrorstay, visor, hako, hakoe));
    }


	/// <summary>
	/// Waits one frame and then ends, so each caller awaiting it in Start resumes on a later frame.
	/// </summary>
	IEnumerator createNewTruck (bool isMainTruck, GameObject _chassis,GameObject _cabin,GameObject _andon,GameObject _fbumper,GameObject _sbumper,GameObject _mirrorstay,GameObject _visor,GameObject _hako,Texture _hakoe) {
		yield return null;
	}
}
