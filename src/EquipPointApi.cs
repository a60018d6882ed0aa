/*
 * Fetches and saves per-category equip point allocations through two coroutine wrappers over the
 * base class's generic request coroutine. Each public entry point starts a private coroutine on
 * the given MonoBehaviour. That coroutine builds a typed request, runs the base coroutine to
 * completion, casts its last yielded value to the typed response and hands it to the callback with
 * a null error. The nested classes define the request and response bodies, and getMethodName on
 * each request body names the remote method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipPointApi : decopriBaseApi
{
    //リクエスト時のポストデータの構造（showHomeの無いもの）
    public class _getEquipPointRequestBody : requestBase
    {
        public string getMethodName(){return "getEquipPoint";}
    }
    public static void getEquipPoint(MonoBehaviour m, System.Action<error, responseBaseStruct<_getEquipPointResponseBody>> callback)
    {
        m.StartCoroutine(getCoroutine(m, callback));
    }
    private static IEnumerator getCoroutine(MonoBehaviour m, System.Action<error, responseBaseStruct<_getEquipPointResponseBody>> callback)
    {
        requestBaseStruct<_getEquipPointRequestBody> req = new requestBaseStruct<_getEquipPointRequestBody>() { };
        var corutine = decopriBaseApi.getCoroutine<requestBaseStruct<_getEquipPointRequestBody>, responseBaseStruct<_getEquipPointResponseBody>>(req);
        yield return m.StartCoroutine(corutine);
        // The last value yielded by the base coroutine is taken as the response. The as cast gives
        // null when that value is of another type, and the callback then receives null.
        var result = corutine.Current as responseBaseStruct<_getEquipPointResponseBody>;
        callback(null, result);
    }


    //リクエスト時のポストデータの構造（showHomeの無いもの）
    public class categorySetInfo
    {
        public string category;
        public int equipPoint;
    }
    public class _setEquipPointRequestBody : requestBase
    {
        public System.Collections.Generic.List<categorySetInfo> categoryList;
        public string getMethodName(){return "setEquipPoint";}
    }
    public class categoryGetInfo
    {
        public string category;
        public int assignPoint { get { return equipPoint; } }
        public int equipPoint;
        public int usedPoint;
        /// <summary>
        /// Derived on the client, not received: equipPoint 10 and usedPoint 7 give 3, and the
        /// result goes negative if usedPoint exceeds equipPoint.
        /// </summary>
        public int remainPoint { get { return assignPoint - usedPoint; } }
        public int recommendedEquipPoint;
        public int slotsCount;
        public int openSlotsCount;
    }
    public class _getEquipPointResponseBody
    {
        public int available_point;
        public List<categoryGetInfo> categoryList;
    }
    public class _setEquipPointResponseBody
    {
        private bool result;
    }
    public static void setEquipPoint(MonoBehaviour m, List<categorySetInfo> categoryList, System.Action<error, responseBaseStruct<_setEquipPointResponseBody>> callback)
    {
        m.StartCoroutine(setCoroutine(m, categoryList, callback));
    }
    private static IEnumerator setCoroutine(MonoBehaviour m, List<categorySetInfo> categoryList, System.Action<error, responseBaseStruct<_setEquipPointResponseBody>> callback)
    {
        requestBaseStruct<_setEquipPointRequestBody> req = new requestBaseStruct<_setEquipPointRequestBody>() { };
        // The caller's list is stored by reference, not copied.
        req._params.body.categoryList = categoryList;
        var corutine = decopriBaseApi.getCoroutine<requestBaseStruct<_setEquipPointRequestBody>, responseBaseStruct<_setEquipPointResponseBody>>(req);
        yield return m.StartCoroutine(corutine);
        var result = corutine.Current as responseBaseStruct<_setEquipPointResponseBody>;
        callback(null, result);
    }
}
