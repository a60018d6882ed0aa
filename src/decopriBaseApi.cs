/*
 * Sends JSON-RPC requests to the configured API URL from Unity coroutines and turns the replies
 * into typed responses. A request is built as requestBaseStruct<T>, whose constructor fills in the
 * method name and the device header. getCoroutine serializes the request with LitJson, signs the
 * JSON with an MD5 hash of the body followed by bonusPoint, posts it through WWW, and polls until
 * the request is done or the time limit passes. Timeouts and network failures show dialogs through
 * SharedScene, and the network-error dialog can repeat the whole request. Parsed replies go
 * through PreCallbackResponce before the caller's callback, and then the header's uiData is drawn;
 * the loading panel is cached in a static field shared by every call.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;
using XLabs.Cryptography;

public class decopriBaseApi
{
    /// <summary>
    /// Every request body implements this; requestBaseStruct copies the returned name into the
    /// JSON-RPC method field when it is constructed.
    /// </summary>
    public interface requestBase
    {
        string getMethodName();
    }

    /// <summary>
    /// This is the common face of every parsed reply, so getCoroutine and PreCallbackResponce can
    /// read the header and error without knowing the body type.
    /// </summary>
    public abstract class responseBase
    {
        public class Header
        {
            public string userId;
            public string userName;
            public string apiVer;
            public string redirectScene;
            public string redirectUrl;
            public bool debug;
            /// <summary>
            /// When it is non-null, getCoroutine hands this list to DrawUi after the callback,
            /// which replaces any UI drawn from an earlier reply.
            /// </summary>
            public System.Collections.Generic.List<UiData> uiData;
        }

        public class Error
        {
            public long code;
            /// <summary>
            /// This is added in parentheses to the error dialog body, and code is added to the
            /// title, only while Constants.isDebug is true.
            /// </summary>
            public string reson;
            public string displayMessage;
            public string displayMessageType;
        }

        /// <summary>
        /// Holds the raw reply text; getCoroutine sets it after a successful parse, so it stays
        /// null on objects built any other way.
        /// </summary>
        private string __rawJson;

        public void setRawJson(string rawJson)
        {
            __rawJson = rawJson;
        }
        public string getRawJson()
        {
            return __rawJson;
        }

        public abstract Header getHeader();
        public abstract Error getError();
    }

    /// <summary>
    /// Shape of a JSON-RPC reply: jsonrpc, id and a result object holding the header, the typed
    /// body and the error. LitJson maps these by field name.
    /// </summary>
    public class responseBaseStruct<T> : responseBase where T: new()
    {
        public class Result
        {
            public Header header;
            public T body;
            public Error error;
            /// <summary>
            /// Header and body start as fresh objects, while error is left null until the reply
            /// supplies one; PreCallbackResponce treats a null error as no error.
            /// </summary>
            public Result() {
                header = new Header();
                body = new T();

            }
        }
        public string jsonrpc;
        public int id;
        public Result result = new Result();

        public override Header getHeader()
        {
            return result.header;
        }

        public override Error getError()
        {
            return result.error;
        }
    };

    /// <summary>
    /// Request envelope; jsonrpc is fixed to 2.0 and id to 1, and the body type supplies the method
    /// name.
    /// </summary>
    public class requestBaseStruct<T> where T : requestBase, new()
    {
        public string method;
        public string jsonrpc = "2.0";
        public int id = 1;
        /// <summary>
        /// Written under the JSON key params, because the field itself is named _params.
        /// </summary>
        [JsonAlias("params")]
        public Params _params = new Params();
        public class Params
        {
            public class Header
            {
                public string apiVer;
                public string appVer;
                public string deviceId;
                public string os;
                public uint timeStamp;
            }
            public Header header;
            public T body;
            public Params()
            {
                header = new Header();
                body = new T();
            }
        }
        /// <summary>
        /// This runs after the field initializers, so _params and its body already exist when
        /// getMethodName is called. timeStamp is taken once here, so a request object reused across
        /// retries keeps its first timestamp.
        /// </summary>
        public requestBaseStruct()
        {
            method = _params.body.getMethodName();
            NativeUtils nativeUtils = new NativeUtils();
            _params.header.apiVer = Constants.apiVersion;
            _params.header.appVer = nativeUtils.GetAppVersion();
            _params.header.deviceId = Constants.deviceId;
            _params.header.os = Constants.osType;
            _params.header.timeStamp = EpochTime();
        }
    };

    /// <summary>
    /// Returns whole seconds since the Unix epoch in UTC, with the fraction dropped by the uint
    /// cast; for example, 90.9 seconds gives 90.
    /// </summary>
    private static uint EpochTime()
    {
        return (uint)(System.DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
    
    [NonSerialized]
    public static string bonusPoint = "YOUR_API_HASH_SALT";
    /// <summary>
    /// Cached across all calls; getCoroutine looks the panel up through SharedScene only while this
    /// is still null.
    /// </summary>
    private static GameObject loadingPanel = null;

    private static GameObject getLoadingPanel()
    {
        return GameObject.Find("LoadingPanel");
    }

    public enum UiType
    {
        Image = 0,
        Text,
    }
    /// <summary>
    /// DrawUi positions elements only for these two anchors.
    /// </summary>
    public enum UiAnchor
    {
        LeftBottom = 0,
        LeftTop,
    }

    /// <summary>
    /// One element placed by DrawUi: its size comes from width and height, its offset from posX and
    /// posY relative to the anchor corner, and an optional image is fetched from imageUrl.
    /// </summary>
    public class UiData
    {
        public UiType type;
        public UiAnchor anchor;
        public string imageUrl;
        public string labelText;
        public int posX;
        public int posY;
        public int width;
        public int height;
    }
    /// <summary>
    /// Destroys every object tagged ApiUi first, so each reply's list replaces the previous one and
    /// an empty list only clears. If no object is tagged PersistentGameUI, the method stops after
    /// clearing.
    /// </summary>
    private static void DrawUi(System.Collections.Generic.List<UiData> uiData)
    {
        GameObject[] uis = GameObject.FindGameObjectsWithTag("ApiUi");
        foreach(GameObject ui in uis)
        {
            UnityEngine.Object.Destroy(ui);
        }
        GameObject persistentCanvas = GameObject.FindWithTag("PersistentGameUI");
        if(persistentCanvas == null)
        {
            return;
        }

        foreach(UiData data in uiData)
        {
            GameObject go = new GameObject();
            // The object is parented without keeping its world position, so the rect values below
            // are in the canvas's space.
            go.transform.SetParent(persistentCanvas.transform, false);
            // Adding Image also gives the object a RectTransform, which the GetComponent call on
            // the next line relies on.
            go.AddComponent<Image>();
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(data.width, data.height);
            if(data.anchor == UiAnchor.LeftBottom)
            {
                // Anchor and pivot sit at the bottom-left, so posX 10 and posY 20 put the
                // element's lower-left corner 10 right of and 20 up from the canvas corner.
                rect.anchoredPosition = new Vector2(data.posX, data.posY);

                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.zero;
                rect.pivot = Vector2.zero;
            }
            if (data.anchor == UiAnchor.LeftTop)
            {
                // posY is negated so that positive values move down from the top edge; posX 10 and
                // posY 20 give anchoredPosition (10, -20), with the pivot at the top-left corner.
                rect.anchoredPosition = new Vector2(data.posX, -data.posY);

                rect.anchorMin = new Vector2(0f, 1f);
                rect.anchorMax = new Vector2(0f, 1f);
                rect.pivot = new Vector2(0f, 1f);
            }
            if (!string.IsNullOrEmpty(data.imageUrl))
            {
                game.common.UrlToImage urlImg = go.AddComponent<game.common.UrlToImage>();
                urlImg.setUrl(data.imageUrl);
                // Loading starts with excute once the URL and the one-hour modified-check policy
                // are set.
                urlImg.setModifiedCheckPolicy(ImageCacheManager.ModifiedCheckPolicy.CheckPolicyOneHour);
                urlImg.excute();
            }
            // The tag is set last so that the next DrawUi call finds and destroys this object.
            go.tag = "ApiUi";
        }

    }
    /// <summary>
    /// Returns the lowercase hex MD5 of the ASCII bytes of src: 32 characters, with BitConverter's
    /// dashes removed. Characters outside ASCII are hashed as '?'.
    /// </summary>
    private static string md5(string src)
    {
        MD5 md5 = MD5.Create();
        byte[] result = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(src));
        string md5str = System.BitConverter.ToString(result).Replace("-", string.Empty).ToLower();
        return md5str;
    }

    /// <summary>
    /// getCoroutine passes the exact JSON it posts, so the Hash header covers that body followed by
    /// bonusPoint. Content-Type marks the body as UTF-8 JSON.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> createHeader(string json)
    {
        string hash = md5(json + bonusPoint);
        System.Collections.Generic.Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>();
        header.Add("Content-Type", "application/json; charset=UTF-8");
        header.Add("Hash", hash);
        return header;
    }

    /// <summary>
    /// The callback is converted with as; if callbackType is not Action&lt;error, responseType&gt;,
    /// it becomes null and getCoroutine runs without calling back.
    /// </summary>
    public static void get<requestType, responseType, callbackType>(MonoBehaviour m, callbackType callback) where requestType : new() where responseType : responseBase, new()
    {
        requestType req = new requestType();
        m.StartCoroutine(getCoroutine<requestType, responseType>(req, callback as Action<error, responseType>));
    }

    public delegate void initRequestBody<requestType>(requestType req) where requestType : new();

    public delegate void apiCallback<responseType>(responseBaseStruct<responseType> response) where responseType : new();
    
    protected delegate void initApiRequest<requestType>(requestBaseStruct<requestType> req) where requestType : requestBase, new();
    /// <summary>
    /// Builds a request envelope, lets initRequest fill its body, then runs getCoroutine with the
    /// default redirect handling and waits for it to finish.
    /// </summary>
    protected static IEnumerator getCoroutineT<requestType, responseType>(MonoBehaviour m, apiCallback<responseType> responseCallback, initApiRequest<requestType> initRequest = null, Action<error, responseBaseStruct <responseType>> callback = null, float waitForDrawLoadingTime = 0, bool isDrawLoading = true, bool isExistCancelButton = false) where requestType : requestBase, new() where responseType : new()
    {
        requestBaseStruct<requestType> req = new requestBaseStruct<requestType>();
        if (initRequest != null)
        {
            initRequest(req);
        }
        IEnumerator coroutine = getCoroutine<requestBaseStruct<requestType>, responseBaseStruct<responseType>>(req, callback, null, waitForDrawLoadingTime, isDrawLoading, isExistCancelButton);
        yield return m.StartCoroutine(coroutine);
        // After a failure, the last yielded value is the error object, so this cast gives null.
        // responseCallback is still called and must handle a null response; it runs after
        // callback, which getCoroutine has already invoked.
        responseBaseStruct<responseType> result = coroutine.Current as responseBaseStruct<responseType>;
        responseCallback(result);
    }


    public class error
    {
        public enum Type
        {
            Error = 0,
            TimeOut = 1,
            JsonException = 2,
        }
        public error(string message, Type type = Type.Error)
        {
            this.message = message;
            this.type = type;
        }
        public string message { get; private set; }
        public Type type { get; private set; }

        public bool isTimeOut()
        {
            return type == Type.TimeOut;
        }
    }

    /// <summary>
    /// Sends req and yields until there is a reply or a failure, with the parsed response as the
    /// final yielded value. Each pass re-serializes and rehashes req, and the loop repeats only
    /// when the user picks retry in the network-error dialog.
    /// </summary>
    protected static IEnumerator getCoroutine<requestType, responseType>(requestType req, Action<error, responseType> callback = null, Action<responseType> redirectScene = null, float waitForDrawLoadingTime = 0f, bool isDrawLoading = true, bool isExistCancelButton = false, bool gotoMyPageOnError = true, float connectLimitTime = 0f) where requestType : new() where responseType : responseBase, new()
    {
        // A limit of zero or less means the project-wide default limit is used.
        if (connectLimitTime <= 0f)
        {
            connectLimitTime = Constants.connectLimitTime;
        }

        bool retry = false;
        do
        {
            retry = false;
            bool retryFlag = false;
            string json = JsonMapper.ToJson(req);
            System.Collections.Generic.Dictionary<string, string> customHeader = createHeader(json);
            WWW www = new WWW(Constants.Urls.APIUrl, System.Text.Encoding.UTF8.GetBytes(json), customHeader);

            //	完了するか制限時間を超えたらループ終了
            //	isDone: リクエストの完了フラグ!//見たらわかる
            float limitTime = connectLimitTime + Time.realtimeSinceStartup;
            // The loading panel appears only after waitForDrawLoadingTime seconds have passed, so
            // with 0 it shows on the first poll.
            float drawLoadingTime = waitForDrawLoadingTime + Time.realtimeSinceStartup;
            bool outOfLimitTime = false;
            while (!www.isDone)
            {
                if (Time.realtimeSinceStartup >= drawLoadingTime)
                {
                    if (isDrawLoading)
                    {
                        // The panel is looked up once through SharedScene and kept in the static
                        // field for later calls.
                        if (loadingPanel == null)
                        {
                            GameObject uiCanvas = GameObject.Find("/PersistentObjects/UICanvas");
                            if (uiCanvas != null)
                            {
                                SharedScene shared = uiCanvas.GetComponent<SharedScene>();
                                loadingPanel = shared.getLoadingPanelObject();
                            }
                        }
                        if (loadingPanel != null)
                        {
                            loadingPanel.SetActive(true);
                        }
                    }
                }

                // On a timeout without isDrawLoading, no dialog is shown and polling stops at
                // once; with isDrawLoading set, the user chooses whether to keep waiting or give
                // up.
                if (Time.realtimeSinceStartup >= limitTime)
                {
                    outOfLimitTime = true;
                    if (isDrawLoading)
                    {
                        if (loadingPanel != null)
                        {
                            loadingPanel.SetActive(false);
                        }

                        //リトライ 確認ダイアログ 表示処理
                        bool waitFlag = false;

                        // onSuccessShowDialogEvent sets waitFlag, so the loop below yields until a
                        // button clears it. Keep waiting resets outOfLimitTime and restarts the
                        // limit from now; the other button leaves outOfLimitTime set, so polling
                        // breaks. Without SharedScene, waitFlag stays false and the timeout ends
                        // the request.
                        showConnectErrorDialog("通信のタイムアウトが発生いたしました。\n\n<color=red>※ネットワーク環境が不安定な状態ですと、正常に通信が完了できないことがございます。\n  恐れ入りますが、お客様のネットワーク環境をお確かめの上、今一度通信をお試しいただきますようお願いいたします。\n\n※サーバーのレスポンス状況、通信状況によっては、次の画面へ以降しない、または演出がスキップされることがございます。\n  パーツおよびアイテムの追加は正常に完了している場合がございますので、少し時間を置いてお手持ちのパーツおよびアイテムをご確認ください。</color>", () =>//onRetryEvent
                        {
                            outOfLimitTime = false;
                            waitFlag = false;
                            limitTime = connectLimitTime + Time.realtimeSinceStartup;

                        }, () =>//onBackHomeEvent
                        {
                            waitFlag = false;
                        }, null, () =>//onSuccessShowDialogEvent
                        {
                            waitFlag = true;
                        }, true, gotoMyPageOnError, false, "もう少し待つ", "マイページへ", "");
                        while (waitFlag)
                        {
                            yield return null;
                        }
                    }
                }
                if (outOfLimitTime)
                {
                    break;
                }
                yield return null;
            }
            //==============

            if (!string.IsNullOrEmpty(www.error) || outOfLimitTime)
            {
                //失敗は、リクエスト途中で送信キャンセルされた場合は無視します。
                if (!outOfLimitTime && isDrawLoading)
                {
                    if (loadingPanel != null)
                    {
                        loadingPanel.SetActive(false);
                    }
                    // This is reached only when WWW reported an error before the time limit and
                    // isDrawLoading is set; a timeout has already had its own dialog.
                    string errorStrMessage = createErrorMessage(www);

                    // Retry sets retry, so the do-while repeats the whole request after this pass
                    // yields err; back home and cancel only release the wait. retryFlag is raised
                    // only once the dialog has been shown.
                    showConnectErrorDialog(errorStrMessage, () =>//onRetryEvent
                    {
                        retryFlag = false;
                        retry = true;
                    }, () =>//onBackHomeEvent
                    {
                        retryFlag = false;
                    }, () =>//onCancelEvent
                    {
                        retryFlag = false;
                    }, () =>//onSuccessShowDialogEvent
                    {
                        retryFlag = true;
                    }, true, gotoMyPageOnError, isExistCancelButton, "リトライ", "マイページへ", "キャンセル");

                    while (retryFlag)
                    {
                        yield return null;
                    }
                }
                // A timeout is reported as TimeOut even when WWW itself gave no error text.
                decopriBaseApi.error.Type type = (outOfLimitTime ? decopriBaseApi.error.Type.TimeOut : decopriBaseApi.error.Type.Error);
                error err = new error(www.error, type);

                // When a retry follows, the callback is held back so that it fires only for the
                // final outcome.
                if (callback != null && !retry)
                {
                    callback(err, default(responseType));
                }
                yield return err;
                // continue goes to the while (retry) test, so without a retry the coroutine ends
                // with err as its last value.
                continue;
            }
            // Base text for the debug error dialog; in debug builds the exception message and the
            // raw reply are added to it.
            string responseJson = "通信に失敗しました。";
            error error = null;
            responseType responseObj = default(responseType);

            try
            {
                // A parse failure leaves responseObj null and records a JsonException or a general
                // error for the callback.
                responseObj = JsonMapper.ToObject<responseType>(www.text);
            }
            catch (JsonException e)
            {
                if (Constants.isDebug || Debug.isDebugBuild)
                {
                    responseJson += "\n\n-only show debug mode-\n\nJsonException Message=" + e.Message + "\n\n" + www.text;
                }

                error = new error(e.Message, error.Type.JsonException);
            }
            catch (Exception e)
            {
                if (Constants.isDebug || Debug.isDebugBuild)
                {
                    responseJson += "\n\n-only show debug mode-\n\nException Message=" + e.Message + "\n\n" + www.text;
                }

                error = new error(e.Message, error.Type.Error);
            }
            finally
            {
                //responseObject生成後の必ず行いたい処理
                //responseJson(Debugモード時のエラーに表示するRawJson)へレスポンスをセット
                if (responseObj != null)
                {
                    // The finally block runs before redirects and the callback, so they can read
                    // the raw reply; the loading panel is also hidden here before any scene
                    // change.
                    responseObj.setRawJson(www.text);
                }
                if (error != null)
                {
                    // Shown on every parse failure, not only in debug builds; only the added
                    // details depend on debug mode.
                    ShowDebugErrorDialog("エラー", responseJson);
                }

                //ローディングパネルを隠す
                if (isDrawLoading)
                {
                    if (loadingPanel != null)
                    {
                        loadingPanel.SetActive(false);
                    }
                }
            }

            //↑上で、nullでリターンしていない場合は、成功しているはずなので
            //null以外は来ない想定ですが、不安なのでnullチェックを行います
            if (responseObj != null)
            {
                //共通リダイレクトロジックを回す前に
                //debugフラグがONなら強制的に定数のdebugをtrueにする等

                //共通の遷移を回して
                if (redirectScene == null)
                {
                    // Without a handler from the caller, a header redirectScene loads the scene
                    // with that name.
                    redirectScene = DefaultRedirectScene;
                }

                // Runs before the callback, so the shared error dialog, the debug flag, any
                // redirect and the stored userId are in place when the caller sees the response.
                PreCallbackResponce(responseObj, redirectScene);
            }
            //コールバック処理があればコールバックします。
            if (callback != null)
            {
                // Called with a null error and the response on success, or with the parse error
                // and null on failure.
                callback(error, responseObj);
            }

            //UI表示処理
            if (responseObj != null && responseObj.getHeader() != null && responseObj.getHeader().uiData != null)
            {
                // Drawn after the callback; DrawUi destroys any earlier ApiUi objects first.
                DrawUi(responseObj.getHeader().uiData);
            }

            //ローディングパネルを隠す
            if (isDrawLoading)
            {
                if (loadingPanel != null)
                {
                    loadingPanel.SetActive(false);
                }
            }
            // Wrapper coroutines read this final value through Current; retry is false on this
            // path, so the loop ends.
            yield return responseObj;
        } while (retry);
    }

    /// <summary>
    /// Forwards to SharedScene on the persistent UI canvas. onSuccessShowDialogEvent runs only if
    /// that component was found, and this tells callers whether to wait for a button.
    /// </summary>
    private static void showConnectErrorDialog(string errorMessage, Action onRetryEvent, Action onBackHomeEvent, Action onCancelEvent, Action onSuccessShowDialogEvent, bool isExistOKButton,bool isExistNGButton, bool isExistCancelButton, string okButtonText, string ngButtonText, string cancelButtonText)
    {
        GameObject persistent = GameObject.Find("/PersistentObjects/UICanvas");
        if (persistent != null)
        {
            SharedScene shared = persistent.GetComponent<SharedScene>();
            if (shared != null)
            {
                shared.showConnectErrorDialog(errorMessage, onRetryEvent, onBackHomeEvent, onCancelEvent, isExistOKButton, isExistNGButton, isExistCancelButton, okButtonText, ngButtonText, cancelButtonText);
                onSuccessShowDialogEvent();
            }
        }
    }

    /// <summary>
    /// Non-debug builds get only the generic message. Debug builds add the API URL and either the
    /// WWW error with the reply text, or an empty-reply note when there is no error and no bytes.
    /// </summary>
    private static string createErrorMessage(UnityEngine.WWW www)
    {
        string errorStrMessage = "通信に失敗しました。";
        if (Debug.isDebugBuild || Constants.isDebug)
        {
            errorStrMessage += "\n\n";
            if (!string.IsNullOrEmpty(www.error))
            {
                errorStrMessage += "接続先：" + Constants.Urls.APIUrl + "\n\n" + www.error + ":" + www.text;
            }
            else if (www.bytes.Length <= 0)
            {
                errorStrMessage += "接続先：" + Constants.Urls.APIUrl + "\n\nnullレスポンス:" + www.error;
            }
        }

        return errorStrMessage;
    }

    /// <summary>
    /// Does nothing when the persistent UI canvas or its SharedScene component is absent.
    /// </summary>
    private static void ShowDebugErrorDialog(string title, string body)
    {
        GameObject persistent = GameObject.Find("/PersistentObjects/UICanvas");
        if (persistent != null)
        {
            SharedScene shared = persistent.GetComponent<SharedScene>();
            if (shared != null)
            {
                shared.showDebugErrorDiarog(title, body);
            }
        }
    }

    /// <summary>
    /// Shared handling after parsing, in this order: show the server's displayMessage as an error
    /// dialog, turn on debug mode if the header asks for it, redirect, then store userId.
    /// </summary>
    private static void PreCallbackResponce<responseType>(responseType res, Action<responseType> redirectScene) where responseType : responseBase, new()
    {
        //エラーの共通処理
        responseBase.Error err = res.getError();
        if (err != null && !string.IsNullOrEmpty(err.displayMessage))
        {
            string title = "エラー";
            string body = err.displayMessage;
            if (Constants.isDebug)
            {
                title += ":" + err.code.ToString();
                body += "(" + err.reson + ")";
            }
            ShowDebugErrorDialog(title, body);
        }
        responseBase.Header header = res.getHeader();
        if (header != null)
        {
            //デバッグモード設定の共通処理
            if (header.debug)
            {
                // The flag is only ever set to true here; a later reply with debug false does not
                // turn it off.
                Constants.isDebug = true;
            }
            //レスポンスヘッダの遷移情報から遷移する共通処理
            if (!string.IsNullOrEmpty(header.redirectScene))
            {
                // redirectScene takes precedence; redirectUrl opens a web view only when no scene
                // is named.
                redirectScene(res);
            }else if (!string.IsNullOrEmpty(header.redirectUrl))
            {
                WebViewScene.LoadWebViewScene(header.redirectUrl);
            }
            //userId取得処理　userIdだけ共通管理することにしました
            if (!string.IsNullOrEmpty(header.userId))
            {
                // Stored in the Depot under SystemInformation, where getUserId reads it back.
                game.common.ISingleton<Depot>.instance().add("SystemInformation",
                        Parcel.create<string>("userId", header.userId)
                    );
            }
            //userNameはuserInfoApiで取得するようにし、ここでは取得しない
        }
    }

    /// <summary>
    /// Loads the scene named in the header; it is called only when that name is non-empty.
    /// </summary>
    private static void DefaultRedirectScene<responseType>(responseType res) where responseType : responseBase, new()
    {
        responseBase.Header header = res.getHeader();
        SceneUtils.Instance.LoadScene(header.redirectScene);
    }

    /// <summary>
    /// Returns the userId stored by PreCallbackResponce, or an empty string if none has been stored
    /// yet.
    /// </summary>
    public static string getUserId()
    {
        game.common.delivery.Parcels systemInformation = game.common.ISingleton<Depot>.instance().get("SystemInformation", false);
        if (systemInformation != null)
        {
            return systemInformation.get("userId").obtain<string>();
        }
        return string.Empty;
    }
}
