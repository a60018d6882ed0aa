/*
 * Lists pending friend requests: UpdateFriends rebuilds the rows from waitingFriendList and wires
 * each Friend row's accept, deny and avatar events back to this component. Accept and deny each
 * show a confirmation box and call friendApi. On success, each sets Dirty on the Friends
 * component, destroys the row and shows a result box, and a successful accept also calls the
 * registered callback. Responses carrying an error end silently.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class WaitingFriends : MonoBehaviour {

	[SerializeField]
	private Friends friends;
	[SerializeField]
	private GameObject friendsList;
	[SerializeField]
	private GameObject friendsPrefab;
	[SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// Kept from the last UpdateFriends so that a successful accept can show the friend count from
	/// that list.
	/// </summary>
	private friendApi._getFriendListResponseBody friendsInfo;

	/// <summary>
	/// Rows from the last UpdateFriends, which onSelectedTab uses to load their images.
	/// </summary>
	private List<Friend> friendsNodeList = new List<Friend>();
	private Transform parentTransform;

	public delegate void AcceptOffereCallbackDelegate();
	private event AcceptOffereCallbackDelegate AcceptOffereCallbackEvent;

	public delegate void AvatarButtonDelegate();
	private event AvatarButtonDelegate AvatarButtonEvent;

	#region ## private functions ##

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SetParentTransform(Transform parentTransform) {
		this.parentTransform = parentTransform;
	}

	/// <summary>
	/// Destroys every child of friendsList, not only the rows made here. Unity's Destroy is
	/// deferred to the end of the frame, so childCount stays fixed and the index loop visits each
	/// child.
	/// </summary>
	private void ResetContent() {
		for (int i = 0; i < friendsList.transform.childCount; i++) {
			Destroy(friendsList.transform.GetChild(i).gameObject);
		}
		friendsNodeList.Clear();
	}
	
	public void UpdateFriends(friendApi._getFriendListResponseBody friendsInfo) {
		// 承認待ち
		this.friendsInfo = friendsInfo;
		
		// Each call replaces all rows, after friendsInfo has been stored.
		ResetContent();

		foreach (friendApi.Friend friendInfo in friendsInfo.waitingFriendList)
		{
			GameObject ins = (GameObject)Instantiate( friendsPrefab );
			Friend friend = ins.GetComponent<Friend>();
			friend.Attach(friendInfo);
			friend.FriendType = Friend.FriendTypes.WaitingFriend;

			friend.OnAcceptOffere += new Friend.OnAcceptOffereDelegate(this.AcceptOffere);
			friend.OnDenyOffere += new Friend.OnDenyOffereDelegate(this.DenyOffere);
			friend.OnAvatarButtonEvent += delegate {
				if (AvatarButtonEvent != null) {
					AvatarButtonEvent();
				}
			};
			ins.transform.SetParent(friendsList.transform, false);

			friendsNodeList.Add(friend);

		}

	}
#endregion // ## private functions ##

	/// <summary>
	/// Only the confirm button runs acceptFriendOffer; closing the box does nothing else.
	/// </summary>
	public void AcceptOffere(Friend friendItem, friendApi.Friend friendToAccept) {

		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform,
					                          "申請承認",
                              string.Format("{0}のデコ友申請を\n承認します。よろしいですか？", friendToAccept.userName),
		                          "承認", string.Empty, "閉じる",
		                          true, false, true,
		                          delegate {

			friendApi.acceptFriendOffer(
					                          this, friendToAccept.userId,
					                          (result) => {
				if (result.result.error != null) {
					return;
				}
				// body.result true means the offer was accepted; otherwise body.flag selects the
				// message.
				if (result.result.body.result) {
					AcceptOffereSucceeded(friendItem, friendToAccept, result.result.body);
				} else {
					AcceptOffereError(result.result.body.flag);
				}
			});
		},
		                          null,
		                          null);
	}

	private void AcceptOffereSucceeded(Friend friendItem, friendApi.Friend friendAccepted, friendApi._acceptFriendResponseBody result) {
		friends.Dirty = true;
		Destroy(friendItem.gameObject);
		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, "承認完了",
		                          	string.Format("デコ友申請を承認しました。\n\nデコ友数：{0} → {1}/{2}人",
		                              this.friendsInfo.myFriendList.Count, result.friendCount,result.maxFriendCount),
		                          "閉じる", string.Empty, string.Empty, true, false, false,
		                          null,null,null);
		
		// Called after the box is shown; at most one handler is held.
		if (AcceptOffereCallbackEvent != null) {
			AcceptOffereCallbackEvent();
		}
	}

	private void AcceptOffereError(int errorFlag) {

		string errorMessage = string.Empty;
		// Flags 1 to 3 have messages; any other flag leaves the text empty.
		switch (errorFlag) {
		case 1:
			errorMessage = "フレンド枠がいっぱいのため\n承認できませんでした。";
			break;
		case 2:
			errorMessage = "相手のフレンド枠がいっぱいのため\n承認できませんでした。";
			break;
		case 3:
			errorMessage = "既にデコ友です";
			break;
		}
		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, "承認失敗",
		                          errorMessage,
		                          "閉じる", string.Empty, string.Empty, true, false, false,
		                          null,null,null);
	}

	public void DenyOffere(Friend friendItem, friendApi.Friend friendToDeny) {
		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform,
		                          "申請削除",
		                          string.Format("{0}のデコ友申請を\n削除します。よろしいですか？", friendToDeny.userName),
		                          "削除", string.Empty, "閉じる",
		                          true, false, true,
		                          delegate {

			friendApi.denyFriendOffer(this,
		                          friendToDeny.userId,
		                          (result) => {
				if (result.result.error != null) {
					return;
				}
				// Success removes the row and sets Dirty; failure shows a fixed message with no
				// flag check.
				if (result.result.body.result) {
					DenyOffereSucceeded(friendItem, friendToDeny);
				} else {
					DenyOffereError();
				}
			});
			},
			null,
			null);
	}

	private void DenyOffereSucceeded(Friend friendItem, friendApi.Friend friendDenied) {
		friends.Dirty = true;
		Destroy(friendItem.gameObject);
		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, "申請削除完了", "申請の削除が完了しました",
		                          "閉じる", string.Empty, string.Empty, true, false, false,
		                          null,null,null);
	}

	private void DenyOffereError() {
		MessageBox.ShowMessageBox(this.messageBoxPrefab, this.parentTransform, "申請削除完了", "申請の削除をできませんでした",
		                          "閉じる", string.Empty, string.Empty, true, false, false,
		                          null,null,null);
	}

	/// <summary>
	/// Assignment rather than +=, so a later call replaces the earlier handler; the same holds for
	/// SetAvatarButtonEvent.
	/// </summary>
	public void SetAcceptOffereCallbackEvent(AcceptOffereCallbackDelegate e) {
		AcceptOffereCallbackEvent = e;
	}

	public void SetAvatarButtonEvent(AvatarButtonDelegate e) {
		AvatarButtonEvent = e;
	}

	/// <summary>
	/// Loads row images only when the tab is shown, for the rows from the last UpdateFriends.
	/// </summary>
	public void onSelectedTab() {
		Debug.Log("承認待ち：" + friendsNodeList.Count);
		if( friendsNodeList != null && friendsNodeList.Count > 0 ) {
			foreach( Friend friend in friendsNodeList ) {
				friend.loadImage();
			}
		}
	}
}
