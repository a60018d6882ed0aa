/*
 * Declares the request and response shapes for three server calls: the my-page data, the
 * new-arrival flags and counts, and a flick incentive. It also provides static methods that run
 * these calls as coroutines on a MonoBehaviour that the caller supplies. Each public method starts
 * a coroutine that creates a requestBaseStruct for the matching body and fills the body where
 * needed. The coroutine then passes the request to the base class's getCoroutine, together with a
 * lambda that forwards the error and the result to the caller's callback. It then yields on that
 * request coroutine, so it ends only when the request coroutine does. Only the flick incentive
 * call puts data into its body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マイページ用API
/// </summary>
public class mypageApi : decopriBaseApi
{
  #region Class

  /// <summary>マイページ取得</summary>
  public class _getMypageRequestBody : requestBase
  {
    /// <summary>
    /// Returns the method name for this request. The method is virtual, so a subclass can report
    /// another name for the same empty body.
    /// </summary>
    public virtual string getMethodName()
    {
      return "getMypage";
    }
  }
  /// <summary>新着情報取得</summary>
  public class _getNewArrivedRequestBody : requestBase
  {
    public virtual string getMethodName()
    {
      return "getNewArrived";
    }
  }
  /// <summary>フリック</summary>
  public class _applyFlickInsentiveRequestBody : requestBase
  {
    public virtual string getMethodName()
    {
      return "applyFlickInsentive";
    }
    /// <summary>
    /// The incentive id set by applyFlickInsentive. It is the only field declared in any of the
    /// three request bodies here.
    /// </summary>
    public int id;
  }
  /// <summary>ティッカー用データ</summary>
  public class tickerData
  {
    public string text; /**< <疑似タグ文字列>ティッカーの表記*/
  }
  /// <summary>ランキング用データ</summary>
  public class rankingData
  {
    public string userName;                 /**< <String> 名前*/
    public int rank;                        /**< <Integer> 順位*/
    public int transportPoint;              /**< <Integer> 稼ぎ*/
    public bool isMine;                     /**< <Boolean> 自分かどうか true:自分 false:自分以外*/
  }
  /// <summary>バナーデータ</summary>
  public class bannerInfo
  {
    public string imageUrlBack;            /**< <string> 背景画像URL*/
    public string imageUrlMiddle;          /**< <string> 中景画像URL*/
    public string imageUrlFront;           /**< <string> 前景画像URL*/
    public string type;                    /**< <string> タイプ: SCEN シーン|URL リソースURL */
    public string nextSceneName;           /**< <string> 遷移シーン名：defは通常遷移 */
    public string url;                     /**< <string> リソースURL*/
  }
  /// <summary>リーグランキング情報</summary>
  public class leagueRankingInfo
  {
    public int rank;                        /** < <int> 順位 */
    public int beforeRank;                  /** < <int> 前回順位 */
    public string companyName;              /** < <string>会社名 */
    public bool isMine;                     /**< <Boolean> 自分か否か */
  }
  /// <summary>リーグ情報</summary>
  public class leagueInfo
  {
    public int remainDay;                   /** < <int>リーグ開始までの残り日数・残り時間ではなく「日数」*/
    public string period;                   /** < <string>リーグの期間*/
    public List<leagueRankingInfo> rankingList; /**< <Array> ランキングリスト*/
  }
  public class flickInsentiveInfo
  {
    public int id; /**< <int> Id*/
    public float percentageSuccess; /**< <float> 成功（完成品が届く）確率*/
    public string message; /**< <string> 見出し*/
  }
  /// <summary>
  /// A name and value pair. The my-page response carries a list of these alongside subTutorialId.
  /// </summary>
  public class subTutorialFlag
  {
    public string flagName;
    public bool   flagValue;
  }

  public class EventBattleData
  {
    public int id;                   /** < <int>イベントバトルのスケジュールID */
    public int remainDay;            /** < <int>イベントバトル・残り時間ではなく「日数」*/
    public string period;            /** < <string>イベントバトルの期間*/
    public int ruleId;               /** < <int>イベントバトルの獲得ポイントタイプ*/
    public string rule_name;         /** < <string>イベントバトルの獲得ポイントタイプの名前*/
    public string rule_description;  /** < <string>ポイントの獲得ルールの説明*/
    public string rule_image_url;    /** < <string>ポイントの獲得ルールに基づいたアイコン画像*/
    public string info_url;          /** < <string>開催中のイベントバトルの情報リンク先*/
  }

  /// <summary>マイページAPIレスポンス</summary>
  public class _getMypageResponseBody
  {
    public bool showBigBanner;                /**< <Boolean> イベントバナー表示フラグ true:表示 false:非表示*/
    public string bigBannerUrl;               /**< <String> イベントバナー画像：表示する場合は必須*/
    public List<rankingData> ranking;       /**< <Array> ランキングデータ*/
    public List<bannerInfo> eventBanner;    /**< <Array> イベントバナーデータ*/
    public string no1TrackerUrl;              /**< <String> No.1トラッカーImageURL*/
    public string no1AvatarImageUrl;          /**< <String> No.1ユーザーのアバター画像URL*/
    public string no1TrackerName;             /**< <String> No.1トラッカーの名前 */
    public bool isExistPvp;                   /**< <Boolean> 開催中PvPイベント有無 true.有 false.無 */
    public bool isJoinPvp;                    /**< <Boolean> 参加中PvPイベント有無 true.参加中 false.未参加 */
    public bool showLeagueInfo;               /**< <Boolean> リーグ情報表示フラグ true.表示 false.非表示 */
    public int summonGirlPrimaryId;           /**< <int> セットしている召喚少女のprimaryId */
    public leagueInfo leagueData;           /**< リーグデータ*/
    public PartsInfoList partsInfoList;
    public AvatarPartsInfoList avatarPartsInfoList;
    public bool isUsedSutadon;
    public bool isExistBattle;
    public bool isExistBoss;
    public bool isBossIncidenceUp;
    public bool isRush;
    public string workEventImageUrl;
    public string battleEventImageUrl;
    public string pvpEventImageUrl;
    public List<flickInsentiveInfo> flickIncentives; /**< <Array> フリックインセンティブ中の依頼（フリックした結果） */

    public int userLevel;   /**< <int> プレイヤーの現在レベル */
    public int sidebizRemainingTime; /** < <int> 副業の残り時間 */
    public bool showEventBattleInfo; /**< <boolean>イベントバトル表示フラグ */
    public EventBattleData eventBattleData;  /**< イベントバトルデータ */
    public List<subTutorialFlag> subTutorialFlags;
    public int subTutorialId;

  }

  /// <summary>新着情報APIレスポンス</summary>
  public class _getNewArrivedResponseBody
  {
    /// <summary>
    /// showNew is a separate flag from the per-category flags below, and nothing in this class
    /// derives it from them.
    /// </summary>
    public bool showNew;                       /**<<Boolean> 何か新着の情報が出てるかどうか true: 出てる false:ない*/
    public bool showPresent;                   /**<<Boolean> プレゼント新着があるか: true: ある false:ない*/
    public bool showEquipPoint;                /**<<Boolean> 装備ポイント報酬を受け取れるものが一件でもあるか true: ある false:ない*/
    public bool showSalary;                    /**<<Boolean> 給料配布可フラグ true.配布可 false.配布不可*/
    public bool showNotification;              /**<<Boolean> お知らせ表示フラグ */
    public bool showNotificationNew;           /**<<Boolean> お知らせ新着フラグ */
    public bool showDecoFriend;                /*<<Boolean> デコもれ新着があるか　TRUE ある FALSE ない>*/
    /// <summary>
    /// Each count sits beside the show flag for the same category, for example showPresent with
    /// countPresent. Nothing in this class ties a count to its flag.
    /// </summary>
    public int countPresent;                   /**<<Int> プレゼント新着件数*/
    public int countEquipPoint;                /**<<Int> 装備ポイント新着件数*/
    public int countDecoFriend;                /**<<Int> デコもれフレンド(系)新着件数*/
  }

  /// <summary>フリックインセンティブAPIレスポンス</summary>
  public class _applyFlickInsentiveResponseBody
  {
    /// <summary>
    /// The result arrives as a string, unlike the bool result in the mission reward response.
    /// </summary>
    public string result;
  }
  #endregion
  
  /// <summary>
  /// Returns at once. The request runs as a coroutine owned by m, so Unity stops it if m is
  /// destroyed or its GameObject is deactivated, and the callback is then not reached.
  /// </summary>
  public static void getMypage(MonoBehaviour m, Action<error, responseBaseStruct<_getMypageResponseBody>> callback)
  {
    m.StartCoroutine(getMypageCoroutine(m, callback));
  }

  public static void getNewArrived(MonoBehaviour m, Action<error, responseBaseStruct<_getNewArrivedResponseBody>> callback)
  {
    m.StartCoroutine(getNewArrivedCoroutine(m, callback));
  }

  /// <summary>
  /// The id is copied into the request body inside the coroutine, not here.
  /// </summary>
  public static void applyFlickInsentive(MonoBehaviour m, int id, Action<error, responseBaseStruct<_applyFlickInsentiveResponseBody>> callback)
  {
    m.StartCoroutine(applyFlickInsentiveCoroutine(m, id, callback));
  }


  /// <summary>
  /// マイページAPI コルーチン
  /// </summary>
  /// <param name="m">コルーチンを実行するMonoBehaviour</param>
  /// <param name="callback">コールバック</param>
  public static IEnumerator getMypageCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getMypageResponseBody>> callback)
  {
    // A fresh struct is created for each call. The my-page body has no fields to fill, so it is
    // used as constructed.
    var req = new requestBaseStruct<_getMypageRequestBody>();
    // The lambda forwards both arguments unchanged. It invokes callback without a null check, so a
    // null callback throws NullReferenceException when the request reports back.
    var coroutine = getCoroutine<requestBaseStruct<_getMypageRequestBody>, responseBaseStruct<_getMypageResponseBody>>(req, (apiError, result) => {
      callback(apiError, result);
    });
    // Yielding on the started coroutine keeps this coroutine alive until the request coroutine
    // finishes. A caller that yields on getMypageCoroutine, which is public unlike the other two
    // coroutines, therefore resumes only after that point.
    yield return m.StartCoroutine(coroutine);
  }

  /// <summary>
  /// Has the same shape as getMypageCoroutine but is private, so it runs only through
  /// getNewArrived.
  /// </summary>
  private static IEnumerator getNewArrivedCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getNewArrivedResponseBody>> callback)
  {
    var req = new requestBaseStruct<_getNewArrivedRequestBody>();
    var coroutine = getCoroutine<requestBaseStruct<_getNewArrivedRequestBody>, responseBaseStruct<_getNewArrivedResponseBody>>(req, (apiError, result) => {
      callback(apiError, result);
    });
    yield return m.StartCoroutine(coroutine);
  }

  private static IEnumerator applyFlickInsentiveCoroutine(MonoBehaviour m, int id, Action<error, responseBaseStruct<_applyFlickInsentiveResponseBody>> callback)
  {
    var req = new requestBaseStruct<_applyFlickInsentiveRequestBody>();
    // The id must be written before req is handed to getCoroutine below, because this is the only
    // place where the body receives it.
    req._params.body.id = id;
    var coroutine = getCoroutine<requestBaseStruct<_applyFlickInsentiveRequestBody>, responseBaseStruct<_applyFlickInsentiveResponseBody>>(req, (apiError, result) => {
      callback(apiError, result);
    });
    yield return m.StartCoroutine(coroutine);
  }

}
