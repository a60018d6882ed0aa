/*
 * Requests the salary reward list and, as part of asking, cancels the scheduled salary push
 * notification and stores the request time in PlayerPrefs. The response and any error go to the
 * caller's callback, which is passed straight into the inherited getCoroutine rather than being
 * called here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 給料の報酬取得APIのラッパー
public class salaryApi : decopriBaseApi
{
    // ==========APIのMethod名とRequestBody/ResponseBody定義==========
    public class _getSalaryRequestBody : requestBase
    {
        public virtual string getMethodName() { return "getSalary"; }
    }
    public class salaryData
    {
        public int id;
        public int itemType;
        public string name;
        public string description;
        public int value;
        public string imgUrl;
        public string imgUrl3D;
        public string message;
        public string categoryName;
    }
    public class _getSalaryResponseBody
    {
        public int successiveLogin;
        public List<salaryData> salaryData;
    }

    // ==========API定義==========
    // 給料の報酬を取得
    public static void getSalary(MonoBehaviour m, Action<error, responseBaseStruct<_getSalaryResponseBody>> callback)
    {
        // StartCoroutine runs the coroutine only up to its first yield and then returns. The push
        // cancel and timestamp below therefore happen at once, before any response and whether or
        // not the request succeeds.
        m.StartCoroutine(getSalaryCoroutine(m, callback));

        // 給料のローカル通知予定を削除する
        NativeUtils.Instance.CancelLocalPushSchedule(NativeUtils.PushType.SALARY);

        // 受け取り日時を記録する
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.SalaryDateKey, DateTime.Now.ToBinary().ToString());
        // The saved value is DateTime.Now.ToBinary() written as a decimal string, so a reader must
        // parse it as a long and then use DateTime.FromBinary. Save writes it out immediately
        // instead of waiting for the application to exit.
        PlayerPrefs.Save();
    }
    private static IEnumerator getSalaryCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getSalaryResponseBody>> callback)
    {
        // リクエスト設定
        var req = new requestBaseStruct<_getSalaryRequestBody>();

        // レスポンス
        var coroutine = decopriBaseApi.getCoroutine<requestBaseStruct<_getSalaryRequestBody>, responseBaseStruct<_getSalaryResponseBody>>(req, callback, null, 0, true, false, true);
        yield return m.StartCoroutine(coroutine);
    }
}
