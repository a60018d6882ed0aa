using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ライセンス情報 API
/// </summary>
public class licenseApi : decopriBaseApi
{

  /// <summary>
  /// パーツ情報
  /// </summary>
  public class partsInfo
  {
    public string category;
    public string name;
  }

  /// <summary>
  /// チャット情報
  /// </summary>
  public class chatInfo
  {
    public string userId;
    public string userName;
    public string userImageUrl;
    public string message;
    public string timeStamp;
    public bool isMine;
  }

  /// <summary>
  /// パラメーター
  /// </summary>
  public class _getLicenseInfoRequestBody : decopriBaseApi.requestBase
  {
    
    public string userId;
    /// <summary>
    /// メソッド名を返します
    /// </summary>
    /// <returns></returns>
    public virtual string getMethodName()
    {
      return "getLicenseInfo";
    }
  }
  /// <summary>
  /// 実績データ
  /// </summary>
  public class achievementData
  {
    public int battleDefeat;
    public int battleCombo;
    public int battleUnion;
    public int battleRepair;
    public int battleHorn;
    /// <summary>
    /// タイマンバトルの勝利数
    /// </summary>
    public int battleWin;
    /// <summary>
    /// タイマンバトルの敗北数
    /// </summary>
    public int battleLose;
    /// <summary>
    /// いっぱん輸送の業務成功数
    /// </summary>
    public int workSuccess;
    /// <summary>
    /// いっぱん輸送の最大連続成功数
    /// </summary>
    public int workMaxConsecutiveSuccesses;
    /// <summary>
    /// 銅ガチャ回数
    /// </summary>
    public int gachaCopperGacha;
    /// <summary>
    /// PVP勝利数計
    /// </summary>
    public int pvpWinTotal;
    /// <summary>
    /// PVP敗北数計
    /// </summary>
    public int pvpLoseTotal;
    /// <summary>
    /// PVP最大連続勝利数
    /// </summary>
    public int pvpMaxConsecutiveWin;
    /// <summary>
    /// PVP攻撃勝利数
    /// </summary>
    public int pvpWinAtk;
    /// <summary>
    /// PVP攻撃敗北数
    /// </summary>
    public int pvpLoseAtk;
    /// <summary>
    /// PVP防御勝利数
    /// </summary>
    public int pvpWinDef;
    /// <summary>
    /// PVP防御敗北数
    /// </summary>
    public int pvpLoseDef;
  }

  /// <summary>
  /// getLicenseInfo
  /// </summary>
  public class _getLicenseInfoResponseBody
  {
    public List<partsInfo> truckInfo;
    public List<partsInfo> avatarInfo;
    public string soulImageUrl;
    public int level;
    public string userName;
    public int companyBattlePower;
    public int taimanBattlePower;
    public int numberOfFriends;
    public int maxNumberOfFriends;
    public int legendRanking;
    public string companyName;
    public int companyId;
    public string positionName;
    public string prefName;
    public int truckAtk;
    public int truckDef;
    public int truckHissatsuAtk;
    public int truckHissatsuDef;
    public int avatarAtk;
    public int avatarDef;
    public int avatarHissatsuAtk;
    public int avatarHissatsuDef;
    /// <summary>
    /// skillName is an array while partsSkills is a list; the serializer must map both shapes from
    /// the response.
    /// </summary>
    public string[] skillName;
    public string avatarImageUrl;
    public string truckImageUrl;
    public string comment;
    public bool isFriend;
    public bool isFriendOffer;
    public bool isAbleExpel;
    public bool isMine;
    public List<chatInfo> chatDatas;
    public achievementData stats;
    public string pvpRankName;
    public List<string> pvpRankNames;
    public PartsInfoList partsInfoList;
    public AvatarPartsInfoList avatarPartsInfoList;
    public List<string> partsSkills;
  }

  /// <summary>
  /// パラメーター
  /// </summary>
  public class _updateLicenseMyCommentRequestBody : decopriBaseApi.requestBase
  {
    public string comment;
    /// <summary>
    /// メソッド名を返します
    /// </summary>
    /// <returns></returns>
    public virtual string getMethodName()
    {
      return "updateLicenseMyComment";
    }
  }

  /// <summary>
  /// updateLicenseMyComment
  /// </summary>
  public class _updateLicenseMyCommentResponseBody {
    public bool status;
  }

  /// <summary>
  /// ライセンスを取得
  /// </summary>
  /// <param name="m">Monobehavior</param>
  /// <param name="id">ID</param>
  /// <param name="callback"></param>
  public static void getLicenseInfo(MonoBehaviour m, string id,
    Action<error, responseBaseStruct<_getLicenseInfoResponseBody>> callback)
  {
    m.StartCoroutine(getLicenseInfoCoroutine(m, id, callback));
  }

  /// <summary>
  /// ライセンス情報 コルーチン
  /// </summary>
  /// <returns>The license information coroutine.</returns>
  /// <param name="m">Monobehavior.</param>
  /// <param name="id">id.</param>
  /// <param name="callback">result.</param>
  public static IEnumerator getLicenseInfoCoroutine(MonoBehaviour m, string id,
    Action<error, responseBaseStruct<_getLicenseInfoResponseBody>> callback)
  {
    var req = new requestBaseStruct<_getLicenseInfoRequestBody>();
    // id is sent as userId, so the callback receives the licence of that user.
    req._params.body.userId = id;
    var coroutine =
      getCoroutine<requestBaseStruct<_getLicenseInfoRequestBody>,
        responseBaseStruct<_getLicenseInfoResponseBody>>(req, callback);
    // This method is public, so callers may yield on it directly instead of going through
    // getLicenseInfo.
    yield return m.StartCoroutine(coroutine);
  }

  /// <summary>
  /// 自身のライセンスコメント更新
  /// </summary>
  /// <param name="m">Monobehavior</param>
  /// <param name="comment">コメント</param>
  /// <param name="callback"></param>
  public static void updateLicenseMyComment(MonoBehaviour m, string comment,
    Action<error, responseBaseStruct<_updateLicenseMyCommentResponseBody>>
      callback)
  {
    m.StartCoroutine(updateLicenseMyCommentCoroutine(m, comment, callback));
  }

  /// <summary>
  /// 自身のライセンスコメント更新 コルーチン
  /// </summary>
  /// <returns>The update license comment coroutine.</returns>
  /// <param name="m">Monobehavior.</param>
  /// <param name="callback">result.</param>
  private static IEnumerator updateLicenseMyCommentCoroutine(MonoBehaviour m, string comment,
    Action<error, responseBaseStruct<_updateLicenseMyCommentResponseBody>>
      callback)
  {
    var req = new requestBaseStruct<_updateLicenseMyCommentRequestBody>();
    // The comment text is sent unchanged; any length or content rules are applied only by the
    // server.
    req._params.body.comment = comment;
    var coroutine =
      getCoroutine<requestBaseStruct<_updateLicenseMyCommentRequestBody>,
        responseBaseStruct<_updateLicenseMyCommentResponseBody>>(req, callback);
    yield return m.StartCoroutine(coroutine);
  }

}
