/*
 * Client calls for the friend feature: listing friends, searching users, offering, cancelling,
 * accepting and denying friend requests, and revoking a friend. Each call pairs a request body and
 * a response body with a public starter that runs a coroutine on the caller's MonoBehaviour. That
 * coroutine copies the arguments into the body, waits for decopriBaseApi.getCoroutine with the
 * same fixed arguments, casts Current to the response type and passes it to a per-call delegate.
 * These delegates take only the response, with no error argument. Friend is the shared record in
 * list and search results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class friendApi : decopriBaseApi {
	/// <summary>
	/// Callback shape for getFriendList: unlike the dragon and exchange APIs, it receives only the
	/// cast response, which is null if Current had another type.
	/// </summary>
	public delegate void getFriendListDelegate(responseBaseStruct<friendApi._getFriendListResponseBody> result);
	/// <summary>
	/// Declares no fields, so getFriendListCoroutine sets nothing on the body before sending.
	/// </summary>
	public class _getFriendListRequestBody:decopriBaseApi.requestBase{
		public string getMethodName(){ return "getFriendList";}
	}
	public class _getFriendListResponseBody{
		//「自身の最大フレンド数」
		public int maxFriendCount;
		//「自身のフレンド一覧」
		public List<friendApi.Friend> myFriendList;
		//「自身にフレンド申請を送った一覧」
		public List<friendApi.Friend> pendingFriendList;
		//「自身がフレンド申請を送った一覧」
		public List<friendApi.Friend> waitingFriendList;
	}
	/// <summary>
	/// Shared by the three lists in the friend list response and by searchedFriendList, so a field
	/// added here appears in all four.
	/// </summary>
	public class Friend{
		public string userId;
		public string userName;
		public string companyName;
		public int companyId;
		public int level;
		/** 現在のフレンド数 */
		public int friendCount;
		/** とりあえず全メンバーの最大フレンド数格納に利用。 */
		public int maxFriendCount;
		public string area;
		//「アバター画像のURL」
		public string avatarImageUrl;
		//「トラック画像のURL」
		public string truckImageUrl;
		public string lastLogin;
		public bool postedToday;
	}
	public static void getFriendList(MonoBehaviour m,friendApi.getFriendListDelegate callback){
		m.StartCoroutine(getFriendListCoroutine(m, callback));
	}
	/// <summary>
	/// Public, so another coroutine can yield on it directly; like most calls in this class, it
	/// logs Constants.deviceId through Debug.Log before building the request.
	/// </summary>
	public static IEnumerator getFriendListCoroutine(MonoBehaviour m,friendApi.getFriendListDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<_getFriendListRequestBody> req = new decopriBaseApi.requestBaseStruct<_getFriendListRequestBody>();
		// The request body stays at its defaults, and the fixed arguments match every other friend
		// call.
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_getFriendListRequestBody>,responseBaseStruct<_getFriendListResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		// Current is read only after the yield above returns, so it holds whatever the finished
		// inner coroutine last exposed.
		decopriBaseApi.responseBaseStruct<_getFriendListResponseBody> result =
			 coroutine.Current as decopriBaseApi.responseBaseStruct<_getFriendListResponseBody>;
		callback(result);

	}
	/// <summary>
	/// Mixes filter fields with offset and perPage; friendSearchCoroutine fills all seven from a
	/// FriendSearchParameter plus the two paging arguments.
	/// </summary>
	public class _friendSearchRequestBody:decopriBaseApi.requestBase{
		public string name;
		public int minLevel;
		public int maxLevel;
		public int prefId;
		public string userId;
		public int offset;
		public int perPage;
		public string getMethodName(){ return "searchFriend";}
	}
	/// <summary>
	/// Holds the search filters without paging; because offset and perPage travel as separate
	/// arguments to friendSearch and nothing here is modified, one parameter object can be reused
	/// page after page.
	/// </summary>
	public class FriendSearchParameter{
		public string name;
		public int minLevel;
		public int maxLevel;
		public int prefId;
		public string userId;
	}
	public class _friendSearchResponseBody{
		public List<friendApi.Friend> searchedFriendList;
		public int maxLine;
	}
	/// <summary>
	/// Builds a filter by name, level range and prefId, with userId set to string.Empty; nothing
	/// checks that minLevel is at most maxLevel.
	/// </summary>
	public static FriendSearchParameter CreateSearchParameter(string userName,int minLevel,int maxLevel,int prefId){
		FriendSearchParameter param = new FriendSearchParameter();
		param.name = userName;
		param.minLevel = minLevel;
		param.maxLevel = maxLevel;
		param.prefId = prefId;
		param.userId = string.Empty;
		return param;
	}
	/// <summary>
	/// Builds a filter by user id alone: CreateSearchParameterByUserId("u1") yields name "",
	/// minLevel -1, maxLevel -1, prefId 0 and userId "u1", and those values go into the request as
	/// they are.
	/// </summary>
	public static FriendSearchParameter CreateSearchParameterByUserId(string userId){
		FriendSearchParameter param = new FriendSearchParameter();
		param.name = string.Empty;
		param.minLevel = -1;
		param.maxLevel = -1;
		param.prefId = 0;
		param.userId = userId;
		return param;
	}
	public delegate void friendSearchDelegate(decopriBaseApi.responseBaseStruct<friendApi._friendSearchResponseBody> result);
	/// <summary>
	/// Returns at once; offset and perPage are passed beside the filter rather than inside it, and
	/// the result arrives through friendSearchDelegate.
	/// </summary>
	public static void friendSearch(MonoBehaviour m,FriendSearchParameter friendSearchParameter,int offset,int perPage,friendApi.friendSearchDelegate callback){
		m.StartCoroutine(friendSearchCoroutine(m, friendSearchParameter,offset,perPage ,callback));
	}
	public static IEnumerator friendSearchCoroutine(MonoBehaviour m,FriendSearchParameter friendSearchParameter,int offset,int perPage,friendApi.friendSearchDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<friendApi._friendSearchRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._friendSearchRequestBody>();
		// A null friendSearchParameter throws NullReferenceException here, inside the coroutine,
		// before any request is made, and the callback is then never called.
		req._params.body.name = friendSearchParameter.name;
		req._params.body.minLevel = friendSearchParameter.minLevel;
		req._params.body.maxLevel = friendSearchParameter.maxLevel;
		req._params.body.prefId = friendSearchParameter.prefId;
		req._params.body.userId = friendSearchParameter.userId;
		req._params.body.offset = offset;
		req._params.body.perPage = perPage;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_friendSearchRequestBody>,responseBaseStruct<_friendSearchResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._friendSearchResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._friendSearchResponseBody>;
		callback(result);
	}
	public class _execOfferRequestBody:decopriBaseApi.requestBase{
		public string userId;
		public string getMethodName(){ return "execOffer";}
	}
	/// <summary>
	/// Nested inside the execOffer response as res_offer, so callers read result and flag one level
	/// deeper than in the other friend responses.
	/// </summary>
	public class FriendOfferResult{
		public bool result;
		public int flag;
	}
	public class _execOfferResponseBody{
		public FriendOfferResult res_offer;
	}
	public delegate void execOfferDelegate(decopriBaseApi.responseBaseStruct<friendApi._execOfferResponseBody> result);
	public static void execOffer(MonoBehaviour m,string userId,friendApi.execOfferDelegate callback){
		m.StartCoroutine(execOfferCoroutine(m, userId,callback));
	}
	/// <summary>
	/// Sends the other user's id in a field named userId, while revoke, cancel, accept and deny
	/// send it in a field named targetId.
	/// </summary>
	public static IEnumerator execOfferCoroutine(MonoBehaviour m,string userId,friendApi.execOfferDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<friendApi._execOfferRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._execOfferRequestBody>();
		req._params.body.userId = userId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_execOfferRequestBody>,responseBaseStruct<_execOfferResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._execOfferResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._execOfferResponseBody>;
		callback(result);
	}
	public class _revokeFriendRequestBody:decopriBaseApi.requestBase{
		public string targetId;
		public string getMethodName(){ return "revokeFriend";}
	}
	public class _revokeFriendResponseBody{
		public bool result;
	}
	public delegate void revokeFriendDelegate(decopriBaseApi.responseBaseStruct<friendApi._revokeFriendResponseBody> result);
	public static void revokeFriend(MonoBehaviour m,string targetId,friendApi.revokeFriendDelegate callback){
		m.StartCoroutine(revokeFriendCoroutine(m, targetId,callback));
	}
	/// <summary>
	/// Copies targetId unchanged; an empty or null id is not rejected here and goes into the
	/// request as given.
	/// </summary>
	public static IEnumerator revokeFriendCoroutine(MonoBehaviour m,string targetId,friendApi.revokeFriendDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<friendApi._revokeFriendRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._revokeFriendRequestBody>();
		req._params.body.targetId = targetId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_revokeFriendRequestBody>,responseBaseStruct<_revokeFriendResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._revokeFriendResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._revokeFriendResponseBody>;
		callback(result);
	}
	public class _cancelFriendOfferRequestBody:decopriBaseApi.requestBase{
		public string targetId;
		public string getMethodName(){ return "cancelFriendOffer";}
	}
	public class _cancelFriendOfferResponseBody{
		public bool result;
	}
	public delegate void cancelFriendOfferDelegate(decopriBaseApi.responseBaseStruct<friendApi._cancelFriendOfferResponseBody> result);
	public static void cancelFriendOffer(MonoBehaviour m,string targetId,friendApi.cancelFriendOfferDelegate callback){
		m.StartCoroutine(cancelFriendOfferCoroutine(m, targetId,callback));
	}
	/// <summary>
	/// The one friend call that does not log Constants.deviceId; otherwise it follows the same
	/// build, wait, cast and callback steps.
	/// </summary>
	public static IEnumerator cancelFriendOfferCoroutine(MonoBehaviour m,string targetId,friendApi.cancelFriendOfferDelegate callback){
		decopriBaseApi.requestBaseStruct<friendApi._cancelFriendOfferRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._cancelFriendOfferRequestBody>();
		req._params.body.targetId = targetId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_cancelFriendOfferRequestBody>,responseBaseStruct<_cancelFriendOfferResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._cancelFriendOfferResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._cancelFriendOfferResponseBody>;
		callback(result);
	}

	public class _acceptFriendRequestBody:decopriBaseApi.requestBase{
		public string targetId;
		public string getMethodName(){ return "acceptFriend";}
	}
	public class _acceptFriendResponseBody{
		public bool result;
		public int maxFriendCount;
		public int friendCount;
		public int flag;	//0=エラー、1=フレンドになった／2=一方向、3=フレンド数上限、4=フレンド許可ユーザー以外、5=フレンド申請受けていない
	}
	public delegate void acceptFriendOfferDelegate(decopriBaseApi.responseBaseStruct<friendApi._acceptFriendResponseBody> result);
	/// <summary>
	/// Takes the other user's id as userId and stores it in the body's targetId field, so callers
	/// pass the same id string they would give execOffer.
	/// </summary>
	public static void acceptFriendOffer(MonoBehaviour m,string userId,friendApi.acceptFriendOfferDelegate callback){
		m.StartCoroutine(acceptFriendOfferCoroutine(m, userId,callback));
	}
	public static IEnumerator acceptFriendOfferCoroutine(MonoBehaviour m,string userId,friendApi.acceptFriendOfferDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<friendApi._acceptFriendRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._acceptFriendRequestBody>();
		req._params.body.targetId = userId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_acceptFriendRequestBody>,responseBaseStruct<_acceptFriendResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._acceptFriendResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._acceptFriendResponseBody>;
		callback(result);
	}
	public class _denyFriendRequestBody:decopriBaseApi.requestBase{
		public string targetId;
		public string getMethodName(){ return "denyFriend";}
	}
	public class _denyFriendResponseBody{
		public bool result;
	}
	public delegate void denyFriendDelegate(decopriBaseApi.responseBaseStruct<friendApi._denyFriendResponseBody> result);
	/// <summary>
	/// Mirrors acceptFriendOffer: userId is stored in targetId, and the delegate receives only the
	/// cast response.
	/// </summary>
	public static void denyFriendOffer(MonoBehaviour m,string userId,friendApi.denyFriendDelegate callback){
		m.StartCoroutine(denyFriendOfferCoroutine(m, userId,callback));
	}
	public static IEnumerator denyFriendOfferCoroutine(MonoBehaviour m,string userId,friendApi.denyFriendDelegate callback){
		Debug.Log(Constants.deviceId);
		decopriBaseApi.requestBaseStruct<friendApi._denyFriendRequestBody> req = new decopriBaseApi.requestBaseStruct<friendApi._denyFriendRequestBody>();
		req._params.body.targetId = userId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_denyFriendRequestBody>,responseBaseStruct<_denyFriendResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<friendApi._denyFriendResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<friendApi._denyFriendResponseBody>;
		// If the cast gave null, the callback gets null and must handle it.
		callback(result);
	}
}
