/*
 * Provides two recruitment server calls: one fetches the option lists used as search keys, and one
 * fetches a page of company results filtered by those keys. Each public method only starts a
 * coroutine on the caller's MonoBehaviour and returns at once. The coroutine fills a
 * requestBaseStruct body and passes it, with the caller's callback, to the inherited generic
 * getCoroutine. The callback's signature takes an error and a typed response body. Nested classes
 * define each request body and the response shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 企業リクルートAPIクラス
/// </summary>
public class companyRecruitApi : decopriBaseApi
{
    // 検索キー取得
	public static void getSearchItem(MonoBehaviour m,
		System.Action<error, responseBaseStruct<_getSearchItemResponseBody>> callback
		)
	{
		// Returns before any data arrives; the callback runs later, and Unity stops the coroutine
		// if m's GameObject is deactivated or destroyed first.
		m.StartCoroutine(getSearchItemCoroutine(m, callback));
	}

    /// <summary>
    /// 検索キー取得リクエスト
    /// </summary>
    public class _getSearchItemRequestBody : requestBase
    {
        /// <summary>
        /// Supplies the method name string for this request body; the body has no other fields.
        /// </summary>
        public string getMethodName() { return "getSearchItem"; }
    }
    /// <summary>
    /// One selectable option, pairing a numeric id with its display name.
    /// </summary>
    public class searchKeyItem
    {
        public int id;
        public string name;
    }

    // 検索キー取得レスポンス
    public class _getSearchItemResponseBody
    {
        /// <summary>
        /// These list names match the int filter parameters of getCompanyList, apart from
        /// recruitLevel, which has no matching filter there.
        /// </summary>
        public List<searchKeyItem> recruitCorporateCulture;
        public List<searchKeyItem> recruitCareer;
        public List<searchKeyItem> recruitChat;
        public List<searchKeyItem> recruitProgress;
        public List<searchKeyItem> recruitUserCount;
        public List<searchKeyItem> recruitLevel;
    }

	/// <summary>
	/// 検索キー取得
	/// </summary>
	/// <param name="m">MonoBehaviourインスタンス</param>
	/// <param name="callback">完了時関数</param>
	private static IEnumerator getSearchItemCoroutine(MonoBehaviour m,
		System.Action<error, responseBaseStruct<_getSearchItemResponseBody>> callback
		)
	{
        // The body is left empty, so the request differs from others only by its type and method
        // name.
        requestBaseStruct<_getSearchItemRequestBody> req = new requestBaseStruct<_getSearchItemRequestBody>();

        // The callback goes straight into the base coroutine, so this method never reads the
        // response itself.
        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getSearchItemRequestBody>, responseBaseStruct<_getSearchItemResponseBody>>(req, callback);
        // Yielding on the nested coroutine keeps this coroutine alive until the request coroutine
        // finishes.
        yield return m.StartCoroutine(coroutine);
    }

    // 企業検索結果取得
    public static void getCompanyList(MonoBehaviour m,
        int recruitCorporateCulture, int recruitCareer, int recruitChat, int recruitProgress, int recruitUserCount,
        int perPage, int offset,
        System.Action<error, responseBaseStruct<_getCompanyListResponseBody>> callback
        )
    {
		// Arguments pass through unchanged in the same order; no filter or paging value is checked
		// here.
		m.StartCoroutine(getCompanyListCoroutine(m,
            recruitCorporateCulture, recruitCareer, recruitChat, recruitProgress, recruitUserCount,
            perPage, offset,
            callback));
    }

    /// <summary>
    /// 企業検索結果取得リクエスト
    /// </summary>
    public class _getCompanyListRequestBody : requestBase
    {
        public int recruitCorporateCulture;
        public int recruitCareer;
        public int recruitChat;
        public int recruitProgress;
        public int recruitUserCount;
        public int perPage;
        /// <summary>
        /// perPage and offset together select which slice of the matching companies is returned.
        /// </summary>
        public int offset;

        public string getMethodName() { return "getCompanyList"; }
    }

    // 各企業データ
    public class recruitCompanyData
    {
        /// <summary>
        /// In the results, the filter categories come back as strings, while the request sends them
        /// as ints.
        /// </summary>
        public int id;
        public string companyName;
        public string imageUrl;
        public string truckImageUrl;
        public int recruitId;
        public string recruitLevel;
        public string recruitCorporateCulture;
        public string recruitCareer;
        public string recruitChat;
        public string recruitProgress;
        public int userCount;
        public string comment;
        public int winCount;
        public int lossCount;
        public string principalUserId;
    }

    // 企業検索結果取得レスポンス
    public class _getCompanyListResponseBody
    {
        public List<recruitCompanyData> Company;
        /// <summary>
        /// Sent alongside the Company list, separate from the number of entries actually returned.
        /// </summary>
        public int maxLines;
    }

    /// <summary>
    /// 企業検索結果取得
    /// </summary>
    /// <param name="m">MonoBehaviourインスタンス</param>
    /// <param name="recruitCorporateCulture">企業志望理由クエリ</param>
    /// <param name="recruitCareer">キャリア設計クエリ</param>
    /// <param name="recruitChat">雑談クエリ</param>
    /// <param name="recruitProgress">リクルート進捗クエリ</param>
    /// <param name="recruitUserCount">応募人数クエリ</param>
    /// <param name="perPage">取得件数</param>
    /// <param name="offset">オフセット</param>
    /// <param name="callback">完了時関数</param>
    private static IEnumerator getCompanyListCoroutine(MonoBehaviour m,
        int recruitCorporateCulture, int recruitCareer, int recruitChat, int recruitProgress, int recruitUserCount,
        int perPage, int offset,
        System.Action<error, responseBaseStruct<_getCompanyListResponseBody>> callback
        )
    {
        requestBaseStruct<_getCompanyListRequestBody> req = new requestBaseStruct<_getCompanyListRequestBody>();
        // Relies on requestBaseStruct having already created _params.body, since fields are
        // written onto it directly; each argument is copied into the field of the same name.
        req._params.body.recruitCorporateCulture = recruitCorporateCulture;
        req._params.body.recruitCareer = recruitCareer;
        req._params.body.recruitChat = recruitChat;
        req._params.body.recruitProgress = recruitProgress;
        req._params.body.recruitUserCount = recruitUserCount;
        req._params.body.perPage = perPage;
        req._params.body.offset = offset;

        IEnumerator coroutine = getCoroutine<requestBaseStruct<_getCompanyListRequestBody>, responseBaseStruct<_getCompanyListResponseBody>>(req, callback);
        yield return m.StartCoroutine(coroutine);
    }
}
