/*
 * Wraps three parts archive server calls: fetching the archive list, fetching one part's details
 * by id, and clearing the NEW mark for a list of part ids. Each public method starts a private
 * coroutine on the caller's MonoBehaviour. That coroutine builds a requestBaseStruct and copies
 * any argument into the body's snake_case field. It then passes the request and the caller's
 * callback directly to the base class's getCoroutine and yields until that finishes. The nested
 * classes define each request's method name and the response shapes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーツアーカイブAPI
/// </summary>
public class partsArchiveApi : decopriBaseApi
{
  #region API 実行

  /// <summary>パーツアーカイブ取得</summary>
  public static void getArchiveList(MonoBehaviour m, Action<error, responseBaseStruct<_getArchiveListResponseBody>> callback)
  {
    // Returns at once. The work runs as a coroutine owned by m, so it stops if m is destroyed or
    // its GameObject is deactivated.
    m.StartCoroutine(getArchiveListCoroutine(m, callback));
  }

  /// <summary>パーツアーカイブ取得</summary>
  private static IEnumerator getArchiveListCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getArchiveListResponseBody>> callback)
  {
    // The list request has no body fields, so req is passed on as constructed.
    var req = new requestBaseStruct<_getArchiveListRequestBody>();

    // callback goes to getCoroutine as it is, not wrapped in a forwarding lambda, so the caller
    // gets the error and the result exactly as getCoroutine reports them.
    var coroutine = getCoroutine
        <requestBaseStruct<_getArchiveListRequestBody>,
        responseBaseStruct<_getArchiveListResponseBody>>
        (req, callback);
    yield return m.StartCoroutine(coroutine);
  }

  /// <summary>パーツアーカイブ詳細取得</summary>
  public static void getArchiveDetail(MonoBehaviour m, string partsId, Action<error, responseBaseStruct<_getArchiveDetailResponseBody>> callback)
  {
    m.StartCoroutine(getArchiveDetailCoroutine(m, partsId, callback));
  }

  /// <summary>パーツアーカイブ詳細取得</summary>
  private static IEnumerator getArchiveDetailCoroutine(MonoBehaviour m, string partsId, Action<error, responseBaseStruct<_getArchiveDetailResponseBody>> callback)
  {
    var req = new requestBaseStruct<_getArchiveDetailRequestBody>();
    // partsId is stored in parts_id without any check, so a null or empty id is passed through
    // into the request.
    req._params.body.parts_id = partsId;

    var coroutine = getCoroutine
        <requestBaseStruct<_getArchiveDetailRequestBody>,
        responseBaseStruct<_getArchiveDetailResponseBody>>
        (req, callback);
    yield return m.StartCoroutine(coroutine);
  }


  /// <summary>アーカイブのNEWマーク消去</summary>
  public static void hideNewMarkOfArchive(MonoBehaviour m, List<string> partsIds, Action<error, responseBaseStruct<_hideNewMarkOfArchiveResponseBody>> callback)
  {
    m.StartCoroutine(hideNewMarkOfArchiveCoroutine(m, partsIds, callback));
  }

  /// <summary>アーカイブのNEWマーク消去コルーチン</summary>
  private static IEnumerator hideNewMarkOfArchiveCoroutine(MonoBehaviour m, List<string> partsIds, Action<error, responseBaseStruct<_hideNewMarkOfArchiveResponseBody>> callback)
  {
    var req = new requestBaseStruct<_hideNewMarkOfArchiveRequestBody>();
    // The body holds the same List object the caller passed, not a copy, so the caller should
    // leave that list unchanged while the request runs.
    req._params.body.parts_ids = partsIds;

    var coroutine = getCoroutine
        <requestBaseStruct<_hideNewMarkOfArchiveRequestBody>,
        responseBaseStruct<_hideNewMarkOfArchiveResponseBody>>
        (req, callback);
    yield return m.StartCoroutine(coroutine);
  }
  #endregion

  #region Class
  /// <summary>パーツアーカイブ一覧取得</summary>
  public class _getArchiveListRequestBody : requestBase
  {
    public virtual string getMethodName()
    {
      return "getArchiveList";
    }
  }

  /// <summary>パーツアーカイブ一覧用のパーツデータ</summary>
  public class partsData
  {
    public string id;               /** <String> */
    public int rare;                /** <Integer> */
    /// <summary>
    /// isNew is an integer, not a bool. hideNewMarkOfArchive is the call that takes the ids of
    /// parts whose NEW mark should be cleared.
    /// </summary>
    public int isNew;               /** <Integer> */
    public string imgUrl;           /** <String> */
  }

  /// <summary>パーツデータリスト</summary>
  public class partsDataList
  {
    /** キャビン配列 */
    public List<partsData> cabin;
    /** シャシ配列 */
    public List<partsData> chassis;
    /** バイザー配列 */
    public List<partsData> visor;
    /** ミラーステー配列 */
    public List<partsData> mirrorStay;
    /** アンドン配列 */
    public List<partsData> andong;
    /** バンパー配列 */
    public List<partsData> bumper;
    /** 箱パーツ配列 */
    public List<partsData> boxParts;
    /** サイドバンパー配列 */
    public List<partsData> sideBumper;
    /** 少女配列 */
    public List<partsData> girl;
    /** 箱絵配列 */
    public List<partsData> boxPicture;
    /** カタマリ配列 */
    public List<partsData> katamari;
  }

  /// <summary>パーツアーカイブ一覧取得レスポンス</summary>
  public class _getArchiveListResponseBody
  {
    /// <summary>
    /// imageUri and imageExt are returned separately from each part's imgUrl, and this file does
    /// not combine them.
    /// </summary>
    public string imageUri;                /** <String> 画像サーバのIPとパス*/
    public string imageExt;                /** <String> リサイズフラグ：_S*/
    /// <summary>
    /// The obtained count and the total are reported as two separate integers, for example 12 of
    /// 340. No ratio is computed here.
    /// </summary>
    public int partsArchiveCount;          /** <Integer> アーカイブ獲得件数 */
    public int partsArchiveTotal;          /** <Integer> アーカイブ全体件数 */
    /// <summary>
    /// Parts are grouped into one list per category. This file never reads the lists, so null
    /// handling is left to the code that does.
    /// </summary>
    public partsDataList partsData;        /** アーカイブパーツ情報*/
  }

  #region パーツアーカイブシート詳細取得

  /// <summary>パーツアーカイブ詳細取得</summary>
  public class _getArchiveDetailRequestBody : requestBase
  {
    public string parts_id;

    public virtual string getMethodName()
    {
      return "getArchiveDetail";
    }
  }

  /// <summary>パーツアーカイブ詳細取得レスポンス</summary>
  public class _getArchiveDetailResponseBody
  {
    public string name;                     /**< <String> パーツ名*/
    public int baseAtk;                       /**< <int> 攻撃　*/
    public int baseDef;                       /**< <int>守備　*/
    public int baseHissatsuAtk;               /**< <int> 必殺攻撃　*/
    public int baseHissatsuDef;               /**< <int>　必殺守備*/
    public int cost;                          /**< <int>コスト　*/
    public int price;                         /**< <int>価格　*/
    public string secretName;                 /**< <String>極秘パーツ時秘匿名　*/
    public string secretDescription;          /**< <String>秘匿説明　　*/
    public string areaName;                   /**< <String>獲得エリア　*/
    public string partsSkill;                 /**< <String>パーツスキル　*/
  }
  #endregion

  #region NEWマーク消去

  /// <summary>NEWマーク消去</summary>
  public class _hideNewMarkOfArchiveRequestBody : requestBase
  {
    public List<string> parts_ids;
    public virtual string getMethodName()
    {
      return "hideNewMarkOfArchive";
    }
  }

  /// <summary>NEWマーク消去</summary>
  public class _hideNewMarkOfArchiveResponseBody
  {
    /**< <Boolean> 応答がOKになったらtrue。*/
    public bool status;
  }

  #endregion
  #endregion
}
