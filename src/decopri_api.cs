/*
 * Wraps server API calls for purchases and push tokens as Unity coroutines. Each public static
 * method starts a private coroutine on the caller's MonoBehaviour. That coroutine builds a
 * requestBaseStruct for a request body type, copies the arguments into the body, and hands it with
 * the callback to decopriBaseApi.getCoroutine, waiting until it ends. Each request body names its
 * server method through getMethodName, and the callback's generic argument fixes the response body
 * type the reply is read into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;


/// <summary>
/// Groups three purchase calls: receipt processing, issuing a unique purchase ID, and Android
/// processing from Base64 JSON plus its signature.
/// </summary>
public class purchaseApi:decopriBaseApi{
///execPurchase サーバ側購入処理
///Request
        public class _execPurchaseRequestBody:requestBase{
public string receipt;///購入情報（ユニーク取引ID と受領書が含まれています。）: .+ 購入情報（ユニーク取引ID と受領書が含まれています。）
public string productId;///商品ID : .+ 購入した商品ID
/// <summary>
/// The returned string is the server method name this body is sent to.
/// </summary>
public virtual string getMethodName(){return "execPurchase";}
}
///Response
        public class _execPurchaseResponseBody{
public string res;///処理結果詳細
}

///execPurchase
        public static void execPurchase(
        MonoBehaviour m,
string receipt, string product_id        ,Action<error, responseBaseStruct<_execPurchaseResponseBody>> callback){m.StartCoroutine(getCoroutine(m
,receipt , product_id        ,callback));}

///execPurchase コルーチン
        private static IEnumerator getCoroutine(
        MonoBehaviour m,
string receipt, string product_id        ,Action<error, responseBaseStruct<_execPurchaseResponseBody>> callback){
// Both private getCoroutine overloads in this class take a MonoBehaviour and two strings, so
// execPurchase and execPurchaseAndroid reach the right one only through their callback's response
// type; changing a callback type can make the call ambiguous or route it to the other overload.
var req = new requestBaseStruct<_execPurchaseRequestBody>();
req._params.body.receipt = receipt;
req._params.body.productId = product_id;
// Writes the product ID to the Unity console on every call.
Debug.Log("productId = "+product_id);
IEnumerator cor = decopriBaseApi.getCoroutine(req, callback);
// Starting the base coroutine on the same MonoBehaviour and yielding on it keeps this coroutine
// alive until the request finishes; both stop together if that MonoBehaviour is destroyed or its
// GameObject deactivated.
yield return m.StartCoroutine(cor);
}

///generatePurchaseUniqueId ユニークID発行
///Request
        public class _generatePurchaseUniqueIdRequestBody:requestBase{
public string productId;///商品ID : .+ 購入する商品のID
public virtual string getMethodName(){return "generatePurchaseUniqueId";}
}
///Response
        public class _generatePurchaseUniqueIdResponseBody{
public bool result;
public string message;
public string uniqueId;
}

///generatePurchaseUniqueId
        public static void generatePurchaseUniqueId(
        MonoBehaviour m,
string productId        ,Action<error, responseBaseStruct<_generatePurchaseUniqueIdResponseBody>> callback){m.StartCoroutine(getUniqueIdCoroutine(m
,productId        ,callback));}

///generatePurchaseUniqueId コルーチン
        private static IEnumerator getUniqueIdCoroutine(
        MonoBehaviour m,
string productId        ,Action<error, responseBaseStruct<_generatePurchaseUniqueIdResponseBody>> callback){
var req = new requestBaseStruct<_generatePurchaseUniqueIdRequestBody>();
req._params.body.productId = productId;
IEnumerator cor = decopriBaseApi.getCoroutine(req, callback);
yield return m.StartCoroutine(cor);
}

///execPurchaseAndroid サーバ側購入処理（Android）
///Request
        public class _execPurchaseAndroidRequestBody:requestBase{
/// <summary>
/// The signature belongs to this exact JSON, so the two must be passed together as received.
/// </summary>
public string base64EncodedJson;///購入情報JSON : .+ Base64符号化した購入情報JSON
public string signature;///購入情報署名 : .+ 購入情報Jsonの署名
public virtual string getMethodName(){return "execPurchaseAndroid";}
}
///Response
        public class _execPurchaseAndroidResponseBody:_execPurchaseResponseBody{
}

///execPurchaseAndroid
        public static void execPurchaseAndroid(
        MonoBehaviour m,
string base64EncodedJson, string signature        ,Action<error, responseBaseStruct<_execPurchaseAndroidResponseBody>> callback){m.StartCoroutine(getCoroutine(m
,base64EncodedJson , signature        ,callback));}

///execPurchaseAndroid コルーチン
        private static IEnumerator getCoroutine(
        MonoBehaviour m,
string base64EncodedJson, string signature        ,Action<error, responseBaseStruct<_execPurchaseAndroidResponseBody>> callback){
// The Android reply type inherits res from _execPurchaseResponseBody, so both purchase calls share
// one reply shape.
var req = new requestBaseStruct<_execPurchaseAndroidRequestBody>();
req._params.body.base64EncodedJson = base64EncodedJson;
req._params.body.signature = signature;
IEnumerator cor = decopriBaseApi.getCoroutine(req, callback);
yield return m.StartCoroutine(cor);
}

}

/// <summary>
/// Sends the device's push notification token to the server through the same coroutine path as the
/// purchase calls.
/// </summary>
public class pushTokenApi:decopriBaseApi{
///setPushToken プッシュ通知用公開トークンを設定する
///Request
        public class _setPushTokenRequestBody:requestBase{
/// <summary>
/// The documented pattern ^.{128}$ expects exactly 128 characters; setPushToken passes the token
/// through unchanged.
/// </summary>
public string token;///プッシュ通知用公開トークン : ^.{128}$ プッシュ通知用公開トークン
public virtual string getMethodName(){return "setPushToken";}
}
///Response
        public class _setPushTokenResponseBody{
public string res;///処理結果詳細
}

///setPushToken
        public static void setPushToken(
        MonoBehaviour m,
string token        ,Action<error, responseBaseStruct<_setPushTokenResponseBody>> callback){m.StartCoroutine(getCoroutine(m
,token        ,callback));}

///setPushToken コルーチン
        private static IEnumerator getCoroutine(
        MonoBehaviour m,
string token        ,Action<error, responseBaseStruct<_setPushTokenResponseBody>> callback){
var req = new requestBaseStruct<_setPushTokenRequestBody>();
req._params.body.token = token;
IEnumerator cor = decopriBaseApi.getCoroutine(req, callback);
yield return m.StartCoroutine(cor);
}

}
