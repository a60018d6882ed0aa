/*
 * Client calls for the game's work-item server methods, each made of a request body naming its
 * method through getMethodName, a reply body, a callback delegate and a coroutine. A public static
 * entry starts the coroutine on the given MonoBehaviour. The coroutine fills
 * requestBaseStruct._params.body, runs decopriBaseApi's getCoroutine to the end, casts
 * coroutine.Current to the expected responseBaseStruct and hands it to the callback, null
 * included. Replies whose body derives from _getWorkItemListResponseBody go through NormaliseReply
 * first, which flattens the left, center and right slots and the other list into
 * normalizedWorkItemList; getWorkContinuous instead hands its callback and a body initialiser to
 * getCoroutineT.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class workApi : decopriBaseApi {

  /// <summary>
  /// A full getWorkItemList reply held as one JSON string, with the result header and body plus the
  /// method and jsonrpc fields; no method in this class reads it.
  /// </summary>
  public string getWorkItemListSampleResponse = "{\"result\":{\"header\":{\"output\":{\"resultCode\":0,\"resultMessage\":\"成功しました\"}},\"body\":{\"workItemList\":[{\"workId\":\"jicWcMPRxR7QKsXZrTc1i6RRePMYcdksm5OquacTkT0\",\"workType\":1,\"workImageUrl\":\"\"},{\"workId\":\"\",\"workType\":1,\"workImageUrl\":\"\"},{\"workId\":\"\",\"workType\":1,\"workImageUrl\":\"\"},{\"workId\":\"NN1dyZe6Hgc3I2EB2b-qkOYS7m19G_QwyzsRcUoOKF8\",\"workType\":4,\"workImageUrl\":\"\"},{\"workId\":\"0WvtFHfiHV6eaCOAqY2heBvvcDgubxW-Unq7XFK5ppo\",\"workType\":5,\"workImageUrl\":\"\"}],\"routeAchieve\":90,\"successWorkCount\":9,\"bossStatus\":0,\"userLevel\":5,\"userExp\":159,\"userDm\":9999999,\"stadonUseFlag\":0,\"stadonRemainSecond\":0,\"holdsParts\":5707,\"guts\":10,\"maxHoldsParts\":24166,\"maxExp\":2236,\"rushFlag\":1,\"eventDmFlag\":0,\"workCountMax\":2,\"workWaitMinute\":120,\"bossInfo\":{\"bossId\":1,\"bossLevel\":0,\"bossName\":\"山田 一郎\",\"bossSerif\":\"神など存在しない。だが。\",\"bossImageUrl\":\"http://images.example/dist/profile/plants_head_1.png\",\"areaId\":1,\"routeId\":1,\"success\":0},\"routeInfo\":{\"routeName\":\"なにもない街\",\"areaId\":1,\"routeId\":1},\"partsInfoList\":{\"partsInfo\":[{\"partsId\":83,\"count\":1},{\"partsId\":86,\"count\":1},{\"partsId\":109,\"count\":1},{\"partsId\":110,\"count\":2},{\"partsId\":119,\"count\":1},{\"partsId\":126,\"count\":1},{\"partsId\":127,\"count\":1},{\"partsId\":128,\"count\":1},{\"partsId\":149,\"count\":1},{\"partsId\":164,\"count\":1},{\"partsId\":170,\"count\":1},{\"partsId\":190,\"count\":1},{\"partsId\":196,\"count\":1},{\"partsId\":203,\"count\":1},{\"partsId\":212,\"count\":1},{\"partsId\":216,\"count\":1},{\"partsId\":229,\"count\":1},{\"partsId\":231,\"count\":1},{\"partsId\":233,\"count\":1},{\"partsId\":237,\"count\":1},{\"partsId\":238,\"count\":4},{\"partsId\":250,\"count\":6},{\"partsId\":251,\"count\":2},{\"partsId\":260,\"count\":7},{\"partsId\":262,\"count\":1},{\"partsId\":269,\"count\":1},{\"partsId\":275,\"count\":2},{\"partsId\":276,\"count\":3},{\"partsId\":277,\"count\":4},{\"partsId\":278,\"count\":1},{\"partsId\":279,\"count\":1},{\"partsId\":288,\"count\":2},{\"partsId\":293,\"count\":1},{\"partsId\":300,\"count\":1},{\"partsId\":304,\"count\":1},{\"partsId\":305,\"count\":1},{\"partsId\":316,\"count\":1},{\"partsId\":317,\"count\":1},{\"partsId\":319,\"count\":1},{\"partsId\":320,\"count\":1},{\"partsId\":327,\"count\":1},{\"partsId\":328,\"count\":1},{\"partsId\":329,\"count\":1},{\"partsId\":331,\"count\":1},{\"partsId\":332,\"count\":1},{\"partsId\":335,\"count\":1},{\"partsId\":344,\"count\":1},{\"partsId\":349,\"count\":1},{\"partsId\":356,\"count\":3},{\"partsId\":371,\"count\":1},{\"partsId\":386,\"count\":1},{\"partsId\":387,\"count\":1},{\"partsId\":388,\"count\":1},{\"partsId\":396,\"count\":1},{\"partsId\":397,\"count\":2},{\"partsId\":399,\"count\":1},{\"partsId\":401,\"count\":1},{\"partsId\":413,\"count\":1},{\"partsId\":423,\"count\":1},{\"partsId\":425,\"count\":1},{\"partsId\":428,\"count\":2},{\"partsId\":429,\"count\":1},{\"partsId\":431,\"count\":1},{\"partsId\":462,\"count\":1},{\"partsId\":465,\"count\":1},{\"partsId\":466,\"count\":2},{\"partsId\":469,\"count\":1},{\"partsId\":489,\"count\":1},{\"partsId\":490,\"count\":1}]},\"avatarPartsInfoList\":{\"avatarPartsInfo\":[{\"avatarId\":1,\"avatarPartsId\":1,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":4,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":7,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":10,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":13,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":16,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":19,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":22,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":25,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":28,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":30,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":33,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":35,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":38,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":40,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":43,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":45,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":48,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":52,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":55,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":58,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":61,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":64,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":67,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":70,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":73,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":74,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":76,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":77,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":79,\"selectFlg\":0},{\"avatarId\":1,\"avatarPartsId\":82,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":85,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":87,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":88,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":89,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":90,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":92,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":93,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":94,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":95,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":96,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":97,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":98,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":100,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":102,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":104,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartcId\":106,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":109,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":111,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":113,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":115,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":117,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":118,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":120,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":122,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":123,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":125,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":128,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":129,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":132,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":133,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":85,\"selectFlg\":1},{\"avatarId\":1,\"avatarPartsId\":134,\"selectFlg\":1},{\"avatarId\":2,\"avatarPartsId\":135,\"selectFlg\":0},{\"avatarId\":2,\"avatarPartsId\":136,\"selectFlg\":1},{\"avatarId\":2,\"avatarPartsId\":137,\"selectFlg\":1},{\"avatarId\":2,\"avatarPartsId\":142,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":143,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":144,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":145,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":147,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":148,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":155,\"selectFlg\":1},{\"avatarId\":3,\"avatarPartsId\":156,\"selectFlg\":1},{\"avatarId\":3,\"avatarPartcId\":157,\"selectFlg\":1},{\"avatarId\":3,\"avatarPartsId\":158,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":161,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":162,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":164,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":168,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":60,\"selectFlg\":1},{\"avatarId\":3,\"avatarPartsId\":170,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":172,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":175,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":178,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":180,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":184,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":186,\"selectFlg\":0},{\"avatarId\":3,\"avatarPartsId\":188,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":188,\"selectFlg\":1},{\"avatarId\":4,\"avatarPartsId\":189,\"selectFlg\":1},{\"avatarId\":4,\"avatarPartsId\":190,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":193,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":194,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":195,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":197,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":200,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":203,\"selectFlg\":0},{\"avatarId\":4,\"avatarPartsId\":206,\"selectFlg\":0}]},\"achievements\":[{\"gameId\":2,\"achievementId\":1},{\"gameId\":7,\"achievementId\":13}]},\"method\":\"getWorkItemList\",\"jsonrpc\":\"2.0\"}}";

  public class _getWorkItemListRequestBody : requestBase {
    public int areaId;
    public int routeId;

    /// <summary>
    /// Each request body here returns one constant method name; this one matches the method field
    /// of the sample reply above.
    /// </summary>
    public string getMethodName() {
      return "getWorkItemList";
    }
  }
  /// <summary>
  /// Field names match the keys of the bossInfo object in the sample reply, apart from
  /// firstMeeting, which that sample does not carry.
  /// </summary>
  public class BossInfo {
    public int bossId;
    public int bossLevel;
    public string bossName;
    public string bossSerif;
    public string bossImageUrl;
    public int areaId;
    public int routeId;
    public int success;
    public bool firstMeeting;
  }
  /// <summary>
  /// Entry type of madonnaList in the work-list body; its items are not part of
  /// normalizedWorkItemList.
  /// </summary>
  public class Madonna {
    public string workId;
    public int workType;
    public int success;
    public string name;
    public int level;
    public int exp;
    public int dm;
  }
  /// <summary>
  /// Three fixed slots plus a list of further items; NormaliseWorkItemList treats a slot whose
  /// workId is null or empty as vacant and keeps every entry of other.
  /// </summary>
  public class WorkItemList {
    public WorkItem left;
    public WorkItem center;
    public WorkItem right;
    public List<WorkItem> other;
  }
  /// <summary>
  /// Same keys as the routeInfo object in the sample reply.
  /// </summary>
  public class RouteInfo {
    public string routeName;
    public int areaId;
    public int routeId;
  }
  /// <summary>
  /// Reply body for the list call and, through inheritance, for the execute, bonus, Madonna and
  /// use-item replies, which is why NormaliseReply accepts all of them.
  /// </summary>
  public class _getWorkItemListResponseBody {
    public WorkItemList workItemList;
    public List<Madonna> madonnaList;
    public int routeAchieve;
    public int successWorkCount;
    public int bossStatus;
    public BossInfo bossInfo;
    public int totalSuccessWorkCountInRoute;
    public int userLevel;
    public long userExp;
    public long maxExp;
    public int holdsParts;
    public int maxHoldsParts;
    public int guts;
    public int pvpGuts;
    public long userDm;
    public long stadonUseFlag;
    public long stadonRemainSecond;
    public long rushFlag;
    public int eventDmFlag;
    public int eventExpFlag;
    public int extraExp;
    public int workCountMax;
    public int workWaitMinute;
    public int subTutorialId;
    public RouteInfo routeInfo;
    public PartsInfoList partsInfoList;
    public AvatarPartsInfoList avatarPartsInfoList;
    /// <summary>
    /// Starts as an empty list, so it is never null; only NormaliseWorkItemList fills it, so it
    /// stays empty when a reply has no workItemList.
    /// </summary>
    public List<WorkItem> normalizedWorkItemList = new List<WorkItem>();
    public ContinuousResult[] continuous;
    public ContinuousResult[] continuousResultMine;
    public ContinuousResult[] continuousResultAll;

    /// <summary>
    /// Event-specific data typed from workEventApi and, below, workEventScrapDragonApi, so one body
    /// type can hold those events' boss and route info next to the normal fields.
    /// </summary>
    public workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo;
    public workEventApi.GoldEventWorkInfo.Cutin[] cutin;

    public workEventScrapDragonApi.ScrapDragonWorkInfo.ScrapDragonRouteInfo eventDragonRouteInfo;
    public workEventScrapDragonApi.ScrapDragonWorkInfo.BossInfo eventDragonBossCurrent;
    public workEventScrapDragonApi.ScrapDragonWorkInfo.BossPrevious eventDragonBossPrevious;

    /// <summary>
    /// Appends left, center and right in that order when their workId is non-empty, then every item
    /// of other without checking it. Example: left "a", center "", right "b", other [c] gives [a,
    /// b, c]. It never clears the list, so a second call adds the same items again; the coroutines
    /// here call it once per reply. When workItemList is present, left, center, right and other
    /// must all be non-null, or a NullReferenceException is thrown.
    /// </summary>
    public void NormaliseWorkItemList() {
      if (workItemList != null) {
        if (!string.IsNullOrEmpty(workItemList.left.workId)) {
          this.normalizedWorkItemList.Add(workItemList.left);
        }
        if (!string.IsNullOrEmpty(workItemList.center.workId)) {
          this.normalizedWorkItemList.Add(workItemList.center);
        }
        if (!string.IsNullOrEmpty(workItemList.right.workId)) {
          this.normalizedWorkItemList.Add(workItemList.right);
        }
        foreach (var item in workItemList.other) {
          this.normalizedWorkItemList.Add(item);
        }
      }
    }
  }

  /// <summary>
  /// Returns at once and the callback runs later inside the MonoBehaviour's coroutine; if that
  /// object is disabled or destroyed first, Unity stops the coroutine and the callback never runs.
  /// </summary>
  public static void getWorkItemList(MonoBehaviour m, int areaId, int routeId, getWorkItemListDelegate callback) {
    m.StartCoroutine(getWorkItemListCoroutine(m, areaId, routeId, callback));
  }

  // Flattens the work items of a reply that has a body; a failed or empty reply is left as it is.
  static void NormaliseReply<T>(responseBaseStruct<T> result) where T : _getWorkItemListResponseBody, new() {
    // The generic constraint admits every body derived from _getWorkItemListResponseBody, and the
    // three checks cover no reply, a reply without a result, and a result without a body.
    if (result != null && result.result != null && result.result.body != null) {
      result.result.body.NormaliseWorkItemList();
    }
  }

  /// <summary>
  /// Public, so a caller can yield on it and wait; getCoroutine gets only the request here, unlike
  /// the execute calls below.
  /// </summary>
  public static IEnumerator getWorkItemListCoroutine(MonoBehaviour m, int areaId, int routeId, getWorkItemListDelegate callback) {

    var req = new requestBaseStruct<_getWorkItemListRequestBody>();
    req._params.body.areaId = areaId;
    req._params.body.routeId = routeId;
    var coroutine = getCoroutine<requestBaseStruct<_getWorkItemListRequestBody>, responseBaseStruct<_getWorkItemListResponseBody>>(req);
    // Waits until getCoroutine has finished; Current then holds its last yielded value, which the
    // next line treats as the reply.
    yield return m.StartCoroutine(coroutine);
    // The as cast gives null when that value is not a reply of this type, and the callback then
    // receives null.
    var result = coroutine.Current as responseBaseStruct<_getWorkItemListResponseBody>;

    // Every reply with a body is normalised before the callback runs, so callers can read
    // normalizedWorkItemList directly. A failed or empty reply is passed on without normalising.
    NormaliseReply(result);

    // callback must be non-null, or this line throws after the request has already completed.
    callback(result);
  }

  /// <summary>
  /// Inherits the whole work-list body, so an execute reply carries the work-list fields too and
  /// NormaliseReply applies to it.
  /// </summary>
  public class _executeWorkItemResponseBody : _getWorkItemListResponseBody {
    public bool workStatus;
    public int drop;
    public string dropMessage;            //開始時にレア、オーラーのアイテムを表示する（テキスト表示）
    public string imageUrl;               //報酬のイメージ画像（レアやオーラーのアイテムが報酬の場合表示）
    public bool levelUpFlag;
    public int lvupUpFrom;
    public int lvupUpTo;
    public sideBizApi.LevelupPresent lvupPresent;

  }
  public delegate void getWorkItemListDelegate(responseBaseStruct<_getWorkItemListResponseBody> response);

  public class _executeWorkItemRequestBody : requestBase {
    public int areaId;
    public int routeId;
    public string workId;

    public string getMethodName() {
      return "executeWorkItem";
    }
  }
  /// <summary>
  /// The workId passed to executeWorkItem comes back with the reply, so a caller can tell which
  /// item a reply belongs to.
  /// </summary>
  public delegate void executeWorkItemDelegate(string workId, responseBaseStruct<_executeWorkItemResponseBody> response);

  public static void executeWorkItem(MonoBehaviour m, int areaId, int routeId, string workId, executeWorkItemDelegate callback) {
    m.StartCoroutine(executeWorkItemCoroutine(m, areaId, routeId, workId, callback));
  }
  public static IEnumerator executeWorkItemCoroutine(MonoBehaviour m, int areaId, int routeId, string workId, executeWorkItemDelegate callback) {
    var req = new requestBaseStruct<_executeWorkItemRequestBody>();
    req._params.body.areaId = areaId;
    req._params.body.routeId = routeId;
    req._params.body.workId = workId;
    // Unlike the list call, passes a fixed set of extra arguments to getCoroutine;
    // executeBonusItem, executeWorkItemMadonna and executeMadonna pass the same values, apart from
    // the Madonna variant's lowCallback.
    var coroutine = getCoroutine<requestBaseStruct<_executeWorkItemRequestBody>, responseBaseStruct<_executeWorkItemResponseBody>>(req, null, null, 1000f, true, false, true, 10f);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_executeWorkItemResponseBody>;

    NormaliseReply(result);

    callback(workId, result);
  }

  public class _useNekoRequestBody : requestBase {
    public int areaId;
    public int routeId;

    public string getMethodName() {
      return "useNeko";
    }
  }
  /// <summary>
  /// Empty body type: this code reads no field from the reply body, so the callback can only
  /// inspect the reply wrapper.
  /// </summary>
  public class _useNekoResponseBody { }
  public delegate void useNekoDelegate(responseBaseStruct<_useNekoResponseBody> response);

  public static void useNeko(MonoBehaviour m, useNekoDelegate callback) {
    m.StartCoroutine(useNekoCoroutine(m, callback));
  }
  /// <summary>
  /// Always sends areaId 1 and routeId 1, whatever route the caller is on, since useNeko takes no
  /// route arguments.
  /// </summary>
  public static IEnumerator useNekoCoroutine(MonoBehaviour m, useNekoDelegate callback) {
    var req = new requestBaseStruct<_useNekoRequestBody>();
    req._params.body.areaId = 1;
    req._params.body.routeId = 1;
    var coroutine = getCoroutine<requestBaseStruct<_useNekoRequestBody>, responseBaseStruct<_useNekoResponseBody>>(req);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_useNekoResponseBody>;

    // No NormaliseReply here: _useNekoResponseBody does not derive from
    // _getWorkItemListResponseBody, so the constraint would reject it.
    callback(result);
  }

  public class _getWorkContinuousRequestBody : requestBase {
    public int areaId;
    public int routeId;
    public string getMethodName() {
      return "getWorkContinuous";
    }
  }

  /// <summary>
  /// Holds only the continuous-effect arrays and event flags, not the work-list fields, so these
  /// replies are not normalised.
  /// </summary>
  public class _getWorkContinuousResponseBody {
    public int eventDmFlag;
    public int eventExpFlag;
    public ContinuousResult[] continuousResultMine;
    public ContinuousResult[] continuousResultAll;
  }

  /// <summary>
  /// Values are those held in ContinuousResult.id; FormatBonusResultText has a case for each of
  /// them except EventRainbowFever.
  /// </summary>
  public enum ContinuousType {
    BonusDrop1 = 1,         // 経験値
    BonusDrop2 = 2,         // DM
    BonusDrop3 = 3,         // 根性の塊ドロップ率
    BonusDrop4 = 4,         // ガチャコインドロップ率
    BonusDrop5 = 5,         // 微覚醒発生
    MadonnaRush = 6,        // 敵車ラッシュ
    StartDush = 7,          // スタートダッシュ
    StartDushRush = 8,      // Lv.50まで敵車ラッシュ
    EventContainer = 101,   // イベント：コンテナキャンペーン（コンテナ出現率上昇）
    EventRainbowFeverUp = 1001,   // イベント：フィーバー発生率アップ
    EventRainbowFever = 1002,
    Stadon = 999999,             // 勝率100％
  };
  public enum NormalDropType {
    NormalDrop1 = 1,
    NormalDrop2 = 2,
    NormalDrop3 = 3,
    NormalDrop4 = 4,
    NormalDrop5 = 5,
    NormalDrop101 = 101,
  };
  /// <summary>
  /// One bonus entry: id selects its kind, and times is the number FormatBonusResultText shows as a
  /// multiplier, or as seconds for BonusDrop5.
  /// </summary>
  public class ContinuousResult {
    public ContinuousType id;
    public float times;
    public long endTime;
    /// <summary>
    /// True only when all three fields match; times is a float compared exactly, so 1.5 equals 1.5
    /// but not 1.5000001. drop must be non-null.
    /// </summary>
    public bool IsExactResult(ContinuousResult drop) {
      return drop.id == id && drop.times == times && drop.endTime == endTime;
    }
  }

  /// <summary>
  /// Takes a generic apiCallback and an initRequestBody hook instead of route arguments; the hook
  /// receives the request body to fill in.
  /// </summary>
  public static void getWorkContinuous(MonoBehaviour m, initRequestBody<_getWorkContinuousRequestBody> initRequestBody, apiCallback<_getWorkContinuousResponseBody> callback) {
    m.StartCoroutine(getWorkContinuousCoroutine(m, initRequestBody, callback));
  }
  public static IEnumerator getWorkContinuousCoroutine(MonoBehaviour m, initRequestBody<_getWorkContinuousRequestBody> initRequestBody, apiCallback<_getWorkContinuousResponseBody> callback) {
    // getCoroutineT builds the request and runs this lambda on it; with a null initRequestBody,
    // nothing is set on the body here and it stays as getCoroutineT built it.
    yield return m.StartCoroutine(getCoroutineT<_getWorkContinuousRequestBody, _getWorkContinuousResponseBody>(m, callback, (request) => {
      if (initRequestBody != null) {
        initRequestBody(request._params.body);
      }
    }, null, 0));
  }

  /// <summary>
  /// Maps a bonus to a Japanese label, inserting times with default float formatting: BonusDrop1
  /// with times 2 gives 経験値2倍！ and with times 1.5 gives 経験値1.5倍！. The rush, start-dash, container
  /// and Stadon labels ignore times.
  /// </summary>
  public static string FormatBonusResultText(ContinuousResult drop) {
    switch (drop.id) {
      case ContinuousType.BonusDrop1:
        return string.Format("経験値{0}倍！", drop.times);
      case ContinuousType.BonusDrop2:
        return string.Format("DM{0}倍！", drop.times);
      case ContinuousType.BonusDrop3:
        return string.Format("根性の塊ドロップ率{0}倍！", drop.times);
      case ContinuousType.BonusDrop4:
        return string.Format("ガチャコインドロップ率{0}倍！", drop.times);
      case ContinuousType.BonusDrop5:
        return string.Format("微覚醒発生{0}秒！", drop.times);
      case ContinuousType.MadonnaRush:
        return "敵車ラッシュ！";
      case ContinuousType.StartDush:
        return "スタートダッシュ中！";
      case ContinuousType.StartDushRush:
        return "Lv.50まで敵車ラッシュ！";
      case ContinuousType.EventRainbowFeverUp:
        return string.Format("フィーバー発生率{0}倍！", drop.times);
      case ContinuousType.EventContainer:
        return "コンテーナ出現確率UP！";
      case ContinuousType.Stadon:
        return "勝率100％！";
      // EventRainbowFever and any unlisted id land here: Debug.Assert reports it only in builds
      // with assertions enabled, and the caller gets an empty string either way.
      default:
        Debug.Assert(false, "unknown drop type: " + drop.id);
        return string.Empty;
    }
  }

  /// <summary>
  /// Per-work entry of the bonus reply's originWork list, each with its own result, drop and
  /// continuous array.
  /// </summary>
  public class OriginWork {
    public string workId;               // お仕事ID
    public bool workStatus;             // 仕事の成功・失敗判定
    public int drop;                    // ドロップしたパーツID
    public string dropMessage;          // 開始時にレア、オーラのアイテムを表示する（テキスト表示）
    public string imageUrl;             // 報酬のイメージ画像（レアやオーラのアイテムが報酬の場合表示）
    public ContinuousResult[] continuous;
  }
  /// <summary>
  /// Exactly three work ids; executeBonusItemCoroutine fills them from the first three entries of
  /// its array.
  /// </summary>
  public class _executeBonusItemRequestBody : requestBase {
    public string workId1;
    public string workId2;
    public string workId3;
    public string getMethodName() {
      return "executeBonusItem";
    }
  }
  /// <summary>
  /// Adds continuousBonus and the per-work results to the work-list body it inherits, so this reply
  /// is normalised like the others.
  /// </summary>
  public class _executeBonusItemResponseBody : _getWorkItemListResponseBody {
    public bool workStatus;         //クリア判定
    public ContinuousResult[] continuousBonus;
    public List<OriginWork> originWork;
    public bool levelUpFlag;        // レベルアップしたか
    public int lvupUpFrom;
    public int lvupUpTo;
    public sideBizApi.LevelupPresent lvupPresent;

  }

  public delegate void executeBonusItemDelegate(responseBaseStruct<_executeBonusItemResponseBody> response);
  /// <summary>
  /// itemIdList needs at least three entries: the coroutine reads indexes 0 to 2 and ignores the
  /// rest, and a shorter or null array throws when the coroutine first runs, before any request
  /// goes out.
  /// </summary>
  public static void executeBonusItem(MonoBehaviour m, string[] itemIdList, executeBonusItemDelegate callback) {
    m.StartCoroutine(executeBonusItemCoroutine(m, itemIdList, callback));
  }
  /// <summary>
  /// Private, so only executeBonusItem starts it and callers cannot yield on it.
  /// </summary>
  static IEnumerator executeBonusItemCoroutine(MonoBehaviour m, string[] itemIdList, executeBonusItemDelegate callback) {
    var req = new requestBaseStruct<_executeBonusItemRequestBody>();
    req._params.body.workId1 = itemIdList[0];
    req._params.body.workId2 = itemIdList[1];
    req._params.body.workId3 = itemIdList[2];
    var coroutine = getCoroutine<requestBaseStruct<_executeBonusItemRequestBody>, responseBaseStruct<_executeBonusItemResponseBody>>(req, null, null, 1000f, true, false, true, 10f);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_executeBonusItemResponseBody>;

    NormaliseReply(result);

    callback(result);
  }

  public class _executeWorkItemMadonnaRequestBody : requestBase {
    //  areaId: エリアID
    //  routeId: ルートID
    //  workId: 仕事ID
    //  direct: いきなり戦う
    public int areaId;
    public int routeId;
    public string workId;
    public bool direct;
    public string getMethodName() {
      return "executeWorkItemMadonna";
    }
  }
  /// <summary>
  /// Adds no fields and has the executeWorkItem reply layout under its own type name.
  /// </summary>
  public class _executeWorkItemMadonnaResponseBody : _executeWorkItemResponseBody {

  }

  public delegate void executeWorkItemMadonnaDelegate(string workId, responseBaseStruct<_executeWorkItemMadonnaResponseBody> response);

  /// <summary>
  /// Has no fire-and-forget wrapper, so the caller must start or yield on it. lowCallback goes to
  /// getCoroutine in the second argument slot, where the other execute calls pass null; direct is
  /// sent as given.
  /// </summary>
  public static IEnumerator executeWorkItemMadonnaCoroutine(MonoBehaviour m, int areaId, int routeId, string workId, bool direct, executeWorkItemMadonnaDelegate callback, Action<error, responseBaseStruct<_executeWorkItemMadonnaResponseBody>> lowCallback) {
    var req = new requestBaseStruct<_executeWorkItemMadonnaRequestBody>();
    req._params.body.areaId = areaId;
    req._params.body.routeId = routeId;
    req._params.body.workId = workId;
    req._params.body.direct = direct;
    var coroutine = getCoroutine<requestBaseStruct<_executeWorkItemMadonnaRequestBody>, responseBaseStruct<_executeWorkItemMadonnaResponseBody>>(req, lowCallback, null, 1000f, true, false, true, 10f);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_executeWorkItemMadonnaResponseBody>;

    NormaliseReply(result);

    // The workId given is passed back with the reply, in the same delegate shape as
    // executeWorkItem.
    callback(workId, result);
  }
  public class _executeMadonnaRequestBody : requestBase {
    public int areaId;
    public int routeId;
    public string workId;
    public string getMethodName() {
      return "executeMadonna";
    }
  }
  public class _executeMadonnaResponseBody : _executeWorkItemResponseBody {

  }
  public delegate void executeMadonnaDelegate(string workId, responseBaseStruct<_executeMadonnaResponseBody> response);

  public static void executeMadonna(MonoBehaviour m, int areaId, int routeId, string workId, executeMadonnaDelegate callback) {
    m.StartCoroutine(executeMadonnaCoroutine(m, areaId, routeId, workId, callback));
  }
  /// <summary>
  /// Same flow as executeWorkItemCoroutine with its own method name and reply type; the order in
  /// which the body fields are assigned does not matter.
  /// </summary>
  public static IEnumerator executeMadonnaCoroutine(MonoBehaviour m, int areaId, int routeId, string workId, executeMadonnaDelegate callback) {
    var req = new requestBaseStruct<_executeMadonnaRequestBody>();
    req._params.body.workId = workId;
    req._params.body.areaId = areaId;
    req._params.body.routeId = routeId;
    var coroutine = getCoroutine<requestBaseStruct<_executeMadonnaRequestBody>, responseBaseStruct<_executeMadonnaResponseBody>>(req, null, null, 1000f, true, false, true, 10f);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_executeMadonnaResponseBody>;

    NormaliseReply(result);

    callback(workId, result);
  }


  public class _getWorkItemInfoRequestBody : requestBase {
    public int itemId;
    public string getMethodName() {
      return "getWorkItemInfo";
    }
  }
  /// <summary>
  /// Item details only, not derived from the work-list body, so getWorkItemInfoCoroutine skips
  /// NormaliseReply.
  /// </summary>
  public class _getWorkItemInfoResponseBody {
    public string itemName;
    public int count;
    public int price;
    public long gold;
    public string description;
    public string imageUrl;
    public string imageUrl3D;
    public string bannerImageUrl;
  }
  /// <summary>
  /// itemId is handed back to the callback along with the reply.
  /// </summary>
  public delegate void getWorkItemInfoDelegate(int itemId, responseBaseStruct<_getWorkItemInfoResponseBody> response);
  public static void getWorkItemInfo(MonoBehaviour m, int itemId, getWorkItemInfoDelegate callback) {
    m.StartCoroutine(getWorkItemInfoCoroutine(m, itemId, callback));
  }
  public static IEnumerator getWorkItemInfoCoroutine(MonoBehaviour m, int itemId, getWorkItemInfoDelegate callback) {

    var req = new requestBaseStruct<_getWorkItemInfoRequestBody>();
    req._params.body.itemId = itemId;
    var coroutine = getCoroutine<requestBaseStruct<_getWorkItemInfoRequestBody>, responseBaseStruct<_getWorkItemInfoResponseBody>>(req);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_getWorkItemInfoResponseBody>;

    callback(itemId, result);
  }


  public class _useWorkItemRequestBody : requestBase {
    public int itemId;

    public string getMethodName() {
      return "useWorkItem";
    }
  }
  /// <summary>
  /// Has the executeWorkItem reply layout, so the use-item reply carries the work-list fields too.
  /// </summary>
  public class _useWorkItemResponseBody : _executeWorkItemResponseBody {
  }
  public delegate void useWorkItemDelegate(int itemId, responseBaseStruct<_useWorkItemResponseBody> response);

  public static void useWorkItem(MonoBehaviour m, int itemId, useWorkItemDelegate callback) {
    m.StartCoroutine(useWorkItemCoroutine(m, itemId, callback));
  }
  /// <summary>
  /// Private and reachable only through useWorkItem; calls getCoroutine with only the request,
  /// unlike the execute calls.
  /// </summary>
  static IEnumerator useWorkItemCoroutine(MonoBehaviour m, int itemId, useWorkItemDelegate callback) {

    var req = new requestBaseStruct<_useWorkItemRequestBody>();
    req._params.body.itemId = itemId;
    var coroutine = getCoroutine<requestBaseStruct<_useWorkItemRequestBody>, responseBaseStruct<_useWorkItemResponseBody>>(req);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_useWorkItemResponseBody>;

    // The use-item reply is normalised like the work replies, when it has a body.
    NormaliseReply(result);

    callback(itemId, result);
  }

  public class _executeWorkBossRequestBody : requestBase {
    public int bossId;
    public int bossLevel;
    public int areaId;
    public int routeId;
    public bool battle;
    public string getMethodName() {
      return "executeWorkBoss";
    }
  }
  /// <summary>
  /// Boss result flags with the next area and route ids; it is not derived from the work-list body,
  /// so no normalising applies.
  /// </summary>
  public class _executeWorkBossResponseBody {
    public bool bossStatus;
    public bool areaClearFlag;
    public bool routeClearFlag;
    public int nextAreaId;
    public int nextRouteId;
  }
  public delegate void executeWorkBossDelegate(responseBaseStruct<_executeWorkBossResponseBody> response);
  /// <summary>
  /// All five values go into the request unchanged, battle included whether true or false.
  /// </summary>
  public static void executeWorkBoss(MonoBehaviour m, int bossId, int bossLevel, int areaId, int routeId, bool battle, executeWorkBossDelegate callback) {
    m.StartCoroutine(executeWorkBossCoroutine(m, bossId, bossLevel, areaId, routeId, battle, callback));
  }
  /// <summary>
  /// Private and started only by executeWorkBoss; the callback receives the cast reply, which is
  /// null when the cast fails.
  /// </summary>
  static IEnumerator executeWorkBossCoroutine(MonoBehaviour m, int bossId, int bossLevel, int areaId, int routeId, bool battle, executeWorkBossDelegate callback) {

    var req = new requestBaseStruct<_executeWorkBossRequestBody>();
    req._params.body.bossId = bossId;
    req._params.body.bossLevel = bossLevel;
    req._params.body.areaId = areaId;
    req._params.body.routeId = routeId;
    req._params.body.battle = battle;
    var coroutine = getCoroutine<requestBaseStruct<_executeWorkBossRequestBody>, responseBaseStruct<_executeWorkBossResponseBody>>(req);
    yield return m.StartCoroutine(coroutine);
    var result = coroutine.Current as responseBaseStruct<_executeWorkBossResponseBody>;


    callback(result);
  }
}
