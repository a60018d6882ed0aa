/*
 * Describes two mission server calls, listing missions and receiving a mission reward, and starts
 * each one as a Unity coroutine on a MonoBehaviour that the caller supplies. Each public entry
 * point starts a coroutine that yields on the base class's getCoroutineT. It hands getCoroutineT
 * the caller's callback and a delegate through which the caller fills the request body. The
 * listing response also has helpers that count achieved and reward-received missions across its
 * daily and normal lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class missionApi : decopriBaseApi {

  #region fields

  /// <summary>
  /// One entry in both response lists. The counting helpers read only isAchieved and
  /// isRewardRecieved, and no other field is read in this file.
  /// </summary>
  public class MissionInfo {
    /** ミッションID */
    public int missionId;
    /** ミッションタイトル */
    public string missionTitle;
    /** 報酬アイテム画像URL */
    public string rewardItemImgUrl;
    /** 報酬アイテム名 */
    public string rewardItemName;
    /** 報酬アイテム数 */
    public int rewardItemAmount;

    /** ミッション達成かどうか */
    public bool isAchieved;
    /** 報酬を受け取り済みかどうか */
    public bool isRewardRecieved;

    /** <progressText> 進捗バーの最大値 */
    public int progressMax;
    /** <progressText> 進捗バーの現在地 */
    public int progressCurrent;

    /** シーン名 */
    public string sceneName;

    /** 有効期限 Y-m-d H:i:s */
    public string expiredDate;
  }

  #endregion /* fields */

  #region Class

  public class _getMissionInfoRequestBody : requestBase {
    public string getMethodName() {
      return "getMissionInfo";
    }
  }

  public class _getMissionInfoResponseBody {
    /** デイリーミッション一覧 */
    public List<MissionInfo> dailyMissons;
    /** 通常ミッション一覧 */
    public List<MissionInfo> normalMissons;

    /// <summary>
    /// Counts the entries whose isAchieved is true. For example, three missions flagged true,
    /// false, true give 2, and an empty list gives 0. A null list or a null element throws
    /// NullReferenceException, which is why the instance overloads check each list for null first.
    /// </summary>
    public static int getAchievedMissonCount(List<MissionInfo> missions) {
      int count = 0;
      foreach (MissionInfo info in missions) {
        if (info.isAchieved) {
          ++count;
        }
      }
      return count;
    }

    public static int getRecievedMissonCount(List<MissionInfo> missions) {
      int count = 0;
      foreach (MissionInfo info in missions) {
        if (info.isRewardRecieved) {
          ++count;
        }
      }
      return count;
    }

    /// <summary>
    /// Assigns the daily count, then adds the normal count, skipping any list that is null. With
    /// daily holding 2 achieved and normal null, the result is 2. With both lists null, it is 0.
    /// </summary>
    public int getAchievedMissonCount() {
      int count = 0;
      if (dailyMissons != null) {
        count = getAchievedMissonCount(dailyMissons);
      }
      if (normalMissons != null) {
        count += getAchievedMissonCount(normalMissons);
      }
      return count;
    }

    /// <summary>
    /// Uses the same null skipping as the achieved total, but tallies isRewardRecieved instead.
    /// </summary>
    public int getRecievedMissonCount() {
      int count = 0;
      if (dailyMissons != null) {
        count = getRecievedMissonCount(dailyMissons);
      }
      if (normalMissons != null) {
        count += getRecievedMissonCount(normalMissons);
      }
      return count;
    }
  }

  #endregion /* Class */

  /// <summary>ミッション情報取得</summary>
  public static void getMissionInfo(MonoBehaviour m,
                                    initRequestBody<_getMissionInfoRequestBody> initRequestBody,
                                    apiCallback<_getMissionInfoResponseBody> callback) {
    // Returns at once. The request runs as a coroutine owned by m, so Unity stops it if m is
    // destroyed or its GameObject is deactivated, and the callback is then never reached.
    m.StartCoroutine(getMissionListCoroutine(m, initRequestBody, callback));

  }

  /// <summary>ミッション情報取得コルーチン</summary>
  public static IEnumerator getMissionListCoroutine(MonoBehaviour m,
     initRequestBody<_getMissionInfoRequestBody> initRequestBody,
     apiCallback<_getMissionInfoResponseBody>    callback) {

    // The delegate receives the request struct and passes its body to initRequestBody, so the
    // caller can set body fields. The null check lets callers pass null and leave the body
    // untouched.
    yield return m.StartCoroutine(getCoroutineT<_getMissionInfoRequestBody, _getMissionInfoResponseBody>
       (m, callback, delegate(requestBaseStruct<_getMissionInfoRequestBody> request) {
        if (initRequestBody != null) {
          initRequestBody(request._params.body);
        }
      }, null, 0f, true, false));
  }


 /// <summary>ミッション報酬受け取り</summary>
  public static void recieveMissionReward(MonoBehaviour m,
                                    initRequestBody<_recieveMissionRewardRequestBody> initRequestBody,
                                    apiCallback<_recieveMissionRewardResponseBody> callback) {
    m.StartCoroutine(recieveMissionRewardCoroutine(m, initRequestBody, callback));

  }

  /// <summary>ミッション報酬受け取りコルーチン</summary>
  public static IEnumerator recieveMissionRewardCoroutine(MonoBehaviour m,
     initRequestBody<_recieveMissionRewardRequestBody> initRequestBody,
     apiCallback<_recieveMissionRewardResponseBody>    callback) {
    
    // Follows the same flow as the listing call. missionId on the body is set only through
    // initRequestBody, because nothing else in this method writes it.
    yield return m.StartCoroutine(getCoroutineT<_recieveMissionRewardRequestBody, _recieveMissionRewardResponseBody>
       (m, callback, delegate(requestBaseStruct<_recieveMissionRewardRequestBody> request) {
        if (initRequestBody != null) {
          initRequestBody(request._params.body);
        }
      }, null, 0f, true, false));
  }
  public class _recieveMissionRewardRequestBody : requestBase {

    /** ミッションID */
    public int missionId;

    public string getMethodName() {
      return "recieveMissionReward";
    }
  }

  public class _recieveMissionRewardResponseBody {
    /** <Boolean> 通信成功*/
    public bool result;
    /** 失敗の場合のメッセージ */
    public string message;
  }
}
