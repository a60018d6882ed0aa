using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグ商品 API
/// </summary>
public class leaguePrizeApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getLeagueMyPrizeListRequestBody: decopriBaseApi
		.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getLeagueMyPrizeList";
		}
	}

	/// <summary>
	/// UserPrizeInfo
	/// </summary>
	public class myPrizeList
	{
		public string imgUrl;
		public string name;
		public string count;
		/// <summary>
		/// Serialized field names must match the server's response keys exactly, including
		/// after_flg.
		/// </summary>
		public bool after_flg;
	}

	/// <summary>
	/// getLeagueMyPrizeList
	/// </summary>
	public class _getLeagueMyPrizeListResponseBody
	{
		public int leagueId;
		public string leagueName;
		public string errorMsg;
		public int rank;
		public string classId;
		public string block;
		public bool isReceived;

		public List<myPrizeList> prizeList;
	}

	/// <summary>
	/// 自分のリーグ報酬を取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void getLeagueMyPrizeList(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLeagueMyPrizeListResponseBody>> callback)
	{
		// The coroutine runs on the given MonoBehaviour, so disabling or destroying it stops the
		// request and the callback never fires.
		m.StartCoroutine(getLeagueMyPrizeListCoroutine(m, callback));
	}

	/// <summary>
	/// 自分のリーグ報酬 コルーチン
	/// </summary>
	/// <returns>The league my prize list coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getLeagueMyPrizeListCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLeagueMyPrizeListResponseBody>>
			callback)
	{
		// The request body carries no fields; the method name alone selects the server call.
		var req = new requestBaseStruct<_getLeagueMyPrizeListRequestBody>();
		var coroutine =
			getCoroutine<requestBaseStruct<_getLeagueMyPrizeListRequestBody>,
				responseBaseStruct<_getLeagueMyPrizeListResponseBody>>(req);
		// Waiting on the nested coroutine here keeps the callback from running before the response
		// is available in Current.
		yield return m.StartCoroutine(coroutine);
		// The as cast yields null when Current is not this response type, and that null is passed
		// on to the callback.
		responseBaseStruct<_getLeagueMyPrizeListResponseBody> result =
			coroutine.Current
				as responseBaseStruct<_getLeagueMyPrizeListResponseBody>;
		// The error argument is always null on this path, so callers can only detect failure from
		// the result itself.
		callback(null, result);
	}

	/// <summary>
	/// リーグ報酬一覧を取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="leagueId">リーグID</param>
	/// <param name="classId">クラスID</param>
	/// <param name="callback"></param>
	public static void getLeaguePrizeList(MonoBehaviour m, int leagueId, string classId,
		Action<error, responseBaseStruct<_getLeaguePrizeListResponseBody>> callback)
	{
		m.StartCoroutine(getLeaguePrizeListCoroutine(m, leagueId, classId, callback));
	}

	/// <summary>
	/// リーグ報酬一覧 コルーチン
	/// </summary>
	/// <returns>The league prize list coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getLeaguePrizeListCoroutine(MonoBehaviour m, int leagueId, string classId,
		Action<error, responseBaseStruct<_getLeaguePrizeListResponseBody>>
			callback)
	{
		// leagueId and classId are copied into the body before the request coroutine is created,
		// so they are sent as given.
		var req = new requestBaseStruct<_getLeaguePrizeListRequestBody>();
		req._params.body.leagueId = leagueId;
		req._params.body.classId = classId;

		var coroutine =
			getCoroutine<requestBaseStruct<_getLeaguePrizeListRequestBody>,
				responseBaseStruct<_getLeaguePrizeListResponseBody>>(req);
		yield return m.StartCoroutine(coroutine);
		responseBaseStruct<_getLeaguePrizeListResponseBody> result =
			coroutine.Current
				as responseBaseStruct<_getLeaguePrizeListResponseBody>;
		// As with the other calls in this class, the error is passed as null and only the cast
		// result reaches the caller.
		callback(null, result);
	}

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getLeaguePrizeListRequestBody: decopriBaseApi.requestBase
	{
		public int leagueId;
        public string classId;

		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getLeaguePrizeList";
		}
	}

  /// <summary>
  /// 報酬
  /// </summary>
  public class prizeList
  {
    /// <summary>
    /// rank is a string here while the own-prize response uses an int rank.
    /// </summary>
    public string rank;
    public List<reward> reward;
    public string sub;
  }

/// <summary>
/// 報酬
/// </summary>
  public class reward
  {
    public string name;
    public string count;
  }

  /// <summary>
  /// getLeaguePrizeList
  /// </summary>
  public class _getLeaguePrizeListResponseBody
  {
    public int leagueId;
    public string leagueName;

    public List<prizeList> prizeList;
  }

	/// <summary>
  /// 報酬受け取り
  /// </summary>
  /// <param name="m">Monobehavior</param>
  /// <param name="callback"></param>
	public static void revceiveLeaguePrize(MonoBehaviour m,
		Action<error, responseBaseStruct<_receiveLeaguePrizeResponseBody>>
			callback)
	{
		// The public name is spelled revceiveLeaguePrize; callers must use that spelling.
		m.StartCoroutine(receiveLeaguePrizeCoroutine(m, callback));
	}

	/// <summary>
	/// 報酬受け取り コルーチン
	/// </summary>
	/// <returns>The receive league prize coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator receiveLeaguePrizeCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_receiveLeaguePrizeResponseBody>>
			callback)
	{
		var req = new requestBaseStruct<_receiveLeaguePrizeRequestBody>();
		var coroutine =
			getCoroutine<requestBaseStruct<_receiveLeaguePrizeRequestBody>,
				responseBaseStruct<_receiveLeaguePrizeResponseBody>>(req);
		yield return m.StartCoroutine(coroutine);
		responseBaseStruct<_receiveLeaguePrizeResponseBody> result =
			coroutine.Current
				as responseBaseStruct<_receiveLeaguePrizeResponseBody>;
		// A null result here means the response did not match the expected type; isSuccess is
		// unavailable then.
		callback(null, result);
	}

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _receiveLeaguePrizeRequestBody: decopriBaseApi
		.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "receiveLeaguePrize";
		}
	}

	/// <summary>
	/// receiveLeaguePrize
	/// </summary>
	public class _receiveLeaguePrizeResponseBody
	{
		public bool isSuccess;
	}

}
