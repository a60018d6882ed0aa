/*
 * Drives one row in the friend screens. FriendType chooses which info fields and which button
 * group are visible for own friends, incoming requests, sent requests or search results. Attach
 * fills the texts from a friend record and starts loading its avatar and truck images. Each button
 * handler passes this row and the stored record to the matching public delegate when one is
 * assigned, so the owning list decides what the action does. The avatar button also stores the
 * friend's user id in a shared depot before its delegate runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static friendApi;
using game.common.button;
using game.common;
using game.common.delivery;

public class Friend : MonoBehaviour {

	/// <summary>
	/// The four screens that share this row, mapped to layouts by the FriendType setter.
	/// </summary>
	public enum FriendTypes { 
		MyFriend, 
		PendingFriend, 
		WaitingFriend, 
		SearchedFriend
	};

	/// <summary>
	/// Each action delegate receives the row as well as the record, so the handler can change that
	/// row after its request.
	/// </summary>
	public delegate void OnRevokeFriendDelegate (Friend friendItem, friendApi.Friend friendToRevoke);
	public delegate void OnGreetingToFriendDelegate (Friend friendItem, friendApi.Friend friendToGreeting);
	public delegate void OnExecCancelOfferDelegate (Friend friendItem, friendApi.Friend friendToOffer);
	public delegate void OnAcceptOffereDelegate (Friend friendItem, friendApi.Friend friendToOffer);
	public delegate void OnDenyOffereDelegate (Friend friendItem, friendApi.Friend friendToOffer);
	public delegate void OnExecOfferDelegate (Friend friendItem, friendApi.Friend friendToOffer);
	public delegate void OnAvatarButtonDelegate ();

	[SerializeField]
	[Tooltip ("フレンドの名前")]
	private Text friendNameText;
	
	[SerializeField]
	[Tooltip ("フレンドのレベル")]
	private Text friendLevelText;
	[Tooltip ("カンパニー名")]
	[SerializeField]
	private Text companyNameText;
	[Tooltip ("出身地")]
	[SerializeField]
	private Text prefectureText;
	[Tooltip ("デコ友数")]
	[SerializeField]
	private Text numOfFriendsText;

	[SerializeField]
	private GameObject companyStatus;
	[SerializeField]
	private GameObject prefectureStatus;
	[SerializeField]
	private GameObject numOfFriendsStatus;

	[Tooltip ("ログイン状態")]
	[SerializeField]
	private Text loginStatusText;
	[SerializeField]
	[Tooltip ("アバター画像")]
	private Image avatorImage;

	[SerializeField]
	private ButtonController greetingButtonController;

	[SerializeField]
	private GameObject buttonsMyFriends;
	[SerializeField]
	private GameObject buttonsPendingFriends;
	[SerializeField]
	private GameObject buttonsWaitingFriends;
	[SerializeField]
	private GameObject buttonsSearchedFriends;

	[SerializeField]
	private UrlToImage avatarImage;
	[SerializeField]
	private UrlToImage truckImage;


	private friendApi.Friend friend;

	public OnRevokeFriendDelegate OnRevokeFriend;
	public OnGreetingToFriendDelegate OnGreetingToFriend;
	public OnExecCancelOfferDelegate OnCancelExecOffer;
	public OnAcceptOffereDelegate OnAcceptOffere;
	public OnDenyOffereDelegate OnDenyOffere;
	public OnExecOfferDelegate OnExecOffer;
	public OnAvatarButtonDelegate OnAvatarButtonEvent;

	/// <summary>
	/// Write-only. Each case sets all seven objects, so a new type fully replaces the previous
	/// layout. Own friends show the company field; every other type shows area and friend count
	/// instead.
	/// </summary>
	public FriendTypes FriendType {
		set {
			switch (value) {
			case FriendTypes.MyFriend:
				//マイフレンド用表示
				companyStatus.SetActive (true);
				prefectureStatus.SetActive (false);
				numOfFriendsStatus.SetActive (false);

				buttonsMyFriends.SetActive (true);
				buttonsPendingFriends.SetActive (false);
				buttonsWaitingFriends.SetActive (false);
				buttonsSearchedFriends.SetActive (false);
				break;
			case FriendTypes.PendingFriend:
				//申請を受諾画面用の表示
				companyStatus.SetActive (false);
				prefectureStatus.SetActive (true);
				numOfFriendsStatus.SetActive (true);
				
				buttonsMyFriends.SetActive (false);
				buttonsPendingFriends.SetActive (true);
				buttonsWaitingFriends.SetActive (false);
				buttonsSearchedFriends.SetActive (false);
				break;
			case FriendTypes.WaitingFriend:
				//申請中フレンド画面用の表示
				companyStatus.SetActive (false);
				prefectureStatus.SetActive (true);
				numOfFriendsStatus.SetActive (true);
				
				buttonsMyFriends.SetActive (false);
				buttonsPendingFriends.SetActive (false);
				buttonsWaitingFriends.SetActive (true);
				buttonsSearchedFriends.SetActive (false);
				break;
			case FriendTypes.SearchedFriend:
				//フレンド検索画面用の表示
				companyStatus.SetActive (false);
				prefectureStatus.SetActive (true);
				numOfFriendsStatus.SetActive (true);
				
				buttonsMyFriends.SetActive (false);
				buttonsPendingFriends.SetActive (false);
				buttonsWaitingFriends.SetActive (false);
				buttonsSearchedFriends.SetActive (true);
				
				break;
			}
		}
	}

	private void Start () {
	}
	private void Update () {}
	
	/// <summary>
	/// Must run before any click handler or loadImage, since they read the stored record.
	/// </summary>
	public void Attach (friendApi.Friend friend) {
		//FriendsListItemにレスポンス値をアタッチする
		this.friend = friend;

		friendNameText.text = friend.userName;
		friendLevelText.text = Convert.ToString (friend.level);
		
		companyNameText.text = friend.companyName;
		// Shows the count against the maximum; for example, 12 of 50 reads as 12人/50人.
		numOfFriendsText.text = Convert.ToString (friend.friendCount) 
								+ "人/" + Convert.ToString (friend.maxFriendCount) 
								+ "人";
		prefectureText.text = friend.area;
		loginStatusText.text = friend.lastLogin;
		
		// A friend already greeted today gets a disabled greeting button; OnGreetingCompleted sets
		// the same state after a greeting.
		if (friend.postedToday) {
			greetingButtonController.disable();
		} else {
			greetingButtonController.enable();
		}

		//ImageのRestAPI越しLoad
		loadImage ();
	}
	
	//ImageのRestAPI越しLoad
	public void loadImage() {
		// Each UrlToImage gets its URL before excute is called.
		avatarImage.setUrl(friend.avatarImageUrl);
		avatarImage.excute();

		truckImage.setUrl(friend.truckImageUrl);
		truckImage.excute();
	}

	public void OnRevokeFriendClick () {
		// With no delegate assigned, the click does nothing.
		if (this.OnRevokeFriend != null) {
			this.OnRevokeFriend (this, this.friend);
		}
	}
	public void OnGreetingFriendClick () {
		if (OnGreetingToFriend != null) {
			OnGreetingToFriend (this, friend);
		}
	}

	public void OnAvatarClick()
	{
		var parcels = new Parcels();
		// The id goes in under "userID" in a parcel set stored as "License" before the delegate
		// runs, so the handler already finds it there.
		parcels.add(Parcel.create<string>("userID", friend.userId));
		ISingleton<Depot>.instance().add("License", parcels);
		
		if (OnAvatarButtonEvent != null)
		{
			OnAvatarButtonEvent();
		}
	}

	/// <summary>
	/// Only disables; the button is enabled again only by a later Attach with postedToday false.
	/// </summary>
	public void OnGreetingCompleted () {
		greetingButtonController.disable();
	}
	public void OnCancelOffereClick () {
		if (OnCancelExecOffer != null) {
			OnCancelExecOffer (this, this.friend);
		}
	}
	public void OnAcceptOffereClick () {
		if (OnAcceptOffere != null) {
			OnAcceptOffere (this, this.friend);
		}
	}
	public void OnDenyOffereClick () {
		if (OnDenyOffere != null ) {
			OnDenyOffere (this, this.friend);
		}
	}
	public void OnExecOffereClick () {
		if (OnExecOffer != null) {
			OnExecOffer (this, this.friend);
		}
	}
}
