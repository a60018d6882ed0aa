/*
 * Client calls for one-to-one chat and nearby social screens: reading and posting personal
 * messages, the post window's guts-point values, greetings, newcomer lists, recovery-permission
 * flags, the chat top page and partner lists. Every call has the same shape. A public method
 * starts a private coroutine on the given MonoBehaviour, and that coroutine fills a
 * requestBaseStruct whose body returns the server method name from getMethodName. It then yields
 * on the inherited getCoroutine helper with the caller's callback. Several private coroutines
 * share the name getCoroutine and differ only by parameter list and by the response type inside
 * the callback, so a new one must keep a distinct signature.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class personalChatApi: decopriBaseApi {
	/// <summary>
	/// offset and perPage are copied into the request unchanged; no paging bounds are checked here.
	/// </summary>
	public static void getPersonalChatList(MonoBehaviour m, string myUserId,string userId, int offset,int perPage, System.Action<error,responseBaseStruct<_getPersonalChatListResponseBody>> callback)
	{
		m.StartCoroutine(getPersonalChatListCoroutine(m, myUserId, userId, offset, perPage, callback));
	}

	static IEnumerator getPersonalChatListCoroutine(MonoBehaviour m, string myUserId, string userId, int offset,int perPage, System.Action<error,responseBaseStruct<_getPersonalChatListResponseBody>> callback)
	{
		requestBaseStruct<_getPersonalChatListRequestBody> req = new requestBaseStruct<_getPersonalChatListRequestBody>();
		req._params.body.myUserId = myUserId;
		req._params.body.userId = userId;
		req._params.body.offset = offset;
		req._params.body.perPage = perPage;

		// This call passes two more arguments, 0f and false, to the helper, while every other call
		// in this file passes only three.
		IEnumerator coroutine = getCoroutine(req, callback,null, 0f, false);
		yield return m.StartCoroutine(coroutine);
	}

	public class _getPersonalChatListRequestBody : requestBase{
		public string myUserId;
		public string userId;
		public int offset;
		public int perPage;
		public virtual string getMethodName()
		{
			return "getPersonalChatList";
		}
	}

	/// <summary>
	/// One message in chatList. timeStamp is kept as a string, so any caller needing a time value
	/// parses it.
	/// </summary>
	public class chatInfo{
		public string userId;
		public string userName;
		public string message;
		public string avatarImageUrl;
		public string timeStamp;
		public bool isMine;
	}

	public class _getPersonalChatListResponseBody{

		public List<chatInfo> chatList;
		public int totalCount;
		public bool isMyChatList;
	}
	/*
    POST /index/social/personalChat/PersonalChat/
	*/
	public static void postPersonalChat(MonoBehaviour m, string userId,string message,System.Action<error,responseBaseStruct<_postPersonalChatResponseBody>> callback,int scheduleId=0)
	{
		// scheduleId is optional and defaults to 0. The coroutine takes it before the callback, so
		// the argument order differs between this method and its coroutine.
		m.StartCoroutine(postPersonalChatCoroutine(m,userId, message,scheduleId, callback));
	}

	static IEnumerator postPersonalChatCoroutine(MonoBehaviour m, string userId,string message,int scheduleId,System.Action<error,responseBaseStruct<_postPersonalChatResponseBody>> callback)
	{
		requestBaseStruct<_postPersonalChatRequestBody> req = new requestBaseStruct<_postPersonalChatRequestBody>();
		req._params.body.userId = userId;
		req._params.body.message=message;
		req._params.body.scheduleId=scheduleId;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _postPersonalChatRequestBody : requestBase{
		public string userId;
		public string message;
		public int scheduleId;
		public virtual string getMethodName()
		{
			return "postPersonalChat";
		}
	}

	/// <summary>
	/// Carries no fields, so a caller learns the outcome only from the error argument and the
	/// responseBaseStruct wrapper.
	/// </summary>
	public class _postPersonalChatResponseBody{
	}
	/*
    POST /index/social/personalChat/PostSetting/
	*/
	public static void getPersonalChatPostWindowInfo(MonoBehaviour m,string userId,System.Action<error,responseBaseStruct<_getPersonalChatPostWindowInfoResponseBody>> callback)
	{
		m.StartCoroutine(getPersonalChatPostWindowInfoCoroutine(m,userId,callback));
	}

	static IEnumerator getPersonalChatPostWindowInfoCoroutine(MonoBehaviour m,string userId,System.Action<error,responseBaseStruct<_getPersonalChatPostWindowInfoResponseBody>> callback)
	{
		requestBaseStruct<_getPersonalChatPostWindowInfoRequestBody> req = new requestBaseStruct<_getPersonalChatPostWindowInfoRequestBody>();
		req._params.body.userId=userId;
		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _getPersonalChatPostWindowInfoRequestBody : requestBase{
		public string userId;
		public virtual string getMethodName()
		{
			return "getPersonalChatPostWindowInfo";
		}
	}

	/// <summary>
	/// Before and after pairs for the requesting side (my) and the partner (another), each for
	/// normal and Pvp guts points, followed by a ToSendComment value for each of the same four
	/// combinations.
	/// </summary>
	public class _getPersonalChatPostWindowInfoResponseBody{
		public int remineUserCount;
		public bool isRecover;
		public int myGutsPointBefore;
		public int myGutsPointAfter;
		public int anotherGutsPointBefore;
		public int anotherGutsPointAfter;
		public int myPvpGutsPointBefore;
		public int myPvpGutsPointAfter;
		public int anotherPvpGutsPointBefore;
		public int anotherPvpGutsPointAfter;
		public int myGutsPointToSendComment;
		public int myPvpGutsPointToSendComment;
		public int anotherGutsPointToSendComment;
		public int anotherPvpGutsPointToSendComment;


	}

	/*
    POST /index/social/personalChat/GreetingSetting/
	*/
	public static void postAisatsu(MonoBehaviour m,string userId,System.Action<error,responseBaseStruct<_postAisatsuResponseBody>> callback)
	{
		m.StartCoroutine(postAisatsuCoroutine(m,userId, callback));
	}

	static IEnumerator postAisatsuCoroutine(MonoBehaviour m,string userId,System.Action<error,responseBaseStruct<_postAisatsuResponseBody>> callback)
	{
		requestBaseStruct<_postAisatsuRequestBody> req = new requestBaseStruct<_postAisatsuRequestBody>();
		req._params.body.userId = userId;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _postAisatsuRequestBody : requestBase{
		public string userId;
		public virtual string getMethodName()
		{
			return "postAisatsu";
		}
	}

	public class _postAisatsuResponseBody{
	}

	/*
	    POST /index/social/personalChat/NewComer/
	*/
	public static void getNewComerList(MonoBehaviour m, System.Action<error, responseBaseStruct<_getNewComerListResponseBody>> callback)
	{
		// Resolves to the getCoroutine overload just below, whose callback carries
		// _getNewComerListResponseBody. Its request body has no fields, so only the method name is
		// sent.
		m.StartCoroutine(getCoroutine(m, callback));
	}

	/// <summary>
	/// Has the same parameter shape as the top-info coroutine further down. The compiler tells the
	/// two apart only by the response type in the callback, so changing either callback type can
	/// make calls ambiguous.
	/// </summary>
	static IEnumerator getCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getNewComerListResponseBody>> callback)
	{
		requestBaseStruct<_getNewComerListRequestBody> req = new requestBaseStruct<_getNewComerListRequestBody>();

		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _getNewComerListRequestBody : requestBase
	{
		public virtual string getMethodName()
		{
			return "getNewComerList";
		}
	}

	public class newComerData
	{
		public string userName;
		public string userId;
		public string truckImageUrl;
		public string avatarImageUrl;
		public int level;
		public int totalParam;
		public int gutsPointBefore;
		public int gutsPointAfter;
	}
	public class _getNewComerListResponseBody
	{
		public int gutsPointBefore;
		public int gutsPointAfter;
		public List<newComerData> users;
	}

	/*
    POST /index/social/personalChat/GutsRecoveryPermission/
	*/
	public static void confGutsRecoveryState(MonoBehaviour m,int scheduleId, System.Action<error, responseBaseStruct<_confGutsRecoveryStateResponseBody>> callback)
	{
		// The int scheduleId makes this resolve to the three-parameter overload below. The value
		// goes into the request as is.
		m.StartCoroutine(getCoroutine(m,scheduleId, callback));
	}

	static IEnumerator getCoroutine(MonoBehaviour m,int scheduleId, System.Action<error, responseBaseStruct<_confGutsRecoveryStateResponseBody>> callback)
	{
		requestBaseStruct<_confGutsRecoveryStateRequestBody> req = new requestBaseStruct<_confGutsRecoveryStateRequestBody>();
		req._params.body.scheduleId=scheduleId;
		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _confGutsRecoveryStateRequestBody : requestBase
	{
		public int scheduleId;
		public virtual string getMethodName()
		{
			return "confGutsRecoveryState";
		}
	}

	public class _confGutsRecoveryStateResponseBody
	{
		/// <summary>
		/// Three independent flags, one for each action named: salary, chat and newcomer cheer.
		/// </summary>
		public bool isEnableSalary;
		public bool isEnableChat;
		public bool isEnableNewComerCheer;
	}
	/*
    POST /index/social/personalChat/PersonalChatTop/
	*/
	public static void getPersonalChatTopInfo(MonoBehaviour m, System.Action<error, responseBaseStruct<_getPersonalChatTopInfoResponseBody>> callback)
	{
		// Uses the two-parameter getCoroutine shape shared with getNewComerList, told apart only
		// by the callback's response type.
		m.StartCoroutine(getCoroutine(m, callback));
	}

	static IEnumerator getCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getPersonalChatTopInfoResponseBody>> callback)
	{
		requestBaseStruct<_getPersonalChatTopInfoRequestBody> req = new requestBaseStruct<_getPersonalChatTopInfoRequestBody>();
		
		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _getPersonalChatTopInfoRequestBody : requestBase
	{
		public virtual string getMethodName()
		{
			return "getPersonalChatTopInfo";
		}
	}

	public class _getPersonalChatTopInfoResponseBody
	{
		/// <summary>
		/// Both values arrive as plain strings, not lists.
		/// </summary>
		public string companyMembers;
		public string friends;
	}
	/*
    POST /index/social/personalChat/NewPersonalChatList/
	*/
	public static void getNewPersonalChatList(MonoBehaviour m, string userId, int offset,int perPage, System.Action<error, responseBaseStruct<_getNewPersonalChatListResponseBody>> callback)
	{
		// userId, offset and perPage are forwarded without checks to the five-parameter
		// getCoroutine overload below.
		m.StartCoroutine(getCoroutine(m, userId,offset,perPage, callback));
	}

	static IEnumerator getCoroutine(MonoBehaviour m, string userId,int offset,int perPage, System.Action<error, responseBaseStruct<_getNewPersonalChatListResponseBody>> callback)
	{
		requestBaseStruct<_getNewPersonalChatListRequestBody> req = new requestBaseStruct<_getNewPersonalChatListRequestBody>();
		req._params.body.userId=userId;
		req._params.body.offset=offset;
		req._params.body.perPage=perPage;
		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _getNewPersonalChatListRequestBody : requestBase
	{
		public string userId;
		public int offset;
		public int perPage;
		public virtual string getMethodName()
		{
			return "getNewPersonalChatList";
		}
	}

	public class newPersonalChatInfo
	{
		public string userId;
		public string userName;
		public string avatarImageUrl;
		public string truckImageUrl;
		public string message;
		public string timeStamp;
		public int notReadCount;
		public bool isExistHistory;
	}
	public class _getNewPersonalChatListResponseBody
	{
		/// <summary>
		/// Elements use newPersonalChatInfo, the same type getChatPartnerList returns in its
		/// newChatList.
		/// </summary>
		public List<newPersonalChatInfo>newChatList;
		public int maxLine;
	}
	/*
    POST /index/social/personalChat/ChatPartnerList/
	*/
	public static void getChatPartnerList(MonoBehaviour m, string type, System.Action<error, responseBaseStruct<_getChatPartnerListResponseBody>> callback)
	{
		// type is forwarded as free text, and no allowed values are checked here.
		m.StartCoroutine(getCoroutine(m, type, callback));
	}

	static IEnumerator getCoroutine(MonoBehaviour m, string type, System.Action<error, responseBaseStruct<_getChatPartnerListResponseBody>> callback)
	{
		requestBaseStruct<_getChatPartnerListRequestBody> req = new requestBaseStruct<_getChatPartnerListRequestBody>();
		req._params.body.type=type;
		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}
	public class _getChatPartnerListRequestBody : requestBase
	{
		public string type;
		public virtual string getMethodName()
		{
			return "getChatPartnerList";
		}
	}
	public class _getChatPartnerListResponseBody
	{
		public List<newPersonalChatInfo> newChatList;
	}
}
