/*
 * Wraps the avatar server calls as static methods: shop top info, parts lists, user data, buying,
 * selling, reinforcement, time shortening and equipping. Every call takes the same path. A public
 * entry method starts a coroutine on the caller's MonoBehaviour and returns at once. That
 * coroutine creates a requestBaseStruct for the matching request body, copies the arguments into
 * req._params.body, and hands the request and the caller's callback to the inherited generic
 * getCoroutine, which it yields on through the same MonoBehaviour. No state is kept between calls,
 * and nothing here enforces an order between the confirm and execute calls.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// アバターAPI用
/// </summary>
public class avatarApi : decopriBaseApi {
    #region ■アバターショップTOP情報取得

    public class tickerData {
        public string text;
    }
    //リクエスト
    public class _getAvatarShopTopInfoRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// getMethodName is the only member this body declares, so the top-info request carries no
        /// argument fields of its own and differs from the others only by the string returned here.
        /// </summary>
        public string getMethodName() {

            return "getAvatarShopTopInfo";
        }
    }

    //レスポンス
    public class _getAvatarShopTopInfoResponseBody {
        /// <summary>
        /// userMoney is declared int in this response, while the parts-list, user-data and buy
        /// responses declare userMoney as long, so values read from different responses are not the
        /// same C# type.
        /// </summary>
        public int userMoney;
        public int userGold;
        public string naviMessage;
    }

    // アバターショップTOP情報取得用のAPIコール
    /// <param name="m">MonoBehaviourは親オブジェクト</param>
    /// <param name="callback">戻り値付きのコールバック関数</param>
    public static void getAvatarShopTopInfo(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopTopInfoResponseBody>> callback) {
        // Returns as soon as the coroutine is started, and callback is handed on to
        // decopriBaseApi.getCoroutine, so any result arrives after this method has returned.
        // Because the coroutine runs on m, deactivating or destroying m's GameObject stops it, as
        // standard Unity coroutines do.
        m.StartCoroutine(getAvatarShopTopInfoCoroutine(m, callback));
    }
    // ↑から呼ばれる
    private static IEnumerator getAvatarShopTopInfoCoroutine(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopTopInfoResponseBody>> callback) {
        // The request wrapper is created and passed on without anything being written into
        // req._params.body, matching the field-less body above.
        var req = new decopriBaseApi.requestBaseStruct<_getAvatarShopTopInfoRequestBody>();

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getAvatarShopTopInfoRequestBody>, decopriBaseApi.responseBaseStruct<_getAvatarShopTopInfoResponseBody>>(req, callback);
        // Yielding on a nested StartCoroutine makes this coroutine end only after the base request
        // coroutine has ended; the callback passed above is the only way its result leaves this
        // method.
        yield return m.StartCoroutine(coroutine);
    }
    #endregion

    #region ■アバターショップパーツ一覧取得

    //リクエスト
    public class _getAvatarPartsListRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// sortOrderSceneName is a list of scene-name strings supplied by the caller; the response
        /// answers with its own sortOrder field shaped as a list of string dictionaries.
        /// </summary>
        public List<string> sortOrderSceneName;
        public string getMethodName() {

            return "getAvatarPartsList";
        }
    }

    // アバターショップパーツ一覧取得用のAPIコール
    /// <param name="m">MonoBehaviourは親オブジェクト</param>
    /// <param name="callback">戻り値付きのコールバック関数</param>
    public static void getAvatarPartsList(MonoBehaviour m, List<string> sortOrder, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarPartsListResponseBody>> callback) {
        // No check is made on sortOrder here; a null or empty list is forwarded unchanged to the
        // coroutine.
        m.StartCoroutine(getAvatarPartsListCoroutine(m, sortOrder, callback));
    }
    // ↑から呼ばれる
    private static IEnumerator getAvatarPartsListCoroutine(MonoBehaviour m, List<string> sortOrder, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarPartsListResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_getAvatarPartsListRequestBody>();

        // The caller's list object is stored itself, not a copy, so changes the caller makes to
        // that list after this point are seen through the request body.
        req._params.body.sortOrderSceneName = sortOrder;

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getAvatarPartsListRequestBody>, decopriBaseApi.responseBaseStruct<_getAvatarPartsListResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    //レスポンス
    public class avatarPartsData {
        /// <summary>
        /// avatarPartsData is reused by the parts-list, user-data, reinforcement top-info and
        /// receive-confirm responses, so adding or renaming a field here affects all four. id is an
        /// int while avatarId is a string; the reinforcement and equip calls take an int primaryId,
        /// and buyAvatarParts takes a string partsId.
        /// </summary>
        public int id;
        public string avatarId;
        public string name;
        public string avatarImageUrl;
        public string category;
        public string gender;
        public bool isEquiped;
        /// <summary>
        /// atk, def, hissatsuAtk and hissatsuDef are the same four stats that
        /// avatarPartsReinforcementData reports as before and after pairs.
        /// </summary>
        public int atk;
        public int def;
        public int hissatsuAtk;
        public int hissatsuDef;
        public int enableEquipLevel;
        public int enhance;
        public int enhanceMax;
        public int sellPrice;
        public bool isReinforcement;
    }

    public class _getAvatarPartsListResponseBody {
        /// <summary>
        /// This response carries both avatarData, a list of avatarPartsData, and
        /// avatarPartsInfoList of type AvatarPartsInfoList, alongside the user's level, gender
        /// flag, counts and money.
        /// </summary>
        public int userLevel;
        public bool isMens;
        public int totalNum;
        public int totalMax;
        /// <summary>
        /// userMoney is long here, unlike the int userMoney in the shop top-info response.
        /// </summary>
        public long userMoney;
        public List<avatarPartsData> avatarData;
        public AvatarPartsInfoList avatarPartsInfoList;

        /** 並び替え */
        public List<Dictionary<string, string>> sortOrder;
    }
    #endregion

    #region ■アバターパーツ売却

    //リクエスト
    public class _execAvatarSellRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// sellList is the caller's partsIds list itself, assigned without copying; several parts
        /// can be listed in one request, and an empty list is forwarded without any check.
        /// </summary>
        public List<int> sellList;
        public string getMethodName() {

            return "execAvatarSell";
        }
    }

    //レスポンス
    public class _execAvatarSellResponseBody {
        /// <summary>
        /// status is the only result field; unlike _buyAvatarPartsResponseBody, this response
        /// declares no money or gold field.
        /// </summary>
        public bool status;
    }

    /// <summary>
    /// アバターパーツ売却呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="partsIds"></param>
    /// <param name="callback"></param>
    public static void execAvatarSell(MonoBehaviour m, List<int> partsIds, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execAvatarSellResponseBody>> callback) {
        // Calls this class's own private getCoroutine(MonoBehaviour, List<int>, callback)
        // overload, not the inherited generic getCoroutine. Overload resolution picks it because
        // no type arguments are given and the parameter list matches.
        m.StartCoroutine(getCoroutine(m, partsIds, callback));
    }

    /// <summary>
    /// アバターパーツ売却コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="partsIds"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator getCoroutine(MonoBehaviour m, List<int> partsIds, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execAvatarSellResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_execAvatarSellRequestBody>();

        // The partsIds list reaches the body by reference, the same way sortOrder does in the
        // parts-list call.
        req._params.body.sellList = partsIds;

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_execAvatarSellRequestBody>, decopriBaseApi.responseBaseStruct<_execAvatarSellResponseBody>>(req, callback);
        // The getCoroutine on the line before is the inherited generic method, selected by its
        // explicit type arguments, so this method does not call itself recursively despite sharing
        // the name.
        yield return m.StartCoroutine(coroutine);
    }

    #endregion

    #region ■アバターショップ用アバターパーツ一覧取得

    //リクエスト
    public class _getAvatarShopPartsListRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// This field has the same name, and is filled the same way, as in the parts-list request,
        /// but this body returns getAvatarShopPartsList as its method name.
        /// </summary>
        public List<string> sortOrderSceneName;
        public string getMethodName() {
            return "getAvatarShopPartsList";
        }
    }

    /// <summary>
    /// アバターショップパーツ一覧取得呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="sceneList"></param>
    /// <param name="callback"></param>
    public static void getAvatarShopPartsList(MonoBehaviour m, List<string> sceneList, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopPartsListResponseBody>> callback) {
        // getAvatarShopPartsListCoroutine is public, unlike most coroutines in this class, so a
        // caller can also yield on it directly from its own coroutine instead of using this entry
        // method.
        m.StartCoroutine(getAvatarShopPartsListCoroutine(m, sceneList, callback));
    }

    /// <summary>
    /// アバターショップパーツ一覧取得コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="sceneList"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static IEnumerator getAvatarShopPartsListCoroutine(MonoBehaviour m, List<string> sceneList, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopPartsListResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_getAvatarShopPartsListRequestBody>();

        //並び順を入力に受け継ぐ
        req._params.body.sortOrderSceneName = sceneList;

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getAvatarShopPartsListRequestBody>, decopriBaseApi.responseBaseStruct<_getAvatarShopPartsListResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    public class avatarShopPartsData {
        /// <summary>
        /// Shop catalogue entry. Compared with avatarPartsData it has no int id or isEquiped field,
        /// but it adds priceMoney, priceGold, isHave, specifInfo and specifLink; avatarId is the
        /// string field present in both.
        /// </summary>
        public string avatarId;
        public string name;
        public string avatarImageUrl;
        public string category;
        public string gender;
        public int atk;
        public int def;
        public int hissatsuAtk;
        public int hissatsuDef;
        public int enableEquipLevel;
        public int enhance;
        public int enhanceMax;
        /// <summary>
        /// priceMoney and priceGold are separate int fields, and the purchase request carries an
        /// isUseGold flag alongside the part id.
        /// </summary>
        public int priceMoney;
        public int priceGold;
        public int sellPrice;
        public bool isHave;
        public string specifInfo;
        public string specifLink;
    }

    public class _getAvatarShopPartsListResponseBody {
        /// <summary>
        /// shopPartsData and sortOrder are the only two fields; sortOrder has the same
        /// list-of-string-dictionaries shape as in _getAvatarPartsListResponseBody.
        /// </summary>
        public List<avatarShopPartsData> shopPartsData;

        /** 並び替え */
        public List<Dictionary<string, string>> sortOrder;
    }

    #endregion

    #region ■アバターショップUserデータ取得

    //リクエスト
    public class _getAvatarShopUserDataRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// userId is carried explicitly here, whereas none of the other avatar request bodies in
        /// this class declares a user field.
        /// </summary>
        public string userId;
        public string getMethodName() {
            return "getAvatarShopUserData";
        }
    }

    /// <summary>
    /// アバターショップUserデータ取得呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="userId"></param>
    /// <param name="callback"></param>
    public static void getAvatarShopUserData(MonoBehaviour m, string userId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopUserDataResponseBody>> callback) {
        // userId is not checked, so null or empty is forwarded unchanged.
        // getAvatarShopUserDataCoroutine is public and can also be yielded on directly.
        m.StartCoroutine(getAvatarShopUserDataCoroutine(m, userId, callback));
    }

    /// <summary>
    /// アバターショップUserデータ取得コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="userId"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public static IEnumerator getAvatarShopUserDataCoroutine(MonoBehaviour m, string userId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarShopUserDataResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_getAvatarShopUserDataRequestBody>();

        req._params.body.userId = userId;

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getAvatarShopUserDataRequestBody>, decopriBaseApi.responseBaseStruct<_getAvatarShopUserDataResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    public class _getAvatarShopUserDataResponseBody {
        /// <summary>
        /// userMoney is long and userGold is int, the same pairing as in
        /// _buyAvatarPartsResponseBody.
        /// </summary>
        public long userMoney;
        public int userGold;
        public int userLevel;
        public bool isMens;
        /// <summary>
        /// userPartsTotalNum and userPartsTotalMax are plain ints returned as they come; this class
        /// does not compare them.
        /// </summary>
        public int userPartsTotalNum;
        public int userPartsTotalMax;

        /// <summary>
        /// equipPartsData reuses avatarPartsData, so its entries carry the same id, stats and
        /// isEquiped fields as the parts list.
        /// </summary>
        public List<avatarPartsData> equipPartsData;
    }

    #endregion

    #region ■アバターパーツ購入

    //リクエスト
    public class _buyAvatarPartsRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// partsId is a string, while selling, reinforcing and equipping use int ids. isEquip and
        /// isUseGold travel in the same body as the part id, so one request carries the part, the
        /// equip choice and the currency flag together.
        /// </summary>
        public string partsId;
        public bool isEquip;
        public bool isUseGold;
        public string getMethodName() {

            return "buyAvatarParts";
        }
    }

    /// <summary>
    /// アバターパーツ購入呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    public static void buyAvatarParts(MonoBehaviour m, string partsId, bool isEquip, bool isUseGold, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_buyAvatarPartsResponseBody>> callback) {
        // The argument order is partsId, isEquip, isUseGold, the same as the request fields.
        // Swapping the two bools still compiles because they share a type, so call sites need
        // care.
        m.StartCoroutine(buyAvatarPartsCoroutine(m, partsId, isEquip, isUseGold, callback));
    }

    /// <summary>
    /// アバターパーツ購入コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="partsId"></param>
    /// <param name="isEquip"></param>
    /// <param name="isUseGold"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator buyAvatarPartsCoroutine(MonoBehaviour m, string partsId, bool isEquip, bool isUseGold, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_buyAvatarPartsResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_buyAvatarPartsRequestBody>();

        req._params.body.partsId = partsId;
        req._params.body.isEquip = isEquip;
        // All three values are copied unchanged; no validation happens before the request is
        // handed on.
        req._params.body.isUseGold = isUseGold;

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_buyAvatarPartsRequestBody>, decopriBaseApi.responseBaseStruct<_buyAvatarPartsResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    //レスポンス
    public class _buyAvatarPartsResponseBody {
        /// <summary>
        /// status comes with userMoney as long and userGold as int in the same body, so balances
        /// after a purchase are available from this response.
        /// </summary>
        public bool status;
        public long userMoney;
        public int userGold;
    }

    #endregion

    #region ■アバターパーツ強化

    //リクエスト
    public class _getAvatarReinforcementTopInfoRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// No fields are declared: the reinforcement top-info request carries only its method name.
        /// </summary>
        public string getMethodName() {
            return "getAvatarReinforcementTopInfo";
        }
    }

    //レスポンス
    public class _getAvatarReinforcementTopInfoResponseBody {
        /// <summary>
        /// needTime is an int, and the same field name appears in
        /// _getReinforcementNeedTimeResponseBody and _confReinforcementPartsResponseBody;
        /// avatarData reuses avatarPartsData.
        /// </summary>
        public bool isReinforce;
        public avatarPartsData avatarData;
        public int needTime;
        public int userGold;
        /// <summary>
        /// normalTicketCount and bronzeTicketCount are also returned by the reinforcement confirm
        /// response, next to needNormalTicket and needBronzeTicket.
        /// </summary>
        public int normalTicketCount;
        public int bronzeTicketCount;
    }

    //リクエスト
    public class _getReinforcementNeedTimeRequestBody : decopriBaseApi.requestBase {
        public string getMethodName() {
            return "getReinforcementNeedTime";
        }
    }

    //レスポンス
    public class _getReinforcementNeedTimeResponseBody {
        /// <summary>
        /// needTime is the only field, so getReinforcementNeedTime returns this one value without
        /// the rest of the top-info data.
        /// </summary>
        public int needTime;
    }

    //レスポンス
    public class avatarPartsReinforcementData {
        /// <summary>
        /// primaryId is an int, the same type every reinforcement and shortening request uses. Each
        /// stat comes as a before and after pair, for example beforeAtk and afterAtk, next to
        /// beforeReinforceCount and afterReinforceCount and the single enhanceMax.
        /// </summary>
        public int primaryId;

        public string name;

        public string avatarImageUrl;

        public int enableEquipLevel;

        public int beforeReinforceCount;
        public int afterReinforceCount;
        public int enhanceMax;

        public int beforeAtk;
        public int afterAtk;

        public int beforeDef;
        public int afterDef;

        public int beforeHissatsuAtk;
        public int afterHissatsuAtk;

        public int beforeHissatsuDef;
        public int afterHissatsuDef;
    }

    //リクエスト
    public class _confReinforcementPartsRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// The class name says Parts, but getMethodName returns confReinforcementAvatar, and the
        /// same holds for the exec and receive bodies below. enhancedCount is forwarded from
        /// confReinforcementAvatar unchecked, so zero or negative values pass through.
        /// </summary>
        public int primaryId;
        public int enhancedCount;
        public string getMethodName() {

            return "confReinforcementAvatar";
        }
    }

    //レスポンス
    public class _confReinforcementPartsResponseBody {
        public avatarPartsReinforcementData avatarData;
        public int needTime;
        public int needNormalTicket;
        public int needBronzeTicket;
        public int normalTicketCount;
        public int bronzeTicketCount;
    }

    //リクエスト
    public class _execReinforcementPartsRequestBody : decopriBaseApi.requestBase {
        public int primaryId;
        /// <summary>
        /// useTicketKind is a plain string rather than an enum; no value is checked here, so any
        /// string passed to execReinforcementAvatar reaches the body unchanged.
        /// </summary>
        public string useTicketKind;
        public string getMethodName() {

            return "execReinforcementAvatar";
        }
    }

    //レスポンス
    public class _execReinforcementPartsResponseBody {
        public bool status;
    }

    //リクエスト
    public class _confReceiveReinforcementPartsRequestBody : decopriBaseApi.requestBase {
        public int primaryId;
        public string getMethodName() {

            return "confReceiveReinforcementAvatar";
        }
    }

    //レスポンス
    public class _confReceiveReinforcementPartsResponseBody {
        /// <summary>
        /// The receive confirmation returns the part as avatarPartsData together with isMens and
        /// level, instead of the before and after data of the reinforcement confirmation.
        /// </summary>
        public avatarPartsData avatarData;
        public bool isMens;
        public int level;
    }

    //リクエスト
    public class _execReceiveReinforcementPartsRequestBody : decopriBaseApi.requestBase {
        public int primaryId;
        /// <summary>
        /// isEquip comes from execReceiveReinforcementAvatar, whose parameters are ordered isEquip
        /// then primaryId, the reverse of the fields here.
        /// </summary>
        public bool isEquip;
        public string getMethodName() {

            return "execReceiveReinforcementAvatar";
        }
    }

    //レスポンス
    public class _execReceiveReinforcementPartsResponseBody {
        public bool status;
    }

    //リクエスト
    public class _confShorteningTimeRequestBody : decopriBaseApi.requestBase {
        public int primaryId;
        public string getMethodName() {

            return "confShorteningTime";
        }
    }

    //レスポンス
    public class _confShorteningTimeResponseBody {
        /// <summary>
        /// needGold and userGold are both returned as ints; this class only passes them on and
        /// makes no comparison between them.
        /// </summary>
        public int needGold;
        public int userGold;
    }

    //リクエスト
    public class _execShoreningTimeRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// This type is declared as _execShoreningTimeRequestBody while its response type and the
        /// public method use Shortening; code that names either type must use the spelling as
        /// declared.
        /// </summary>
        public int primaryId;
        public string getMethodName() {

            return "execShorteningTime";
        }
    }

    //レスポンス
    public class _execShorteningTimeResponseBody {
        public bool status;
    }

    /// <summary>
    /// アバター強化TOP情報取得呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    public static void getAvatarReinforcementTopInfo(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarReinforcementTopInfoResponseBody>> callback) {
        // Like every entry method here, it starts the coroutine and returns; the response reaches
        // callback only through the base getCoroutine.
        m.StartCoroutine(getAvatarReinforcementTopInfoCoroutine(m, callback));
    }
    /// <summary>
    /// アバター強化TOP情報取得コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator getAvatarReinforcementTopInfoCoroutine(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getAvatarReinforcementTopInfoResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_getAvatarReinforcementTopInfoRequestBody>();

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getAvatarReinforcementTopInfoRequestBody>, decopriBaseApi.responseBaseStruct<_getAvatarReinforcementTopInfoResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// アバター強化必要時間取得呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    public static void getReinforcementNeedTime(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getReinforcementNeedTimeResponseBody>> callback) {
        // Requests only the needTime value, using a body with no fields.
        m.StartCoroutine(getReinforcementNeedTimeCoroutine(m, callback));
    }
    /// <summary>
    /// アバター強化必要時間取得コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator getReinforcementNeedTimeCoroutine(MonoBehaviour m, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_getReinforcementNeedTimeResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_getReinforcementNeedTimeRequestBody>();

        // 外部コール
        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_getReinforcementNeedTimeRequestBody>, decopriBaseApi.responseBaseStruct<_getReinforcementNeedTimeResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// アバター強化確認呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="enhancedCount"></param>
    /// <param name="callback"></param>
    public static void confReinforcementAvatar(MonoBehaviour m, int primaryId, int enhancedCount, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confReinforcementPartsResponseBody>> callback) {
        // The public method name matches the string returned by
        // _confReinforcementPartsRequestBody, while the coroutine and body classes use the word
        // Parts.
        m.StartCoroutine(confReinforcementPartsCoroutine(m, primaryId, enhancedCount, callback));
    }
    /// <summary>
    /// アバターパーツ強化確認コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="enhancedCount"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator confReinforcementPartsCoroutine(MonoBehaviour m, int primaryId, int enhancedCount, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confReinforcementPartsResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_confReinforcementPartsRequestBody>();

        req._params.body.primaryId = primaryId;
        // primaryId and enhancedCount are copied as given; nothing here ties enhancedCount to
        // enhanceMax.
        req._params.body.enhancedCount = enhancedCount;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_confReinforcementPartsRequestBody>, decopriBaseApi.responseBaseStruct<_confReinforcementPartsResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// アバター強化実行呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="useTicketKind"></param>
    /// <param name="callback"></param>
    public static void execReinforcementAvatar(MonoBehaviour m, int primaryId, string useTicketKind, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execReinforcementPartsResponseBody>> callback) {
        // primaryId and useTicketKind are passed unchanged to the coroutine, which writes both
        // into _execReinforcementPartsRequestBody.
        m.StartCoroutine(execReinforcementPartsCoroutine(m, primaryId, useTicketKind, callback));
    }
    /// <summary>
    /// アバターパーツ強化実行コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="useTicketKind"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator execReinforcementPartsCoroutine(MonoBehaviour m, int primaryId, string useTicketKind, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execReinforcementPartsResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_execReinforcementPartsRequestBody>();

        req._params.body.primaryId = primaryId;
        req._params.body.useTicketKind = useTicketKind;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_execReinforcementPartsRequestBody>, decopriBaseApi.responseBaseStruct<_execReinforcementPartsResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// アバター強化受取確認呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    public static void confReceiveReinforcementAvatar(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confReceiveReinforcementPartsResponseBody>> callback) {
        // Only primaryId is sent for the receive confirmation; the result arrives as
        // _confReceiveReinforcementPartsResponseBody.
        m.StartCoroutine(confReceiveReinforcementPartsCoroutine(m, primaryId, callback));
    }
    /// <summary>
    /// アバター強化受取確認コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator confReceiveReinforcementPartsCoroutine(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confReceiveReinforcementPartsResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_confReceiveReinforcementPartsRequestBody>();

        req._params.body.primaryId = primaryId;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_confReceiveReinforcementPartsRequestBody>, decopriBaseApi.responseBaseStruct<_confReceiveReinforcementPartsResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// アバター強化受取実行呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="isEquip"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    public static void execReceiveReinforcementAvatar(MonoBehaviour m, bool isEquip, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execReceiveReinforcementPartsResponseBody>> callback) {
        // The parameter order is isEquip then primaryId; passing them the other way round does not
        // compile, because one is bool and the other int.
        m.StartCoroutine(execReceiveReinforcementPartsCoroutine(m, isEquip, primaryId, callback));
    }
    /// <summary>
    /// アバター強化受取実行コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="isEquip"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator execReceiveReinforcementPartsCoroutine(MonoBehaviour m, bool isEquip, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execReceiveReinforcementPartsResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_execReceiveReinforcementPartsRequestBody>();

        req._params.body.primaryId = primaryId;
        req._params.body.isEquip = isEquip;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_execReceiveReinforcementPartsRequestBody>, decopriBaseApi.responseBaseStruct<_execReceiveReinforcementPartsResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// 強化時間短縮確認呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    public static void confShorteningTime(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confShorteningTimeResponseBody>> callback) {
        // Asks for the gold cost of shortening by primaryId; the cost and current gold come back
        // in _confShorteningTimeResponseBody.
        m.StartCoroutine(confShorteningTimeCoroutine(m, primaryId, callback));
    }
    /// <summary>
    /// 強化時間短縮確認コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator confShorteningTimeCoroutine(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_confShorteningTimeResponseBody>> callback) {
        var req = new decopriBaseApi.requestBaseStruct<_confShorteningTimeRequestBody>();

        req._params.body.primaryId = primaryId;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_confShorteningTimeRequestBody>, decopriBaseApi.responseBaseStruct<_confShorteningTimeResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    /// <summary>
    /// 強化時間短縮実行呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    public static void execShorteningTime(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execShorteningTimeResponseBody>> callback) {
        // Same pattern as the confirm call, with the same primaryId, but it uses the execute body
        // and response.
        m.StartCoroutine(execShorteningTimeCoroutine(m, primaryId, callback));
    }
    /// <summary>
    /// 強化時間短縮実行コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="primaryId"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private static IEnumerator execShorteningTimeCoroutine(MonoBehaviour m, int primaryId, Action<decopriBaseApi.error, decopriBaseApi.responseBaseStruct<_execShorteningTimeResponseBody>> callback) {
        // Pairs the request type _execShoreningTimeRequestBody with the response type
        // _execShorteningTimeResponseBody; both type arguments of getCoroutine below must stay in
        // this pairing.
        var req = new decopriBaseApi.requestBaseStruct<_execShoreningTimeRequestBody>();

        req._params.body.primaryId = primaryId;

        var coroutine = decopriBaseApi.getCoroutine<decopriBaseApi.requestBaseStruct<_execShoreningTimeRequestBody>, decopriBaseApi.responseBaseStruct<_execShorteningTimeResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }

    #endregion

    #region ■アバターパーツ装備

    // リクエスト
    public class equipRequestData {
        /// <summary>
        /// Each entry pairs a part's int primaryId with its category string, and equipAvatarParts
        /// sends a list of these, so several parts can be equipped in one request.
        /// </summary>
        public equipRequestData(int primaryId, string category) {
            this.primaryId = primaryId;
            this.category = category;
        }

        public int primaryId;
        public string category;

    }

    public class _equipAvatarPartsRequestBody : decopriBaseApi.requestBase {
        /// <summary>
        /// equipAvatarData receives the caller's list itself, not a copy, and a null or empty list
        /// is forwarded without checks.
        /// </summary>
        public List<equipRequestData> equipAvatarData;

        public string getMethodName() {
            return "equipAvatarParts";
        }
    }

    //レスポンス
    public class _equipAvatarPartsResponseBody {
        /// <summary>
        /// status is the only result field; the updated equipment is not returned here.
        /// </summary>
        public bool status;
    }

    /// <summary>
    /// 呼び出し
    /// </summary>
    /// <param name="m"></param>
    /// <param name="partsData"></param>
    /// <param name="callback"></param>
    public static void equipAvatarParts(MonoBehaviour m, List<equipRequestData> partsData, Action<error, responseBaseStruct<_equipAvatarPartsResponseBody>> callback) {
        // Uses the unqualified names error and responseBaseStruct. These are the same nested types
        // of decopriBaseApi that other methods here write with the class prefix, reachable without
        // it because avatarApi derives from decopriBaseApi.
        m.StartCoroutine(equipAvatarPartsCoroutine(m, partsData, callback));
    }

    /// <summary>
    /// コルーチン
    /// </summary>
    /// <param name="m"></param>
    /// <param name="partsData"></param>
    /// <param name="callback"></param>
    private static IEnumerator equipAvatarPartsCoroutine(MonoBehaviour m, List<equipRequestData> partsData, Action<error, responseBaseStruct<_equipAvatarPartsResponseBody>> callback) {
        /** リクエスト値の設定 */
        var req = new requestBaseStruct<_equipAvatarPartsRequestBody>();
        // Builds the body from partsData exactly as passed; the equipRequestData objects are
        // shared with the caller.
        req._params.body.equipAvatarData = partsData;

        // 外部コール
        var coroutine = getCoroutine<requestBaseStruct<_equipAvatarPartsRequestBody>, responseBaseStruct<_equipAvatarPartsResponseBody>>(req, callback);
        // The unqualified getCoroutine with type arguments resolves to the inherited generic
        // method, not to the private sell overload in this class.
        yield return m.StartCoroutine(coroutine);
    }
    #endregion
}
