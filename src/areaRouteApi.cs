/*
 * Wraps the area and route calls of the server API as Unity coroutines. Each public method starts
 * a coroutine on the given MonoBehaviour. That coroutine builds a typed request body, runs the
 * base class's request coroutine to completion, and then hands the typed response to the caller's
 * callback. Each nested request body names its method through getMethodName, and the response
 * bodies hold the data that is read back. Because the coroutines run on m, they stop with it, and
 * a stopped call never reaches its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class areaRouteApi : decopriBaseApi
{
	/// <summary>
	/// Receives the area id read from the response body, not the one sent in the request.
	/// </summary>
	public delegate void getRouteListDelegate(int areaId, responseBaseStruct<_getRouteListResponseBody> response);
	public delegate void setAreaDelegate(responseBaseStruct<_setAreaResponseBody> response);
	/// <summary>
	/// Receives the same area and route ids that the caller passed to setRoute, alongside the
	/// response.
	/// </summary>
	public delegate void setRouteDelegate(int areaId, int routeId, responseBaseStruct<_setRouteResponseBody> response);

	public class _getAreaListRequestBody : requestBase
	{
		public string getMethodName()
		{
			return "getAreaList";
		}
	}
	public class AreaInfo
	{
		public int areaId;
		public string areaName;
		public int availableFlag;
		public int status;
		public bool isNewest;
		public string areaInfoText;
		public bool canPlayOpenArea;
		public string summonGirlName;
		public string summonGirlMessage;
		public string summonGirlImagePath;
		public string summonGirlCardSmallImageUrl;
		public string summonGirlCardLargeImageUrl;
	}
	
	public class NormalRouteEvent
	{
		public string bannerUrl;
		public string eventStart;
		public string eventEnd;
	}

	public class RouteEvent
	{
		public int areaId;
		public string bannerUrl;
		public string startApiUrl;
		public string eventStart;
		public string eventEnd;
	}
	
	public class RouteEventClosed
	{
		public string bannerUrl;
		public string eventResultUrl;
	}
	
	public class _getAreaListResponseBody
	{
		public List<AreaInfo> areaList;
		public NormalRouteEvent normalRouteEvent;
		public RouteEvent routeEvent;
		public RouteEventClosed routeEventClosed;
	}

	public class _getRouteListRequestBody : requestBase
	{
		public int areaId;
		public string getMethodName()
		{
			return "getRouteList";
		}
	}
	public class RouteInfo
	{
		public int routeId;
		public string routeName;
		public int routeAchieve;
		public int availableFlag;
		public int status;
		public int workCount;
		public int workCountMax;
		public bool isNewest;
		public bool isBoss;
	}

	public class EventRouteInfo
	{
		public bool isBossAppear;
		public int bossLevel;
		public int bossLevelDone;
		public int eventPointUser;
		public string urlAbout;
		public EventRewardList[] rewardBossLevelSpecialList;
		public EventRewardList[] rewardBossLevelNormalList;
	}

	public class EventRewardList
	{
		public int targetNumber;
		public int statusReceived;
		public EventRewardElement[] reward1List;
		public EventRewardElement[] reward2List;
		public EventRewardElement[] reward3List;
	}

	public class EventRewardElement
	{
		public int type;
		public string name;
		public string thumbnailUrl;
		public int count;
		public int per;
	}
	
	public class _getRouteListResponseBody
	{
		public int areaId;
		public string areaName;
		public string bossName;
		public string bossImageUrl;
		public string girlName;
		public string girlImageUrl;
		public List<RouteInfo> routeList;
	}
	
	public class _setAreaRequestBody : requestBase
	{
		public int areaId;
		public string getMethodName()
		{
			return "setArea";
		}
	}
	public class _setAreaResponseBody 
	{
		public bool status;
	}	
	public class _setRouteRequestBody : requestBase
	{
		public int areaId;
		public int routeId;
		public string getMethodName()
		{
			return "setRoute";
		}
	}
	public class _setRouteResponseBody 
	{
		public bool status;
	}
	
	/// <summary>
	/// Returns as soon as the coroutine starts; the result arrives later through callback, not as a
	/// return value.
	/// </summary>
	public static void getAreaList(MonoBehaviour m, initRequestBody<_getAreaListRequestBody> initRequestBody, apiCallback<_getAreaListResponseBody> callback)
	{
		m.StartCoroutine(getAreaListCoroutine(m, initRequestBody, callback));
	}
	private static IEnumerator getAreaListCoroutine(MonoBehaviour m, initRequestBody<_getAreaListRequestBody> initRequestBody, apiCallback<_getAreaListResponseBody> callback)
	{
		requestBaseStruct<_getAreaListRequestBody> req = new requestBaseStruct<_getAreaListRequestBody>();

		// The inner request coroutine is started through m and awaited with yield return, so the
		// following lines run only after it has finished.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getAreaListRequestBody>, responseBaseStruct<_getAreaListResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		
		// Once the inner coroutine has finished, its Current holds the last value it yielded,
		// which is read here as the response. If that value is of another type, the as cast gives
		// null and callback receives null.
		responseBaseStruct<_getAreaListResponseBody> result = coroutine.Current as responseBaseStruct<_getAreaListResponseBody>;
		
		callback(result);
	}
	
	public static void getRouteList(MonoBehaviour m, initRequestBody<_getRouteListRequestBody> initRequestBody, getRouteListDelegate callback)
	{
		m.StartCoroutine(getRouteListCoroutine(m, initRequestBody, callback));
	}
	
	public static IEnumerator getRouteListCoroutine(MonoBehaviour m, initRequestBody<_getRouteListRequestBody> initRequestBody, getRouteListDelegate callback)
	{
		// This call hands both building and reading to getCoroutineT instead. The second delegate
		// lets the caller fill request._params.body, and the first reads areaId out of the
		// response body for the callback.
		yield return m.StartCoroutine(getCoroutineT<_getRouteListRequestBody, _getRouteListResponseBody>(
			m,
			delegate(responseBaseStruct<_getRouteListResponseBody> result){
				callback(result.result.body.areaId, result);
			},
			delegate(requestBaseStruct<_getRouteListRequestBody> request){
				initRequestBody(request._params.body);
			},
			null, 0f, true, false
		));
	}
	
	public static void setArea(MonoBehaviour m, int areaId, setAreaDelegate callback)
	{
		m.StartCoroutine(setAreaCoroutine(m, areaId, callback));
	}
	
	public static IEnumerator setAreaCoroutine(MonoBehaviour m, int areaId, setAreaDelegate callback)
	{
		requestBaseStruct<_setAreaRequestBody> req = new requestBaseStruct<_setAreaRequestBody>();

		// The request starts with an empty body, so areaId must be set here before getCoroutine is
		// called with req.
		req._params.body.areaId = areaId;

		IEnumerator coroutine = getCoroutine<requestBaseStruct<_setAreaRequestBody>, responseBaseStruct<_setAreaResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		
		responseBaseStruct<_setAreaResponseBody> result = coroutine.Current as responseBaseStruct<_setAreaResponseBody>;

		callback(result);
	}
	
	public static void setRoute(MonoBehaviour m, int areaId, int routeId, setRouteDelegate callback)
	{
		m.StartCoroutine(setRouteCoroutine(m, areaId, routeId, callback));
	}
	
	public static IEnumerator setRouteCoroutine(MonoBehaviour m, int areaId, int routeId, setRouteDelegate callback)
	{
		requestBaseStruct<_setRouteRequestBody> req = new requestBaseStruct<_setRouteRequestBody>();
		
		// Both ids go into the request body. The coroutine also keeps its own arguments, so the
		// callback can report which area and route the response belongs to.
		req._params.body.areaId = areaId;
		req._params.body.routeId = routeId;

		IEnumerator coroutine = getCoroutine<requestBaseStruct<_setRouteRequestBody>, responseBaseStruct<_setRouteResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		
		responseBaseStruct<_setRouteResponseBody> result = coroutine.Current as responseBaseStruct<_setRouteResponseBody>;

		// The ids passed back are the caller's arguments, unchanged, and do not come from the
		// response.
		callback(areaId, routeId, result);
	}
}
