using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メモAPI
/// </summary>
public class noteApi : decopriBaseApi
{
  #region Class

  /// <summary>対戦ノート取得リクエスト</summary>
  public class _getNoteRequestBody : requestBase
  {
    public virtual string getMethodName()
    {
      return "getBattleNote";
    }
    public int scheduleId;
  }

  public class noteInfo
  {
    public string user_id; /** <String> ユーザID   */
    public string user_name; /** <String> ユーザ名   */
    public int position; /** <Integer> ポジション   */
    public string position_name; /** <String> ポジション名   */
    public int total_trans; /** <Integer> トータル稼ぎ   */
    public int atk; /** <Integer> トータル攻撃   */
    public int def; /** <Integer> トータル守備   */
    public int hissatsu_atk; /** <Integer> トータル必殺攻撃   */
    public int hissatsu_def; /** <Integer> トータル必殺守備   */
    public int guts; /** <Integer> トータルガッツ   */
    public int user_level; /** <Integer> ユーザレベル   */
    /// <summary>
    /// 1 means legend and 0 means not legend.
    /// </summary>
    public int legend; /** <Integer> 伝説状態 1 伝説 0 非伝説   */
    public string avatarImageUrl; /** <String> アバター画像絶対パス   */
    public string truckImageUrl; /** <String> トラック画像パス   */
    /// <summary>
    /// 1 means dokonjyo and 0 means the normal state.
    /// </summary>
    public int dokonjyo; /** <Integer> ドコンジョ状態 1→ドコンジョ　0→通常   */
    public bool surrender_flg; /** <Boolean> 降伏しているかどうか   */
  }

  /// <summary>対戦ノート取得レスポンス</summary>
  public class _getNoteResponseBody
  {
    public string time;
    public List<noteInfo> note_info;
  }

  #endregion

  /// <summary>
  /// 直近の対戦相手情報取得
  /// </summary>
  /// <param name="m">MonoBehaviourのThisポインタ</param>
  /// <param name="scheduleId">スケジュールID</param>
  /// <param name="callback">コールバック</param>
  public static void getBattleNote(MonoBehaviour m, int scheduleId, Action<error, responseBaseStruct<_getNoteResponseBody>> callback)
  {
    m.StartCoroutine(getCoroutine(m, scheduleId, callback));
  }

  /// <summary>
  /// Unlike the other wrappers, this one reads the result after the request coroutine finishes,
  /// through coroutine.Current.
  /// </summary>
  private static IEnumerator getCoroutine(MonoBehaviour m, int scheduleId, Action<error, responseBaseStruct<_getNoteResponseBody>> callback)
  {
    var req = new requestBaseStruct<_getNoteRequestBody>();
    req._params.body.scheduleId = scheduleId;

    var coroutine = getCoroutine<requestBaseStruct<_getNoteRequestBody>, responseBaseStruct<_getNoteResponseBody>>(req);
    yield return m.StartCoroutine(coroutine);
    // The as cast gives null if Current is not this response type, and the callback still runs in
    // that case.
    var result = coroutine.Current as responseBaseStruct<_getNoteResponseBody>;
    // The error argument is always null here, so callers have to detect a failure from a null or
    // empty result.
    callback(null, result);
  }
}
