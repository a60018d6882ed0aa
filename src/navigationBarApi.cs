using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ナビゲーションバーAPI
/// </summary>
public class navigationBarApi : decopriBaseApi
{
  #region Class

  /// <summary>ナビゲーションバー情報取得リクエスト</summary>
  public class _getNavigationBarInfoRequestBody : requestBase
  {
    public virtual string getMethodName()
    {
      return "getNavigationBarInfo";
    }
    /// <summary> <string> 現在のシーン名</summary>
    public string sceneName;
  }

  /// <summary>
  /// Marked Serializable so that Unity can serialize these flags.
  /// </summary>
  [System.Serializable]
  /// <summary>ナビゲーションバー用のフラグ</summary>
  public class GutsFlags
  {
    public bool salary;                           /**<  <boolean> 給料日アイコン表示フラグ */
    public bool musen;                            /**<  <boolean> 無線アイコン表示フラグ */
    public bool sideJob;                          /**<  <boolean> 副業アイコン表示フラグ */
    public bool rookieSupport;                    /**<  <boolean> 新人応援アイコン表示フラグ */
  }

  public class TickerData {
    /**
     * <Array> ナビゲーションバーティッカー
     * text 表示テキスト：疑似タグ使用有
     * time 表示時間
     * isInfinity アニメーションが無限に繰り返すフラグ
     */
    public string text;
    /// <summary>
    /// How long the text is displayed. When isInfinity is true, the animation repeats with no end.
    /// </summary>
    public int time;
    public bool isInfinity;
  }

  public class _getNavigationBarInfoResponseBody
  {
    public string userName;           /**<  <String> ゲーマーネーム          */
    public int level;                 /**<  <Int>  ゲーマーのレベル          */
    public int nextFullExp;           /**<  <Int>  次のレベルまでの必要経験値 */
    public int exp;                   /**<  <Int>  現在の経験値              */
    public string companyName;        /**<  <String> 所属会社名              */
    public string remainTimeDescription;/**<  <String>残時間の説明              */
    /// <summary>
    /// Remaining time in seconds, and remainTimeDescription is the text shown for it.
    /// </summary>
    public int remainTime;            /**<  <int>  残時間の秒数             */
    public int userNews;              /**<  <Int>  ゲーマーのニュース         */
    public int companyNews;           /**<  <Int>  会社のニュース            */
    public string remainButtonSceneName;/**<  <String>残時間ボタンを押したときの遷移先シーン名*/
    public int scheduleId;              /**<  <int>  スケジュールID             */
    public bool hideFlag;               /**<  <Boolean> 非表示フラグ           */
    public bool isExistFreeGacha;      /**<  <Boolean> ナビゲーションバー無料アイコン表示フラグ */
    public List<TickerData> ticker;      /**<  <Array> ナビゲーションバーティッカー                  */
    public bool showFlashEffect;       /**<  <Boolean> ナビゲーションバーのフラッシュ·エフェクト再生フラグ */
  }

  #endregion /* Class */

  #region ナビゲーションバーAPI実行

  /// <summary>
  /// ナビゲーションバー情報取得
  /// </summary>
  /// <param name="m">MonoBehaviourのThisポインタ</param>
  /// <param name="callback">コールバック</param>
  /// <param name="sceneName">現在のシーン名</param>
  public static void getNavigationBarInfo(MonoBehaviour m, Action<error, responseBaseStruct<_getNavigationBarInfoResponseBody>> callback, string sceneName = "")
  {
    // An empty sceneName is sent as is when the caller gives no scene.
    m.StartCoroutine(getCoroutine(m, callback, sceneName));
  }

  private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getNavigationBarInfoResponseBody>> callback, string sceneName = "")
  {
    var req = new requestBaseStruct<_getNavigationBarInfoRequestBody>();
    req._params.body.sceneName = sceneName;

    // The callback goes straight to the shared coroutine, with arguments null, 0f and false that
    // differ from the mission calls.
    var coroutine = getCoroutine<requestBaseStruct<_getNavigationBarInfoRequestBody>, responseBaseStruct<_getNavigationBarInfoResponseBody>>(req, callback, null, 0f, false);
    yield return m.StartCoroutine(coroutine);
  }

  #endregion /* ナビゲーションバーAPI実行 */

}
