/*
 * The my-page new-arrivals menu. connect fetches counts from the server, wraps them in
 * NewArrivedData and hands them to setup, which toggles the buttons and count badges. Each button
 * opens a popup and calls connect again when it closes, so the badges refresh. For missions,
 * initMission fetches mission info, and onMissionInfoChange sets the mission badge and reconnects
 * with that info so the mission flag is included. onPopupWindowOpen and onPopupWindowClose are
 * raised around the popups.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using game.common;
using UnityEngine.SceneManagement;
using game.common.window;
using game.common.delivery;

public class NewArrivedMenu : MonoBehaviour
{

	[SerializeField]
	private Transform canvas;

	[SerializeField]
	private Animator anim_;

	[SerializeField]
	private GameObject presentWindowPrefab;

    [SerializeField]
    private GameObject salaryWindowPrefab;

	[SerializeField]
   	private GameObject messageBoxPrefab;

	[SerializeField]
	private GameObject newImageObject;

	[SerializeField]
	private GameObject buttonMain;

	[SerializeField]
	private GameObject buttonPresent;

	[SerializeField]
	private GameObject buttonEquipPoint;

	[SerializeField]
	private GameObject buttonSalary;

	[SerializeField]
	private GameObject buttonNotification;

	[SerializeField]
	private GameObject notificationNewImageObject;

	[SerializeField]
	private GameObject buttonLoginBonus;

	[SerializeField]
	private GameObject buttonDecofriend;

	[SerializeField]
	private GameObject missonButton;

	[SerializeField]
	private CountBadgePanel countBadgeMission;

	[SerializeField]
	private CountBadgePanel countBadgePresent;

	[SerializeField]
	private CountBadgePanel countBadgeEquipPoint;

	[SerializeField]
	private CountBadgePanel countBadgeDecofriend;
	
	[SerializeField]
	private NewArrivedData data;

	[SerializeField]
	private GameObject webViewPrefab;

	private bool isOpened;

	[SerializeField]
	private GameObject missionWindowPrefab;

	private System.Action onMissionButtonClickedEvent;

    public System.Action onPopupWindowOpen;
    public System.Action onPopupWindowClose;

	/// <summary>
	/// The notice URL is built from the API base path by stepping up one level with "/..".
	/// </summary>
	private string webViewUrl = Constants.Urls.APIUrl + "/../web/info/latest_lists";

	// Use this for initialization
	void Start()
	{
		connect(null, true);
	}
	
	// Update is called once per frame
	void Update()
	{

	}


	/// <summary>
	/// Errors are only logged and leave the UI unchanged. The mission flag is true when achieved
	/// minus received missions is above zero; for example, 5 achieved and 3 received gives 2, so it
	/// is true. Calls without missionInfo, such as those after a window closes, pass false.
	/// </summary>
	public void connect(missionApi._getMissionInfoResponseBody missionInfo=null, bool initMisson=false) {
		mypageApi.getNewArrived(this, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<mypageApi._getNewArrivedResponseBody> res) => {

            if(error != null){

            	Debug.LogError(error.message);

            }else if (res != null){

	            var b = res.result.body;
	            setup(new NewArrivedData(b.showNew, b.showPresent, b.showEquipPoint, b.showSalary, b.showNotification, b.showNotificationNew, b.showDecoFriend,  (missionInfo != null && missionInfo.getAchievedMissonCount() - missionInfo.getRecievedMissonCount() > 0), b.countPresent, b.countEquipPoint, b.countDecoFriend));


 
	            // Only the call from Start sets initMisson, so the mission handler is installed
	            // once at startup.
	            if(initMisson){

					initMission();

	            }

			}
		});


	}




    public void initMission() {
		
		
		// The request callback is empty, and an error response is ignored.
		missionApi.getMissionInfo(this, (request) => {
		}, (response) => {

			if (response.result.error != null){
			}
            else {
                onMissionInfoChange(response.result.body);
            }
		});

		// Until this runs, onMissonButtonClicked does nothing because the handler is null.
		onMissionButtonClickedEvent = delegate {

			if (onPopupWindowOpen != null) {
				onPopupWindowOpen();
			};

	    	MissionWindow.Spawn(missionWindowPrefab, (MissionWindow c) => {

				// Mission changes made inside the window feed onMissionInfoChange, so the badge
				// and menu update while it is open.
				c.setMissionInfoChangeEvent(onMissionInfoChange);

			}).onWindowClose += delegate {

				if (onPopupWindowClose != null) {
					onPopupWindowClose ();
				}
			};
		};
	}


   	void onMissionInfoChange(missionApi._getMissionInfoResponseBody info)
    {

    	// Unreceived achieved missions; for example, 4 achieved and 1 received shows a badge of 3.
    	var count = info.getAchievedMissonCount() - info.getRecievedMissonCount();
    	countBadgeMission.setup(count);

    	// Reconnects with the info, so the mission flag in NewArrivedData reflects this count.
    	connect(info);


    }


	/////////////////////////////////////////////////////
	/// ボタン処理
	///
	public void setup(NewArrivedData data)
	{
		this.data = data;

		// 表示処理
		buttonMain.SetActive(data.ShowMain);
		newImageObject.SetActive(data.ShowNew);

		buttonPresent.SetActive(data.ShowPresent);
		buttonEquipPoint.SetActive(data.ShowEquipPoint);
		buttonSalary.SetActive(data.ShowSalary);
		buttonNotification.SetActive(data.ShowNotification);
		notificationNewImageObject.SetActive(data.ShowNotificationNew);
		buttonDecofriend.SetActive(data.ShowDecoFriend);
		buttonLoginBonus.SetActive(data.ShowLoginBonus);

		// バッジ処理
		countBadgePresent.setup(data.CountPresent);
		countBadgeEquipPoint.setup(data.CountEquipPoint);
		countBadgeDecofriend.setup(data.CountDecoFriend);
	}

	// メインボタン
	public void OnMainButtonPressed()
	{
		// Toggles between the open and close animator triggers; isOpened records which one was
		// fired last.
		if (! isOpened)
		{
			anim_.SetTrigger("isOpen");
			isOpened = true;
		}
		else
		{
			anim_.SetTrigger("isClose");
			isOpened = false;
		}
	}

	// プレゼントボタン
	public void OnPresentButtonPressed()
	{
		if (onPopupWindowOpen != null) {
			onPopupWindowOpen();
		};

		var window = game.common.window.WindowInstantiater.create(presentWindowPrefab);
		var presentWindows = window.GetComponent<PresentWindow>();

		// The close hook, which refreshes the menu, is attached only when the created window
		// carries a PresentWindow.
		if (presentWindows != null) {

			presentWindows.onCloseEvent += delegate {

				if(onPopupWindowClose != null){
					onPopupWindowClose();
				}
				connect();
			};
		}
	}

	// パーツポイントボタン
	public void OnEquipPointButtonPressed()
	{
	}

	// 給料振込ボタン
    public void OnSalaryButtonPressed()
    {
        // The salary flow refreshes the menu through the callback passed here.
        ConfSalary.showConfSalary(messageBoxPrefab, transform, salaryWindowPrefab, delegate {

        	connect();
        });
    }

	public void OnDecofriendButtonPressed()
	{
		Parcels parcels = new Parcels();
		// The showWaiting parcel is queued in Depot under the key "Friends" before the Friends
		// window is created.
		parcels.add(Parcel.create<bool>("showWaiting", true));
		Depot.instance().add("Friends", parcels);

		GameObject prefab = Resources.Load<GameObject>("Friends");
		GameObject window = game.common.window.WindowInstantiater.create(prefab);
		Friends friends = window.GetComponent<Friends>();

		friends.Spawn();

		// 親密度Upしなかったときのハンドラ
		friends.SetRevokeFriendCallbackEvent (
			delegate() {
				connect();
			}
		);

		// 親密度Upしたときのハンドラ
		friends.SetAcceptOffereCallbackEvent (
			delegate() {
				connect();
			}
		);

	}

	public void OnLoginBonusPressed()
	{
		LoginBonusSystem l = MonoSingleton<LoginBonusSystem>.instance();
		// The login bonus window opens only if the singleton exists; otherwise the press does
		// nothing.
		if (l != null)
		{
			l.OpenWindow(
				delegate {

					connect();
				},
         	true);
		}
	}

	/// <summary>
	/// ミッションボタンが押された時
	/// </summary>
	public void onMissonButtonClicked() {

		if (onMissionButtonClickedEvent != null) {
			onMissionButtonClickedEvent ();
		};
	}
	
	/// お知らせ
	public void OnNoticeButtonDown()
	{
		if (onPopupWindowOpen != null) {
			onPopupWindowOpen();
		};

		var webView = Instantiate(webViewPrefab) as GameObject;

		// Navigation and the close hook run only when the instantiated prefab carries a WebView.
		WebView w = webView.GetComponent<WebView>();

		if(w != null){
			w.navigateUrl(webViewUrl);
			w.onCloseEvent += delegate {

				if(onPopupWindowClose != null){
					onPopupWindowClose();
				}
				connect();
			};

		}
	}
}
