using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class companyChatApi : decopriBaseApi
{
    //--------以下 decopri-api/company/getCompanyChatList.php jsonのparams--------
    public class _getCompanyChatListRequestBody : requestBase
    {
        /// <summary>
        /// The offset counts back from the newest message. For example, offset 0 with perPage 20
        /// returns the newest 20, and offset 20 returns the 20 before those.
        /// </summary>
        public int offset;      //! 新しいメッセージから# 番目を取得
        public int perPage;     //! 取得件数
        
        public virtual string getMethodName()
        {
            return "getCompanyChatList";
        }
    }

    /// <summary>
    /// The post body inherits offset and perPage and overrides only the method name. A post can
    /// therefore carry paging fields along with the message, and its reply has the shape of a chat
    /// list.
    /// </summary>
    public class _getCompanyChatListPostRequestBody : _getCompanyChatListRequestBody
    {
        public string type;      //! メッセージのタイプ
        public string message;      //! メッセージ内容
        public int stampId;     //! スタンプID

        public override string getMethodName()
        {
            return "postCompanyChatMessage";
        }
    }
    //--------以下 decopri-api/company/getCompanyChatList.php jsonのresponse--------
    public class chat
    {
        /// <summary>ユーザーID</summary>
        public string userId;
        /// <summary>ユーザー名</summary>
        public string userName;
        /// <summary>メッセージのタイプ</summary>
        public string type;
        /// <summary>スタンプID</summary>
        public int stampId;
        /// <summary>メッセージ内容</summary>
        public string message;
        /// <summary>投稿時間</summary>
        public string timeStamp;
        /// <summary>アバター画像URL</summary>
        public string avatarImageUrl;
        /// <summary>自身のメッセージか</summary>
        public bool isMine;
    }
    public class _getCompanyChatListResponseBody
    {
        public List<chat> chatList;     //! チャットリスト
        /// <summary>
        /// totalCount is the total number of messages available to page through, not just this
        /// page's count. It can be used to stop when offset plus perPage reaches totalCount.
        /// </summary>
        public int totalCount;      //! このチャットリストから取得できるメッセージの総数
    }
    //--------以上 decopri-api/company/getCompanyChatList.php jsonのresponse--------



    /*** 会社内チャット取得
     *  @param MonoBehaviour m   コルーチンを動かしているMonoBehaviour
     *  @param int top           取得するチャットの開始位置
     *  @param int count         取得するチャットの件数
     *  @param System.Action<error, _getCompanyChatListResponseBody> callback   チャットを受け取った時に行う動作
     */
    public static void getCompanyChatList(MonoBehaviour m, int top, int count, System.Action<error, responseBaseStruct<_getCompanyChatListResponseBody>> callback)
    {
        // This calls the private overload below, not the base getCoroutine. The overloads are
        // chosen only by their argument types.
        m.StartCoroutine(getCoroutine(m, top, count, callback));
    }

    /*** 会社内チャットを取得するコルーチン
     *  @param MonoBehaviour m   コルーチンを動かしているMonoBehaviour
     *  @param int top           取得するチャットの開始位置
     *  @param int count         取得するチャットの件数
     *  @param System.Action<error, _getCompanyChatListResponseBody> callback   チャットを受け取った時に行う動作
     */
    private static IEnumerator getCoroutine(MonoBehaviour m, int top, int count, System.Action<error, responseBaseStruct<_getCompanyChatListResponseBody>> callback)
    {
        var req = new requestBaseStruct<_getCompanyChatListRequestBody>();
        req._params.body.offset = top;
        req._params.body.perPage = count;

        // This is the only call here that passes the extra base arguments null, 0f and false. Keep
        // them as they are, because they change how the base request runs.
        var coroutine = getCoroutine(req, callback, null, 0f, false);

        yield return m.StartCoroutine(coroutine);
    }

    /*** 会社内チャットにチャットメッセージを投稿
     *  @param MonoBehaviour m   コルーチンを動かしているMonoBehaviour
     *  @param _getCompanyChatListPostRequestBody body 投稿したい内容
     *  @param System.Action<error, _getCompanyChatListResponseBody> callback   投稿結果を受け取った時に行う動作
     */
    public static void postCampanyChatMessage(MonoBehaviour m, _getCompanyChatListPostRequestBody body, System.Action<error, responseBaseStruct<_getCompanyChatListResponseBody>> callback)
    {
        // The post uses the third getCoroutine overload. It is chosen because the second argument
        // is the post body type.
        m.StartCoroutine(getCoroutine(m, body, callback));
    }

    /*** 会社内チャットにメッセージを投稿するコルーチン
     *  @param MonoBehaviour m   コルーチンを動かしているMonoBehaviour
     *  @param _getCompanyChatListPostRequestBody body 投稿したい内容
     *  @param System.Action<error, _getCompanyChatListResponseBody> callback   投稿結果を受け取った時に行う動作
     */
    private static IEnumerator getCoroutine(MonoBehaviour m, _getCompanyChatListPostRequestBody body, System.Action<error, responseBaseStruct<_getCompanyChatListResponseBody>> callback)
    {
        var req = new requestBaseStruct<_getCompanyChatListPostRequestBody>();
        // The caller's body object is used directly, not copied. Changing it before the request is
        // serialized changes what gets sent.
        req._params.body = body;

        // The message text of every post is written to the Unity log.
        Debug.Log("Post " + body.message);
        // The callback passed here only keeps the error. The result is read from the coroutine once it finishes,
        // and the caller's callback is invoked below.
        error postError = null;
        var coroutine = getCoroutine<requestBaseStruct<_getCompanyChatListPostRequestBody>, responseBaseStruct<_getCompanyChatListResponseBody>>(req, (e, r) => { postError = e; });

        yield return m.StartCoroutine(coroutine);
        // Current holds the last value the finished coroutine yielded. The as cast gives null if
        // that value is not a chat list response.
        var result = coroutine.Current as responseBaseStruct<_getCompanyChatListResponseBody>;
        // The callback receives the error from the base request. The result may be null.
        callback(postError, result);
    }
}
