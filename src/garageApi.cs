/*
 * Wraps four garage server calls: listing parts, equipping, unequipping and checking PVP state.
 * Each public method starts a coroutine on the given MonoBehaviour. That coroutine builds the
 * request body, passes the caller's (error, response) callback into decopriBaseApi's getCoroutine
 * and waits for it. These coroutines never invoke the callback themselves, so whether and how it
 * reports errors is decided in the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class garageApi : decopriBaseApi
{
    // webサーバへのアクセス　-- ガレージパーツ一覧
    public class _getGaragePartsListRequestBody : requestBase
    {
        /// <summary>
        /// Sent as the caller's list reference, not a copy.
        /// </summary>
        public List<string> sortOrderSceneName;

        public virtual string  getMethodName()
        {
            return "getGaragePartsList";
        }
    }

    public class garageCategoryInfoData {
        public string category;
        public int    equipMaxPoint;
        public int    equipedTotalPoint;
        public int    slotsCount;
    }

    public class garagePartsData {
        public int    id;
        public string partsId;
        public string partsImageUrl;
        public string name;
        public string category;
        public int    atk;
        public int    def;
        public int    hissatuAtk;
        public int    hissatuDef;
        public int    equipPoint;
        public int    equipNumber;
        public int    rarity;
        public int    price;
        public int    level;
        public int    maxLevel;
        public int    enhance;
        public int    enhanceMax;
        public string secretName;
        public string secretDescription;
        public string areaName;
        public bool   isSellableOrMaterial;
        public bool   isAtkMax;
        public bool   isDefMax;
        public bool   isHissatsuAtkMax;
        public bool   isHissatsuDefMax;
        public bool   isAlreadyEvolution;
        public string partsSkill;
    }

    public class _getGaragePartsListResponseBody {
        public long                                                     userDM;
        public int                                                      maxHoldsParts;
        public int                                                      available_point;
        public bool                                                     isHaveREvolutionItem;
        public bool                                                     isHaveSREvolutionItem;
        public bool                                                     isHaveSSREvolutionItem;
        /// <summary>
        /// Each sort entry is a string-to-string dictionary; this class does not fix which keys
        /// appear.
        /// </summary>
        public List<Dictionary< string , string >>                      sortOrder;
        public List<garageCategoryInfoData>                             infoData;
        public List<garagePartsData>                                    partsData;
        // 全パーツ分くるので、(ドレスとか一着ごとに)グループ化されて飛んでくる。
        // ドレスを抱っこした状態で渡す場合相手に状態が伝わらない。
        // それを避けるため取得可能パーツ一覧(partsList)をまるまる渡す。
        public PartsInfoList              partsInfoList;
    }

	/// <summary>
	/// Takes the MonoBehaviour first, while setGarageEquip and removeGarageEquip take the list
	/// first; keep these orders when adding callers.
	/// </summary>
	public static void getGaragePartsList(MonoBehaviour m, List<string> sceneName , Action<decopriBaseApi.error, responseBaseStruct<_getGaragePartsListResponseBody>> callback)
    {
        m.StartCoroutine(getGaragePartsListCoroutine(m, sceneName,callback));
    }

    private static IEnumerator getGaragePartsListCoroutine(MonoBehaviour m, List<string> sceneName,  Action<decopriBaseApi.error, responseBaseStruct<_getGaragePartsListResponseBody>> callback)
    {
        var req = new requestBaseStruct<_getGaragePartsListRequestBody>();
        req._params.body.sortOrderSceneName         = sceneName;

        // The callback goes to the base coroutine, so this coroutine reads no result itself.
        var coroutine = getCoroutine<
            requestBaseStruct<_getGaragePartsListRequestBody>,
            responseBaseStruct<_getGaragePartsListResponseBody>
        >(req, callback);

        // Only waits; the trailing yield break adds nothing after this.
        yield return m.StartCoroutine(coroutine);

        yield break;
    }

    // webサーバへのアクセス　-- ガレージパーツ装着
    public class equipParts
    {
        /// <summary>
        /// Identifies a part by id and gives its target slot through the categories and
        /// equipNumber. removeParts needs only id and equipNumber.
        /// </summary>
        public int      id;
        public string   mainCategory ;
        public string   subCategory ;
        public int      equipNumber;
    }

    // リクエスト
    public class _setGarageEquipRequestBody : requestBase {
        public List<equipParts> equipList;

        public virtual string  getMethodName()
        {
            return "setGarageEquip";
        }
    }

    // レスポンス
    public class _setGarageEquipResponseBody
    {
        public bool status;
    }

	/// <summary>
	/// equipList comes before m in this signature.
	/// </summary>
	public static void setGarageEquip(List<equipParts> equipList , MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_setGarageEquipResponseBody>> callback)
    {
        m.StartCoroutine(setGarageEquipCoroutine(equipList, m, callback));
    }

    private static IEnumerator setGarageEquipCoroutine(List<equipParts> equipList, MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_setGarageEquipResponseBody>> callback)
    {
        var req = new requestBaseStruct<_setGarageEquipRequestBody>();
        // Passed by reference, so changing the list before the request is serialized changes what
        // is sent.
        req._params.body.equipList      = equipList;

        var coroutine = getCoroutine<
            requestBaseStruct<_setGarageEquipRequestBody>,
            responseBaseStruct<_setGarageEquipResponseBody>
        >(req, callback);

        yield return m.StartCoroutine(coroutine);

        yield break;
    }

    // webサーバへのアクセス　-- ガレージパーツはずし
    public class removeParts
    {
        /// <summary>
        /// The fields are a subset of equipParts; no categories are needed to unequip.
        /// </summary>
        public int id;
        public int equipNumber;
    }

    // リクエスト
    public class _removeGarageEquipRequestBody : requestBase {
        public List<removeParts> equipList;

        public virtual string  getMethodName()
        {
            return "removeGarageEquip";
        }
    }

    // レスポンス
    public class _removeGarageEquipResponseBody
    {
        public bool status;
    }

	public static void removeGarageEquip(List<removeParts> equipList ,MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_removeGarageEquipResponseBody>> callback)
    {
        m.StartCoroutine(removeGarageEquipCoroutine(equipList, m, callback));
    }

    private static IEnumerator removeGarageEquipCoroutine(List<removeParts> equipList, MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_removeGarageEquipResponseBody>> callback)
    {
        var req = new requestBaseStruct<_removeGarageEquipRequestBody>();
        // The same list reference is stored, exactly as in setGarageEquip.
        req._params.body.equipList      = equipList;

        var coroutine = getCoroutine<
            requestBaseStruct<_removeGarageEquipRequestBody>,
            responseBaseStruct<_removeGarageEquipResponseBody>
        >(req, callback);

        yield return m.StartCoroutine(coroutine);

        yield break;
    }

    // webサーバへのアクセス　-- PVPエリアに入っているか
    public class _confPvpStateRequestbody : requestBase {

        /// <summary>
        /// The body has no fields, so the PVP check sends no parameters.
        /// </summary>
        public virtual string  getMethodName()
        {
            return "confPvpState";
        }
    }

    // レスポンス
    public class _confPvpStateResponseBody
    {
        public bool isPvp;
    }

    // PVPチェック要求
	public static void confPvpState(MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_confPvpStateResponseBody>> callback)
    {
        // Calls the private getCoroutine overload that is chosen by the callback's response type,
        // not the generic base version.
        m.StartCoroutine(getCoroutine(m, callback));
    }

    private static IEnumerator getCoroutine(MonoBehaviour m, Action<decopriBaseApi.error, responseBaseStruct<_confPvpStateResponseBody>> callback)
    {
        var req = new requestBaseStruct<_confPvpStateRequestbody>();

        var coroutine = getCoroutine<
            requestBaseStruct<_confPvpStateRequestbody>,
            responseBaseStruct<_confPvpStateResponseBody>
        >(req, callback);

        yield return m.StartCoroutine(coroutine);

        yield break;
    }
}
