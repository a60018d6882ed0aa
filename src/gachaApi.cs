/*
 * Wraps four gacha server calls: fetching the gacha list, drawing, changing auto-sell settings and
 * exchanging items. Each public static entry point starts a private coroutine on the caller's
 * MonoBehaviour. That coroutine fills a requestBaseStruct body, runs decopriBaseApi's generic
 * getCoroutine and waits for it to finish. It then reads the inner coroutine's last yielded value
 * as the typed response and passes it to the caller's callback. The nested classes are plain data
 * shapes for the request and response bodies, and no state is kept between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gachaApi : decopriBaseApi
{

    /// <summary>
    /// Receives the list response; the value can be null when the inner coroutine's last yielded
    /// value is not of this response type.
    /// </summary>
    public delegate void getGachaListDelegate(responseBaseStruct<_getGachaListResponseBody> result);

    // ガチャ一覧モデル
    public class GachaListItem
    {
        /// <summary>
        /// Many fields come in pairs where the second name carries a 10 suffix (coinNum/coinNum10,
        /// gc/gc10, money/money10, error/error10); both values arrive together in one list entry.
        /// </summary>
        public int type;
        public bool isSingleGold;
        public bool free;
        public string bannerImageUrl;
        public int coinNum;
        public int coinNum10;
        public bool gc;
        public bool gc10;
        public int money;
        public int money10;
        public string saleMoneyText;
        public string saleMoney10Text;
        public int coinId;
        public int coinId10;
        public int maxNum;
        public string probUrl;
        public string message;
        public string error;
        public string error10;
        /// <summary>
        /// The step fields are lists of strings and counts filled from the response as they stand;
        /// nothing in this class checks that stepNum stays within stepTotalNum.
        /// </summary>
        public List<string> stepImageUrl;
        public int stepNum;
        public string detailUrl;
        public List<string> stepNextUrl;
        public int stepTotalNum;
        public int stepNren;
    }

    public class GachaNewsItem
    {
        public string gacha_type;
        public string name;
        public string p_name;
        public string parts_id;
        public string rarity;
        public string user_id;
        public string sys_dt_regist;
        public string avatarImageUrl;
        public string truckImageUrl;
        public string partsImageUrl;
    }

    public class AutoSellSetting
    {
        public bool normal;
        public bool rare;
        public bool sRare;
        public bool pointSetup;
        public int pointLimit;

        /// <summary>
        /// Declaring the copy constructor removes the implicit parameterless one, so this empty
        /// constructor keeps `new AutoSellSetting()` valid.
        /// </summary>
        public AutoSellSetting()
        {
        }
        /// <summary>
        /// Copies all five fields. They are all value types, so later edits to the copy never reach
        /// r. A null r throws NullReferenceException.
        /// </summary>
        public AutoSellSetting(AutoSellSetting r)
        {
            normal     = r.normal;
            rare       = r.rare;
            sRare      = r.sRare;
            pointSetup = r.pointSetup;
            pointLimit = r.pointLimit;
        }
    }

    // ガチャ一覧リクエスト
    public class _getGachaListRequestBody : requestBase
    {
        /// <summary>
        /// Returns the fixed name "getGachaList" for this request kind; the body has no other
        /// members.
        /// </summary>
        public string getMethodName()
        {
            return "getGachaList";
        }
    }

    // ガチャ一覧レスポンス
    public class _getGachaListResponseBody
    {
        public int roomForParts; // 残りスロット
        public int holdParts;    // 所持パーツ数
        public long gold;         // 残りゴールド
        public AutoSellSetting autoSellSetting; // 自動売却設定
        public List<GachaListItem> gachaInfo; // ガチャ一覧
        public List<mypageApi.bannerInfo> gachaBanner; // 広告一覧
        public List<GachaNewsItem> news; // ガチャニュース
    }

    // ガチャ一覧呼び出し
    public static void getGachaList(MonoBehaviour m, getGachaListDelegate callback)
    {
        // The coroutine runs on m, so if m's GameObject is deactivated or destroyed before the
        // response arrives, the callback is never called.
        m.StartCoroutine(getCoroutine(m, callback));
    }

    /// <summary>
    /// This is one of several private getCoroutine overloads, told apart by their parameter lists.
    /// The generic base getCoroutine is picked by its explicit type arguments.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, getGachaListDelegate callback)
    {
        // No body fields are set, so the list request carries no parameters.
        var req = new requestBaseStruct<_getGachaListRequestBody>();

        var coroutine = getCoroutine<
            requestBaseStruct<_getGachaListRequestBody>,
            responseBaseStruct<_getGachaListResponseBody>
        >(req);

        // Waits until the inner request coroutine has finished, so Current below holds its final
        // yielded value.
        yield return m.StartCoroutine(coroutine);

        // `as` yields null rather than throwing when the final value is not this response type, so
        // callers must handle a null result.
        responseBaseStruct<_getGachaListResponseBody> result = coroutine.Current as responseBaseStruct<_getGachaListResponseBody>;

        // Invoked unconditionally with a single argument; unlike the garage wrappers, there is no
        // separate error parameter.
        callback(result);

        yield break;
    }

    // ガチャ実行リクエスト
    public class _executeGachaRequestBody : requestBase
    {
        public int type;    // 1,8の場合に挙動に変化あり
        public int coinId;
        public int count;
        public bool freeFlg;

        public virtual string getMethodName()
        {
            return "executeGacha";
        }
    }

    /// <summary>
    /// One drawn part; sold and isNew are per-item flags returned with the draw.
    /// </summary>
    public class gachaGift
    {
        public int id;
        public string name;
        public int cost;
        public int baseAtk;
        public int baseDef;
        public int baseHissatsuAtk;
        public int baseHissatsuDef;
        public int rarity;
        public int price;
        public bool sold;
        public string imgPath;
        public bool isNew;
        public string partsSkill;
    }

    public class GachaReward
    {
        public string itemName;
        public int itemAmount;
        public string imgUrl     ;
    }

    public class myInfo
    {
        public string nickName;
        public long gold;
        public long dmAfter;
        public long dmSell;
        public int holdsParts;
        public int maxHoldsParts;
    }

    public class LuckyBag
    {
        public string itemName;
        public string imgUrl;
    }

    // ガチャレスポンス
    public class _executeGachaResponseBody
    {
        public int type;
        public int roomForParts;
        public myInfo myInfo;
        public List<GachaReward> gachaRewards;
        public List<gachaGift> gachaGift;
        /// <summary>
        /// Uses the same shape as a list entry, so one draw response also carries that gacha's
        /// updated list data.
        /// </summary>
        public GachaListItem nextGachaInfo;
        public LuckyBag luckyBag;
    }

    // ガチャ実行
    public static void executeGacha(
        MonoBehaviour          m,
        int                    type,
        int                    coin_id,
        int                    count,
        bool                   free_flg,
        Action<responseBaseStruct<_executeGachaResponseBody>> callback
    )
    {
        // Arguments are passed through unchanged; validation of type, count or coin_id happens
        // outside this code.
        m.StartCoroutine(getCoroutine(m, type, coin_id, count, free_flg, callback));
    }
    private static IEnumerator getCoroutine(
        MonoBehaviour          m,
        int                    type,
        int                    coin_id,
        int                    count,
        bool                   free_flg,
        Action<responseBaseStruct<_executeGachaResponseBody>> callback
    )
    {
        // The snake_case parameters map one-to-one onto the camelCase body fields below.
        var req = new requestBaseStruct<_executeGachaRequestBody>();
        req._params.body.type    = type;
        req._params.body.coinId  = coin_id;
        req._params.body.count   = count;
        req._params.body.freeFlg = free_flg;

        // Unlike the other calls, this one passes four extra arguments (null, null, 0, false) to
        // the base getCoroutine; their meaning is defined in decopriBaseApi.
        var coroutine = getCoroutine<
            requestBaseStruct<_executeGachaRequestBody>,
            responseBaseStruct<_executeGachaResponseBody>
        >(req, null, null, 0, false);

        yield return m.StartCoroutine(coroutine);

        var result = coroutine.Current as responseBaseStruct<_executeGachaResponseBody>;

        // callback is a plain Action, so passing null makes this line throw NullReferenceException
        // after the request has already completed.
        callback(result);

        yield break;
    }

    // 自動売却設定変更リクエスト
    public class _setAutoSellSettingRequestBody : requestBase
    {
        /// <summary>
        /// Holds a reference to the caller's setting object. Assignment does not copy it, so a
        /// caller that keeps editing the same instance should send `new AutoSellSetting(r)`
        /// instead.
        /// </summary>
        public AutoSellSetting autoSellSetting;

        public virtual string getMethodName()
        {
            return "setAutoSellSetting";
        }
    }

    // 自動売却設定変更レスポンス
    public class _setAutoSellSettingResponseBody
    {
        public bool status;
        /// <summary>
        /// The server returns a setting alongside status, and callers can read the stored values
        /// from it.
        /// </summary>
        public AutoSellSetting autoSellSetting;
    }
    public delegate void setAutoSellSettingDelegate(responseBaseStruct<_setAutoSellSettingResponseBody> result);

    public static void setAutoSellSetting(MonoBehaviour m, AutoSellSetting autoSellSetting, setAutoSellSettingDelegate callback)
    {
        m.StartCoroutine(getCoroutine(m, autoSellSetting, callback));
    }

    private static IEnumerator getCoroutine(MonoBehaviour m, AutoSellSetting autoSellSetting, setAutoSellSettingDelegate callback)
    {
        var req = new requestBaseStruct<_setAutoSellSettingRequestBody>();
        req._params.body.autoSellSetting = autoSellSetting;

        var coroutine = getCoroutine<
            requestBaseStruct<_setAutoSellSettingRequestBody>,
            responseBaseStruct<_setAutoSellSettingResponseBody>
        >(req);

        yield return m.StartCoroutine(coroutine);

        responseBaseStruct<_setAutoSellSettingResponseBody> result = coroutine.Current as responseBaseStruct<_setAutoSellSettingResponseBody>;

        callback(result);

        yield break;
    }


    // ガチャ交換実行
    public class _execGachaExchangeRequestBody : requestBase
    {
        public int itemId; // 交換予定のアイテムID
        public int type; // 1,8の場合に挙動に変化あり
        public int amount;

        public virtual string getMethodName()
        {
            return "execGachaExchange";
        }
    }

    /// <summary>
    /// Adds no fields, so an exchange result has exactly the same shape as a draw result.
    /// </summary>
    public class _execGachaExchangeResponseBody : _executeGachaResponseBody
    {
    }
    public delegate void execGachaExchangeDelegate(responseBaseStruct<_execGachaExchangeResponseBody> result);

    public static void execGachaExchange(MonoBehaviour m, int itemId, int type, int amount, execGachaExchangeDelegate callback)
    {
        m.StartCoroutine(getCoroutine(m, itemId, type, amount, callback));
    }

    private static IEnumerator getCoroutine(MonoBehaviour m, int itemId, int type, int amount, execGachaExchangeDelegate callback)
    {
        var req = new requestBaseStruct<_execGachaExchangeRequestBody>();
        // The three parameters map directly onto the body fields, in the same order as the entry
        // point.
        req._params.body.itemId = itemId;
        req._params.body.type   = type;
        req._params.body.amount = amount;

        var coroutine = getCoroutine<
            requestBaseStruct<_execGachaExchangeRequestBody>,
            responseBaseStruct<_execGachaExchangeResponseBody>
        >(req);

        yield return m.StartCoroutine(coroutine);

        responseBaseStruct<_execGachaExchangeResponseBody> result = coroutine.Current as responseBaseStruct<_execGachaExchangeResponseBody>;

        callback(result);

        yield break;
    }
    
}
