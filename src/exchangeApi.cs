/*
 * Wraps an exchange flow for two currencies, badges and medal points, selected by an isMedal flag
 * on each public method: listing prizes, confirming an exchange, then executing it. Each
 * badge/medal pair shares one response type and differs only in its request body class and method
 * name. Each private coroutine copies its arguments into a requestBaseStruct body and runs the
 * base class's generic request coroutine with the caller's callback. The confirmation response
 * carries excNum, needMedal, constId, prizeType and a ticket, matching values that execExchange
 * takes.
 */
using UnityEngine;
using System.Collections;

public class exchangeApi : decopriBaseApi
{
    //バッジ交換情報のレスポンス要素構造体
    public class prizeDetail
    {
    /// <summary>
    /// In this item, maxEnhancement and equipmentCostPoints arrive as strings, while the stat
    /// fields are integers.
    /// </summary>
    public string id;//バッジアイテムID
    public string avatarId;//部品ID
    public string tracksId;//走行パーツID(化粧直しでは、走行パーツ交換時に使用する)
    public string name;//部品名
    public string category1;//部品カテゴリ
    public string category2;//部品カテゴリ２(アバターの場合は顔色)
    public string category;//アバターの場合は顔色
    public string description;//部品説明
    public string maxEnhancement;//部品の最大強化回数(アバターの場合は不要)
    public string equipmentCostPoints;//部品の保有コスト(アバターの場合はnull)
    public string partsImageUrl;//部品の画像URL
    public string avatarImageUrl;//アバターのサムネイル画像
    public int baseAtk;//部品の攻撃力(登録時点では強化0回目決定値として)
    public int baseDef;//部品の防御力(登録時点では強化0回目決定値として)
    public int baseHissatsuAtk;//部品の必殺技攻撃力(登録時点では強化0回目決定値として)
    public int baseHissatsuDef;//部品の必殺技防御力(登録時点では強化0回目決定値として)
    public int maxAtk;//部品の攻撃力最大値
    public int maxDef;//部品の防御力最大値
    public int maxHissatsuAtk;//部品の必殺技攻撃力最大値
    public int maxHissatsuDef;//部品の必殺技防御力最大値
    public int rarity;//部品のレアリティ（1=★）
    public int price;//交換に必要なバッジミッション数
    public int secretId;//部品のシークレットID
    public int iniSecretLevel;//部品の初期シークレットレベル
    public bool enable_exchange;//端数獲得ポイントでの交換が可能かどうか(アバターの場合は不要)
    public bool partsExchangeable;//部品の交換が可能かどうか
    }
    //私有接口バッジ兑换信息响应信息结构
    public class prizeData
    {
        /// <summary>
        /// A prize pool entry; detail holds its prizeDetail entries.
        /// </summary>
        public int id;//バッジプールID
        public string medalexcType;//交換履歴区分
        /// <summary>
        /// This price is a string, while prizeDetail.price is an int.
        /// </summary>
        public string price;//-
        public string prizeType;//交換品タイプ(アバター=avatar,化粧直し(再抽選)=parts,化粧直し(隠し走行部品再交換)=tracks)
        public string prizeId;//交換品ID
        public string name;//アイテム名
        public string description;//アイテム説明
        public string images;//画像ファイルURL
        public string executeStart;//-
        public string executeEnd;//-
        public string publish;//公開フラグ
        public int limitCount;//交換不可のバッジ所持数
        public bool isLimit;//交換可能か否か
        public System.Collections.Generic.List<prizeDetail> detail;
    }

    //交換品情報取得・バッジ兑换信息获取
    public class _getBadgeExchangeListRequestBody : requestBase
    {
        public string getMethodName(){return "getBadgeExchangeList";}
    }
    /// <summary>
    /// The badge variant of the list fetch; it returns the same _getExchangeListResponseBody as the
    /// medal variant, so callers read one shape whatever isMedal was.
    /// </summary>
    private static IEnumerator getBadgeExchangeListCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getExchangeListResponseBody>> callback)
    {
        requestBaseStruct<_getBadgeExchangeListRequestBody> req = new requestBaseStruct<_getBadgeExchangeListRequestBody>() { };
        // The base coroutine receives the callback, so this wrapper adds no error handling of its
        // own.
        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_getBadgeExchangeListRequestBody>, responseBaseStruct<_getExchangeListResponseBody>>(req, callback));
    }
    

    //ポイント交換品情報取得・点数兑换品信息获取
    public class _getMedalExchangeListRequestBody : requestBase
    {
        /// <summary>
        /// Sends no parameters, like the badge list request.
        /// </summary>
        public string getMethodName(){return "getMedalExchangeList";}
    }
    //交換品情報取得（交換アイテム一覧を返す）・兑换品信息获取（返回兑换物品一览）
    public class _getExchangeListResponseBody
    {
        //交換アイテム一覧
        public System.Collections.Generic.List<prizeData> execPrizeData;
        //交換ページ上部画像URL
        public string bannerImageUrl;
        //Dポイント量・D点量
        public int medalCount;
        public int holdsParts;
        public int maxHoldsParts;
        public int partsHoldDif;
        //それぞれのアイコンURL
        public string imgUrlNoItem;
        public string imgUrlNoParts;
        public string imgUrlNoAvatar;
    }
    private static IEnumerator getMedalExchangeListCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getExchangeListResponseBody>> callback)
    {
        requestBaseStruct<_getMedalExchangeListRequestBody> req = new requestBaseStruct<_getMedalExchangeListRequestBody>() { };
        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_getMedalExchangeListRequestBody>, responseBaseStruct<_getExchangeListResponseBody>>(req, callback));
    }

    /// <summary>
    /// isMedal comes last, after the callback: true sends getMedalExchangeList and false sends
    /// getBadgeExchangeList. The coroutine is not returned, so the caller cannot wait on it or stop
    /// it directly.
    /// </summary>
    public static void getExchangeList(MonoBehaviour m, System.Action<error, responseBaseStruct<_getExchangeListResponseBody>> callback, bool isMedal)
    {
		// Both branches pass the same callback; only the request body class differs.
		if(isMedal)
			m.StartCoroutine(getMedalExchangeListCoroutine(m, callback));
		else
            m.StartCoroutine(getBadgeExchangeListCoroutine(m, callback));
    }
    

    //交換確認・兑换确认
    public class _confBadgeExchangePartsRequestBody : requestBase
    {
        /// <summary>
        /// constId is a long here but an int in the execute request bodies.
        /// </summary>
        public long constId;//交換品ID
        public int excNum;//交換回数・兑换次数
        public int needMedal;//交換必要バッジ数・兑换必要的徽章数目
        public string prizeType;//交換品タイプ(アバター=avatar,部品=parts,走行パーツ=tracks)
        public string getMethodName(){return "confBadgeExchangeParts";}
    }
    //交換確認・兑换确认
    public class _confMedalExchangePartsRequestBody : requestBase
    {
        public long constId;//交換品ID
        public int excNum;//交換回数
        public int needMedal;//交換必要D賣数
        public string prizeType;//交換品タイプ(アバター=avatar,部品=parts,走行パーツ=tracks)
        /// <summary>
        /// Has the same four fields as the badge confirmation body; only this method name differs.
        /// </summary>
        public string getMethodName(){return "confMedalExchangeParts";}
    }
    //交換確認結果・兑换确认结果
    public class _confExchangePartsResponseBody
    {
        /// <summary>
        /// Returned by both confirmation variants.
        /// </summary>
        public int excNum;//交換回数・兑换次数
        public int needMedal;//交換必要バッジ数・兑换必要的徽章数目
        public long constId;//交換品ID
        public int medalCount;//現在バッジ数・现在的兑换次数
        public int sumExecMedal;//累計交換済バッジ数・累计已兑换的徽章数目
        public int difMedal;//交換後残バッジ数・交换后剩余徽章数
        public string ticket;//確認所有物・确认兑换前所有物
        public string prizeType;//交換品タイプ(アバター=avatar,部品=parts,走行パーツ=tracks)・兑换奖品类型(头像=avatar,部品=parts,底盘=tracks)
    }
    //私有接口交換奖赏信息 响应
    public class _execExchangeResponseBody
    {
        /// <summary>
        /// Both execute variants return this single prizeDetail.
        /// </summary>
        public prizeDetail detail;//景品情報
    }

    /// <summary>
    /// The same four values go to whichever variant isMedal selects; the confirmation coroutines
    /// themselves do not branch.
    /// </summary>
    public static void confExchangeParts(MonoBehaviour m, long constId, int excNum, int needMedal, string prizeType, System.Action<error, responseBaseStruct<_confExchangePartsResponseBody>> callback, bool isMedal)
    {
        if(isMedal) 
            m.StartCoroutine(confMedalExchangePartsCoroutine(m, constId, excNum, needMedal, prizeType, callback));
        else
            m.StartCoroutine(confBadgeExchangePartsCoroutine(m, constId, excNum, needMedal, prizeType, callback));
        
    }
    private static IEnumerator confMedalExchangePartsCoroutine(MonoBehaviour m, long constId, int excNum, int needMedal, string prizeType, System.Action<error, responseBaseStruct<_confExchangePartsResponseBody>> callback)
    {
        requestBaseStruct<_confMedalExchangePartsRequestBody> req = new requestBaseStruct<_confMedalExchangePartsRequestBody>() { };
        req._params.body.constId = constId;
        req._params.body.excNum = excNum;
        req._params.body.needMedal = needMedal;
        req._params.body.prizeType = prizeType;
        // Yielding on the nested coroutine keeps this coroutine alive until the request finishes.
        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_confMedalExchangePartsRequestBody>, responseBaseStruct<_confExchangePartsResponseBody>>(req, callback));
    }
    private static IEnumerator confBadgeExchangePartsCoroutine(MonoBehaviour m, long constId, int excNum, int needMedal, string prizeType, System.Action<error, responseBaseStruct<_confExchangePartsResponseBody>> callback)
    {
        requestBaseStruct<_confBadgeExchangePartsRequestBody> req = new requestBaseStruct<_confBadgeExchangePartsRequestBody>() { };
        req._params.body.constId = constId;
        req._params.body.excNum = excNum;
        req._params.body.needMedal = needMedal;
        req._params.body.prizeType = prizeType;
        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_confBadgeExchangePartsRequestBody>, responseBaseStruct<_confExchangePartsResponseBody>>(req, callback));
    }

    /// <summary>
    /// In this execute body constId is an int, so a long constId from confirmation must fit in an
    /// int when it is passed to execExchange.
    /// </summary>
    public class _execBadgeExchangeRequestBody : requestBase
    {
        public int excNum;//交換回数・兑换次数
        public int needMedal;//交換必要バッジ数・兑换必要的徽章数目
        public int constId;//交換品ID
        public string prizeId;//交換品ID
        public string prizeType;//交換品タイプ(アバター=avatar,部品=parts,走行パーツ=tracks)・兑换奖品类型(头像=avatar,部品=parts,底盘=tracks)
        public string ticket;//確認所有物・确认兑换前所有物
        public string getMethodName(){return "execBadgeExchange";}
    }
    /// <summary>
    /// Identical field for field to the badge execute body; only getMethodName differs.
    /// </summary>
    public class _execMedalExchangeRequestBody : requestBase
    {
        public int excNum;//交換回数・兑换次数
        public int needMedal;//交換必要バッジ数・兑换必要的徽章数目
        public int constId;//交換品ID
        public string prizeId;//交換品ID
        public string prizeType;//交換品タイプ(アバター=avatar,部品=parts,走行パーツ=tracks)・兑换奖品类型(头像=avatar,部品=parts,底盘=tracks)
        public string ticket;//確認所有物・确认兑换前所有物
        public string getMethodName(){return "execMedalExchange";}
    }
    /// <summary>
    /// Takes excNum, needMedal, constId, prizeType and ticket, matching the confirmation response
    /// fields, plus prizeId, which that response does not carry.
    /// </summary>
    public static void execExchange(MonoBehaviour m, int excNum, int needMedal, int constId, string prizeId, string prizeType, string ticket, System.Action<error, responseBaseStruct<_execExchangeResponseBody>> callback, bool isMedal)
    {
        if(isMedal)
            m.StartCoroutine(execMedalExchangeCoroutine(m, excNum, needMedal, constId, prizeId, prizeType, ticket, callback));
        else
            m.StartCoroutine(execBadgeExchangeCoroutine(m, excNum, needMedal, constId, prizeId, prizeType, ticket, callback));
    }
    /// <summary>
    /// All six arguments are copied into the body before the request coroutine starts.
    /// </summary>
    private static IEnumerator execBadgeExchangeCoroutine(MonoBehaviour m, int excNum, int needMedal, int constId, string prizeId, string prizeType, string ticket, System.Action<error, responseBaseStruct<_execExchangeResponseBody>> callback)
    {
        requestBaseStruct<_execBadgeExchangeRequestBody> req = new requestBaseStruct<_execBadgeExchangeRequestBody>() { };
        req._params.body.excNum = excNum;
        req._params.body.needMedal = needMedal;
        req._params.body.constId = constId;
        req._params.body.prizeId = prizeId;
        req._params.body.prizeType = prizeType;
        req._params.body.ticket = ticket;

        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_execBadgeExchangeRequestBody>, responseBaseStruct<_execExchangeResponseBody>>(req, callback));
    }
    /// <summary>
    /// The medal counterpart of execBadgeExchangeCoroutine, filling the same six fields.
    /// </summary>
    private static IEnumerator execMedalExchangeCoroutine(MonoBehaviour m, int excNum, int needMedal, int constId, string prizeId, string prizeType, string ticket, System.Action<error, responseBaseStruct<_execExchangeResponseBody>> callback)
    {
        requestBaseStruct<_execMedalExchangeRequestBody> req = new requestBaseStruct<_execMedalExchangeRequestBody>() { };
        req._params.body.excNum = excNum;
        req._params.body.needMedal = needMedal;
        req._params.body.constId = constId;
        req._params.body.prizeId = prizeId;
        req._params.body.prizeType = prizeType;
        req._params.body.ticket = ticket;

        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_execMedalExchangeRequestBody>, responseBaseStruct<_execExchangeResponseBody>>(req, callback));
    }
    
}
