/*
 * Wraps the item shop's two server calls: loading the shop listing and executing an item exchange.
 * Each entry point starts a coroutine on the caller's MonoBehaviour. That coroutine passes the
 * (error, response) callback into decopriBaseApi's getCoroutine and waits, reading nothing back
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class itemShopApi : decopriBaseApi
{

    // ショップ情報リクエスト
    public class _getItemShopRequestBody : requestBase
    {
        public virtual string getMethodName()
        {
            return "getItemShop";
        }
    }

    // アイテム情報
    public class ItemInfo
    {
        public int id;
        public string name;
        public string type;
        public int price; // 購入価格（DM）
        public string description;
        public int ownNum;
        public string imageUrl;
        public string imageUrl3D;
        public string productId;
        public bool isSale;

        /// <summary>
        /// Sale timing is kept as the raw strings from the response; no parsing happens here.
        /// </summary>
        public SaleInfo sale;  // SALE情報
        public int discountGold;

    }

    public class SaleInfo
    {
        public int discountRate; // SALE割引率
        public string startDate; // SALE開始日時
        public string endDate;   // SALE終了日時
    }

    // ショップ情報レスポンス
    public class _getItemShopResponseBody
    {
        public List<mypageApi.bannerInfo> eventBanner; // イベントバナー
        public int gold; // ゴールド情報
        public int payGold; // 課金DM
        public int freeGold; // 無料DM
        public List<ItemInfo> itemList; // 商品リスト
    }

    public static void getItemShopInfo(MonoBehaviour m, Action<error, responseBaseStruct<_getItemShopResponseBody>> callback)
    {
        m.StartCoroutine(getItemShopCoroutine(m, callback));
    }

    // アイテム一覧取得
    public static IEnumerator getItemShopCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getItemShopResponseBody>> callback)
    {
        // This coroutine is public, so a caller's own coroutine can yield on it directly instead
        // of using getItemShopInfo.
        var req = new requestBaseStruct<_getItemShopRequestBody>();

        var coroutine = getCoroutine<
            requestBaseStruct<_getItemShopRequestBody>,
            responseBaseStruct<_getItemShopResponseBody>
        >(req, callback);

        // The coroutine ends when the request coroutine ends; the callback has already been handed
        // to the base class.
        yield return m.StartCoroutine(coroutine);
    }

    // 交換実行リクエスト
    public class _execItemExchangeRequestBody : requestBase
    {
        public int itemId; // 購入予定のアイテムID
        public int amount;

        public virtual string getMethodName()
        {
            return "execItemExchange";
        }
    }

    // 交換実行レスポンス
    public class _execItemExchangeResponseBody
    {
        /// <summary>
        /// The whole exchange result is reduced to this single flag.
        /// </summary>
        public bool res;
    }

    public static void execItemExchange(MonoBehaviour m, int itemId, int amount, Action<error, responseBaseStruct<_execItemExchangeResponseBody>> callback)
    {
        m.StartCoroutine(execItemExchangeCoroutine(m, itemId, amount, callback));
    }

    // 交換実行
    private static IEnumerator execItemExchangeCoroutine(MonoBehaviour m, int itemId, int amount, Action<error, responseBaseStruct<_execItemExchangeResponseBody>> callback)
    {
        var req = new requestBaseStruct<_execItemExchangeRequestBody>();
        // Both values are sent as given, so zero or negative amounts reach the server unchanged.
        req._params.body.itemId = itemId;
        req._params.body.amount = amount;

        var coroutine = getCoroutine<
            requestBaseStruct<_execItemExchangeRequestBody>,
            responseBaseStruct<_execItemExchangeResponseBody>
        >(req, callback);

        yield return m.StartCoroutine(coroutine);
    }

}
