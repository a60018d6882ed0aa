/*
 * Wraps four evolution calls: listing pieces and evolution items, exchanging items by rarity,
 * checking an evolution of an owned part, and executing it. Each public method starts a private
 * coroutine on the supplied MonoBehaviour. That coroutine builds a requestBaseStruct around the
 * matching request body, copies the arguments into its body, and runs the base class's generic
 * request coroutine with the typed response and the caller's callback. Delivery of the result is
 * left to that base coroutine; unlike the equip point wrappers, nothing here reads the yielded
 * value itself.
 */
using UnityEngine;
using System.Collections;

public class EvolutionApi : decopriBaseApi
{
    //リクエスト時のポストデータの構造（showHomeの無いもの）
    public class _getEvolutionItemListRequestBody : requestBase
    {
        /// <summary>
        /// This request body carries no parameters; only its getMethodName sets it apart.
        /// </summary>
        public string getMethodName(){return "getEvolutionItemList";}
    }

    //getEvolutionItemList時の個別レスポンス構造体
    public class pieceData
    {
    //ピースID
    public string pieceId;
    //ピース名称
    public string pieceName;
    //ピース所持数
    public int pieceCount;
    //ピース説明文 
    public string pieceDescription;
    //ピース画像URL
    public string pieceImageUrl;
    //レベルアップ回数
    public int exchangeCount;
    //トレードを利用した進化を可能とする旨のモーダル表示の有無
    public string  dialogMessage;
    //レアリティ
    public int rarity;
    }
    //getEvolutionItemList時の個別レスポンス構造体
    public class lumpItemData
    {
    //進化アイテムID
    public string lumpId;
    //進化アイテム名称
    public string lumpName;
    //進化アイテム所持数
    public int lumpCount;
    //進化アイテム説明文 
    public string lumpDescription;
    //進化アイテム画像URL
    public string lumpImageUrl;
    //レアリティ
    public int rarity;
    }

    //getEvolutionItemList時の返却値のレスポンス構造（基礎）
    public class _getEvolutionItemListResponseBody
    {
        //ピース情報
        public System.Collections.Generic.List<pieceData> pieceItemInfo = null;
		//進化アイテム情報
        public System.Collections.Generic.List<lumpItemData> evoItemInfo = null;
    }
    /// <summary>
    /// The coroutine runs on m, so Unity stops the request if m is destroyed or its GameObject is
    /// deactivated.
    /// </summary>
    public static void getEvolutionItemList(MonoBehaviour m, System.Action<error, responseBaseStruct<_getEvolutionItemListResponseBody>> callback)
    {
        m.StartCoroutine(getEvolutionItemListCoroutine(m, callback));
    }
    private static IEnumerator getEvolutionItemListCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getEvolutionItemListResponseBody>> callback)
    {
        requestBaseStruct<_getEvolutionItemListRequestBody> req = new requestBaseStruct<_getEvolutionItemListRequestBody>() { };
        // The outer coroutine yields on the nested request coroutine, so both finish together.
        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_getEvolutionItemListRequestBody>, responseBaseStruct<_getEvolutionItemListResponseBody>>(req, callback));
    }


    //exchangeEvolutionItem時のリクエストパラメータ構造体
    public class _exchangeEvolutionItemRequestBody : requestBase
    {
        //レアリティ
        public int rarity = 0;
        /// <summary>
        /// The default rarity of 0 is always overwritten by exchangeEvolutionItemCoroutine before
        /// the request starts.
        /// </summary>
        public string getMethodName(){return "exchangeEvolutionItem";}
    }

    public class _exchangeEvolutionItemResponseBody
    {
        /// <summary>
        ///トレードを利用した進化を可能とする旨のモーダル表示の有無
        /// </summary>
        public string dialogMessage;

    }

    /// <summary>
    /// Only rarity is sent, and the response carries just a dialogMessage string.
    /// </summary>
    public static void exchangeEvolutionItem(MonoBehaviour m, int rarity, System.Action<error, responseBaseStruct<_exchangeEvolutionItemResponseBody>> callback)
    {
        m.StartCoroutine(exchangeEvolutionItemCoroutine(m, rarity, callback));
    }

    private static IEnumerator exchangeEvolutionItemCoroutine(MonoBehaviour m, int rarity, System.Action<error, responseBaseStruct<_exchangeEvolutionItemResponseBody>> callback)
    {
        requestBaseStruct<_exchangeEvolutionItemRequestBody> req = new requestBaseStruct<_exchangeEvolutionItemRequestBody>() { };
        req._params.body.rarity = rarity;

        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_exchangeEvolutionItemRequestBody>, responseBaseStruct<_exchangeEvolutionItemResponseBody>>(req, callback));
    }

    //checkEvolutionParts时请求的身体结构
    public class _checkEvolutionPartsRequestBody : requestBase
    {
        //レアリティ
        public int rarity = 0;
        public int userPartsId = 0;

        public string getMethodName(){return "checkEvolutionParts";}
    }
    //checkEvolutionParts回复主体
    public class _checkEvolutionPartsResponseBody
    {
        /// <summary>
        ///進化実行に必要なD賣ポイント量
        /// </summary>
        public int cost;
        public int dm;
    }

    /// <summary>
    /// The private coroutine for this call is named getCoroutine. It is told apart from the execute
    /// overload by its parameter types (int, int versus int, string) and by its callback's response
    /// type.
    /// </summary>
    public static void checkEvolutionParts(MonoBehaviour m, int rarity, int userPartsId, System.Action<error, responseBaseStruct<_checkEvolutionPartsResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, rarity, userPartsId, callback));
    }
    /// <summary>
    /// Both rarity and userPartsId are copied into the request body before the base coroutine is
    /// started.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, int rarity, int userPartsId, System.Action<error, responseBaseStruct<_checkEvolutionPartsResponseBody>> callback)
    {
        requestBaseStruct<_checkEvolutionPartsRequestBody> req = new requestBaseStruct<_checkEvolutionPartsRequestBody>() { };
        req._params.body.rarity = rarity;
        req._params.body.userPartsId = userPartsId;

        

        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_checkEvolutionPartsRequestBody>, responseBaseStruct<_checkEvolutionPartsResponseBody>>(req, callback));
    }

    //executeEvolution时请求的身体结构
    public class _executeEvolutionRequestBody : requestBase
    {
        public int userPartsId = 0;
        public string itemId;

        public string getMethodName(){return "executeEvolution";}
    }
    //executeEvolution回复主体
    
    public class evolutionPartsData
    {
        //ユーザー保持パーツID
        public int userPartsId;
        //モデルID
        public string partsId;
        //モデル名称
        public string name;
        //画像URL
        public string imageUrl;
        //レアリティ
        public int rarity;
        //保有コスト 
        public int equipmentCostPoints;
        //攻撃力 
        public int atk;
        //防御力 
        public int def;
        //必殺技攻撃力 
        public int hissatsuAtk;
        //必殺技防御力 
        public int hissatsuDef;


        //強化前の攻撃力上限
        public int beforeMaxAtk;
        //強化前の防御力上限
        public int beforeMaxDef;
        //強化前の必殺技攻撃力上限
        public int beforeMaxHissatsuAtk;
        //強化前の必殺技防御力上限
        public int beforeMaxHissatsuDef;


        //強化後の攻撃力上限
        public int afterMaxAtk;
        //強化後の防御力上限
        public int afterMaxDef;
        //強化後の必殺技攻撃力上限
        public int afterMaxHissatsuAtk;
        //強化後の必殺技防御力上限
        public int afterMaxHissatsuDef;

        //現在の最大強化回数 
        public int enhanceCount;
        //進化前の最大強化回数 
        public int beforeMaxEnhanceCount;
        //進化後の最大強化回数 
        public int afterMaxEnhanceCount;
    }
    /// <summary>
    /// The response wraps a single evolutionPartsData rather than a list, so one execution reports
    /// one evolved part. In that data, each stat ceiling and the enhancement cap appear as
    /// before/after pairs; for example, beforeMaxAtk 100 and afterMaxAtk 150 mean the attack
    /// ceiling rose by 50.
    /// </summary>
    public class _executeEvolutionResponseBody
    {
        //進化後パーツデータ
        public evolutionPartsData partsData;
    }

    /// <summary>
    /// Sends the owned part as userPartsId and the chosen item as itemId.
    /// </summary>
    public static void executeEvolution(MonoBehaviour m, int userPartsId, string itemId, System.Action<error, responseBaseStruct<_executeEvolutionResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, userPartsId, itemId, callback));
    }
    /// <summary>
    /// Shares the getCoroutine name with the check overload above; its string itemId parameter is
    /// what makes this overload distinct.
    /// </summary>
    private static IEnumerator getCoroutine(MonoBehaviour m, int userPartsId, string itemId, System.Action<error, responseBaseStruct<_executeEvolutionResponseBody>> callback)
    {
        requestBaseStruct<_executeEvolutionRequestBody> req = new requestBaseStruct<_executeEvolutionRequestBody>() { };
        req._params.body.userPartsId = userPartsId;
        req._params.body.itemId = itemId;

        yield return m.StartCoroutine(decopriBaseApi.getCoroutine<requestBaseStruct<_executeEvolutionRequestBody>, responseBaseStruct<_executeEvolutionResponseBody>>(req, callback));
    }
}
