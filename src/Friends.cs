/*
 * Drives a friends window with four tabs. Spawn wires the search and waiting panels to open the
 * License scene and to forward accepts, picks the starting tab from Depot parcels, and fetches
 * every list. Rows for friends and sent requests are rebuilt from each reply. Revoking a friend or
 * cancelling a request first asks for confirmation in a MessageBox, then calls the server; on
 * success it sets Dirty, so Update fetches the lists again on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;

/// <summary>
/// Friends window: tabs for the friend list, the requests this player sent, the requests waiting
/// for this player and the player search. Nothing is fetched until Spawn opens it.
/// </summary>
public class Friends : MonoBehaviour {

	[SerializeField]
	private SearchFriends searchFriends;
	[SerializeField]
	private WaitingFriends waitingFriends;
	[SerializeField]
	private GameObject myFriendsList;
	[SerializeField]
	private GameObject pendingFriendsList;
	[SerializeField]
	private GameObject friendsPrefab;
	[SerializeField]
	private GameObject messageBoxPrefab;
	[SerializeField]
	private Text friendCountText;

	[SerializeField]
	private GameObject myFriendsTab;
	[SerializeField]
	private GameObject pendingFriendsTab;
	[SerializeField]
	private GameObject waitingFriendsTab;
	[SerializeField]
	private GameObject searchFriendsTab;

	/// <summary>
	/// Set when a request was sent, accepted or denied elsewhere; the lists are fetched again on
	/// the next frame.
	/// </summary>
	public bool Dirty { get; set; }

	/// <summary>
	/// Each event keeps only one listener, because the setters below assign rather than add, so a
	/// second call replaces the first.
	/// </summary>
	public delegate void AcceptOffereCallbackDelegate();
	private event AcceptOffereCallbackDelegate acceptOffereCallbackEvent;

	public delegate void RevokeFriendCallbackDelegate();
	private event RevokeFriendCallbackDelegate revokeFriendCallbackEvent;

	/// <summary>
	/// Set by Spawn. Until then Update ignores Dirty, and Start opens the window itself.
	/// </summary>
	private bool spawned;
	/// <summary>
	/// Holds only the rows that AddFriendNode makes for the friend and sent-request lists; the
	/// waiting list belongs to WaitingFriends.
	/// </summary>
	private List<GameObject> friendNodes = new List<GameObject>();

	// A list that a scene holds (FriendsTop) opens as the scene starts; a window is opened by Spawn.
	void Start () {
		if (!spawned) {
			Spawn();
		}
	}

	void Update () {
		if (spawned && Dirty) {
			// The flag is cleared before the fetch, so several changes in one frame cause a single
			// reload; a change made while the reply is pending starts another.
			Dirty = false;
			LoadFriendList();
		}
	}

	/// <summary>
	/// Opens the window: the tab comes from the "Friends" parcel (showWaiting) or the "FriendsTop"
	/// parcel (tabName), then the lists are fetched.
	/// </summary>
	public void Spawn() {
		spawned = true;
		searchFriends.SetParentTransform(transform);
		waitingFriends.SetParentTransform(transform);
		searchFriends.SetAvatarButtonEvent(OpenLicense);
		waitingFriends.SetAvatarButtonEvent(OpenLicense);
		// The wrapper reads the event when an accept happens, not now, so a listener set after
		// Spawn is still called.
		waitingFriends.SetAcceptOffereCallbackEvent(delegate {
			if (acceptOffereCallbackEvent != null) {
				acceptOffereCallbackEvent();
			}
		});

		bool showWaiting = false;
		Parcels friendsParcels = Depot.instance().get("Friends");
		if (friendsParcels != null && friendsParcels.contains("showWaiting")) {
			showWaiting = friendsParcels.get("showWaiting").obtain<bool>(false);
		}
		string tabName = string.Empty;
		Parcels topParcels = Depot.instance().get("FriendsTop");
		if (topParcels != null && topParcels.contains("tabName")) {
			tabName = topParcels.get("tabName").obtain<string>(string.Empty);
		}

		// showWaiting wins over tabName, and any tabName other than "Search", empty or missing
		// included, opens the friend list. For example, showWaiting false with tabName "Search"
		// opens the search tab.
		if (showWaiting) {
			OnWaitingFriendsTab();
		} else if (tabName == "Search") {
			OnSearchFriendsTab();
		} else {
			OnMyFriendsTab();
		}
		LoadFriendList();
	}

	public void SetAcceptOffereCallbackEvent(AcceptOffereCallbackDelegate e) {
		acceptOffereCallbackEvent = e;
	}

	public void SetRevokeFriendCallbackEvent(RevokeFriendCallbackDelegate e) {
		revokeFriendCallbackEvent = e;
	}

	public void OnMyFriendsTab() {
		SelectTab(myFriendsTab);
	}

	public void OnPendingFriendsTab() {
		SelectTab(pendingFriendsTab);
	}

	public void OnWaitingFriendsTab() {
		SelectTab(waitingFriendsTab);
		waitingFriends.onSelectedTab();
	}

	public void OnSearchFriendsTab() {
		SelectTab(searchFriendsTab);
	}

	public void OnCloseButton() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Exactly one of the four tabs stays active; an object that is none of them hides all four.
	/// </summary>
	private void SelectTab(GameObject tab) {
		myFriendsTab.SetActive(tab == myFriendsTab);
		pendingFriendsTab.SetActive(tab == pendingFriendsTab);
		waitingFriendsTab.SetActive(tab == waitingFriendsTab);
		searchFriendsTab.SetActive(tab == searchFriendsTab);
	}

	private void OpenLicense() {
		// The card sets the "License" parcel before this runs.
		SceneUtils.Instance.LoadScene("License", SceneUtils.SceneEffectType.fade);
	}

	/// <summary>
	/// Fetches every list at once; an error reply leaves the lists as they are.
	/// </summary>
	private void LoadFriendList() {
		friendApi.getFriendList(this, (result) => {
			if (result.result.error != null) {
				return;
			}
			var body = result.result.body;
			waitingFriends.UpdateFriends(body);

			// Each good reply replaces both lists instead of appending to them. Destroy only takes
			// effect at the end of the frame, so old and new rows coexist for this frame.
			foreach (GameObject node in friendNodes) {
				Destroy(node);
			}
			friendNodes.Clear();
			foreach (friendApi.Friend friendInfo in body.myFriendList) {
				Friend friend = AddFriendNode(friendInfo, myFriendsList, Friend.FriendTypes.MyFriend);
				// Only friend rows get a revoke handler and only sent-request rows a cancel
				// handler; AddFriendNode gives every row the avatar and greeting handlers.
				friend.OnRevokeFriend += RevokeFriend;
			}
			foreach (friendApi.Friend friendInfo in body.pendingFriendList) {
				Friend friend = AddFriendNode(friendInfo, pendingFriendsList, Friend.FriendTypes.PendingFriend);
				friend.OnCancelExecOffer += CancelOffer;
			}
			// Shows the count against the cap: 12 friends with maxFriendCount 30 gives "12/30".
			friendCountText.text = body.myFriendList.Count + "/" + body.maxFriendCount;
		});
	}

	private Friend AddFriendNode(friendApi.Friend friendInfo, GameObject list, Friend.FriendTypes type) {
		GameObject ins = Instantiate(friendsPrefab);
		Friend friend = ins.GetComponent<Friend>();
		friend.Attach(friendInfo);
		friend.FriendType = type;
		friend.OnAvatarButtonEvent += OpenLicense;
		friend.OnGreetingToFriend += GreetingToFriend;
		// With false, the row keeps its prefab-local position and scale under the list rather than
		// its world placement.
		ins.transform.SetParent(list.transform, false);
		friendNodes.Add(ins);
		return friend;
	}

	private void RevokeFriend(Friend friendItem, friendApi.Friend friendToRevoke) {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform, "デコ友解除",
		                          string.Format("{0}とのデコ友を解除します。よろしいですか？", friendToRevoke.userName),
		                          "解除", string.Empty, "閉じる", true, false, true,
		                          delegate {
			friendApi.revokeFriend(this, friendToRevoke.userId, (result) => {
				if (result.result.error != null) {
					return;
				}
				// The row goes at once, Dirty reloads both lists on the next frame, and the revoke
				// listener is told only when the result is true.
				if (result.result.body.result) {
					Destroy(friendItem.gameObject);
					Dirty = true;
					if (revokeFriendCallbackEvent != null) {
						revokeFriendCallbackEvent();
					}
				}
			});
		}, null, null);
	}

	private void GreetingToFriend(Friend friendItem, friendApi.Friend friendToGreet) {
		personalChatApi.postAisatsu(this, friendToGreet.userId, (error, result) => {
			if (error != null || result.result.error != null) {
				return;
			}
			// The row is updated before the message box opens; a failed call changes neither.
			friendItem.OnGreetingCompleted();
			MessageBox.ShowMessageBox(messageBoxPrefab, transform, "挨拶完了", string.Format("{0}に挨拶しました。", friendToGreet.userName),
			                          "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);
		});
	}

	private void CancelOffer(Friend friendItem, friendApi.Friend friendToCancel) {
		MessageBox.ShowMessageBox(messageBoxPrefab, transform, "申請取消",
		                          string.Format("{0}へのデコ友申請を取り消します。よろしいですか？", friendToCancel.userName),
		                          "取消", string.Empty, "閉じる", true, false, true,
		                          delegate {
			friendApi.cancelFriendOffer(this, friendToCancel.userId, (result) => {
				if (result.result.error != null) {
					return;
				}
				if (result.result.body.result) {
					// Unlike a revoke, a cancelled request tells no outside listener.
					Destroy(friendItem.gameObject);
					Dirty = true;
				}
			});
		}, null, null);
	}
}
