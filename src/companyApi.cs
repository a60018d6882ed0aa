using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Every API call in this class follows the same pattern. A request body supplies its method name,
/// a public static wrapper starts a coroutine on the given MonoBehaviour, and that coroutine fills
/// a requestBaseStruct and yields on the base getCoroutine. Unity ties started coroutines to their
/// MonoBehaviour, so destroying or disabling it stops the request before the callback can run.
/// </summary>
public class companyApi : decopriBaseApi
{
    /// <summary>
    /// This body has no fields, so the request carries only the method name. No wrapper method for
    /// it appears in this class.
    /// </summary>
    public class _getCompanyTopRequestBody : requestBase
    {
        /// <summary>
        /// The returned string is the method name this body is sent under. It is virtual so that a
        /// subclass can send the same fields under another name, as the chat post body does.
        /// </summary>
        public virtual string getMethodName()
        {
            return "getCompanyTop";
        }
    }


    //「会社概要」にて使用 スタッフの情報
    [System.Serializable]
    public class staffInfo
    {
        /// <summary>
        /// The user id is a string here, but the company id is an int everywhere in this class.
        /// Keep the types as they are, because they must match the JSON the server sends and
        /// accepts.
        /// </summary>
        public string userId;            //! スタッフのユーザーID

        public string userName;           //! 名前

        public string avatarImageUrl;     //! アバター画像のURL

        public string trackImageUrl;      //! トラック画像のURL

        public string positionName;       //! 社内役職名

        public int level;           //! レベル

        public int totalParam;      //! 総合力

        public int guts;            //! 根性値

        public int day;             //! 入社してから何日

        /// <summary>
        /// The server decides this flag per staff row. The UI can use it to decide whether to offer
        /// expelCompanyStaff for that user.
        /// </summary>
        public bool canDestroy;           //! 追放できるかどうか
        public bool isEnableChat;           //! chatできるかどうか
    }

    //--------以下 decopri-api/company/getCompanyHistory.php jsonのparams--------

    public class _getCompanyHistoryRequestBody : requestBase
    {
        /// <summary>
        /// The company id, start position and count are copied unchanged from getCompanyHistory's
        /// arguments into the request.
        /// </summary>
        public int companyId;       //! 会社ID
        /// <summary>
        /// startNumber and count page through the history. For example, with count 10 and
        /// totalLogCount 45, the starts 0, 10, 20, 30 and 40 cover all entries in 5 pages, and the
        /// last page holds 5.
        /// </summary>
        public int startNumber;     //! 履歴の表示開始位置
        public int count;           //! 履歴の表示件数
        public virtual string getMethodName()
        {
            return "getCompanyHistory";
        }
    }

    //「会社概要 > 会社履歴」 会社履歴のデータの中身
    public class companyHistoryData
    {
        /// <summary>
        /// The log time comes back as a string, so these flags carry the day and battle
        /// classification rather than the client working it out from timeStamp.
        /// </summary>
        public bool isToday;      //! 本日ログかどうか
        public bool isBattleLog;  //! 対決ログかどうか
        public string timeStamp;    //! 時間
        public string logMessage;   //! 本文
    }

    //--------以下 decopri-api/company/getCompanyHistory.php jsonのresponse--------
    public class _getCompanyHistoryResponseBody
    {
        public List<companyHistoryData> companyHistoryDataList;    //! 会社履歴の配列
        /// <summary>
        /// This is the size of the whole history, not of this page. Use it to work out how many
        /// pages exist or when to stop paging.
        /// </summary>
        public int totalLogCount;   //! 会社履歴のログ総数
    }//--------以上 decopri-api/company/getCompanyHistory.php jsonのresponse--------

    /*** 会社履歴を取得する
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param int startNumber  履歴の表示開始位置
     *  @param int count        履歴の表示件数
     *  @param System.Action<error, _getCompanyHistoryResponseBody> callback コールバック
     */
    public static void getCompanyHistory(
        MonoBehaviour m, int companyId, int startNumber, int count, System.Action<error, responseBaseStruct<_getCompanyHistoryResponseBody>> callback
    )
    {
        // The wrapper does not return the coroutine, so the caller learns the result only through
        // the callback. Use getCompanyHistoryCoroutine directly when the result must be waited on
        // with yield.
        m.StartCoroutine(getCompanyHistoryCoroutine(m, companyId, startNumber, count, callback));
    }
    /*** 会社履歴の取得をするコルーチン
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param int startNumber  履歴の表示開始位置
     *  @param int count        履歴の表示件数
     *  @param System.Action<error, _getCompanyHistoryResponseBody> callback コールバック
     */
    public static IEnumerator getCompanyHistoryCoroutine(
        MonoBehaviour m, int companyId, int startNumber, int count, System.Action<error, responseBaseStruct<_getCompanyHistoryResponseBody>> callback
    )
    {
        // A fresh request struct is built on every call, so concurrent calls do not share body
        // state.
        var req = new requestBaseStruct<_getCompanyHistoryRequestBody>();
        req._params.body.companyId = companyId;
        req._params.body.startNumber = startNumber;
        req._params.body.count = count;

        var coroutine = getCoroutine(req, callback);
        // Yielding on the nested StartCoroutine keeps this coroutine alive until the base request
        // coroutine has finished. This lets an outer caller wait on this coroutine.
        yield return m.StartCoroutine(coroutine);
    }

    //--------以下 decopri-api/company/getCompanyData.php jsonのparams--------

    public class _getCompanyDataRequestBody : requestBase
    {
        public int companyId;      //! 会社ID
        public virtual string getMethodName()
        {
            return "getCompanyData";
        }
    }

    //「会社概要」ランキングに表示されるユーザー情報
    [System.Serializable]
    public class rankingUser
    {
        public string userName;            //! ユーザー名

        public string userId;            //! ユーザーID

        public string avatarImageUrl;      //! アバター画像のURL

        public string truckImageUrl;       //! トラック画像のURL

        public int rank;             //! 会社内でのランク

        public int level;            //! レベル

        public int attackPoint;      //! 攻撃力

        public int defensePoint;     //! 防御力

        public int hissatuAttackPoint;     //! 必殺攻撃力

        public int hissatuDefensePoint;      //! 必殺防御力
    }

    // 装飾アセットバンドルのリスト
    public class DecorationInfo
    {
        /// <summary>
        /// positionId is the slot on which the asset bundle is equipped. One entry is expected per
        /// equipped decoration.
        /// </summary>
        public int positionId;       //!  装備している位置番号
        public string assetBundleName;   //!  アセットバンドル名
    }
    //--------以下 decopri-api/company/getCompanyData.php jsonのresponse--------
    public class _getCompanyDataResponseBody
    {
        public string companyName;            //! 会社名
        public string companyComment;   //! 会社のコメント
        public string leaderName;   //! 社長名
        /// <summary>
        /// This is 0 when the viewer is not staff of any company. Compare it with the requested
        /// companyId to tell whether the viewer belongs to the company shown.
        /// </summary>
        public int myCompanyId;     //! スタッフ状態であれば自分の会社ID (ない場合は0)
        public PartsInfoList partsInfoList;           //! トラックパーツリスト
        public AvatarPartsInfoList avatarPartsInfoList;     //! アバターパーツリスト
        public bool isRecruit;              //! 会社は入社者募集中かどうか
        /// <summary>
        /// Only the server sets this. The client sends no such field.
        /// </summary>
        public bool isOfficials;              //! 行政なら1 他はすべて0(サーバ側でしか値が入ってこない予定)
        public int battleWinCount;   //! 対決勝利数
        public int battleLoseCount;  //! 対決敗北数
        /// <summary>
        /// These member counts cannot be read when isOfficials is 1. Check isOfficials before
        /// showing them, because the values are not meaningful in that case.
        /// </summary>
        public int companyMembersCount;  //! 全社員数 (isOfficialsが1の場合参照できない)
        public int sokuTypeMemberCount;  //! 速タイプ所属者数 (isOfficialsが1の場合参照できない)
        public int ikiTypeMemberCount;   //! 粋タイプ所属者数 (isOfficialsが1の場合参照できない)
        public int saiTypeMemberCount;   //! 彩タイプ所属者数 (isOfficialsが1の場合参照できない)
        /// <summary>
        /// Each entry pairs an equip slot with a bundle name. The list can be used to load the
        /// company's decorations.
        /// </summary>
        public List<DecorationInfo> decorationAssetBundleList;  //! 装飾アセットバンドルのリスト
    }//--------以上 decopri-api/company/getCompanyData.php jsonのresponse--------

    /*** 会社概要の取得
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param System.Action<error, _getCompanyDataResponseBody> callback コールバック
     */
    public static void getCompanyData(
        MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_getCompanyDataResponseBody>> callback
    )
    {
        // The same single-request pattern as getCompanyHistory applies here. The callback receives
        // the response wrapper, not the body alone.
        m.StartCoroutine(getCompanyDataCoroutine(m, companyId, callback));
    }
    /*** 会社情報の取得をするコルーチン
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param System.Action<error, _getCompanyDataResponseBody> callback コールバック
     */
    public static IEnumerator getCompanyDataCoroutine(
        MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_getCompanyDataResponseBody>> callback
    )
    {
        // Only companyId is sent. All the profile fields in the response come from the server.
        var req = new requestBaseStruct<_getCompanyDataRequestBody>();
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    //--------以下 decopri-api/company/getCompanyRankingData.php jsonのparams--------

    public class _getCompanyRankingDataRequestBody : requestBase
    {
        public int companyId;      //! ランキング表示したい会社ID
        public virtual string getMethodName()
        {
            return "getCompanyRankingData";
        }
    }

    //--------以下 decopri-api/company/getCompanyRankingData.php jsonのresponse--------
    public class _getCompanyRankingDataResponseBody
    {
        /// <summary>
        /// Each list is described as a top 10, so each can hold at most ten rankingUser rows. A
        /// company with fewer staff gives shorter lists.
        /// </summary>
        public List<rankingUser> totalRankingList;    //! 総合力トップ10
        public List<rankingUser> attackRankingList;    //! 攻撃力トップ10
        public List<rankingUser> defenseRankingList;    //! 防御力トップ10
        public List<rankingUser> hissatsuAttackRankingList;    //! 必殺攻撃力トップ10
        public List<rankingUser> hissatsuDefenseRankingList;    //! 必殺防御力トップ10
    }//--------以上 decopri-api/company/getCompanyRankingData.php jsonのresponse--------

    /*** コールバックで受け取ったランキングトップ10を格納する行のデータをもらう
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    ランキング表示したい会社ID
     *  @param System.Action<error, _getCompanyRankingDataResponseBody> callback コールバック
     */
    public static void getCompanyRankingData(
        MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_getCompanyRankingDataResponseBody>> callback
    )
    {
        // The ranking lists arrive together in one response, so one call fills all five ranking
        // tables.
        m.StartCoroutine(getCompanyRankingDataCoroutine(m, companyId, callback));
    }
    /*** 会社のランキングトップ10を格納する行のデータ取得をするコルーチン
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param System.Action<error, _getCompanyRankingDataResponseBody> callback コールバック
     */
    public static IEnumerator getCompanyRankingDataCoroutine(
        MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_getCompanyRankingDataResponseBody>> callback
    )
    {
        var req = new requestBaseStruct<_getCompanyRankingDataRequestBody>();
        // This companyId selects the company whose rankings are returned. It need not be the
        // viewer's own company.
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);
        yield return m.StartCoroutine(coroutine);

    }

    //--------以下 decopri-api/company/getCompanyRecruitInfo.php jsonのparams--------
    public class _getCompanyRecruitInfoRequestBody : requestBase
    {
        public int companyId;      //! 会社ID

        public virtual string getMethodName()
        {
            return "getCompanyRecruitInfo";
        }
    }

    //--------以下 decopri-api/company/getCompanyRecruitInfo.php jsonのresponse--------
    public class _getCompanyRecruitInfoResponseBody
    {
        /// <summary>
        /// The rule fields such as career, culture, chatFrequency, area and limitLevel come back as
        /// display strings. The matching setters send them as int itemIds instead.
        /// </summary>
        public string companyName;
        public string leaderName;            //! 社長名
        public string leaderAvatarImageUrl;   //! アバター画像URL
        public string leaderTruckImageUrl; //! トラック画像URL
        public string titleName;          //! 称号
        public string career;           //! 運送経験
        public string culture;            //! 文化
        public string chatFrequency;          //! チャット頻度
        public string area;               //! エリア
        /// <summary>
        /// limitLevel is text here even though setLimitLevel sends an int itemId. Do not parse it
        /// as a level number.
        /// </summary>
        public string limitLevel;              //! レベル制限
        public int suppressionCount;      //! 制圧数
        public int battleWinCount;        //! 対決勝利数
        public int battleLoseCount;       //! 対決敗北数
        public int companyMembersCount;       //! 全社員数
        public string comment;            //! 会社のコメント
    }//--------以上 decopri-api/company/getCompanyRecruitInfo.php jsonのresponse--------

    /*** 会社の入社者募集画面(コールバック)で受け取る入社者募集中の項目をもらう
     *  @param MonoBehaviour m  コルーチンを動かしているMonoBehaviour
     *  @param int companyId    会社ID
     *  @param System.Action <error, _getCompanyRecruitInfoResponseBody> callback コールバック
     */
    public static void getCompanyRecruitInfo(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_getCompanyRecruitInfoResponseBody>> callback)
    {
        // This coroutine is private, so the only way to run it is through this wrapper, and the
        // result arrives only through the callback.
        m.StartCoroutine(getCompanyRecruitInfoCoroutine(m, companyId, callback));
    }

    /**
     * 「会社の入社者募集」の情報を取得するコルーチン
     * @param MonoBehaviour m            コルーチンを動かしているMonoBehaviour
     * @param int companyId    会社ID
     * @param System.Action <error, _getCompanyRecruitInfoResponseBody> callback コールバック
     */
    private static IEnumerator getCompanyRecruitInfoCoroutine(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_getCompanyRecruitInfoResponseBody>> callback)
    {
        // The request is named rec here, but it is built the same way as in the other calls.
        var rec = new requestBaseStruct<_getCompanyRecruitInfoRequestBody>();
        rec._params.body.companyId = companyId;

        var coroutine = getCoroutine(rec, callback);

        yield return m.StartCoroutine(coroutine);
    }



    //--------以下 decopri-api/company/setCompanyName.php jsonのparams--------

    // 会社名を更新するリクエスト
    public class _setCompanyNameRequestBody : requestBase
    {
        /// <summary>
        /// A name change sends both the company id and the new name. The name string is passed
        /// through with no client-side check of length or content.
        /// </summary>
        public int companyId;     //! 更新する会社ID

        public string companyName;    //! 会社名

        public virtual string getMethodName()
        {
            return "setCompanyName";
        }
    }

    //--------以下 decopri-api/company/setCompanyName.php jsonのresponse--------

    //-- company.setCompanyNameから返されるデータ --
    public class _setCompanyNameResponseBody
    {
        //! ステータスコード
        public bool status;
    }

    /// <summary>
    ///   会社名を設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="companyName">会社名</param>
    /// <param name="callback">コールバック</param>
    public static void setCompanyName(
        MonoBehaviour m, int companyId, string companyName, Action<error, responseBaseStruct<_setCompanyNameResponseBody>> callback
    )
    {
        // No check is made before sending. A null or empty companyName goes to the server as it
        // is, and acceptance is reported through the status field of the response.
        m.StartCoroutine(setCompanyNameCoroutine(m, companyId, companyName, callback));
    }

    /// <summary>
    /// 会社名を設定するコルーチン
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="companyName">会社名</param>
    /// <param name="callback">この動作の直後に行われる動作</param>
    private static IEnumerator setCompanyNameCoroutine(
        MonoBehaviour m, int companyId, string companyName, Action<error, responseBaseStruct<_setCompanyNameResponseBody>> callback
    )
    {
        var req = new requestBaseStruct<_setCompanyNameRequestBody>();
        req._params.body.companyName = companyName;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }


    //--------以下 decopri-api/company/setTitle.php jsonのparams--------

    public class _setTitleRequestBody : requestBase
    {
        public int companyId;      //! 会社ID
        /// <summary>
        /// titleId selects which title to set. The titles that can be set are listed by
        /// getTitleList for the same company.
        /// </summary>
        public int titleId;       //! 称号ID
        public virtual string getMethodName()
        {
            return "setTitle";
        }
    }
    //--------以下 decopri-api/company/setTitle.php jsonのresponse--------
    public class _setTitleResponseBody
    {
        public bool status;        //! ステータスコード
    }
    //--------以上 decopri-api/company/setTitle.php jsonのresponse--------

    /**
     * 会社の称号を設定する
     * @fn void setTitle(MonoBehaviour m, int companyId, int titleId, Action<error, responseBaseStruct<_setTitleResponseBody>> callback)
     * @param MonoBehaviour m       コルーチンを動かしているMonoBehaviour
     * @param int           companyId   会社ID
     * @param int           titleId     称号ID
     * @param Action <error, _setTitleResponseBody> callback  結果を受け取った時に呼ばれるコールバック
    */
    public static void setTitle(MonoBehaviour m, int companyId, int titleId, Action<error, responseBaseStruct<_setTitleResponseBody>> callback)
    {
        // The title is set through the same company and item pattern as the other setters. Success
        // is reported in _setTitleResponseBody.status.
        m.StartCoroutine(setTitleCoroutine(m, companyId, titleId, callback));
    }

    private static IEnumerator setTitleCoroutine(MonoBehaviour m, int companyId, int titleId, Action<error, responseBaseStruct<_setTitleResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setTitleRequestBody>();
        req._params.body.titleId = titleId;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }



    //--------以下 decopri-api/company/setLimitLevel.php jsonのparams--------

    // レベル制限を設定するリクエスト
    public class _setLimitLevelRequestBody : requestBase
    {
        public int companyId;     //! 更新する会社ID

        /// <summary>
        /// The itemId is the id of the option chosen in the UI, not a level value itself.
        /// </summary>
        public int itemId;//! 選択した項目のID

        public virtual string getMethodName()
        {
            return "setLimitLevel";
        }
    }

    //--------以下 decopri-api/company/setLimitLevel.php jsonのresponse--------

    //-- company.setLimitLevelから返されるデータ --
    public class _setLimitLevelResponseBody
    {
        //! ステータスコード
        public bool status;
    }

    /// <summary>
    ///   レベル制限を設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="itemId">選択した項目のID</param>
    /// <param name="callback">コールバック</param>
    public static void setLimitLevel(MonoBehaviour m,
        int companyId, int itemId, Action<error, responseBaseStruct<_setLimitLevelResponseBody>> callback)
    {
        // The limit-level, carrier, culture and chat setters share this shape. Only the method
        // name and the response type differ between them.
        m.StartCoroutine(setLimitLevelCoroutine(m, companyId, itemId, callback));
    }

    private static IEnumerator setLimitLevelCoroutine(MonoBehaviour m,
        int companyId, int itemId, Action<error, responseBaseStruct<_setLimitLevelResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setLimitLevelRequestBody>();
        // The order of the field assignments does not matter. Both fields are serialized together
        // when the request is sent.
        req._params.body.itemId = itemId;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }




    //--------以下 decopri-api/company/setCarrier.php jsonのparams--------

    // キャリアを設定するリクエスト
    public class _setCarrierRequestBody : requestBase
    {
        /// <summary>
        /// Despite the spelling, this body sets the career option shown as career in the recruit
        /// info. The method name setCarrier must stay as it is to match the server.
        /// </summary>
        public int companyId;     //! 更新する会社ID

        public int itemId;//! 選択した項目のID

        public virtual string getMethodName()
        {
            return "setCarrier";
        }
    }

    //--------以下 decopri-api/company/setCarrier.php jsonのresponse--------

    //-- company.setCarrierから返されるデータ --
    public class _setCarrierResponseBody
    {
        //! ステータスコード
        public bool status;
    }

    /// <summary>
    ///   キャリアを設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="itemId">選択した項目のID</param>
    /// <param name="callback">コールバック</param>
    public static void setCarrier(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setCarrierResponseBody>> callback)
    {
        m.StartCoroutine(setCarrierCoroutine(m, companyId, itemId, callback));
    }

    private static IEnumerator setCarrierCoroutine(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setCarrierResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setCarrierRequestBody>();
        // As in the other rule setters, the value sent is the chosen option's id, not its text.
        req._params.body.itemId = itemId;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }


    //--------以下 decopri-api/company/setCulture.php jsonのparams--------

    //「文化」を設定するリクエスト
    public class _setCultureRequestBody : requestBase
    {
        public int companyId;     //! 更新する会社ID

        public int itemId;//! 選択した項目のID

        public virtual string getMethodName()
        {
            return "setCulture";
        }
    }

    //--------以下 decopri-api/company/setCulture.php jsonのresponse--------

    //-- company.setCultureから返されるデータ --
    public class _setCultureResponseBody
    {
        //! ステータスコード
        public bool status;
    }

    /// <summary>
    /// 文化を設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="itemId">選択した項目のID</param>
    /// <param name="callback">コールバック</param>
    public static void setCulture(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setCultureResponseBody>> callback)
    {
        m.StartCoroutine(setCultureCoroutine(m, companyId, itemId, callback));
    }

    private static IEnumerator setCultureCoroutine(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setCultureResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setCultureRequestBody>();
        // The culture option is sent as an id, and the server returns only a status flag.
        req._params.body.itemId = itemId;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }




    //--------以下 decopri-api/company/setChat.php jsonのparams--------

    // チャット頻度を設定するリクエスト
    public class _setChatRequestBody : requestBase
    {
        public int companyId;     //! 更新する会社ID

        /// <summary>
        /// This is the option id for chat frequency. It is not a count of messages.
        /// </summary>
        public int itemId;//! 選択した項目のID

        public virtual string getMethodName()
        {
            return "setChat";
        }
    }

    //--------以下 decopri-api/company/setChat.php jsonのresponse--------

    //-- company.setChatから返されるデータ --
    public class _setChatResponseBody
    {
        //! ステータスコード
        public bool status;
    }

    /// <summary>
    /// チャット頻度を設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="itemId">選択した項目のID</param>
    /// <param name="callback">コールバック</param>
    public static void setChat(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setChatResponseBody>> callback)
    {
        m.StartCoroutine(setChatCoroutine(m, companyId, itemId, callback));
    }

    private static IEnumerator setChatCoroutine(MonoBehaviour m, int companyId, int itemId, Action<error, responseBaseStruct<_setChatResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setChatRequestBody>();
        // The chat frequency setter changes the company rule only. It does not post anything to
        // the company chat.
        req._params.body.itemId = itemId;
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }



    //--------以下 decopri-api/company/getTitleList.php jsonのparams--------

    public class _getTitleListRequestBody : requestBase
    {
        /// <summary>
        /// The title list is requested per company, so the titles on offer can differ from one
        /// company to another.
        /// </summary>
        public int companyId;      //! 会社ID
        public virtual string getMethodName()
        {
            return "getTitleList";
        }

    }
    //--------以下 decopri-api/company/getTitleList.php jsonのresponse--------
    public class titleInfo
    {
        /// <summary>
        /// id has no comment, but it is the value that identifies a title and the one to send as
        /// setTitle's titleId.
        /// </summary>
        public int id;
        public string name;      //! 称号の名称
        public string description;       //! 称号の説明
    }

    public class _getTitleListResponseBody
    {
        public List<titleInfo> titleList;        //! 称号一覧
    }
    //--------以上 decopri-api/company/getTitleList.php jsonのresponse--------

    /**
     * 設定できる会社称号一覧を取得
     * @fn void getTitleList(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_getTitleListResponseBody>> callback)
     * @param MonoBehaviour m       コルーチンを動かしているMonoBehaviour
     * @param int           companyId   会社ID
     * @param Action <error, _getTitleListResponseBody> callback  称号一覧を受け取った時に呼ばれるコールバック
    */
    public static void getTitleList(MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_getTitleListResponseBody>> callback)
    {
        // The list arrives through the callback and is not cached here, so each call makes a new
        // request.
        m.StartCoroutine(getTitleListCoroutine(m, companyId, callback));
    }

    private static IEnumerator getTitleListCoroutine(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_getTitleListResponseBody>> callback)
    {
        var req = new requestBaseStruct<_getTitleListRequestBody>();
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }




    //--------以下 decopri-api/company/applyCompany.php jsonのparams--------

    public class _applyCompanyRequestBody : requestBase
    {
        /// <summary>
        /// Applying sends only the target company. The applicant is not sent in the body.
        /// </summary>
        public int companyId;      //! 会社ID
        public virtual string getMethodName()
        {
            return "applyCompany";
        }

    }
    //--------以下 decopri-api/company/applyCompany.php jsonのresponse--------
    public class _applyCompanyResponseBody
    {
        /// <summary>
        /// status tells whether the application was accepted. A false value is not passed back
        /// through the error argument.
        /// </summary>
        public bool status;        //! ステータスコード
    }
    //--------以上 decopri-api/company/applyCompany.php jsonのresponse--------

    /**
     * 会社に応募する
     * @fn void applyCompany(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_applyCompanyResponseBody>> callback)
     * @param MonoBehaviour m       コルーチンを動かしているMonoBehaviour
     * @param int           companyId   会社ID
     * @param Action <error, _applyCompanyResponseBody> callback  結果を受け取った時に呼ばれるコールバック
    */
    public static void applyCompany(MonoBehaviour m, int companyId, System.Action<error, responseBaseStruct<_applyCompanyResponseBody>> callback)
    {
        // Applying to a company that is not recruiting is left to the server to reject. Recruit
        // state can be checked first through isRecruit in getCompanyData.
        m.StartCoroutine(applyCompanyCoroutine(m, companyId, callback));
    }

    private static IEnumerator applyCompanyCoroutine(MonoBehaviour m, int companyId, Action<error, responseBaseStruct<_applyCompanyResponseBody>> callback)
    {
        var req = new requestBaseStruct<_applyCompanyRequestBody>();
        req._params.body.companyId = companyId;

        var coroutine = getCoroutine(req, callback);

        yield return m.StartCoroutine(coroutine);
    }




    //--------以下 decopri-api/company/setCompanyComment.php jsonのparams--------

    public class _setCompanyCommentRequestBody : requestBase
    {
        public int companyId;      //! 会社ID
        /// <summary>
        /// The comment text is passed through unchanged. It is shown back as companyComment and in
        /// the recruit info.
        /// </summary>
        public string comment; //! 会社のコメント
        public virtual string getMethodName()
        {
            return "setCompanyComment";
        }

    }
    //--------以下 decopri-api/company/setCompanyComment.php jsonのresponse--------
    public class _setCompanyCommentResponseBody
    {
        public bool status;        //! ステータスコード
    }
    //--------以上 decopri-api/company/setCompanyComment.php jsonのresponse--------

    public static void setCompanyComment(MonoBehaviour m, int companyId, string comment, System.Action<error, responseBaseStruct<_setCompanyCommentResponseBody>> callback)
    {
        // This wrapper has no doc comment, but it follows the same pattern and callback contract
        // as the other setters.
        m.StartCoroutine(setCompanyCommentCoroutine(m, companyId, comment, callback));
    }

    private static IEnumerator setCompanyCommentCoroutine(MonoBehaviour m, int companyId, string comment, Action<error, responseBaseStruct<_setCompanyCommentResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setCompanyCommentRequestBody>();
        req._params.body.companyId = companyId;
        req._params.body.comment = comment;
        var coroutine = getCoroutine(req, callback);
        yield return m.StartCoroutine(coroutine);
    }



    //--------以下 decopri-api/company/setRecruitState.php jsonのparams--------

    public class _setRecruitStateRequestBody : requestBase
    {
        /// <summary>
        /// Recruit state is sent as a bool, unlike the other rule setters, which send an itemId.
        /// </summary>
        public int companyId;      //! 会社ID
        /// <summary>
        /// 入社者募集中かどうか
        /// </summary>
        public bool isRecruit;
        public virtual string getMethodName()
        {
            return "setRecruitState";
        }

    }
    //--------以下 decopri-api/company/setRecruitState.php jsonのresponse--------
    public class _setRecruitStateResponseBody
    {
        public bool status;        //! ステータスコード
    }
    //--------以上 decopri-api/company/setRecruitState.php jsonのresponse--------

    /// <summary>
    /// 入社者募集の状態を設定する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社IDを受け取る</param>
    /// <param name="isRecruit">入社者募集が行われているか</param>
    /// <param name="callback">コールバック</param>
    public static void setRecruitState(
        MonoBehaviour m, int companyId, bool isRecruit, Action<error, responseBaseStruct<_setRecruitStateResponseBody>> callback)
    {
        // Toggling recruiting changes what getCompanyData returns in isRecruit on later calls.
        m.StartCoroutine(setRecruitStateCoroutine(m, companyId, isRecruit, callback));
    }

    /// <summary>
    /// リクエストを発行する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社IDを取得</param>
    /// <param name="isRecruit">スタッフ募集かどうか</param>
    /// <param name="callback">コールバック</param>
    private static IEnumerator setRecruitStateCoroutine(MonoBehaviour m, int companyId, bool isRecruit, Action<error, responseBaseStruct<_setRecruitStateResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setRecruitStateRequestBody>();
        req._params.body.companyId = companyId;
        // isRecruit is sent as the given value, not toggled. Callers must pass the state they
        // want.
        req._params.body.isRecruit = isRecruit;
        var coroutine = getCoroutine(req, callback);
        yield return m.StartCoroutine(coroutine);
    }


    //--------以下 decopri-api/company/getCompanyStaffList.php jsonのparams--------

    public class _getCompanyStaffListRequestBody : requestBase
    {
        public int companyId;           //! 会社ID

        /// <summary>
        /// offset and count page through the staff list. For example, with count 20, offsets 0, 20
        /// and 40 return staff rows 1 to 60 in order.
        /// </summary>
        public int offset;                //! スタッフ情報取得開始位置

        public int count;                 //! 取得したい件数

        public virtual string getMethodName()
        {
            return "getCompanyStaffList";
        }
    }


    public class _getCompanyStaffListResponseBody
    {
        /// <summary>
        /// The list can be shorter than the requested count when fewer staff remain after the
        /// offset.
        /// </summary>
        public List<staffInfo> staffList;       //スタッフ情報の一覧

        /// <summary>
        /// maxLine is the row count of the longer of the two position columns. It can be used to
        /// size the layout no matter how many rows this page holds.
        /// </summary>
        public int maxLine;     //! 会社内役職と会社外役職の中で一番行が多い列の行数
    }

    /// <summary>
    /// 会社のスタッフ一覧を取得する
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="offset">スタッフ情報取得開始位置</param>
    /// <param name="count">取得したい件数</param>
    /// <param name="callback">コールバック</param>
    public static void getCompanyStaffList(
        MonoBehaviour m, int companyId, int offset, int count, System.Action<error, responseBaseStruct<_getCompanyStaffListResponseBody>> callback
    )
    {
        // A public coroutine version exists as well, so a caller can yield on the staff list
        // request directly.
        m.StartCoroutine(getCompanyStaffListCoroutine(m, companyId, offset, count, callback));
    }

    public static IEnumerator getCompanyStaffListCoroutine(
        MonoBehaviour m, int companyId, int offset, int count, System.Action<error, responseBaseStruct<_getCompanyStaffListResponseBody>> callback
    )
    {
        var req = new requestBaseStruct<_getCompanyStaffListRequestBody>();
        req._params.body.companyId = companyId;
        req._params.body.offset = offset;
        req._params.body.count = count;

        var coroutine = getCoroutine(req, callback);
        yield return m.StartCoroutine(coroutine);
    }


    //--------以下 decopri-api/company/expelCompanyStaff.php jsonのparams--------

    /// <summary>
    /// スタッフ追放を行う
    /// </summary>
    public class _expelCompanyStaffRequestBody : requestBase
    {
        public int companyId;           //! 会社ID

        /// <summary>
        /// The staff member is identified by string userId, the same value as staffInfo.userId.
        /// </summary>
        public string userId;                //! 追放したい人のユーザーID

        public virtual string getMethodName()
        {
            return "expelCompanyStaff";
        }
    }


    /// <summary>
    /// スタッフ追放の結果
    /// </summary>
    public class _expelCompanyStaffResponseBody
    {
        /// <summary>
        /// Whether the expulsion happened comes only from this flag, not from the error argument.
        /// </summary>
        public bool status;     //!追放出来たかどうか
    }

    /// <summary>
    /// スタッフ追放
    /// </summary>
    /// <param name="m">コルーチンを動かしているMonoBehaviour</param>
    /// <param name="companyId">会社ID</param>
    /// <param name="userId">追放したい人のユーザーID</param>
    /// <param name="callback">コールバック</param>
    public static void expelCompanyStaff(
        MonoBehaviour m, int companyId, string userId, System.Action<error, responseBaseStruct<_expelCompanyStaffResponseBody>> callback
    )
    {
        // The client does not check staffInfo.canDestroy here. Any userId passed in is sent.
        m.StartCoroutine(expelCompanyStaffCoroutine(m, companyId, userId, callback));
    }

    private static IEnumerator expelCompanyStaffCoroutine(
        MonoBehaviour m, int companyId, string userId, System.Action<error, responseBaseStruct<_expelCompanyStaffResponseBody>> callback
    )
    {
        var req = new requestBaseStruct<_expelCompanyStaffRequestBody>();
        req._params.body.companyId = companyId;
        req._params.body.userId = userId;

        var coroutine = getCoroutine(req, callback);
        // Once the request finishes, the callback decides how to refresh the staff list. Nothing
        // is refreshed here.
        yield return m.StartCoroutine(coroutine);
    }







}
