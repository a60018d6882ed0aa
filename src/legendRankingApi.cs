using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 伝説ランキング API
/// </summary>
public class legendRankingApi : decopriBaseApi
{
    /// <summary>
    /// パラメーター
    /// </summary>
    public class _getRankingInfoRequestBody : decopriBaseApi.requestBase
    {
        public string type;
        public int top;
        public int count;

        /// <summary>
        /// メソッド名を返します
        /// </summary>
        /// <returns></returns>
        public string getMethodName()
        {
            return "getRankingInfo";
        }
    }

    /// <summary>
    /// ランキングリスト １アイテム
    /// </summary>
    public class RankingListItem
    {
        /// <summary>
        /// 順位
        /// </summary>
        public int ranking;

        /// <summary>
        /// 社長ID
        /// </summary>
        public string userId;

        /// <summary>
        /// 社名
        /// </summary>
        public string userName;

        /// <summary>
        /// トラック画像URL
        /// </summary>
        public string truckImgUrl;

        /// <summary>
        /// アバター画像URL
        /// </summary>
        public string avatarImgUrl;

        /// <summary>
        /// レベル
        /// </summary>
        public int level;

        /// <summary>
        /// 伝説ポイント
        /// </summary>
        public long legend;

        /// <summary>
        /// いっぱん輸送営業数
        /// </summary>
        public long totalTrans;
        
    }

    /// <summary>
    /// 伝説ランキング情報取得
    /// </summary>
    public class _getRankingInfoResponseBody
    {
      public List<RankingListItem> rankingList;
    }

    /// <summary>
    /// This delegate has no error parameter, unlike the other calls, so failures reach the caller
    /// only as the result value.
    /// </summary>
    public delegate void getRankingInfoDelegate(responseBaseStruct<_getRankingInfoResponseBody> result);

    /// <summary>
    /// 伝説ランキング情報を取得
    /// </summary>
    /// <param name="m">Monobehavior</param>
    /// <param name="type">ソート条件	rank：順位順 car：いっぱん輸送営業数順</param>
    /// <param name="top">取得開始位置</param>
    /// <param name="count">取得件数</param>
    /// <param name="callback"></param>
  public static void getRankingInfo(MonoBehaviour m, string type, int top, int count,
    getRankingInfoDelegate callback)
  {
    m.StartCoroutine(getRankingInfoCoroutine(m, type, top, count, callback));
  }

    /// <summary>
    /// 伝説ランキング情報を取得
    /// </summary>
    /// <param name="m">Monobehavior</param>
    /// <param name="type">ソート条件	rank：順位順 car：いっぱん輸送営業数順</param>
    /// <param name="top">取得開始位置</param>
    /// <param name="count">取得件数</param>
    /// <param name="callback"></param>
  public static IEnumerator getRankingInfoCoroutine(MonoBehaviour m, string type, int top, int count,
    getRankingInfoDelegate callback)
  {
    var req = new requestBaseStruct<_getRankingInfoRequestBody>();
    // type takes "rank" or "car" per the parameter notes; top is the start position and count the
    // number of rows.
    req._params.body.type = type;
    req._params.body.top = top;
    req._params.body.count = count;
    var co = getCoroutine<requestBaseStruct<_getRankingInfoRequestBody>,
      responseBaseStruct<_getRankingInfoResponseBody>>(req, (apiError, result) => {
        // A timeout or an error whose type equals the enum default is swallowed and the callback
        // is never called, so callers must not wait on it in those cases.
        if (apiError != null && (apiError.type == error.Type.TimeOut || apiError.type == default(error.Type))) {
        } else {
          // Every other outcome, including other error types, calls back with only the result and
          // no error.
          callback(result);
        }
      });
    yield return m.StartCoroutine(co);
  }
}
