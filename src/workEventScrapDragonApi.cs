/*
 * Wraps the dragon event's server calls as pairs of static methods. Each public method starts the
 * matching coroutine on the caller's MonoBehaviour. That coroutine yields on the inherited
 * getCoroutineT and hands it a delegate through which the caller fills in the typed request body.
 * Each request body class names its remote method through getMethodName, and the type argument of
 * the callback picks which response class the result arrives as. Route, home and result responses
 * all derive from ScrapDragonWorkInfo, so boss, route and battle state come back in the same shape
 * from each of them. The wrappers keep no state of their own between calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only static wrappers and nested data classes. Deriving from decopriBaseApi is what lets
/// every coroutine call getCoroutineT and lets request bodies name requestBase without qualifying
/// it.
/// </summary>
public class workEventScrapDragonApi : decopriBaseApi
{
	/// <summary>ドラゴンイベントのルート情報を取得</summary>
	public static void getScrapDragonRouteInfo(MonoBehaviour m, initRequestBody<_getScrapDragonRouteInfoRequestBody> initRequestBody, apiCallback<_getScrapDragonRouteInfoResponseBody> callback) {
		// This starts the coroutine and returns at once, so the result is only available through
		// callback. Because the coroutine runs on m, Unity stops it if m's GameObject is destroyed
		// or deactivated before it finishes.
		m.StartCoroutine(getScrapDragonRouteInfoCoroutine(m, initRequestBody, callback));
	}
	/// <summary>
	/// Callers already inside a coroutine can yield on this method instead, so they wait for the
	/// request to finish. When initRequestBody is null, the body is left with whatever values it
	/// was created with.
	/// </summary>
	public static IEnumerator getScrapDragonRouteInfoCoroutine(MonoBehaviour m, initRequestBody<_getScrapDragonRouteInfoRequestBody> initRequestBody, apiCallback<_getScrapDragonRouteInfoResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getScrapDragonRouteInfoRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	/// <summary>
	/// The server method sent here is "getDragonRouteList", not a name derived from the wrapper's
	/// name. Changing getMethodName changes which server endpoint answers.
	/// </summary>
	public class _getScrapDragonRouteInfoRequestBody : decopriBaseApi.requestBase  //
	{
		public string getMethodName() { return "getDragonRouteList"; }
	}
	/// <summary>
	/// Shared base for the route-info, home and battle-result responses. Code that reads boss or
	/// route state can therefore treat any of the three the same way.
	/// </summary>
	public class ScrapDragonWorkInfo  //どちらも取得できる情報
	{
		/// <summary>
		/// Describes the boss that is currently out. isJoin and isReliefed give the user's own
		/// standing toward it.
		/// </summary>
		public BossInfo eventDragonBossCurrent;
		/// <summary>
		/// Describes the most recent earlier boss. The meaning of its fields is carried by the
		/// integer codes in resultFlag.
		/// </summary>
		public BossPrevious eventDragonBossPrevious;
		public ScrapDragonRouteInfo eventDragonRouteInfo;
		/// <summary>
		/// Records who beat the boss and at what level. Its result uses the same enum as the
		/// battle-result response.
		/// </summary>
		public BossBeatInfo bossBeatInfo;

		public class ScrapDragonRouteInfo
		{
			public int eventPointUser;
			public int dokonjyo;
			public int dokonjyoMax;
			public int eventItemCount;
			public int areaId;
			public string urlAbout;     //ルートイベントの仕組みがわかる画面のURL
		}
		public class BossInfo        //ボスに関する情報
		{
			public bool isMine;
			public int appearId;        //ボスID イベントごとにボスの出現情報IDで連番
			public string bossImageUrl;  //ボスイメージのURL 画像は10タイプ
			public string bossName;         //ボスの種別名 「neko」「sai」「ganbase」「tama」
			public int bossLevel;       //ボスのレベル
			/// <summary>
			/// Counts down in seconds, so a boss shown with 3600 has one hour left.
			/// </summary>
			public int remainSecond;        //出現してから残りの秒 24hから計算する
			public int userCount;           //ボス撃破に向かうユーザーの人数
			public string discoveryUserName;  //見つけたユーザー名
			public bool isJoin;               //参加中判定
			public bool isReliefed;             //救出済判定
			public bool firstMeeting;         //初見判定(セリフ吹き出し用)
		}
		public class BossPrevious	//ボスを撃破した情報
		{
			public int appearId;		//直近のボスのID
			public int resultFlag;		//対戦結果 0：ログインなし 1：撃破済み 2：残り時間以内に参加しなかったので撃破できなかった
		  //ユーザーが参加・撃破を行ったボスのレベル 0：何もしていない
			public int bossLevel;
		}
		public class BossBeatInfo	//ボスを撃破した情報
		{
			/// <summary>
			/// Typed as ScrapDragonResult, which also defines Giveup = 3 besides the two values
			/// listed here. A value that is never set reads as 0, which matches no named member.
			/// </summary>
			public ScrapDragonResult result;     //対戦結果 1：勝った 2：負けた
			public bool isMine;         //勝利したユーザーが自分か
			public string userId;       //勝利したユーザーのIdです。
			public string userName;     //勝利したユーザーの名前
			public int bossLevel;       //ボスのレベル
			public string bossName;         //ボスの種別名 「neko」「sai」「ganbase」「tama」
		}
	}
	/// <summary>
	/// Extends the shared work info with reward tables for the route screen. It has three fixed
	/// boss-crushing reward slots, a list of point rewards, and four single rewards split into left
	/// and right display positions.
	/// </summary>
	public class _getScrapDragonRouteInfoResponseBody : ScrapDragonWorkInfo 
	{
		public RewardBossCrushing rewardBossCrushing1;
		public RewardBossCrushing rewardBossCrushing2;
		public RewardBossCrushing rewardBossCrushing3;
		public RewardEvePElement[] rewardEvePList;
		public Reward rewardDispLeft1;
		public Reward rewardDispLeft2;
		public Reward rewardDispRight1;
		public Reward rewardDispRight2;

		public class RewardListElement
		{
			public int type;
			public string name;                   //報酬名
			public string thumbnailUrl;           //報酬画像URL
			public int count;                     //報酬量
			public string per;                    //確率
		}
		public class RewardElement
		{
			public string rank;               //ランキング順位
			public string randomThumbnailUrl;  //ランダム報酬のサムネイル画像
			/// <summary>
			/// The three reward lists are separate arrays, so each one must be checked for null or
			/// empty on its own.
			/// </summary>
			public RewardListElement[] reward1List;           //報酬情報が格納された配列
			public RewardListElement[] reward2List;           //報酬情報が格納された配列
			public RewardListElement[] reward3List;           //報酬情報が格納された配列
			/// <summary>
			/// Here the received flag is a bool. RewardEvePElement and Reward use an int with three
			/// states instead.
			/// </summary>
			public bool statusReceived;    //true=受領済み false=未受領
		}
		public class RewardBossCrushing  //上記の情報を統合した報酬情報
		{
			public string rewardName;         //報酬名
			public RewardElement[] rewardTargetList;   //報酬情報が格納された配列
		}
		public class RewardEvePElement
		{
			public string rank;               //ランキング順位
			/// <summary>
			/// number counts how many sets the three reward lists hold. If number is 2, each list
			/// is read as two sets.
			/// </summary>
			public int number;                 //報酬がセットになっている数（rewardList1~3の配列が何セットあるか）
			public int statusReceived;          //報酬受け取り状況の取得  0：未受領　1：ログイン報酬のみ受け取り済み 2：ログイン報酬とランキング報酬受け取り済み
			public RewardListElement[] reward1List;           //報酬情報が格納された配列
			public RewardListElement[] reward2List;           //報酬情報が格納された配列
			public RewardListElement[] reward3List;           //報酬情報が格納された配列
		}
		public class Reward
		{
			public string title;              //報酬名
			public string name;               //報酬名全部
			public int amount;                //報酬量
			public string imgUrl;             //報酬画像URL
			public string description;        //日本語表記
			public int statusReceived;        //受領判定 0：未受領 1：ログイン報酬のみ受領済 2：ログイン報酬とボス報酬受領済
		}
	}//0124呼び出し 起動時
	#region イベントアプリ0124参考
	// イベント専用アプリ(ホーム画面)
	public static void getDragonEventWorkInfo(MonoBehaviour m, initRequestBody<_getDragonEventWorkInfoRequestBody> initRequestBody, apiCallback<_getDragonEventWorkInfoResponseBody> callback) {
		// Like the other wrappers, this starts the coroutine on m and returns, and the result
		// comes back through callback.
		m.StartCoroutine(getDragonEventWorkInfoCoroutine(m, initRequestBody, callback));
	}
	/// <summary>
	/// Unlike every other wrapper in this class, which passes true, this one passes false as the
	/// sixth argument to getCoroutineT. Every other argument is the same as theirs.
	/// </summary>
	public static IEnumerator getDragonEventWorkInfoCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventWorkInfoRequestBody> initRequestBody, apiCallback<_getDragonEventWorkInfoResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventWorkInfoRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, false, false));
	}
	public class _getDragonEventWorkInfoRequestBody : decopriBaseApi.requestBase
	{
		public string getMethodName() { return "getDragonEventWorkInfo"; }
	}
	/// <summary>
	/// Adds only loginInfo to the shared work info. Both of its values are computed from the login
	/// counts of the user's company.
	/// </summary>
	public class _getDragonEventWorkInfoResponseBody : ScrapDragonWorkInfo
	{
		public LoginInfo loginInfo;
		public class LoginInfo
		{
			public int count;//ユーザーが所属する会社のログイン人数から算出した%値
			public int addPer;//ユーザーが所属する会社のログイン人数が現在イベントに参加しているユーザーが所属する会社の平均ログイン人数UPを超えた場合のブースト倍率
		}
	}
	#endregion
	#region 明示フローの追加
	// 結果画面
	public static void getScrapDragonResult(MonoBehaviour m, initRequestBody<_getScrapDragonResultRequestBody> initRequestBody, apiCallback<_getScrapDragonResultResponseBody> callback) {
		// Starts the coroutine that asks "getDragonBattleResult" for the outcome screen's data.
		m.StartCoroutine(getScrapDragonResultCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getScrapDragonResultCoroutine(MonoBehaviour m, initRequestBody<_getScrapDragonResultRequestBody> initRequestBody, apiCallback<_getScrapDragonResultResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getScrapDragonResultRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	/// <summary>
	/// Values start at 1, so default(ScrapDragonResult) is 0. A missing or unset result therefore
	/// compares unequal to Win, Lose and Giveup alike.
	/// </summary>
	public enum ScrapDragonResult
	{
		Win = 1,
		Lose = 2,
		Giveup = 3,
	}
	public class _getScrapDragonResultRequestBody : decopriBaseApi.requestBase
	{
		public string getMethodName() { return "getDragonBattleResult"; }
	}
	/// <summary>
	/// Because it inherits ScrapDragonWorkInfo, this class holds its own bossName and bossLevel
	/// next to the copies inside bossBeatInfo and eventDragonBossCurrent. Code reading them must
	/// pick which ones it means.
	/// </summary>
	public class _getScrapDragonResultResponseBody : ScrapDragonWorkInfo
	{
		public ScrapDragonResult result;    //結果
		public string companyName;      //ユーザーのログイン会社名
		public string bossName;         //ガンばせの名前「ガンばせ２号」
		public string bossDiscoverdTime;    //「12時55分」のような文字列
		public int bossLevel;           //撃破したガンばせのレベル
		public string bossImgUrl;       //背景の画像
		public string bossSerif;        //「わたし上から３番目なの。」
		public int eventPoints;         //獲得評価点数（ハイスコア）
		public int playersCount;        //撃破に参加した人数
		/// <summary>
		/// There is one entry for each participant who drew a random reward, and each entry carries
		/// its own rewards array.
		/// </summary>
		public PersonalReward[] personalRewards;    //撃破に参加したユーザーがランダムで獲得した報酬
		/// <summary>
		/// These rewards are fixed for every participant. participations lists the participants as
		/// strings.
		/// </summary>
		public ParticipationReward participationReward; //参加したユーザーが確定で獲得できる報酬
		public string rwardNotice;
		public class RewardItem
		{
			public string rewardItemName;
			public int rewardItemAmount;
			public string rewardItemImgUrl;
		}

		public class PersonalReward
		{
			public string rewardTitle;
			public string userName;
			public string truckImageUrl; //画像url
			public string avatarImageUrl; //画像url
			public RewardItem[] rewards;
		}
		public class ParticipationReward
		{
			public string [] participations;
			public RewardItem[] rewards;
		}
	}
	#endregion
	#region イベントランキング系
	/// <summary>
	/// The four ranking wrappers that follow share one pattern. Each starts a coroutine whose name
	/// begins with getget, so callers that yield on a coroutine directly must use those exact
	/// names.
	/// </summary>
	public static void getDragonEventRankListUserTop(MonoBehaviour m, initRequestBody<_getDragonEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getDragonEventRankListUserTopResponseBody> callback) {
		m.StartCoroutine(getgetDragonEventRankListUserTopCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getgetDragonEventRankListUserTopCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventRankListUserTopRequestBody> initRequestBody, apiCallback<_getDragonEventRankListUserTopResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventRankListUserTopRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	public static void getDragonEventRankListUser(MonoBehaviour m, initRequestBody<_getDragonEventRankListUserRequestBody> initRequestBody, apiCallback<_getDragonEventRankListUserResponseBody> callback) {
		m.StartCoroutine(getgetDragonEventRankListUserCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getgetDragonEventRankListUserCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventRankListUserRequestBody> initRequestBody, apiCallback<_getDragonEventRankListUserResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventRankListUserRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	public static void getDragonEventRankListCompanyTop(MonoBehaviour m, initRequestBody<_getDragonEventRankListCompanyTopRequestBody> initRequestBody, apiCallback<_getDragonEventRankListCompanyTopResponseBody> callback) {
		m.StartCoroutine(getgetDragonEventRankListCompanyTopCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getgetDragonEventRankListCompanyTopCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventRankListCompanyTopRequestBody> initRequestBody, apiCallback<_getDragonEventRankListCompanyTopResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventRankListCompanyTopRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	public static void getDragonEventRankListCompany(MonoBehaviour m, initRequestBody<_getDragonEventRankListCompanyRequestBody> initRequestBody, apiCallback<_getDragonEventRankListCompanyResponseBody> callback) {
		m.StartCoroutine(getgetDragonEventRankListCompanyCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getgetDragonEventRankListCompanyCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventRankListCompanyRequestBody> initRequestBody, apiCallback<_getDragonEventRankListCompanyResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventRankListCompanyRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	/// <summary>
	/// Row type shared by both personal ranking responses. myUser marks the row that belongs to the
	/// current user.
	/// </summary>
	public class GhostEventPersonalRankingItem
	{
		public string userId;
		public int totalPoint; //合計評価点数
		public int totalPointRanking; //対象の合計評価点数に対しての順位
		public string name; //ユーザー名前
		public int level; //ユーザーレベル
		public string avatarImageUrl;
		public string truckImageUrl;
		public bool myUser; //対象のユーザーが自分の場合:true
	}
	/// <summary>
	/// Row type shared by both company ranking responses. Each row carries the company's ranking
	/// data plus the representative user's id, name and images.
	/// </summary>
	public class GhostEventCompanyRankingItem
	{
		public int companyId; //会社ID
		public int totalPoint; //合計評価点数
		public int totalPointRanking; //対象の合計評価点数に対しての順位
		public string prUserId;   //社長ID
		public string prName;         //社長名           
		public string companyName;      //会社名
		public string avatarImageUrl;         //社長のアバター
		public string truckImageUrl;         //トラック
		public bool myCompany; //対象のユーザーが自分の場合:true
	}
	public class _getDragonEventRankListUserTopRequestBody : decopriBaseApi.requestBase
	{
		/// <summary>
		/// Set through initRequestBody. It stays 0 when the initializer is null or leaves it
		/// untouched.
		/// </summary>
		public int pageNo;
		public string getMethodName() { return "getDragonEventRankListUserTop"; }
	}
	public class _getDragonEventRankListUserTopResponseBody
	{
		public string rankListMessage; //ランキングメッセージ
		public bool rankListDisp; //ランキング表示(png/jpg) true:表示する
		public GhostEventPersonalRankingItem[] rankListUserTop;
		/// <summary>
		/// This is the only paging signal the top list returns. The caller decides whether to
		/// request the next pageNo.
		/// </summary>
		public bool nextPage;
	}
	/// <summary>
	/// Unlike the top variant, this body has no pageNo, so the remote method name is the only thing
	/// it adds.
	/// </summary>
	public class _getDragonEventRankListUserRequestBody : decopriBaseApi.requestBase
	{
		public string getMethodName() { return "getDragonEventRankListUser"; }
	}
	public class _getDragonEventRankListUserResponseBody
	{
		public string rankListMessage;//				[type == 0]ランキングメッセージ
		public bool rankListDisp;//		真偽値			[type == 0]ランキング表示(png/jpg) 1:表示する 0:表示しない
		public bool myDataDisp;//			真偽値			[type == 0]自身の情報表示表示   	1:表示する 0:表示しない
		public GhostEventPersonalRankingItem[] rankListUser;//
	}
	public class _getDragonEventRankListCompanyTopRequestBody : decopriBaseApi.requestBase
	{
		/// <summary>
		/// Works the same way as pageNo in the personal top request. It defaults to 0 unless the
		/// initializer sets it.
		/// </summary>
		public int pageNo;
		public string getMethodName() { return "getDragonEventRankListCompanyTop"; }
	}
	public class _getDragonEventRankListCompanyTopResponseBody
	{
		public bool rankListDisp; //ランキング表示(png/jpg) true:表示する
		public GhostEventCompanyRankingItem[] rankListCompanyTop;
		public bool nextPage;
	}
	public class _getDragonEventRankListCompanyRequestBody : decopriBaseApi.requestBase
	{
		public string getMethodName() { return "getDragonEventRankListCompany"; }
	}
	public class _getDragonEventRankListCompanyResponseBody
	{
		public bool rankListDisp; //ランキング表示(png/jpg) true:表示する
		public bool myCompanyDataDisp;//自身の会社情報表示表示
		public GhostEventCompanyRankingItem[] rankListCompany;//
	}
	#endregion
	#region ドラゴンボス登場時のボス情報
	/// <summary>
	/// Asks the server to enter the user into a boss battle through "setUserToDragonBattle".
	/// </summary>
	public static void setUserToDragonBattle(MonoBehaviour m, initRequestBody<_setUserToDragonBattleRequestBody> initRequestBody, apiCallback<_setUserToDragonBattleResponseBody> callback) {
		m.StartCoroutine(setUserToDragonBattleCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator setUserToDragonBattleCoroutine(MonoBehaviour m, initRequestBody<_setUserToDragonBattleRequestBody> initRequestBody, apiCallback<_setUserToDragonBattleResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_setUserToDragonBattleRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	public class _setUserToDragonBattleRequestBody : decopriBaseApi.requestBase
	{
		/// <summary>
		/// This is the only field the caller fills in to pick which boss appearance to join. It is
		/// 0 unless initRequestBody sets it.
		/// </summary>
		public int appearId;
		public string getMethodName() { return "setUserToDragonBattle"; }
	}
	/// <summary>
	/// This class has no fields, so the typed response carries no event-specific data back to the
	/// callback.
	/// </summary>
	public class _setUserToDragonBattleResponseBody
	{	//返ってくるのはステータス情報だけ
	}
	#endregion
	#region 評価点プレゼント情報
	/// <summary>
	/// The following pair first fetches the point-reward present and then claims it. Each call uses
	/// its own request and response types.
	/// </summary>
	public static void getDragonEventPresents(MonoBehaviour m, initRequestBody<_getDragonEventPresentsRequestBody> initRequestBody, apiCallback<_getDragonEventPresentsResponseBody> callback) {
		m.StartCoroutine(getDragonEventPresentsCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getDragonEventPresentsCoroutine(MonoBehaviour m, initRequestBody<_getDragonEventPresentsRequestBody> initRequestBody, apiCallback<_getDragonEventPresentsResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_getDragonEventPresentsRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	public static void recieveDragonEventPresents(MonoBehaviour m, initRequestBody<_recieveDragonEventPresentsRequestBody> initRequestBody, apiCallback<_recieveDragonEventPresentsResponseBody> callback) {
		m.StartCoroutine(getrecieveDragonEventPresentsCoroutine(m, initRequestBody, callback));
	}
	public static IEnumerator getrecieveDragonEventPresentsCoroutine(MonoBehaviour m, initRequestBody<_recieveDragonEventPresentsRequestBody> initRequestBody, apiCallback<_recieveDragonEventPresentsResponseBody> callback)
	{
		// リクエスト作成
		yield return m.StartCoroutine(getCoroutineT(m, callback, delegate (requestBaseStruct<_recieveDragonEventPresentsRequestBody> request)
		{
			// bodyを設定
			if (initRequestBody != null) initRequestBody(request._params.body);
		}, null, 0f, true, false));
	}
	/// <summary>
	/// requestBase resolves without qualification because this class derives from decopriBaseApi.
	/// </summary>
	public class _getDragonEventPresentsRequestBody : requestBase
	{
		public string getMethodName() { return "getDragonEventPresents"; }
	}
	public class _getDragonEventPresentsResponseBody
	{
		public bool recieved;        //受領済み判定
		public string message;       //「プレゼントはすでに受け取り済みです」
		public string eventName;		//「getMoreクリスマス2019」
		public int rank;    //プレゼントランキング値
		/// <summary>
		/// The element type is borrowed from workEventApi's gold-event response. A change to that
		/// type also changes how this list is shaped.
		/// </summary>
		public workEventApi._getGoldEventPresentsResponseBody.RewardElement[] rewardList; //獲得アイテムリスト
	}

	public class _recieveDragonEventPresentsRequestBody : requestBase
	{
		public string getMethodName() { return "recieveDragonEventPresents"; }
	}
	/// <summary>
	/// result is the only outcome flag in this response. message holds text for display.
	/// </summary>
	public class _recieveDragonEventPresentsResponseBody
	{
		public bool result; // 処理成否　true：成功 false：失敗
		public string message;  //「プレゼント受領済みです」「プレゼントを受け取りました」
	}
	#endregion
}
