/*
 * Wraps the gold event's server calls as static Unity coroutines and declares the request and
 * response shapes they exchange. Each call comes as a pair: a void method that starts a coroutine
 * on the caller's MonoBehaviour, and an IEnumerator method that waits on the inherited
 * getCoroutineT, typed by a request-body class and a response-body class. The caller's optional
 * initRequestBody delegate fills the request body before it is sent, and the outcome reaches the
 * caller only through the apiCallback. The class keeps no state of its own, so calls share nothing
 * here beyond what getCoroutineT does with them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.XPath;
using System.Collections.Generic;

/// <summary>
/// Static entry points for event requests; the nested classes fix which response type each request
/// pairs with through getCoroutineT's type arguments.
/// </summary>
public class workEventApi : decopriBaseApi {

    /// <summary>
    /// イベント開始時の処理（ユーザデータなどの初期化）
    /// </summary>
    /// <param name="m"></param>
    /// <param name="eventInitMethodName"></param>
    /// <param name="callback"></param>
    public static void setEventInit(MonoBehaviour m, string eventInitMethodName, apiCallback<_setEventInitResponseBody> callback){
        // Returns as soon as the coroutine is started, so the result is only available inside
        // callback; the coroutine runs on m and stops if m is destroyed or its game object is
        // deactivated.
        m.StartCoroutine(setEventInitCoroutine(m, eventInitMethodName, callback));
    }
    /// <summary>
    /// Unlike the other calls, this one takes no body initializer and instead writes the caller's
    /// method name onto the request object itself, leaving the body untouched.
    /// </summary>
    public static IEnumerator setEventInitCoroutine(MonoBehaviour m, string eventInitMethodName, apiCallback<_setEventInitResponseBody> callback) {
		// Yielding on the nested StartCoroutine suspends this coroutine until getCoroutineT
		// finishes, so a caller that yields on this method can sequence a later call after the
		// response has been handled.
		yield return m.StartCoroutine(getCoroutineT<_setEventInitRequestBody, _setEventInitResponseBody>(m, callback, (request) => {
            // The name goes onto request.method, not onto the body's MethodName property, which
            // this code never sets.
            request.method = eventInitMethodName;
        }, null, 0, true));        
    }

    /// <summary>
    /// ボスアタック情報取得
    /// </summary>
    public static void getGoldRouteList(MonoBehaviour m, initRequestBody<_getGoldRouteListRequestBody> initRequestBody, apiCallback<_getGoldRouteListResponseBody> callback){
        // Same fire-and-forget pattern as setEventInit: nothing is returned and the callback
        // carries the response.
        m.StartCoroutine(getGoldRouteListCoroutine(m, initRequestBody, callback));
    }
    /// <summary>
    /// Like every other body-based call below, this passes null, 0 and true unchanged to
    /// getCoroutineT, so every event call here uses those settings.
    /// </summary>
    public static IEnumerator getGoldRouteListCoroutine(MonoBehaviour m, initRequestBody<_getGoldRouteListRequestBody> initRequestBody, apiCallback<_getGoldRouteListResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldRouteListRequestBody, _getGoldRouteListResponseBody>(m, callback, (request) => {
            // A null initializer is allowed; the body is then sent exactly as constructed, with no
            // extra fields filled.
            if (initRequestBody != null) {
                // The initializer receives the body object in place and must mutate it, since its
                // return is not used.
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// ボスイベント情報取得
    /// </summary>
    public static void getGoldEventWorkInfo(MonoBehaviour m, initRequestBody<_getGoldEventWorkInfoRequestBody> initRequestBody, apiCallback<_getGoldEventWorkInfoResponseBody> callback){
        m.StartCoroutine(getGoldEventWorkInfoCoroutine(m, initRequestBody, callback));
    }
    /// <summary>
    /// Fetches the current boss, cut-in, login-bonus, relief and gold-card state as a single
    /// _getGoldEventWorkInfoResponseBody.
    /// </summary>
    public static IEnumerator getGoldEventWorkInfoCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventWorkInfoRequestBody> initRequestBody, apiCallback<_getGoldEventWorkInfoResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventWorkInfoRequestBody, _getGoldEventWorkInfoResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// ボスアタック
    /// </summary>
    public static void executeGoldEventBoss(MonoBehaviour m, initRequestBody<_executeGoldEventBossRequestBody> initRequestBody, apiCallback<_executeGoldEventBossResponseBody> callback){
        // Starts the boss attack; the response repeats boss, login and cut-in data, so a caller
        // can refresh those without a separate work-info call.
        m.StartCoroutine(getexecuteGoldEventBossCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getexecuteGoldEventBossCoroutine(MonoBehaviour m, initRequestBody<_executeGoldEventBossRequestBody> initRequestBody, apiCallback<_executeGoldEventBossResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_executeGoldEventBossRequestBody, _executeGoldEventBossResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 休憩
    /// </summary>
    public static void executeGoldEventRelief(MonoBehaviour m, initRequestBody<_executeGoldEventReliefRequestBody> initRequestBody, apiCallback<_executeGoldEventReliefResponseBody> callback){
        m.StartCoroutine(getexecuteGoldEventReliefCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getexecuteGoldEventReliefCoroutine(MonoBehaviour m, initRequestBody<_executeGoldEventReliefRequestBody> initRequestBody, apiCallback<_executeGoldEventReliefResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_executeGoldEventReliefRequestBody, _executeGoldEventReliefResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 花火受取
    /// </summary>
    public static void executeGoldEventRecieve(MonoBehaviour m, initRequestBody<_executeGoldEventRecieveRequestBody> initRequestBody, apiCallback<_executeGoldEventRecieveResponseBody> callback){
        // The initializer is the only way to set recieveUserId on the request body, since this
        // method takes no user id itself.
        m.StartCoroutine(getexecuteGoldEventRecieveCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getexecuteGoldEventRecieveCoroutine(MonoBehaviour m, initRequestBody<_executeGoldEventRecieveRequestBody> initRequestBody, apiCallback<_executeGoldEventRecieveResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_executeGoldEventRecieveRequestBody, _executeGoldEventRecieveResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 報酬一覧取得
    /// </summary>
    public static void getGoldEventPresents(MonoBehaviour m, initRequestBody<_getGoldEventPresentsRequestBody> initRequestBody, apiCallback<_getGoldEventPresentsResponseBody> callback){
        m.StartCoroutine(getGoldEventPresentsCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getGoldEventPresentsCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventPresentsRequestBody> initRequestBody, apiCallback<_getGoldEventPresentsResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventPresentsRequestBody, _getGoldEventPresentsResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 報酬受け取り
    /// </summary>
    public static void recieveGoldEventPresents(MonoBehaviour m, initRequestBody<_recieveGoldEventPresentsRequestBody> initRequestBody, apiCallback<_recieveGoldEventPresentsResponseBody> callback){
        m.StartCoroutine(getrecieveGoldEventPresentsCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getrecieveGoldEventPresentsCoroutine(MonoBehaviour m, initRequestBody<_recieveGoldEventPresentsRequestBody> initRequestBody, apiCallback<_recieveGoldEventPresentsResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_recieveGoldEventPresentsRequestBody, _recieveGoldEventPresentsResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 個人ランキング トップランキング取得
    /// </summary>
    public static void getGoldEventRankListUserTop(MonoBehaviour m, initRequestBody<_getGoldEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getGoldEventRankListUserTopResponseBody> callback){
        // The initializer should set pageNo on the body; if it is left unset, the int field keeps
        // its default of 0.
        m.StartCoroutine(getgetGoldEventRankListUserTopCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getgetGoldEventRankListUserTopCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getGoldEventRankListUserTopResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventRankListUserTopRequestBody, _getGoldEventRankListUserTopResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// 個人ランキング 近傍ランキング取得
    /// </summary>
    public static void getGoldEventRankListUser(MonoBehaviour m, initRequestBody<_getGoldEventRankListUserRequestBody> initRequestBody, apiCallback<_getGoldEventRankListUserResponseBody> callback){
        m.StartCoroutine(getgetGoldEventRankListUserCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getgetGoldEventRankListUserCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventRankListUserRequestBody> initRequestBody, apiCallback<_getGoldEventRankListUserResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventRankListUserRequestBody, _getGoldEventRankListUserResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// カンパニーのランキング トップランキング取得
    /// </summary>
    public static void getGoldEventRankListCompanyTop(MonoBehaviour m, initRequestBody<_getGoldEventRankListCompanyTopRequestBody> initRequestBody, apiCallback<_getGoldEventRankListCompanyTopResponseBody> callback){
        // As with the user top list, pageNo is set only through the initializer and otherwise
        // stays 0.
        m.StartCoroutine(getgetGoldEventRankListCompanyTopCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getgetGoldEventRankListCompanyTopCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventRankListCompanyTopRequestBody> initRequestBody, apiCallback<_getGoldEventRankListCompanyTopResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventRankListCompanyTopRequestBody, _getGoldEventRankListCompanyTopResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// カンパニーのランキング 近傍ランキング取得
    /// </summary>
    public static void getGoldEventRankListCompany(MonoBehaviour m, initRequestBody<_getGoldEventRankListCompanyRequestBody> initRequestBody, apiCallback<_getGoldEventRankListCompanyResponseBody> callback){
        m.StartCoroutine(getgetGoldEventRankListCompanyCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getgetGoldEventRankListCompanyCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventRankListCompanyRequestBody> initRequestBody, apiCallback<_getGoldEventRankListCompanyResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventRankListCompanyRequestBody, _getGoldEventRankListCompanyResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

    /// <summary>
    /// ランキングTOP取得
    /// </summary>
    public static void getGoldEventRankList(MonoBehaviour m, initRequestBody<_getGoldEventRankListRequestBody> initRequestBody, apiCallback<_getGoldEventRankListResponseBody> callback){
        // The response type for this call declares no fields, so the callback can learn only that
        // the call finished.
        m.StartCoroutine(getGoldEventRankListCoroutine(m, initRequestBody, callback));
    }
    public static IEnumerator getGoldEventRankListCoroutine(MonoBehaviour m, initRequestBody<_getGoldEventRankListRequestBody> initRequestBody, apiCallback<_getGoldEventRankListResponseBody> callback) {
		yield return m.StartCoroutine(getCoroutineT<_getGoldEventRankListRequestBody, _getGoldEventRankListResponseBody>(m, callback, (request) => {
            if (initRequestBody != null) {
                initRequestBody(request._params.body);
            }
        }, null, 0, true));
    }

	/// <summary>
	/// イベントのパラメータ受け渡し用クラス
	/// </summary>
    public class _setEventInitRequestBody : requestBase {
		/// <summary>
		/// Returns String.Empty, unlike the other request bodies, which return a literal matching
		/// their call; the name for this call is supplied through request.method instead.
		/// </summary>
		public string getMethodName(){ return String.Empty; }

		//いったん、この値は使用しない
		public string MethodName { get; set; }
    }
	/// <summary>
	/// イベントのリダイレクトを行う
	/// </summary>
    public class _setEventInitResponseBody {
        /// <summary>
        /// Single success flag; the response carries no other data.
        /// </summary>
        public bool isSuccess;
    }



	/// <summary>
	/// Groups three reward arrays with the player's rank, which is held as a string here, unlike
	/// the int rank in _getGoldEventPresentsResponseBody.
	/// </summary>
	public class GoldEventRewardList
	{
		//獲得ランキング報酬
		public GoldEventRewardItem[] reward1List;

		//ボス撃破報酬
		public GoldEventRewardItem[] reward2List;

		//休憩報酬
		public GoldEventRewardItem[] reward3List;

		//個人 自分の順位
		public string rank;

		//個人 報酬受け取り　0:受け取り可能、1:受け取り済み
		public int statusReceived;
	}

	/// <summary>
	/// One reward entry; type holds one of the codes listed below, and 6 is not among them.
	/// </summary>
	public class GoldEventRewardItem
	{
		//種別（1:花火、2:アイテム、3:食券、4:称号、5:テレビ画面、7:アイコンフレーム、8:トラック殻）
		public int type;

		//名称
		public string name;

		//画像アドレス
		public string thumbnailUrl;

		//個数
		public int count;
	}


	/// <summary>
	/// One row of the personal ranking; myUser lets the UI highlight the player's own row.
	/// </summary>
	public class GoldEventPersonalRankingItem
	{
		//バスターID
		public string userId;

		//バスター名
		public string name;

		//合計ポイント
		public int totalPoint;

		//獲得ポイント順位
		public int totalPointRanking;

		//ドライバーレベル
		public int level;

		//アバター画像URL
		public string avatarImageUrl;

		//トラック外装画像URL
		public string truckImageUrl;

		//自分自身に関するデータかどうか
		public bool myUser;
	}


	/// <summary>
	/// One row of the company ranking; companyId is an int while userId in the personal row is a
	/// string.
	/// </summary>
	public class GoldEventCompanyRankingItem
	{
		//依頼主ID
		public int companyId;

		//依頼主名
		public string companyName;

		//PR用バスターID
		public string prUserId;

		//PR用バスター名
		public string prName;

		//合計ポイント
		public int totalPoint;

		//獲得ポイント順位
		public int totalPointRanking;

		//トラック外装画像URL
		public string truckImageUrl;

		//アバター画像URL
		public string avatarImageUrl;

		//自分自身に関するデータかどうか
		public bool myCompany;
	}

	/// <summary>
	/// Holds the same three fields as _getGoldEventRankListUserTopResponseBody, minus
	/// rankListMessage.
	/// </summary>
	public class GoldEventTop100UserRanking
	{
		//対象のランキング情報があるか
		public bool rankListDisp;

		//前後ページへの遷移ボタン
		public bool nextPage;

		//個人ランキング表示
		public GoldEventPersonalRankingItem[] rankListUserTop;
	}

	/// <summary>
	/// Holds the same fields as _getGoldEventRankListUserResponseBody, minus rankListMessage.
	/// </summary>
	public class GoldEventNeighborUserRanking
	{
		//対象のランキング情報があるか
		public bool rankListDisp;

		//「自分」の情報を表示するか
		public bool myDataDisp;
		/// <summary>
		/// Rows around the player's own position in the personal ranking.
		/// </summary>
		public GoldEventPersonalRankingItem[] rankListUser;
	}

	/// <summary>
	/// Company counterpart of GoldEventTop100UserRanking, with company rows in place of personal
	/// rows.
	/// </summary>
	public class GoldEventTop100CompanyRanking
	{
		//対象のランキング情報があるか
		public bool rankListDisp;

		//前後ページへの遷移ボタン
		public bool nextPage;

		//個人ランキング表示
		public GoldEventCompanyRankingItem[] rankListCompanyTop;
	}

	/// <summary>
	/// Company counterpart of GoldEventNeighborUserRanking, matching
	/// _getGoldEventRankListCompanyResponseBody field for field.
	/// </summary>
	public class GoldEventNeighborCompanyRanking
	{
		//対象のランキング情報があるか
		public bool rankListDisp;

		//「自分のカンパニー」の情報を表示するか
		public bool myCompanyDataDisp;
		/// <summary>
		/// Rows around the player's company in the company ranking.
		/// </summary>
		public GoldEventCompanyRankingItem[] rankListCompany;
	}

	/// <summary>
	/// Top-page state of the event; it is returned inside _getGoldRouteListResponseBody.
	/// </summary>
	public class EventGoldRouteInfo
	{
		//ボスイラストを表示するかしないか
		public bool isBossAppear;

		//ボス画像URL
		public string bossImageUrl;

		//ボス名
		public string bossName;

		//カンストレベル
		public int bossLevel;

		//到達したレベル　イベント終了時から次のボスのデータが入る
		public int bossLevelDone;

		//ボタン下側に表示する文言
		public string buttonBelowText;

		//進捗率 開始前と終了後は全部0
		public int buttonBelowProgress;

		//進捗率の最大
		public int buttonBelowProgressMax;

		//獲得したストイックポイント
		public int eventPointUser;

		//説明ページURL
		public string urlAbout;
	}

	/// <summary>
	/// Display data for one reward slot on the top page; the operators below compare slots by
	/// content, not by reference.
	/// </summary>
	public class RewardDispInfo
	{
		/// <summary>
		/// Not compared by the == operator below.
		/// </summary>
		public string title;
		public string name;
		public string imgUrl;
		public string description;

		/// <summary>
		/// Not compared by the == operator below, so a change in received status alone does not
		/// make two instances unequal.
		/// </summary>
		public int statusReceived;
		
		/// <summary>
		/// Two instances are equal when name, imgUrl and description all match; for example, two
		/// slots with the same three strings but titles A and B compare equal.
		/// </summary>
		public static bool operator == ( RewardDispInfo l, RewardDispInfo r ) {
			// Covers the same instance and the case where both sides are null.
			if( System.Object.ReferenceEquals( l, r ) ) { return true; }
			// The casts to object make these null checks use reference comparison; calling the
			// overloaded == on RewardDispInfo here would recurse without end.
			if( ( ( object )l == null ) || ( ( object )r == null ) ) { return false; }

			// The string comparisons use string equality, so two separately built strings with the
			// same characters match.
			if( l.name != r.name ) { return false; }
			if( l.imgUrl != r.imgUrl ) { return false; }
			if( l.description != r.description ) { return false; }

			// Reached only when all three compared fields match.
			return true;
		}

		/// <summary>
		/// C# requires != to be declared together with ==; it is defined as the exact negation so
		/// the two never disagree.
		/// </summary>
		public static bool operator != ( RewardDispInfo l, RewardDispInfo r ) {
			return !( l == r );
		}
	}


	/// <summary>
	/// ボスアタック情報取得パラメータ受け渡し用クラス
	/// </summary>
	public class _getGoldRouteListRequestBody : requestBase
	{
		/// <summary>
		/// Returns the same string as the API method that sends this body.
		/// </summary>
		public string getMethodName(){ return "getGoldRouteList"; }
	}

	/// <summary>
	/// ボスアタック情報取得のレスポンス
	/// </summary>
	public class _getGoldRouteListResponseBody
	{
		//イベント全体の表示データ
		public EventGoldRouteInfo eventGoldRouteInfo;

		//報酬の一覧
		public GoldEventRewardList[] rewardBossLevelSpecialList;
		/// <summary>
		/// Like the special list above, an array of reward groups; each group has its own three
		/// reward arrays, rank and statusReceived.
		/// </summary>
		public GoldEventRewardList[] rewardBossLevelNormalList;
		public GoldEventRewardList[] rewardEvePList;

		//トップページで左上から表示する報酬アイテムの情報
		public RewardDispInfo rewardDispLeft1;
		/// <summary>
		/// Second slot from the top left; the left and right slots are separate fields, not an
		/// array.
		/// </summary>
		public RewardDispInfo rewardDispLeft2;

		//トップページで右上から表示する報酬アイテムの情報
		public RewardDispInfo rewardDispRight1;
		/// <summary>
		/// Any of these four slots may be compared with == to detect a content change between two
		/// responses.
		/// </summary>
		public RewardDispInfo rewardDispRight2;
	}

	/// <summary>
	/// ボスイベント情報レスポンスボディ
	/// </summary>
	public class GoldEventWorkInfo {
		//ボス情報
		public BossInfo bossEventInfo;
		//カットイン情報
		public Cutin[] cutin;
		//イベント互換の為データだけ残。将来的に削除
		public BossBeatInfo bossBeatInfo;
		//ログインボーナス
		public LoginInfo login_info;
		//休憩
		public Relief relief;
		//ゴールドカード
		public FeverGold feverGoldRoot;

		//ボス情報
		public class BossInfo {
			//ボスID
			public string  bossId;
			//レベル
			public int  bossLevel;
			//ボス名
			public string  bossName;
			//ボス画像URL
			public string bossImageUrl;
			//ロケーション
			public int areaId;
			//倒したか(0...未撃破, 1...こらしめ, 2...撃破)
			public int success;
			//初見かどうか
			public bool firstMeeting;
			//キャプチャ終了までの時間
			public int bossEscapeTime;
			//討伐制限数(依頼主全体)
			public int successCountCompanyMax;
			//討伐数(依頼主全体)
			public int successCountCompany;
			//討伐制限数(バスター個人)
			public int successCountUserMax;
			//討伐数(バスター個人)
			public int successCountUser;
			//ストイックポイント
			public int stlength;
			//取得可能ストイックポイント
			public int maxStlength;
			/// <summary>
			/// キャプチャ終了状態かどうか
			/// </summary>
			/// <returns></returns>
			public bool isBossMissing(){
				// An escape time of exactly 0 counts as gone; any other value, including a
				// negative one, does not.
				return bossEscapeTime == 0;
			}
			/// <summary>
			/// 討伐可能かどうか
			/// </summary>
			/// <returns></returns>
			public bool canAttackToBoss(){
				// A missing boss always makes the result false, whatever the counts are.
				if( isBossMissing() )						return false;
				// With successCountUser 2 and successCountUserMax 3 this returns false; with 3 and
				// 3, or 4 and 3, it falls through.
				if( successCountUser < successCountUserMax )		return false;
				// Reached only when bossEscapeTime is nonzero and successCountUser is at least
				// successCountUserMax.
				return true;
			}
		}
		//カットイン情報
		public class Cutin {
			//カットインの種類(1...怪力乱神攻撃, 2...投げるとちょっと取れるよ)
			public int cutinType;
			//メッセージ
			public string message;
		}
		//ボス討伐情報
		public class BossBeatInfo{
			//他ユーザがボスを討伐したかどうか
			public bool isMine;
			//ボス討伐したユーザ名
			public string userName;
			//ボス撃破レベル
			public int bossLevel;
			//ボス名
			public string bossName;
		}
		//ログインボーナス情報
		public class LoginInfo{
			//ログインボーナス現在回数
			public int count;
			//ボーナス補正率
			public int addPer;
		}
		//花火情報
		public class Relief{
			//花火における休憩を行ったかどうかのフラグ
			public bool isAlreadyRelief;
			//花火受け取っているか
			public bool isReceived;
			//会社メッセージバージョン
			public string reliefWorkMessage;
			//個人メッセージバージョン
			public string reliefMessage;
			//花火数
			public int countRelifed;
			//花火が降ってくる一覧
			public ReliefedUser[] reliefedUserList;

			//花火が降ってくる情報
			public class ReliefedUser{
				//花火クラス　FIRE_CLASS_NORMAL|FIRE_CLASS_GOLD|FIRE_CLASS_STAR
				public string classString;
				//名前
				public string name;
				//レベル
				public int level;
				//ユーザID
				public string userId;
				//画像URL
				public string thumbnailUrl;
			}
		}
		//金カード情報
		public class FeverGold{
			//フィーバーしているか
			public bool isFever;
			//カットインを行うか
			public bool isCutin;
			//フィーバー残り秒数
			public int secondRemain;
			//ゴールドカードメッセージバージョン
			public string feverGoldRootMessage;

		}
	}

	/// <summary>
	/// ボスアタック情報取得パラメータ受け渡し用クラス
	/// </summary>
	public class _getGoldEventWorkInfoRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by getGoldEventWorkInfo.
		/// </summary>
		public string getMethodName(){ return "getGoldEventWorkInfo"; }
	}
	/// <summary>
	/// ボスアタック情報取得のレスポンス
	/// </summary>
	public class _getGoldEventWorkInfoResponseBody : GoldEventWorkInfo
	{
	}

	/// <summary>
	/// ボスアタックパラメータ受け渡し用クラス
	/// </summary>
	public class _executeGoldEventBossRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by executeGoldEventBoss; the body adds no fields, so only the
		/// call itself is sent.
		/// </summary>
		public string  getMethodName(){ return "executeGoldEventBoss"; }
	}
	/// <summary>
	/// ボスアタック結果レスポンスボディ
	/// </summary>
	public class _executeGoldEventBossResponseBody {

		//報酬獲得の確認
		public bool isValid;
		//ボス倒したかどうか
		public bool isPutDown;
		//薬を使ったからの休憩を行ったかどうか
		public bool isSuccess;

		//ヴぁー！
		public string message;
		//削ったストイック
		public int damage;
		//残りストイック
		public int stlength;
		//獲得ストイックポイント
		public int getPoint;
		//報酬画像URL
		public string rewardItemImageUrl;
		//報酬メッセージ
		public string rewardItemInfo;

		//ボス情報
		public GoldEventWorkInfo.BossInfo bossEventInfo;
		//ログインボーナス
		public GoldEventWorkInfo.LoginInfo login_info;
		//カットイン情報
		public GoldEventWorkInfo.Cutin[] cutin;
		//イベント互換の為データだけ残。将来的に削除
		public GoldEventWorkInfo.BossBeatInfo bossBeatInfo;
	}

	/// <summary>
	/// 休憩パラメータ受け渡し用クラス
	/// </summary>
	public class _executeGoldEventReliefRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by executeGoldEventRelief; this body also adds no fields.
		/// </summary>
		public string  getMethodName(){ return "executeGoldEventRelief"; }
	}
	/// <summary>
	/// 休憩結果レスポンスボディ
	/// </summary>
	public class _executeGoldEventReliefResponseBody {
		/// <summary>
		/// Outcome flag; message holds the accompanying text.
		/// </summary>
		public bool result;
		public string message;
	}



	/// <summary>
	/// 花火受取
	/// </summary>
	public class _executeGoldEventRecieveRequestBody : requestBase {
		/// <summary>
		/// Returns the call name used by executeGoldEventRecieve.
		/// </summary>
		public string getMethodName() { return "executeGoldEventRecieve"; }
		/// <summary>
		/// Only request field beyond the base class; it is filled only by the caller's initializer.
		/// </summary>
		public string recieveUserId;
	}
	/// <summary>
	/// Has the same shape as the relief response: a result flag plus message text.
	/// </summary>
	public class _executeGoldEventRecieveResponseBody {
		public bool result;
		public string message;
	}




	/// <summary>
	/// 報酬一覧画面
	/// </summary>
	public class _getGoldEventPresentsRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by getGoldEventPresents.
		/// </summary>
		public string  getMethodName(){ return "getGoldEventPresents"; }
	}

	//レスポンスボディ
	public class _getGoldEventPresentsResponseBody {
		//それぞれの報酬
		public RewardElement[] rewardList;

		//ランキング　ユーザの順位(対象の要素数が0のとき、"なし"と表示する)
		public int rank;

		//メッセージ　ユーザの報酬受け取り結果
		public string message;

		//データ取得の成功可否
		public bool recieved;

		//ランキング　イベント名
		public string eventName;

		//画像のパス、報酬の名称、何かそれっぽい報酬量の文字列、どんな条件で報酬がもらえるのか
		public class RewardElement {
			/// <summary>
			/// Per the comment above, these four strings are the image path, reward name, amount
			/// text and the condition for receiving the reward.
			/// </summary>
			public string imgUrl;
			public string name;
			public string numString;
			public string notice;
		}
	}



	/// <summary>
	/// 報酬受け取り
	/// </summary>
	public class _recieveGoldEventPresentsRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by recieveGoldEventPresents; the body sends no reward
		/// selection.
		/// </summary>
		public string  getMethodName(){ return "recieveGoldEventPresents"; }
	}

	//レスポンスボディ
	public class _recieveGoldEventPresentsResponseBody {
		//成否のフラグ
		public bool result;
		//受け取りに成功した際のテキストメッセージ
		public string message;
	}





	/// <summary>
	/// 個人ランキング「全ランキングを見る」トップランキング表示画面
	/// </summary>
	public class _getGoldEventRankListUserTopRequestBody: requestBase {
		//ページ数
		public int pageNo;

		/// <summary>
		/// Returns the call name used by getGoldEventRankListUserTop; pageNo above is the only data
		/// this body adds.
		/// </summary>
		public string getMethodName(){ return "getGoldEventRankListUserTop"; }
	}

	//レスポンスボディ
	public class _getGoldEventRankListUserTopResponseBody {
		//対象の説明文
		public string rankListMessage;

		//対象のランキング情報があるか
		public bool rankListDisp;

		//ランキング表示
		public GoldEventPersonalRankingItem[] rankListUserTop;

		//前後ページへの遷移ボタン
		public bool nextPage;
	}



	/// <summary>
	/// 個人ランキング「自分の前後を見る」近傍ランキング表示画面
	/// </summary>
	public class _getGoldEventRankListUserRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by getGoldEventRankListUser; no page field, since the server
		/// picks the rows around the player.
		/// </summary>
		public string  getMethodName(){ return "getGoldEventRankListUser"; }
	}

	//レスポンスボディ
	public class _getGoldEventRankListUserResponseBody {
		//対象の説明文
		public string rankListMessage;

		//対象のランキング情報があるか
		public bool rankListDisp;

		//「自分」の情報を表示するか
		public bool myDataDisp;

		//ランキング表示
		public GoldEventPersonalRankingItem[] rankListUser;
	}


	/// <summary>
	/// カンパニーのランキング「全ランキングを見る」トップランキング表示画面
	/// </summary>
	public class _getGoldEventRankListCompanyTopRequestBody : requestBase{
		//ページ数
		public int pageNo;

		/// <summary>
		/// Returns the call name used by getGoldEventRankListCompanyTop; pageNo above is the only
		/// added data.
		/// </summary>
		public string  getMethodName(){ return "getGoldEventRankListCompanyTop"; }
	}

	//レスポンスボディ
	public class _getGoldEventRankListCompanyTopResponseBody {
		//対象のランキング情報があるか
		public bool rankListDisp;

		//ランキング表示
		public GoldEventCompanyRankingItem[] rankListCompanyTop;

		//前後ページへの遷移ボタン
		public bool nextPage;
	}



	/// <summary>
	/// カンパニーのランキング「自分の前後を見る」近傍ランキング表示画面
	/// </summary>
	public class _getGoldEventRankListCompanyRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by getGoldEventRankListCompany; no page field.
		/// </summary>
		public string  getMethodName(){ return "getGoldEventRankListCompany"; }
	}

	//レスポンスボディ
	public class _getGoldEventRankListCompanyResponseBody {
		//対象のランキング情報があるか
		public bool rankListDisp;

		//「自分のカンパニー」の情報を表示するか
		public bool myCompanyDataDisp;

		//ランキング表示
		public GoldEventCompanyRankingItem[] rankListCompany;
	}




	/// <summary>
	/// ランキング「全ランキングに戻る」ボタン押下後のTOP
	/// </summary>
	public class _getGoldEventRankListRequestBody : requestBase{
		/// <summary>
		/// Returns the call name used by getGoldEventRankList; its response class below declares no
		/// fields.
		/// </summary>
		public string  getMethodName(){ return "getGoldEventRankList"; }
	}

	//レスポンスボディ
	public class _getGoldEventRankListResponseBody {
	}
}
