/*
 * Wraps three exchange requests: evolution item by rarity, badge by item id and medal by item id.
 * Each has a request body, a response body, a public starter and a private coroutine. Each starter
 * runs its coroutine on the caller's MonoBehaviour, which fills the body and waits for
 * decopriBaseApi.getCoroutine with identical fixed arguments. The coroutine then casts Current to
 * its response type and calls back with a null error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class exchangeItemApi : decopriBaseApi {
	public class _exchangeEvolutionItemRequestBody:decopriBaseApi.requestBase{
		/// <summary>
		/// Filled from the itemRarity argument; no range check happens here, so any int is sent as
		/// given.
		/// </summary>
		public int rarity;
		public virtual string getMethodName(){ return "exchangeEvolutionItem";}
	}
	public class _exchangeEvolutionItemResponseBody{
		public bool isSuccess;
	}
	public static void exchangeEvolutionItem(MonoBehaviour m,int itemRarity,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeEvolutionItemResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, itemRarity, callback));
	}
	/// <summary>
	/// This is one of three private overloads named getCoroutine, each taking (MonoBehaviour, int,
	/// callback). The compiler picks among them by the callback's delegate type alone, so giving
	/// two of them the same callback type would make the starter calls ambiguous.
	/// </summary>
	private static IEnumerator getCoroutine(MonoBehaviour m,int itemRarity,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeEvolutionItemResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeEvolutionItemRequestBody> req = new decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeEvolutionItemRequestBody>();
		req._params.body.rarity = itemRarity;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeEvolutionItemRequestBody>,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeEvolutionItemResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeEvolutionItemResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeEvolutionItemResponseBody>;
		callback(null, result);
	}

	public class _exchangeBadgeRequestBody:decopriBaseApi.requestBase{
		public int itemId;
		public virtual string getMethodName(){ return "exchangeBadge";}
	}
	/// <summary>
	/// Declares no fields, so nothing is read from the response body of a badge exchange.
	/// </summary>
	public class _exchangeBadgeResponseBody{
	}
	public static void exchangeBadge(MonoBehaviour m,int itemId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeBadgeResponseBody>> callback){
		// Passing itemId as an int with the badge callback type is what steers this call to the
		// badge overload below.
		m.StartCoroutine(getCoroutine(m, itemId, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m,int itemId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeBadgeResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeBadgeRequestBody> req = new decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeBadgeRequestBody>();
		req._params.body.itemId = itemId;
		IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeBadgeRequestBody>,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeBadgeResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeBadgeResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeBadgeResponseBody>;
		callback(null, result);
	}

	public class _exchangeMedalRequestBody:decopriBaseApi.requestBase{
		public int itemId;
		public virtual string getMethodName(){ return "exchangeMedal";}
	}
	/// <summary>
	/// Identical in shape to the badge response but a distinct type, and that distinction is what
	/// lets exchangeMedal's call resolve to the medal overload.
	/// </summary>
	public class _exchangeMedalResponseBody{
	}
	public static void exchangeMedal(MonoBehaviour m,int itemId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeMedalResponseBody>> callback){
		m.StartCoroutine(getCoroutine(m, itemId, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m,int itemId,System.Action<decopriBaseApi.error,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeMedalResponseBody>> callback){
		decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeMedalRequestBody> req = new decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeMedalRequestBody>();
		req._params.body.itemId = itemId;
		// Same fixed argument list as the other two exchanges; changing it here alone makes the
		// medal call behave differently from them.
		IEnumerator coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<exchangeItemApi._exchangeMedalRequestBody>,decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeMedalResponseBody>>(req, null, null, 0f, true, false, true, 0f);
		yield return m.StartCoroutine(coroutine);
		decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeMedalResponseBody> result = coroutine.Current as decopriBaseApi.responseBaseStruct<exchangeItemApi._exchangeMedalResponseBody>;
		callback(null, result);
	}


}
