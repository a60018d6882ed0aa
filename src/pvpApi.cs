/*
 * Wraps the server's PvP calls as static methods on pvpApi, each paired with request and response
 * body classes. Every public entry point takes a MonoBehaviour and a callback, starts a coroutine
 * on that MonoBehaviour and returns at once. The coroutine builds a requestBaseStruct around the
 * call's request body, copies any arguments into req._params.body, and then waits on the inherited
 * generic getCoroutine, which is handed the callback. Several nested types, such as TitleData,
 * RewardData, statusData, pvpHistoryUser, the battle user classes and titleDialogInfo, are shared
 * by more than one response. pvpApi itself declares no fields, so its calls share no state inside
 * this class.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Pvpについて取得するゲームAPI処理 
public class pvpApi : decopriBaseApi
{
	#region メソッド
	#region getPvpTopInfo 構造体
	/// <summary>
	/// Request body with no parameters. getMethodName is the requestBase member through which each
	/// body gives its call name, and every request class below repeats this shape.
	/// </summary>
	public class _getPvpTopInfoRequestBody : requestBase {
		public string getMethodName() { return "getPvpTopInfo"; }
		public _getPvpTopInfoRequestBody()
		{
		}
	}

	/// <summary>
	/// Rank entry used in two places: as pvpRankData in the top-info response and as each element
	/// of datas in the title list response.
	/// </summary>
	public class TitleData
	{
		public string description;
		public int pvpRankId;
	}

	/// <summary>
	/// Event block of the top-info response, found under normalEventInfo next to eventType. It
	/// holds overall rank and points plus a daily set of the same, and each rank has a matching
	/// rankBefore field.
	/// </summary>
	public class NormalEventInfo
	{
		public string topBannerImageUrl;
		public string ruleUrl;
		public string userName;
		public int eventPoint;
		public int rank;
		public int rankBefore;
		public int dailyEventPoint;
		public int dailyRank;
		public int dailyRankBefore;
		public string buttonImageUrl;
	}

	/// <summary>
	/// partsInfoList and avatarPartsInfoList have the same types as the fields in
	/// pvpBattleUserMyself and pvpBattleUserOpponent, so code that draws a user's parts can take
	/// either source.
	/// </summary>
	public class _getPvpTopInfoResponseBody {
		public TitleData pvpRankData; // ランク情報
		public string pvpRankCondition; // 達成条件
		public int pvpTicket; // チケット枚数
		public int freePvp;
		public int pvpGuts; // ガッツ（残り）
		public int pvpGutsMax; // ガッツ（最大値）
		public int totalPvpExp; // 累計経験値（最大値）
		public int totalPvpTrans; // 累計バトルパワー
		public int winCount; // 勝利数
		public int loseCount; // 敗北数
		public int continueWinCount; // 連勝数
		public int attackWinCount; // 攻撃時勝利数
		public int attackLoseCount; // 攻撃時敗北数
		public int gurdWinCount; // 防御時勝利数
		public int gurdLoseCount; // 防御時敗北数
		public bool isExistPvp; // 対戦相手存在フラグ 
		public bool isJoinPvp; // 入門済みフラグ 
		public bool isExpBonus; // 経験値1.5倍チケット使用済みフラグ
		public string vsUserName; // 対戦相手の名前
		public int appearId;		// 対戦の appearId
		public titleDialogInfo dialogInfoRankUpOrDown;	// 階級 UP or DOWN演出用
		public PartsInfoList partsInfoList;		// パーツ情報リスト
		public AvatarPartsInfoList avatarPartsInfoList;     // アバターパーツ情報リスト
		public string eventType;		//イベント種別
		public NormalEventInfo normalEventInfo;		//PvPイベント情報
	}

	/// <summary>
	/// Returns as soon as the coroutine has started, so the caller gets the result only through
	/// callback. Because the coroutine runs on m, deactivating or destroying m's GameObject stops
	/// it, and callback may then never run.
	/// </summary>
	public static void getPvpTopInfo(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpTopInfoResponseBody>> callback) {
		m.StartCoroutine(getPvpTopInfoCoroutine(m, callback));
	}

	/// <summary>
	/// Starting the inner coroutine through m and yielding on it keeps this wrapper alive until the
	/// request coroutine finishes. Nothing runs after the yield.
	/// </summary>
	static IEnumerator getPvpTopInfoCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpTopInfoResponseBody>> callback) {
		requestBaseStruct<_getPvpTopInfoRequestBody> req = new requestBaseStruct<_getPvpTopInfoRequestBody>();
		// The explicit type arguments make the compiler pick the inherited generic getCoroutine
		// and none of the non-generic private getCoroutine overloads in this class.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpTopInfoRequestBody>, responseBaseStruct<_getPvpTopInfoResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	
	#region getTitleList　構造体
	/// <summary>
	/// Same parameterless shape as the top-info request. Only the call name differs.
	/// </summary>
	public class _getPvpTitleListRequestBody : requestBase
	{
		public string getMethodName() { return "getPvpTitleList"; }
		public _getPvpTitleListRequestBody()
		{
		}
	}

	public class _getPvpTitleListResponseBody
	{
		public string bannerImageUrl;    	// バナー画像のURL
		public string description;        	// 説明文
		public List<TitleData> datas;      	// タイトル一覧情報
	}

	/// <summary>
	/// Returns at once, like every other entry point here. The title list arrives later through
	/// callback.
	/// </summary>
	public static void getPvpTitleList(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpTitleListResponseBody>> callback)
	{
		// getCoroutine(m, callback) resolves by the callback's response type to the private
		// overload below. Several calls reuse that method name and differ only in this type.
		m.StartCoroutine(getCoroutine(m, callback));
	}

	/// <summary>
	/// Each private getCoroutine overload needs a parameter list no other overload has. A new call
	/// that reuses this name with an Action type already in use would fail to compile.
	/// </summary>
	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpTitleListResponseBody>> callback)
	{
		requestBaseStruct<_getPvpTitleListRequestBody> req = new requestBaseStruct<_getPvpTitleListRequestBody>();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpTitleListRequestBody>, responseBaseStruct<_getPvpTitleListResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion

	#region getPvpRewardList 構造体
	public class _getPvpRewardListRequestBody : requestBase
	{
		public string getMethodName() { return "getPvpRewardList"; }
		public _getPvpRewardListRequestBody()
		{
		}
	}


	/// <summary>
	/// Reward tier used both as a single next reward (nextRewardData, nextVictoryRewardData) and as
	/// the elements of rewardList and victoryRewardList. items holds the tier's item rows.
	/// </summary>
	public class RewardData
	{
		public string titleName;		// 称号名
		public bool isReceived;		// 獲得済みか
		public List<RewardItemData> items;
	}

	public class RewardItemData
	{
		public string itemName;		//	 アイテム名
		public string itemImageUrl;	// 	画像URL
		public int number;			// 	アイテム数
	}

	/// <summary>
	/// The name spells 'list' and 'body' in lower case, unlike the request class, so code that
	/// refers to this type must use that exact spelling.
	/// </summary>
	public class _getPvpRewardlistResponsebody
	{
		public string bannerImageUrl;	//  バナー画像URL
		public RewardData nextRewardData;		// PVP勝利数特典
		public RewardData nextVictoryRewardData;		// PVP勝利称号特典
		public List<RewardData> rewardList;
		public List<RewardData> victoryRewardList;
	}

	public static void getPvpRewardList(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpRewardlistResponsebody>> callback)
	{
		// Calls the overload whose callback takes _getPvpRewardlistResponsebody, the reward-list
		// version of getCoroutine.
		m.StartCoroutine(getCoroutine(m, callback));
	}

	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpRewardlistResponsebody>> callback)
	{
		requestBaseStruct<_getPvpRewardListRequestBody> req = new requestBaseStruct<_getPvpRewardListRequestBody>();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpRewardListRequestBody>, responseBaseStruct<_getPvpRewardlistResponsebody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion

	#region getBattlePower  構造体
	/// <summary>
	/// The region and class are named BattlePower, but the call name returned is getPvpTrans, the
	/// same as the public method below.
	/// </summary>
	public class _getBattlePowerRequestBody : requestBase
	{
		public string getMethodName() { return "getPvpTrans"; }
		public _getBattlePowerRequestBody()
		{
		}
	}



	/// <summary>
	/// Four stat values reused for both avatarStatusData and truckStatusData in the battle power
	/// response.
	/// </summary>
	public class statusData
	{
		public int attack; //	   通常戦闘力
		public int defense;    //     通常防御力
		public int hissatsuAttack; //   必殺戦闘力
		public int hissatsuDefense; //  必殺防御力
	}

	public class _getBattlePowerResponsebody
	{
		public int totalPvpTrans;    	// 合計バトルパワー
		public statusData avatarStatusData; // アバター詳細パネル画面情報
		public statusData truckStatusData;  // 愛車詳細パネル画面情報
		public string notice;       	// 備考
	}

	/// <summary>
	/// The public name is getPvpTrans, while its request and response types use the BattlePower
	/// name.
	/// </summary>
	public static void getPvpTrans(MonoBehaviour m, Action<error, responseBaseStruct<_getBattlePowerResponsebody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}

	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getBattlePowerResponsebody>> callback)
	{
		requestBaseStruct<_getBattlePowerRequestBody> req = new requestBaseStruct<_getBattlePowerRequestBody>();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getBattlePowerRequestBody>, responseBaseStruct<_getBattlePowerResponsebody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion


	#region getEquipedSkillList 構造体
	/// <summary>
	/// Parameterless request. The response holds the user's two skill lists.
	/// </summary>
	public class _getEquipedSkillListRequestBody : requestBase
	{
		public string getMethodName() { return "getEquipedSkillList"; }
		public _getEquipedSkillListRequestBody()
		{
		}
	}

	/// <summary>
	/// Both lists hold pvpBattleUserSkill, declared further down in the getPvpBattleInfo region. C#
	/// allows a nested class to refer to one declared later in the same class.
	/// </summary>
	public class _getEquipedSkillListResponseBody
	{
		public List<pvpBattleUserSkill> frontSkillList;		// ユーザーのフロントスキルリスト
		public List<pvpBattleUserSkill> supportSkillList;	//  ユーザーのアシストスキルリスト
	}

	public static void getEquipedSkillList(MonoBehaviour m, Action<error, responseBaseStruct<_getEquipedSkillListResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}

	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getEquipedSkillListResponseBody>> callback)
	{
		requestBaseStruct<_getEquipedSkillListRequestBody> req = new requestBaseStruct<_getEquipedSkillListRequestBody>();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getEquipedSkillListRequestBody>, responseBaseStruct<_getEquipedSkillListResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region confPvpBattle 構造体
	public class _confPvpBattleRequestBody : requestBase
	{
		/// <summary>
		/// Taken from confPvpBattle's argument. Fields with the same name come back in the top-info
		/// response, the addPvpBattle response and pvpHistoryUser rows.
		/// </summary>
		public int appearId;
		public string getMethodName() { return "confPvpBattle"; }
		public _confPvpBattleRequestBody()
		{
		}
	}

	public class _confPvpBattleResponseBody { 
		public bool status; //success = true, fail = false　結果 
	}
	
	/// <summary>
	/// The int appearId sits between m and callback. The private overload it calls is told apart
	/// from the others by that extra int as well as by its callback type.
	/// </summary>
	public static void confPvpBattle(MonoBehaviour m, int appearId, Action<error, responseBaseStruct<_confPvpBattleResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, appearId, callback));
	}

	static IEnumerator getCoroutine(MonoBehaviour m, int appearId, Action<error, responseBaseStruct<_confPvpBattleResponseBody>> callback)
	{
		requestBaseStruct<_confPvpBattleRequestBody> req = new requestBaseStruct<_confPvpBattleRequestBody>();
		// Set before getCoroutine is built, so the value is already in req when req is handed
		// over.
		req._params.body.appearId = appearId;
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_confPvpBattleRequestBody>, responseBaseStruct<_confPvpBattleResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region getPvpList 構造体
	/// <summary>
	/// Parameterless request that returns the opponent list, the history list and the ticket counts
	/// together.
	/// </summary>
	public class _getPvpListRequestBody : requestBase { //@"pvpRnkPageView.txt トーク画面一覧医表示（バトル）"
		public string getMethodName() { return "getPvpList"; }
		public _getPvpListRequestBody() {
		}
	}

	public class pvpUnresulted
	{
		public int appearId; // 現在挑戦中の appearId 現在挑戦中じゃない場合は 0
	}

	/// <summary>
	/// buttonType is an int code, and buttonMessage is the text paired with it for this row.
	/// </summary>
	public class pvpUser { // @"pvpRnkPageView.txt トーク画面一覧医表示（バトル）"
		public string user_id;         	 //	バトル相手のユーザーID
		public string userName;       	 //	バトル相手のユーザー名
		public string avatarImageUrl;  	 //	  バトル相手のアバター画像URL
		public string truckImageUrl;   	 //	  バトル相手のトラック画像URL
		public int level;         		 //  バトル相手のプレイヤーレベル
		public string companyName;    	 // バトル相手が所属している企業名
		public int totalPvpTrans;  		 // バトル相手の表示用バトルパワー
		public int buttonType;      	 //  バトルボタンの押せる行為の種類　0 表示しない 1 挑戦状を叩きつける  2 挑戦状の返事を聞く 3 リザルトを確認する
		public string buttonMessage; 	 // ボタンを押した時にこの文章がダイアログに出る
		public int winPoint;         	 // 貰えるポイント
		public int eventPoint;         	 // 取得したイベントポイント（NULLの場合は0扱い）
	}

	/// <summary>
	/// Repeats every pvpUser field and adds resultType, appearId, vs_user_id and isExistResult. It
	/// does not inherit from pvpUser, so a field added to one class is not added to the other. It
	/// is also the type of battleExist.
	/// </summary>
	public class pvpHistoryUser { // @"pvpRnkPageView.txt トーク画面一覧証明（履歴）"
		public string user_id;         	// バトル相手のユーザーID        
		public string userName;        	// バトル相手のユーザー名        
		public string avatarImageUrl;      // バトル相手のアバター画像URL   
		public string truckImageUrl;    //バトル相手のトラック画像URL   
		public int level;          //バトル相手のプレイヤーレベル 
		public string companyName;     	//バトル相手が所属している企業名 
		public int totalPvpTrans;   // バトル相手の表示用バトルパワー 
		public int buttonType;       // バトルボタンの押せる行為の種類　0 表示しない 1 挑戦状を叩きつける  2 挑戦状の返事を聞く 3 リザルトを確認する  
		public string buttonMessage;    //ボタンを押した時にこの文章がダイアログに出る  
		public string resultType; //'uwin','ulose','vwin','vlose'  'uwin'：自分が勝利　'ulose'：自分が敗北  'vwin'：相手が敗北　'vlose'：相手が勝利。勝敗が決まってない場合・勝敗データがおかしい場合は、このprpertyを送らない。 
		public int winPoint;         // 貰えるポイント
		public int eventPoint;         // 取得したイベントポイント（NULLの場合は0扱い）
		public int appearId;       // この appearId で リザルトを取得する
		public string vs_user_id;       // この vs_user_id と vs_user_name は送らない場合が有り、その場合 リザルトを表示することは出来ない
		public bool isExistResult;     //  リザルトが有る場合は true
	}
	
	/// <summary>
	/// battleExist is a single pvpHistoryUser, while pvpHistoryUserList holds many.
	/// battleUnresulted carries an appearId whose value is 0 when nothing is in progress.
	/// </summary>
	public class _getPvpListResponseBody {
		public int pvpTicket;       // 挑戦状チケットの枚数 
		public int freePvp;      // 挑戦状無料2回、5回挑戦者用 
		public pvpHistoryUser battleExist;  // v2.036以降変更 対戦相手一覧を取得した時の対戦相手がいた場合このパラメタが空で 無ければ setBattlePvpResult が完了するまでは 「対戦に挑む」ボタンを押せなくする。 setBattlePvpResult 完了後 この情報を作り直しPvp一覧を再読込し さらに 対戦相手一覧を取得しダイアログを消してトラックスタート画面を表示する 
		public pvpUnresulted battleUnresulted;      // 現在挑戦中の appearId と プレイヤー自身の visible の情報を返す。ボタン制御の為 
		public List<pvpUser> pvpUserList;       // 対戦相手のユーザーリスト 
		public List<pvpHistoryUser> pvpHistoryUserList; // 対戦相手の履歴リスト 
	}

	public static void getPvpList(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpListResponseBody>> callback)
	{
		m.StartCoroutine(getPvpListCoroutine(m, callback));
	}

	/// <summary>
	/// Public, unlike most coroutines here. A caller already running a coroutine can yield on it
	/// and go on only after the list request has finished, which the fire-and-forget getPvpList
	/// does not allow.
	/// </summary>
	public static IEnumerator getPvpListCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpListResponseBody>> callback)
	{
		requestBaseStruct<_getPvpListRequestBody> req = new requestBaseStruct<_getPvpListRequestBody> ();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpListRequestBody>, responseBaseStruct<_getPvpListResponseBody> > (req, callback);
		yield return m.StartCoroutine (coroutine);
	}
	#endregion
	#region preAddPvpBattle 構造体
	/// <summary>
	/// Carries the opponent's user id as a string. The same field and type appear in the
	/// addPvpBattle request.
	/// </summary>
	public class _preAddPvpBattleRequestBody : requestBase { //@"pvpAfterListPageView.txt 挑戦ボタン押下（事前確認）"
		public string userId; //相手のユーザID
		public string getMethodName() { return "preAddPvpBattle"; }
		public _preAddPvpBattleRequestBody() {
		}
	}

	/// <summary>
	/// Challenger block of the pre-check response: a name, an avatar image URL and a line of
	/// dialogue.
	/// </summary>
	public class PvpChallengerInfo
	{
		public string name;	//ユーザ名
		public string imgUrl;	// アバター画像URL
		public string serif;	// セリフ
	}

	/// <summary>
	/// Uses the same pvpBattleUserMyself and pvpBattleUserOpponent classes as the getPvpBattleInfo
	/// response, so the pre-check and the battle info return user and rival in the same shape.
	/// </summary>
	public class _preAddPvpBattleResponseBody {
		public PvpChallengerInfo challengerInfo;	// 挑戦者情報
		public pvpBattleUserMyself user; // 自分自身の名前 taikyu taikyu_max avatarImageUrl truckImageUrl companyName ガッツ2 
		public pvpBattleUserOpponent rival; // 相手の名前 taikyu taikyu_max 装備品を取消した情報 avatarImageUrl truckImageUrl 本当はpvp_exp 経験値はいらない 
	}

	/// <summary>
	/// Unlike most entry points here, the argument comes before m. addPvpBattle and
	/// executePvpAttack use the same order, so callers must check the parameter order of each
	/// method.
	/// </summary>
	public static void preAddPvpBattle(string userId,MonoBehaviour m, Action<error, responseBaseStruct<_preAddPvpBattleResponseBody>> callback)
	{
		m.StartCoroutine(preAddPvpBattleCoroutine(userId, m, callback));
	}

	/// <summary>
	/// Public, so it can be yielded on directly. userId is copied into the body before the request
	/// coroutine is created.
	/// </summary>
	public static IEnumerator preAddPvpBattleCoroutine(string userId, MonoBehaviour m, Action<error, responseBaseStruct<_preAddPvpBattleResponseBody>> callback)
	{
		requestBaseStruct<_preAddPvpBattleRequestBody> req = new requestBaseStruct<_preAddPvpBattleRequestBody>();
		req._params.body.userId = userId;
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_preAddPvpBattleRequestBody>, responseBaseStruct<_preAddPvpBattleResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region addPvpBattle 構造体
	public class _addPvpBattleRequestBody : requestBase{//　@"pvpAfterListPageView.txt 挑戦ボタン確定実行"
		public string userId;// 相手のユーザーID 
		public string getMethodName(){ return "addPvpBattle";	}
		public _addPvpBattleRequestBody(){}
	}
	
	/// <summary>
	/// appearId is 0 on failure per the existing note, so a caller should check status, or a
	/// non-zero appearId, before using the id in later calls.
	/// </summary>
	public class _addPvpBattleResponseBody {
		public bool status;	// success = true, fail = false　結果 
		public int appearId;	// appearId　失敗した場合は0を返す 
		public string msg;	// ガッツが足りません等
	}
	
	public static void addPvpBattle(string userId,MonoBehaviour m, Action<error, responseBaseStruct<_addPvpBattleResponseBody>> callback)
	{
		m.StartCoroutine(addPvpBattleCoroutine(userId, m, callback));       
	}
	
	/// <summary>
	/// Public like preAddPvpBattleCoroutine, so one caller coroutine can yield on the pre-check and
	/// then on the confirmed challenge in sequence.
	/// </summary>
	public static IEnumerator addPvpBattleCoroutine(string userId, MonoBehaviour m, Action<error, responseBaseStruct<_addPvpBattleResponseBody> > callback) 
	{
		requestBaseStruct<_addPvpBattleRequestBody> req = new requestBaseStruct<_addPvpBattleRequestBody> ();
		// Copied as given. The string is not checked here for null or empty.
		req._params.body.userId = userId;
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_addPvpBattleRequestBody>, responseBaseStruct<_addPvpBattleResponseBody> > (req, callback);
		yield return m.StartCoroutine (coroutine);
	}
	#endregion
	#region getPvpBattleInfo 構造体
	public class _getPvpBattleInfoRequestBody : requestBase { //　@"pvpPageView.txt バトル画面表示"
		public string getMethodName() { return "getPvpBattleInfo"; }
		public _getPvpBattleInfoRequestBody() {
		}
	}
	
	/// <summary>
	/// Skill entry used in both lists of the equipped-skill response. Its int exType has the same
	/// name as the exType that executePvpAttack sends.
	/// </summary>
	public class pvpBattleUserSkill{
		public int skillId;			// サーバーで管理する skillId = 0 の場合 サーバーは transAtk または transDef と判定して pvp LogicManager に値を返す
		public string name;		// スキル名はクライアント側で制御 反映させるテーブル名は mtt.pvpSkill
		public int exType;			// 必殺技であるか
		public int costPvpPoint; 		// 消費スキルポイント
		public bool isEnable;			//     とりあえず true を返しておいて欲しい　（ 必殺技の判定は 前回のコンボによって決まるので クライアント内で制御
		public bool isLimit;			//  スキルに制限がかかっていれば true でメッセージを表示する事 特に必殺技
		public int limitNumber;	//    スキルに制限がかかった原因のガッツを返す メッセージを生成する根拠
		public string description;
		public string nameImageUrl;		// スキルの名前用の画像URL クライアントで対象をスキルで切り替えを行ってください
		public int skillPanelImageType;// スキルパネルの背景画像の切り分け用   必殺技を使ったあとの判定でクライアント側で処理します 0の場合 飾り画像を表示しない
	}
	
	/// <summary>
	/// Own-side battle user. Unlike pvpBattleUserOpponent it also carries pvp_guts, pvp_guts_max
	/// and companyId.
	/// </summary>
	public class pvpBattleUserMyself {
		public string user_name;			//自分の名前を名言しなければクライアント側で最後匿名 none ユーザ名
		public int taikyu; //体力
		public int taikyu_max; //  体力の最大accum 
		public int pvp_guts; // pvp はガッツ
		public int pvp_guts_max; //  pvp はガッツ最大値
		public int companyId; // 企業ID
		public PartsInfoList partsInfoList; // パーツ情報リスト  none ユーザ情報一式　アバターの座標も
		public AvatarPartsInfoList avatarPartsInfoList;     // アバターパーツ情報リスト
	}
	
	/// <summary>
	/// Rival-side battle user. It has no guts or companyId fields, so code reading rival cannot
	/// take those values from it.
	/// </summary>
	public class pvpBattleUserOpponent {
		public string user_name; // ユーザ名  none ユーザ名
		public int taikyu; //体力
		public int taikyu_max; //  体力の最大accum 
		public PartsInfoList partsInfoList; // パーツ情報リスト        none ユーザ情報一式　アバターの座標も
		public AvatarPartsInfoList avatarPartsInfoList;     // アバターパーツ情報リスト
	}
	
	public class pvpBattleData {
		public int prog_end_time; //60秒
	}

	/// <summary>
	/// userAction is a list of battleInfoApi.userAction, a type owned by another API class, so a
	/// change to that class changes what this response holds.
	/// </summary>
	public class _getPvpBattleInfoResponseBody {
		public pvpBattleData game; 	// 時限
		public pvpBattleUserMyself user;	// 自分自身の名前 taikyu taikyu_max avatarImageUrl truckImageUrl companyName ガッツ2
		public pvpBattleUserOpponent rival;	// 相手の名前 taikyu taikyu_max 装備品を取消した情報 avatarImageUrl truckImageUrl 本当はpvp_exp 経験値はいらない
		public List<battleInfoApi.userAction> userAction;	// 相手の最後のターンのステータス
		public bool isEnableSalary;	// クラクション押下可能状態のフラグ
		public bool isEnableChat;
	}
	
	/// <summary>
	/// Besides callback, it takes redirectSceneCallback, which receives only the response and no
	/// error value. Both are passed to getCoroutine, and the choice between them is made there.
	/// </summary>
	public static void getPvpBattleInfo(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpBattleInfoResponseBody>> callback, Action<responseBaseStruct<_getPvpBattleInfoResponseBody>> redirectSceneCallback)
	{
		m.StartCoroutine(getPvpBattleInfoCoroutine(m, callback, redirectSceneCallback));
	}
	
	private static IEnumerator getPvpBattleInfoCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_getPvpBattleInfoResponseBody>> callback, Action<responseBaseStruct<_getPvpBattleInfoResponseBody>> redirectSceneCallback)
	{
		requestBaseStruct<_getPvpBattleInfoRequestBody> req = new requestBaseStruct<_getPvpBattleInfoRequestBody>();
		// Uses the longer getCoroutine form with redirectSceneCallback, 0f and false.
		// executePvpAttack and getPvpBattleLog pass the same 0f and false with null in place of a
		// redirect callback, while the other calls use the two-argument form.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpBattleInfoRequestBody>, responseBaseStruct<_getPvpBattleInfoResponseBody>>(req, callback, redirectSceneCallback, 0f, false);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region executePvpAttack　構造体
	/// <summary>
	/// Both ints are copied from executePvpAttack's arguments into the request.
	/// </summary>
	public class _executePvpAttackRequestBody : requestBase { //　@"pvpPageView.txt （新）バトル攻撃ボタン押下"
		public int exType;//WN_battle.rstTimes終了後にこの値は挙げられます
		public int atkGauge;//WN_battle.rstTimes終了後にこの値は挙げられます
		public string getMethodName() { return "executePvpAttack"; }
		public _executePvpAttackRequestBody() {
		}
	}

	/// <summary>
	/// Returns the guts left after the attack and the damage dealt. isEndPvp is a flag the caller
	/// reads together with status.
	/// </summary>
	public class _executePvpAttackResponseBody {
		public bool status;	// success = true, fail = false　結果
		public int pvp_guts;			// 残りガッツ数
		public int damage;			// 与えたダメージ数
		public bool isEndPvp;		//降参ボタンが押せるようになったらtrueが返されます
	}

	/// <summary>
	/// exType and atkGauge are passed through unchanged. No range check is made in this class, so
	/// any value the caller supplies is sent.
	/// </summary>
	public static void executePvpAttack(int exType, int atkGauge, MonoBehaviour m, Action<error, responseBaseStruct<_executePvpAttackResponseBody>> callback)
	{
		m.StartCoroutine(executePvpAttackCoroutine(exType, atkGauge, m, callback));
	}

	private static IEnumerator executePvpAttackCoroutine(int exType, int atkGauge, MonoBehaviour m, Action<error, responseBaseStruct<_executePvpAttackResponseBody>> callback)
	{
		requestBaseStruct<_executePvpAttackRequestBody> req = new requestBaseStruct<_executePvpAttackRequestBody>();
		// Both body fields are set before the request coroutine is created.
		req._params.body.exType = exType;
		req._params.body.atkGauge = atkGauge;
		// null goes where getPvpBattleInfo passes its redirect callback, so this call sends only
		// callback to getCoroutine.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_executePvpAttackRequestBody>, responseBaseStruct<_executePvpAttackResponseBody>>(req, callback, null, 0f, false);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region getPvpBattleLog 構造体
	/// <summary>
	/// All four fields are filled from getPvpBattleLog's arguments. appearId gets -1 when the
	/// caller leaves it out.
	/// </summary>
	public class _getPvpBattleLogRequestBody : requestBase {
		public int appearId;
		public int perPage;
		public int offsetId;
		public string NewOrOld;
		public string getMethodName() {return "getPvpBattleLog";}
		public _getPvpBattleLogRequestBody() {
		}
	}

	public class pvpHistory {
		public int id;
		public string trackImageUrl;
		public string avatarImageUrl;
		public string title;
		public string logStr;
		public bool isMine;
	}

	/// <summary>
	/// btlLogs holds the returned rows, and maxLines is an int count returned with them.
	/// </summary>
	public class _getPvpBattleLogResponseBody {
		public List<pvpHistory> btlLogs;
		public int maxLines;
	}
	
	/// <summary>
	/// appearId is optional with a default of -1, and that value is sent as is when omitted. It
	/// comes after callback because C# requires optional parameters to follow the required ones.
	/// </summary>
	public static void getPvpBattleLog(MonoBehaviour m, int perPage, int offsetId, string NewOrOld, Action<error, responseBaseStruct<_getPvpBattleLogResponseBody>> callback, int appearId = -1)
	{
		m.StartCoroutine(getPvpBattleLogCoroutine(m, perPage, offsetId, NewOrOld, callback, appearId));
	}
	
	/// <summary>
	/// Copies the four values in a fixed order. None of them is checked or changed, so a negative
	/// perPage or a null NewOrOld goes into the request unchanged.
	/// </summary>
	private static IEnumerator getPvpBattleLogCoroutine(MonoBehaviour m, int perPage, int offsetId, string NewOrOld, Action<error, responseBaseStruct<_getPvpBattleLogResponseBody>> callback, int appearId)
	{
		requestBaseStruct<_getPvpBattleLogRequestBody> req = new requestBaseStruct<_getPvpBattleLogRequestBody>();
		req._params.body.perPage = perPage;
		req._params.body.offsetId = offsetId;
		req._params.body.NewOrOld = NewOrOld;
		req._params.body.appearId = appearId;
		// Same longer getCoroutine form as executePvpAttack, with null for the redirect callback.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpBattleLogRequestBody>, responseBaseStruct<_getPvpBattleLogResponseBody>>(req, callback, null, 0f, false);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region getPvpResult 構造体
	/// <summary>
	/// The class is named BattleResult, but the call name and public method are getPvpResult.
	/// </summary>
	public class _getPvpBattleResultRequestBody : requestBase { //　@"pvpResultPageView.txt （新）結果画面表示"
		public int appearId;
		public string type;
		public string getMethodName() { return "getPvpResult"; }
		public _getPvpBattleResultRequestBody() {
		}
	}
	
	/// <summary>
	/// Shared by the top-info and result responses, both under the field name
	/// dialogInfoRankUpOrDown. rankBefore and rankAfter are rank ids.
	/// </summary>
	public class titleDialogInfo {
		public string type; // "rank_up" or "rank_down"
		public int rankBefore;
		public int rankAfter; //pvpRank.rank_id 称号ID (1:初段, 2:二段, 3:三段...)
	}

	public class prizeInfo {
		public string name; // 景品名
		public string prizeImageUrl; // 画像URL
		public int num; // 貰えた個数
	}

	/// <summary>
	/// Event result block: a text line plus a list of prizeInfo entries, each with a name, an image
	/// URL and a count.
	/// </summary>
	public class pvpEventResultInfo {
		public string text; //タイ戦　()　など
		public List<prizeInfo> prizeList;
	}

	/// <summary>
	/// Lists own-side values (userId, userName, userImgUrl, avatarImageUrl, userTrans) and opponent
	/// values prefixed with vs in matching pairs.
	/// </summary>
	public class _getPvpBattleResultResponseBody {
		public string result;
		public string userId;
		public string userName;
		public string userImgUrl;
		public string avatarImageUrl;
		public int userTrans;
		public string vsUserId;
		public string vsUserName;
		public string vsUserImgUrl;
		public string vsAvatarImageUrl;
		public int vsUserTrans;
		public string descriptionForRank;
		public int pvpGutsConsumed;// 消費ガッツ
		public int pvpSoulExp;// 蘇生経験値
		public int pvpSoulExpAll;// 累計経験値
		public titleDialogInfo dialogInfoRankUpOrDown;
		public bool pvpEventResultAvailable;// リザルト画像を開けるかどうか
		public pvpEventResultInfo pvpEventResult;
		public bool vsUserIsNpc;//対戦相手がNPCかどうかのフラグ
	}

	
	/// <summary>
	/// type comes before appearId here, while the body class declares appearId first. The coroutine
	/// sets both by name, so the order has no effect on the request.
	/// </summary>
	public static void getPvpResult(MonoBehaviour m, string type, int appearId, Action<error, responseBaseStruct<_getPvpBattleResultResponseBody>> callback)
	{
		m.StartCoroutine(getPvpBattleResultCoroutine(m, type, appearId, callback));
	}
	
	private static IEnumerator getPvpBattleResultCoroutine(MonoBehaviour m, string type, int appearId, Action<error, responseBaseStruct<_getPvpBattleResultResponseBody>> callback)
	{
		requestBaseStruct<_getPvpBattleResultRequestBody> req = new requestBaseStruct<_getPvpBattleResultRequestBody>();
		// Both values are copied unchanged. A null type is not replaced.
		req._params.body.appearId = appearId;
		req._params.body.type = type;
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_getPvpBattleResultRequestBody>, responseBaseStruct<_getPvpBattleResultResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#region execSurrender
	/// <summary>
	/// Spelled with a lower-case b in Requestbody, unlike most request classes here. Code that
	/// names this type must match the spelling.
	/// </summary>
	public class _execSurrenderRequestbody : requestBase
	{
		public string getMethodName(){return "execSurrender";}
		public _execSurrenderRequestbody()
		{
		}
	}

	public class _execSurrenderResponseBody
	{
		public bool status;	// success = true, fail = false　結果
	}
	
	/// <summary>
	/// Takes nothing beyond m and callback, and the response carries only status.
	/// </summary>
	public static void execSurrender(MonoBehaviour m, Action<error, responseBaseStruct<_execSurrenderResponseBody>> callback) 
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}
	
	/// <summary>
	/// Resolved from execSurrender by its _execSurrenderResponseBody callback type, in the same way
	/// as the other private getCoroutine overloads.
	/// </summary>
	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error, responseBaseStruct<_execSurrenderResponseBody>> callback)
	{
		requestBaseStruct<_execSurrenderRequestbody> req = new requestBaseStruct<_execSurrenderRequestbody>();
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_execSurrenderRequestbody>, responseBaseStruct<_execSurrenderResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	#endregion
	#endregion
}
