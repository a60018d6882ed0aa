using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static friendApi;

public class FriendList {

	public int FriendsAtOnce { get; set; }
	public int CurrentPage {
		get {
			return this.friendCursor + 1;
		}
	}
	public int TotalPages {
		get {
			// The pages holding friends, at least one: 10 friends at 5 per page gives 2 pages.
			// FriendsAtOnce must be non-zero.
			return this.friendList == null ? 0 : (this.friendList.Count - 1) / this.FriendsAtOnce + 1;
		}
	}

	List<friendApi.Friend> friendList;
	int friendCursor;

	public void InitFriendList (List<friendApi.Friend> friendList) {
		this.friendCursor = 0;

		this.friendList = friendList;
	}

	public void GotoPreviousFriends () {
		if (this.friendCursor == 0) {
			// Moving back from the first page wraps to index (Count - 1) / FriendsAtOnce, the last
			// page holding friends; for example, 12 friends at 5 per page gives index 2.
			this.friendCursor = (this.friendList.Count - 1) / this.FriendsAtOnce;
		} else {
			this.friendCursor--;
		}
	}
	
	public void GotoNextFriends () {
		// Moving forward past the last index wraps to page 0, so paging cycles in both directions.
		if (this.friendCursor >= (this.friendList.Count - 1) / this.FriendsAtOnce) {
			this.friendCursor = 0;
		} else {
			this.friendCursor++;
		}
	}

	/// <summary>
	/// Skip and Take give an empty result for a page past the data instead of throwing.
	/// </summary>
	public IEnumerable<friendApi.Friend> SelectedFriends() {
		return this.friendList
						.Select (friend => friend)
						.Skip (this.friendCursor * this.FriendsAtOnce)
						.Take (this.FriendsAtOnce);
	}

}
