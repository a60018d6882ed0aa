/*
 * Wraps the tutorial-phase server calls: creating the user, checking whether a user exists,
 * reading and sending tutorial progress, and reading and setting sub-tutorial states. Most calls
 * build a typed request in a coroutine started on the caller's MonoBehaviour. They run the
 * inherited generic getCoroutine with no callback, read the response from that coroutine's last
 * yielded value and pass it to a response-only delegate declared beside the call.
 * sendTutorialProgress works differently: it goes through getCoroutineT, lets the caller fill the
 * request body through an initRequestBody delegate, and passes its apiCallback straight through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tutorialApi : decopriBaseApi {
	/// <summary>
	/// The delegate receives only the response, so a failed call shows up as a null or unsuccessful
	/// result, not as a separate error.
	/// </summary>
	public delegate void execTutorialDelegate(responseBaseStruct<_execTutorialResponseBody> result);

	public static void execTutorial(MonoBehaviour m, string userName,int truckType,bool maleSelected,int prefecture, execTutorialDelegate callback)
	{
		m.StartCoroutine(execTutorialCoroutine(m,userName,truckType,maleSelected,prefecture,callback));
	}

	public static IEnumerator execTutorialCoroutine(MonoBehaviour m, string userName,int truckType,bool maleSelected,int prefecture, execTutorialDelegate callback)
	{
		// Logs Constants.deviceId before the request is built. It is not put into the request body
		// here.
		Debug.Log (Constants.deviceId);
		var req = new requestBaseStruct<_execTutorialRequestBody>();
		req._params.body.name = userName;
		// The boolean is sent as an integer: true becomes 1 and false becomes 0.
		req._params.body.sex = maleSelected?1:0;
		req._params.body.truckType = truckType;
		req._params.body.prefecture = prefecture;
		// The values after req fill further parameters of the base coroutine by position, unlike
		// the callback-only calls elsewhere. userExists uses the same list, and the order matters
		// if that signature changes.
		var coroutine = getCoroutine<requestBaseStruct<_execTutorialRequestBody>, responseBaseStruct<_execTutorialResponseBody>>(req, null, null, 0, true, false, false);
		yield return m.StartCoroutine(coroutine);
		// The cast yields null when the last yielded value is not this response type, and that
		// null reaches the callback.
		var result = coroutine.Current as responseBaseStruct<_execTutorialResponseBody>;
		callback(result);
	}

	//リクエストボディ
	public class _execTutorialRequestBody : requestBase{
		public int sex;
		public int prefecture;
		public string name;
		public int truckType;
		public string getMethodName(){
			return "execTutorial";
		}
	}
	public class _execTutorialResponseBody{
		/// <summary>
		/// result reports the outcome, and errorMessage carries any text to show with it.
		/// </summary>
		public bool result;
		public string errorMessage;
	}

	public delegate void userExistsDelegate(responseBaseStruct<_userExistsResponseBody> result);

	public static void userExists(MonoBehaviour m, userExistsDelegate callback)
	{
		m.StartCoroutine(userExistsCoroutine(m,callback));
	}

	public static IEnumerator userExistsCoroutine(MonoBehaviour m, userExistsDelegate callback)
	{
		var req = new requestBaseStruct<_userExistsRequestBody>();
		// The id is read from AndroidUtils.GetAdvertisingId each time this coroutine runs, not
		// cached.
		req._params.body.id = AndroidUtils.GetAdvertisingId ();
		var coroutine = getCoroutine<requestBaseStruct<_userExistsRequestBody>, responseBaseStruct<_userExistsResponseBody>>(req, null, null, 0, true, false, false);
		yield return m.StartCoroutine(coroutine);
		var result = coroutine.Current as responseBaseStruct<_userExistsResponseBody>;
		callback(result);
		// Yields one more frame after the callback, so a caller waiting on this coroutine resumes
		// a frame after the callback has run.
		yield return null;
	}

	//リクエストボディ
	public class _userExistsRequestBody : requestBase{
		public string id;
		public string getMethodName(){
			return "userExists";
		}
	}
	public class _userExistsResponseBody{
		public bool result;
	}

	//チュートリアル進捗取得
	public delegate void getTutorialProgressDelegate(responseBaseStruct<_getTutorialProgressResponseBody> result);

	public static void getTutorialProgress(MonoBehaviour m, getTutorialProgressDelegate callback)
	{
		m.StartCoroutine(getTutorialProgressCoroutine(m,callback));
	}

	public static IEnumerator getTutorialProgressCoroutine(MonoBehaviour m, getTutorialProgressDelegate callback)
	{
		var req = new requestBaseStruct<_getTutorialProgressRequestBody>();
		var coroutine = getCoroutine<requestBaseStruct<_getTutorialProgressRequestBody>, responseBaseStruct<_getTutorialProgressResponseBody>>(req, callback:null);
		yield return m.StartCoroutine(coroutine);
		var result = coroutine.Current as responseBaseStruct<_getTutorialProgressResponseBody>;
		callback(result);
		yield return null;
	}
	public class _getTutorialProgressRequestBody : requestBase{
		public string getMethodName(){
			return "getTutorialProgress";
		}
	}
	public class _getTutorialProgressResponseBody{
		public bool completed;
		/// <summary>
		/// step is the numeric progress point that sendTutorialProgress later sends back in its own
		/// step field.
		/// </summary>
		public int step;
		public string gender;
		public int truckType;
        public int osusumeType;
        /// <summary>
        /// Besides progress, this response carries the startup data the tutorial needs: banners,
        /// part lists for each avatar gender and company leader, and battle log images.
        /// </summary>
        public List<mypageApi.bannerInfo> gachaBanner;
		public PartsInfoList userPartsInfoList;
		public AvatarPartsInfoList maleAvatarPartsInfoList;
		public AvatarPartsInfoList femaleAvatarPartsInfoList;
        public PartsInfoList companyLeaderPartsInfoList;
        public AvatarPartsInfoList companyLeaderAvatarPartsInfoList;
        public BattleLogImages battleLogImageUrlList;
	}

    // ログ用
    public class BattleLogImages
    {
        public string my_truck_1;
        public string my_truck_2;
        public string ally_truck_1;
        public string ally_truck_2;
        public string enemy_truck;
    }

	//チュートリアル進捗送信
	public delegate void sendTutorialProgressDelegate(responseBaseStruct<_sendTutorialProgressResponseBody> result);

	public static void sendTutorialProgress(MonoBehaviour m, initRequestBody<_sendTutorialProgressRequestBody> initRequestBody, apiCallback<_sendTutorialProgressResponseBody> callback)
	{
		m.StartCoroutine(sendTutorialProgressCoroutine(m,initRequestBody, callback));
	}

	public static IEnumerator sendTutorialProgressCoroutine(MonoBehaviour m, initRequestBody<_sendTutorialProgressRequestBody> initRequestBody, apiCallback<_sendTutorialProgressResponseBody> callback)
	{
		// The lambda receives the request that getCoroutineT builds and passes its body to
		// initRequestBody for the caller to fill.
		yield return m.StartCoroutine(getCoroutineT<_sendTutorialProgressRequestBody,_sendTutorialProgressResponseBody>(m, callback, (requestBaseStruct<_sendTutorialProgressRequestBody> request) =>
			{
				// With a null initRequestBody, the body fields keep whatever values the request
				// was built with.
				if (initRequestBody != null){
					initRequestBody(request._params.body);
				}
			}
		));
	}
	public class _sendTutorialProgressRequestBody : requestBase{
		public int step;
		public string gender;
		public int truckType;
		public string getMethodName(){
			return "sendTutorialProgress";
		}
	}
	public class _sendTutorialProgressResponseBody{
		public bool result;
	}


	public delegate void getSubTutorialStateDelegate(responseBaseStruct<_getSubTutorialStateResponseBody> result);

	//サブチュートリアル状態取得
	public static void getSubTutorialState(MonoBehaviour m, getSubTutorialStateDelegate callback)
	{
		m.StartCoroutine(getSubTutorialStateCoroutine(m,callback));
	}

	public static IEnumerator getSubTutorialStateCoroutine(MonoBehaviour m, getSubTutorialStateDelegate callback)
	{
		var req = new requestBaseStruct<_getSubTutorialStateRequestBody>();
		var coroutine = getCoroutine<requestBaseStruct<_getSubTutorialStateRequestBody>, responseBaseStruct<_getSubTutorialStateResponseBody>>(req, callback:null);
		yield return m.StartCoroutine(coroutine);
		var result = coroutine.Current as responseBaseStruct<_getSubTutorialStateResponseBody>;
		callback(result);
		yield return null;
	}
	public class _getSubTutorialStateRequestBody : requestBase{
		public string getMethodName(){
			return "getSubTutorialState";
		}
	}
	/// <summary>
	/// One sub-tutorial: its id, its name, an evaluate flag and a completed flag.
	/// </summary>
	public class SubTutorialState{
		public int subTutorialId;
		public string subTutorialName;
		public bool evaluate;
		public bool completed;
	}
	public class _getSubTutorialStateResponseBody{
		public SubTutorialState[] subTutorialStates;
	}

	public delegate void setSubTutorialStateDelegate(responseBaseStruct<_setSubTutorialStateResponseBody> result);

	//サブチュートリアル状態設定
	public static void setSubTutorialState(MonoBehaviour m, int sub_tutorial_id,setSubTutorialStateDelegate callback)
	{
		m.StartCoroutine(setSubTutorialStateCoroutine(m,sub_tutorial_id, callback));
	}

	public static IEnumerator setSubTutorialStateCoroutine(MonoBehaviour m, int sub_tutorial_id, setSubTutorialStateDelegate callback)
	{
		var req = new requestBaseStruct<_setSubTutorialStateRequestBody>();
		// The id is sent as given. The response reports only a single state flag, not the updated
		// list.
		req._params.body.sub_tutorial_id = sub_tutorial_id; 
		var coroutine = getCoroutine<requestBaseStruct<_setSubTutorialStateRequestBody>, responseBaseStruct<_setSubTutorialStateResponseBody>>(req, callback:null);
		yield return m.StartCoroutine(coroutine);
		var result = coroutine.Current as responseBaseStruct<_setSubTutorialStateResponseBody>;
		callback(result);
		yield return null;
	}
	public class _setSubTutorialStateRequestBody : requestBase{
		public int sub_tutorial_id;

		public string getMethodName(){
			return "setSubTutorialState";
		}
	}
	public class _setSubTutorialStateResponseBody{
		public bool state;
	}


}
