/*
 * Friend search screen: Awake restores the last saved search from Depot into the inputs and
 * selections, builds the level and prefecture pickers and sets the enabled state of the two search
 * buttons. Searches go through friendApi.friendSearch, either by user ID or by name, level and
 * prefecture with 20-result paging. Each callback toggles the result and empty-result panels,
 * saves the parameters back to Depot and adds one Friend row per result. A row can send a friend
 * offer, which is confirmed in a message box before friendApi.execOffer runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using game.common.delivery;
using game.common.selectItemWindow;
using game.common.button;
using game.common;


public class SearchFriends : MonoBehaviour {
	
	/// <summary>
	/// Page size for both search modes; for name, level and prefecture searches, currentOffset
	/// grows by this after each page.
	/// </summary>
	const int kSearchPerPage = 20;

	[SerializeField] 
	private Friends friends;
	[SerializeField]
	private GameObject friendsList;
	[SerializeField]
	private GameObject friendsPrefab;

	[SerializeField] 
	private InputField userIdInput;
	[SerializeField]
	private Text userIdParameter;
	[SerializeField] 
	private InputField userNameInput;
	[SerializeField] 
	private Text userNameParameter;

	[SerializeField]
	private SelectButton selectLevelButton;
	[SerializeField]
	private SelectButton selectPrefectureButton;


	[SerializeField]
	private ButtonController userIdSerchButton;
	[SerializeField]
	private ButtonController serchButton;

	[SerializeField]
	private GameObject searchResult;
	[SerializeField]
	private GameObject noFriendsSearchedByUserId;
	[SerializeField]
	private GameObject noFriendsSearched;


	[SerializeField]
	private GameObject messageBoxPrefab;

	[SerializeField]
	private GameObject moreViewButton;


	/// <summary>
	/// -1/-1 matches the second level row, so with nothing restored the level picker starts on that
	/// row and the search button stays enabled.
	/// </summary>
	private int selectedLevelMin = -1;
	private int selectedLevelMax = -1;
	/// <summary>
	/// -1 matches the no-prefecture entry that is inserted at index 0 of the prefecture list.
	/// </summary>
	private int selectedPrefId = -1;


	/// <summary>
	/// Built only on a first search and reused unchanged when the more button fetches later pages.
	/// </summary>
	private friendApi.FriendSearchParameter currentSearchParam;
	private int currentOffset;
	private List<GameObject> searchResultList = new List<GameObject>();

	private Transform parentTransform;

	/// <summary>
	/// Set by enableInitialSearch, then run once by Start and cleared.
	/// </summary>
	private Action initialSearchEvent;

	public delegate void AvatarButtonDelegate();
	/// <summary>
	/// Holds a single handler set by SetAvatarButtonEvent and is forwarded from every result row's
	/// avatar button.
	/// </summary>
	private event AvatarButtonDelegate avatarButtonEvent;


#region ## public functions ##
	/// <summary>
	/// Counts the rows tracked in searchResultList since the last ResetContent.
	/// </summary>
	public int getSearchResultCount() {
		return searchResultList.Count;
	}
#endregion // ## public functions ##

#region ## private functions ##

	/// <summary>
	/// Runs before Start, so the restored values are in place before the pickers choose their
	/// current item and before any initial search reads userIdInput.
	/// </summary>
	void Awake() {
		friendApi.FriendSearchParameter lastFriendSearchParameter = getLastFriendSearchParameter();
		if(lastFriendSearchParameter != null) {
			userIdInput.text = lastFriendSearchParameter.userId;
			userNameInput.text = lastFriendSearchParameter.name;
			selectedLevelMin = lastFriendSearchParameter.minLevel;
			selectedLevelMax = lastFriendSearchParameter.maxLevel;
			selectedPrefId = lastFriendSearchParameter.prefId;
		}
		InitSearchConditionLevel();
		InitSearchConditionPrefecture();
		UpdateUserIdSerachButtonStatus();
		UpdateFriendSerachButtonStatus();
	}

	// Use this for initialization
	void Start () {
		ResetContent();

		// enableInitialSearch has to be called before this Start runs; if it is called later, the
		// stored action is never invoked.
		if( initialSearchEvent != null ){
			initialSearchEvent();
			initialSearchEvent = null;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SetParentTransform(Transform parentTransform) {
		this.parentTransform = parentTransform;
	}

	/// <summary>
	/// Destroys only rows this component created, leaving other children of friendsList in place.
	/// </summary>
	private void ResetContent() {
		if( searchResultList != null && searchResultList.Count > 0 ) {
			foreach( GameObject obj in searchResultList ) {
				Destroy( obj );
			}
			searchResultList.Clear();
		}
	}


	/// <summary>
	/// The choice between the two searches is made when Start runs the action, so a user ID
	/// restored in Awake selects the ID search.
	/// </summary>
	public void enableInitialSearch(){
		this.initialSearchEvent = () => {
			if(!string.IsNullOrEmpty(userIdInput.text)) {
				OnSearchFriendsByUserId();
			} else {
				OnSearchFriends();
			}
		};
	}

	#region -- to init search conditions --
	private void InitSearchConditionLevel() {
		// Each row holds a label, a description, a min level and a max level. Row 0 (0, 0) is the
		// value UpdateFriendSerachButtonStatus treats as no level condition, and row 1 (-1, -1)
		// matches the defaults.
		string[,] levelDatas = {
			 {"レベルを指定しない", "レベルを指定しないで検索します。","0","0"}
			,{"おすすめ","現在のレベルにぴったりのユーザーを検索します。","-1","-1"}
			,{"1-10","レベル1-10のユーザーを検索します","1","10"}
			,{"11-20","レベル11-20のユーザーを検索します","11","20"}
			,{"21-30","レベル21-30のユーザーを検索します","21","30"}
			,{"31-40","レベル31-40のユーザーを検索します","31","40"}
			,{"41-50","レベル41-50のユーザーを検索します","41","50"}
			,{"51-60","レベル51-60のユーザーを検索します","51","60"}
			,{"61-70","レベル61-70のユーザーを検索します","61","70"}
			,{"71-80","レベル71-80のユーザーを検索します","71","80"}
			,{"81-90","レベル81-90のユーザーを検索します","81","90"}
			,{"91-100","レベル91-100のユーザーを検索します","91","100"}
			,{"100以上","レベル100以上のユーザーを検索します","101","0"}
		};
		List<SelectItemData> levelDataList = new List<SelectItemData>();

		// Fallback label used when no row matches the restored min and max.
		string currentLevelName = levelDatas[1,0];
		for( int i=0; i < levelDatas.GetLength(0) ; i++ ) {
			Dictionary<string,object> objects = new Dictionary<string, object>();
			int min = Convert.ToInt32(levelDatas[i,2]);
			int max = Convert.ToInt32(levelDatas[i,3]);
			objects.Add("minLevel", min);
			objects.Add("maxLevel", max);
			SelectItemData sid = new SelectItemData(levelDatas[i,0], levelDatas[i,1] ,objects);
			levelDataList.Add(sid);
			// Both bounds must match; for example, a restored 11 and 20 select the 11-20 row.
			if( selectedLevelMin == min && selectedLevelMax == max ) {
				currentLevelName = sid.Name;
			}
		}

		selectLevelButton.setCurrentSelectedItem(currentLevelName);
		selectLevelButton.setDatas(levelDataList.ToArray());
		// This handler is added only once, because Awake runs once per component.
		selectLevelButton.onSelectedItemDataEvent += (SelectItemData data) => {
			selectedLevelMin = (int)data.Objects["minLevel"];
			selectedLevelMax = (int)data.Objects["maxLevel"];
			UpdateFriendSerachButtonStatus();
		};
	}

	private void InitSearchConditionPrefecture() {
		string[] prefDatas = { "北海道"
							, "青森県"
							, "岩手県"
							, "宮城県"
							, "秋田県"
							, "山形県"
							, "福島県"
							, "茨城県"
							, "栃木県"
							, "群馬県"
							, "埼玉県"
							, "千葉県"
							, "東京都"
							, "神奈川県"
							, "新潟県"
							, "富山県"
							, "石川県"
							, "福井県"
							, "山梨県"
							, "長野県"
							, "岐阜県"
							, "静岡県"
							, "愛知県"
							, "三重県"
							, "滋賀県"
							, "京都府"
							, "大阪府"
							, "兵庫県"
							, "奈良県"
							, "和歌山県"
							, "鳥取県"
							, "島根県"
							, "岡山県"
							, "広島県"
							, "山口県"
							, "徳島県"
							, "香川県"
							, "愛媛県"
							, "高知県"
							, "福岡県"
							, "佐賀県"
							, "長崎県"
							, "熊本県"
							, "大分県"
							, "宮崎県"
							, "鹿児島県"
							, "沖縄県"
						};
		
		List<SelectItemData> prefDataList = new List<SelectItemData>();
		for( int i = 0; i < prefDatas.GetLength(0) ; i++ ) {
			Dictionary<string,object> objects = new Dictionary<string, object>();
			// Ids are index + 1, so they run from 1 to 47 in list order.
			objects.Add("prefecture",i + 1);
			SelectItemData sid = new SelectItemData(prefDatas[i], prefDatas[i] + "出身のユーザーを検索します。" ,objects);
			prefDataList.Add(sid);
		}
		{
			Dictionary<string,object> objects = new Dictionary<string, object>();
			objects.Add("prefecture",-1);
			// Inserted at index 0 with id -1, so it shifts every other entry down by one and
			// becomes the default pick.
			prefDataList.Insert(0,new SelectItemData("出身地を指定しない", "出身地を指定しないで検索します。" ,objects));
		}
		
		// Used when the restored id matches no entry.
		string currentPrefName = prefDataList[0].Name;
		for( int i = 0; i < prefDataList.Count ;i++ ) {
			int prefId = (int)prefDataList[i].Objects["prefecture"];
			if(selectedPrefId == prefId) {
				currentPrefName = prefDataList[i].Name;
			}
		}

		selectPrefectureButton.setCurrentSelectedItem(currentPrefName);
		selectPrefectureButton.setDatas(prefDataList.ToArray());
		selectPrefectureButton.onSelectedItemDataEvent += (SelectItemData data) => {
			selectedPrefId = (int)data.Objects["prefecture"];
			UpdateFriendSerachButtonStatus();
		};
	}
	#endregion // -- to init search conditions --

	#region -- to handle buttons --
	public void OnUserIdChanged() {
		UpdateUserIdSerachButtonStatus();
	}


	public void OnSearchParameterChanged() {
		UpdateFriendSerachButtonStatus();
	}

	private void UpdateUserIdSerachButtonStatus() {
		// Enabled whenever the ID text is non-empty; the format is not checked.
		bool isEnabled = (string.IsNullOrEmpty(userIdParameter.text) ? false : true );
		if( isEnabled ) {
			userIdSerchButton.enable();
		} else {
			userIdSerchButton.disable();
		}
	}

	private void UpdateFriendSerachButtonStatus() {
		// The button is disabled only when every condition is unset: empty name, level row 0/0 and
		// prefecture -1. For example, the default level of -1/-1 on its own keeps it enabled.
		bool isEnabled = ( string.IsNullOrEmpty(userNameParameter.text) &&
		                                      selectedLevelMin == 0 && 
		                                      selectedLevelMax == 0 && 
		                                      selectedPrefId == -1) ? false : true;

		if( isEnabled ) {
			serchButton.enable();
		} else {
			serchButton.disable();
		}
	}


	// 検索ボタン
	public void OnSearchFriendsButton() {
		// A new search starts at offset 0, while the more button path keeps the advanced offset.
		currentOffset = 0;
		OnSearchFriends(true);
	}

	public void onMoreViewButton() {
		OnSearchFriends(false);
	}
	
	public void OnSearchFriends(bool isFirstSearch = true) {
		// Only a first search rebuilds the parameters from the current inputs, so pages fetched by
		// the more button keep the original conditions even if the inputs have changed.
		if(isFirstSearch) {
			currentSearchParam = friendApi.CreateSearchParameter(userNameParameter.text,selectedLevelMin,selectedLevelMax,selectedPrefId);
		}
		friendApi.friendSearch(this,
		                       currentSearchParam,
		                    currentOffset,
		                    kSearchPerPage,
		                    (result) => {

			// Saved only once a response arrives, so the next Awake can restore it.
			setLastFriendSearchParameter(currentSearchParam);
			if (result.result.body.searchedFriendList.Count > 0)
			{
				searchResult.gameObject.SetActive(true);

				noFriendsSearchedByUserId.gameObject.SetActive(false);
				noFriendsSearched.gameObject.SetActive(false);
			
			} else {
				searchResult.gameObject.SetActive(false);
				
				noFriendsSearchedByUserId.gameObject.SetActive(false);
				noFriendsSearched.gameObject.SetActive(true);
			}
			// Paging example with maxLine 45: offsets go 0→20 and 20→40 with the more button
			// shown, then 40→60 and the button hides.
			currentOffset += kSearchPerPage;
			if (currentOffset >= result.result.body.maxLine)
			{
				moreViewButton.gameObject.SetActive(false);
			} else {
				moreViewButton.gameObject.SetActive(true);
			}
			// A later page appends rows, while a first search clears the old rows first.
			UpdateFriends(result.result.body.searchedFriendList, isFirstSearch);

			friends.Dirty = true;
		});
	}

	// ユーザーID検索
	public void OnSearchFriendsByUserId() {
		// An ID search always fetches one page from offset 0, never touches currentOffset, and
		// hides the more button.
		friendApi.FriendSearchParameter searchParam = friendApi.CreateSearchParameterByUserId(userIdParameter.text);
		friendApi.friendSearch(this,
		                       searchParam,
                       0,
                       kSearchPerPage,
                       (result) => {
			setLastFriendSearchParameter(searchParam);

			if (result.result.body.searchedFriendList.Count > 0)
			{
				searchResult.gameObject.SetActive(true);
				
				
				noFriendsSearchedByUserId.gameObject.SetActive(false);
				noFriendsSearched.gameObject.SetActive(false);

			} else {
				searchResult.gameObject.SetActive(false);

				noFriendsSearchedByUserId.gameObject.SetActive(true);
				noFriendsSearched.gameObject.SetActive(false);
			}
			moreViewButton.gameObject.SetActive(false);
			UpdateFriends(result.result.body.searchedFriendList);

			friends.Dirty = true;
		});
	}

	/// <summary>
	/// Called with isFirstSearch false only for appended pages.
	/// </summary>
	public void UpdateFriends(List<friendApi.Friend> friendList, bool isFirstSearch = true) {
		if(isFirstSearch) {
			ResetContent();
		}
		foreach( friendApi.Friend friendInfo in friendList) {

			GameObject ins = (GameObject)Instantiate( friendsPrefab );
			Friend friend = ins.GetComponent<Friend>();
			friend.Attach(friendInfo);
			friend.FriendType = Friend.FriendTypes.SearchedFriend;

			// Each row gets its own offer handler. The avatar event is read at click time, so a
			// handler set later is still used.
			friend.OnExecOffer += new Friend.OnExecOfferDelegate(this.OfferFriend);
			friend.OnAvatarButtonEvent += delegate {
				if (avatarButtonEvent != null) {
					avatarButtonEvent();
				}
			};
			ins.transform.SetParent(friendsList.transform, false);
			// After SetParent the new row is last; this moves it up one place so the child that
			// was last before stays last. For example, with 4 children after the insert, the row
			// goes to index 2.
			ins.transform.SetSiblingIndex(friendsList.transform.childCount - 2);

			searchResultList.Add( ins );
		}
	}

	/// <summary>
	/// Only the confirm button calls execOffer. A response with an error returns without any
	/// message; result true removes the row and sets Dirty, and false shows the message for the
	/// flag.
	/// </summary>
	private void OfferFriend(Friend friendItem, friendApi.Friend friendToOffer) {

		MessageBox.ShowMessageBox(this.messageBoxPrefab, parentTransform,
					                          "申請確認",
                              string.Format("{0}にデコ友申請しますか？", friendToOffer.userName),
		                          "申請する", string.Empty, "閉じる",
		                          true, false, true,
		                          delegate {

			friendApi.execOffer(this, friendToOffer.userId,
					                    (result) => {
				if (result.result.error != null) {
					return;
				}
				if (result.result.body.res_offer.result) {
					OfferFriendSucceeded(friendItem, friendToOffer);

					friends.Dirty = true;
				} else {
					OfferFriendError(result.result.body.res_offer.flag);
				}

			});
		},
		                          null,
		                          null);
	}

	private void OfferFriendSucceeded(Friend friendItem, friendApi.Friend friendToOffer) {
		// Removes the offered user's row from the visible list.
		Destroy(friendItem.gameObject);

		MessageBox.ShowMessageBox(this.messageBoxPrefab, parentTransform, "申請完了", "申請が完了しました", "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);

	}

	private void OfferFriendError(int errorFlag) {

		string errorMessage = string.Empty;
		// Flags 1 to 3 have messages; any other flag shows the box with empty text.
		switch (errorFlag) {
		case 1:
			errorMessage = "フレンド枠がいっぱいのため\n申請できません。";
			break;
		case 2:
			errorMessage = "相手のフレンド枠がいっぱいのため\n申請できません。";
			break;
		case 3:
			errorMessage = "既に申請中のユーザーです";
			break;
		}
		MessageBox.ShowMessageBox(this.messageBoxPrefab, parentTransform, "申請確認", errorMessage, "閉じる", string.Empty, string.Empty, true, false, false, null, null, null);

	}
	#endregion // -- to handle buttons --
#endregion // ## private functions ##

	public void SetAvatarButtonEvent(AvatarButtonDelegate e) {
		avatarButtonEvent = e;
	}

	public static friendApi.FriendSearchParameter getLastFriendSearchParameter() {

		// Reads with the flag false; clearLastFriendSearchParameter calls the same get with true
		// and discards what it returns.
		Parcels datas = Depot.instance().get("lastFriendSearchParameter", false);
		if(datas != null && datas.contains("parameter")) {
			friendApi.FriendSearchParameter data = datas.get("parameter").obtain<friendApi.FriendSearchParameter>();
			return data;
		}
		return null;
	}
	
	private void setLastFriendSearchParameter(friendApi.FriendSearchParameter lastFriendSearchParameter) {
		
		// Stores a new Parcels holding only this parameter under the same key each time a search
		// completes.
		Parcels datas = new Parcels();
		datas.add(Parcel.create<friendApi.FriendSearchParameter>("parameter",lastFriendSearchParameter));
		Depot.instance().add("lastFriendSearchParameter",datas);
	}

	public static void clearLastFriendSearchParameter() {
		Depot.instance().get("lastFriendSearchParameter", true);
	}

	public static bool hasLastFriendSearchParameter() {

		// Checks only that something is stored under the key, not that it holds a "parameter"
		// entry as getLastFriendSearchParameter does.
		Parcels datas = Depot.instance().get("lastFriendSearchParameter", false);
		return datas != null ? true : false;
	}


	
}
