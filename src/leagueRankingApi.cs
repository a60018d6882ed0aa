/*
 * Fetches the league ranking by sending a parameterless request named getLeagueRankingTop and
 * returning the typed response. getLeagueRankingTop starts the private coroutine on the caller's
 * MonoBehaviour. That coroutine builds an empty request, runs the inherited generic getCoroutine
 * on the same MonoBehaviour and waits for it to finish. The last value the inner coroutine yields
 * is cast to the response wrapper and passed to the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグランキング API
/// </summary>
public class leagueRankingApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getLeagueRankingRequestBody: decopriBaseApi.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getLeagueRankingTop";
		}
	}

	/// <summary>
	/// 自社
	/// </summary>
	public class ownCompany
	{
		public string imgUrl;
		public string truckImageUrl;
		public int companyId;
		public string classId;
		public string block;
		public string name;
		public int winPoint;
		public int winCount;
		public int loseCount;
		public int rank;
	  public int dp;
	}

	/// <summary>
	/// ランキング情報
	/// </summary>
	public class rankingInfo
	{
		public int rank;
		public int rankBefore;
		public int companyId;
		public string companyName;
		public int win;
		public int lose;
		public int point;
    public int dp;
	}

	/// <summary>
	/// リーグランキング取得
	/// </summary>
	public class _getLeagueRankingResponseBody
	{
		public int leagueId;
		public string leagueName;
		public string leagueNamePrevious;
		public ownCompany ownCompany;
		public List<rankingInfo> topTenRankingList;
		public List<rankingInfo> nearlyRankingList;
		public List<rankingInfo> beforeTopTenRankingList;
		public bool isExistBeforeRanking;
	}

	/// <summary>
	/// リーグランキング情報を取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void getLeagueRankingTop(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLeagueRankingResponseBody>> callback)
	{
		// This calls the private two-argument overload below, not the inherited generic
		// getCoroutine that takes a request.
		m.StartCoroutine(getCoroutine(m, callback));
	}

	/// <summary>
	/// リーグランキング情報 コルーチン
	/// </summary>
	/// <returns>The league ranking top coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLeagueRankingResponseBody>>
			callback)
	{
		var req = new requestBaseStruct<_getLeagueRankingRequestBody>();
		var coroutine =
			getCoroutine<requestBaseStruct<_getLeagueRankingRequestBody>,
				responseBaseStruct<_getLeagueRankingResponseBody>>(req);
		// Yielding on a coroutine started on m suspends this method until the inner one ends, so
		// Current then holds its last yielded value.
		yield return m.StartCoroutine(coroutine);
		// The as cast gives null if that last value is not this response type, and the callback
		// then receives null.
		responseBaseStruct<_getLeagueRankingResponseBody> result =
			coroutine.Current
				as responseBaseStruct<_getLeagueRankingResponseBody>;
		// The error argument is always null here, so callers can detect failure only from the
		// result.
		callback(null, result);
	}

}
