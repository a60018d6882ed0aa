/*
 * Wraps the server calls for souls and skills: listing souls, changing the soul, listing equipped
 * skills, setting a skill pair, reading skill settings and checking battle state. Each public
 * entry point starts a coroutine on the caller's MonoBehaviour. That coroutine builds a typed
 * request, fills any body fields and waits on the inherited generic getCoroutine, then either
 * passes the callback on or calls it with the result itself. Each request body class supplies its
 * server method name through getMethodName. The private getCoroutine overloads share one name and
 * differ only in their parameters, so the argument types at each call site decide which one runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class soulApi : decopriBaseApi{


	public static void getSoulList(MonoBehaviour m,
		Action<error, responseBaseStruct<_getSoulListResponseBody>> callback)
	{
		// Returns before the request finishes, and the coroutine stops if the GameObject of m is
		// deactivated or destroyed.
		m.StartCoroutine (getSoulListCoroutine (m, callback));
	}

	//ソウル一覧取得
	public static IEnumerator getSoulListCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getSoulListResponseBody>> callback)
	{
		var req = new requestBaseStruct<_getSoulList>();
		// The request has no body fields to fill, and the callback goes straight to the base
		// coroutine. Because the base coroutine is nested under m, this coroutine ends when that
		// one does.
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	public class _getSoulList : requestBase{
		public string getMethodName(){
			return "getSoulList";
		}
	}
	public class _getSoulListResponseBody{
		public List<SoulTree> soulList;
	}
	/// <summary>
	/// One soul branch: a single lowRankSoul with two lists of SoulData, one for high-rank souls
	/// and one for top-rank souls, grouped under it.
	/// </summary>
	public class SoulTree{
		public SoulData lowRankSoul;
		public List<SoulData> highRankSoulList;
		public List<SoulData> topRankSoulList;
	}
	public class SoulData{
		public int id;
		public int type;
		public string imageUrl;
		public string name;
		public int battleExp;
		public int pvpExp;
		public int masterBattleExp;
		public int masterPvpExp;
		public string formerJob;
		public bool soulFlag;
		public bool selectedFlag;
		/// <summary>
		/// Skills are split by position into front, back and support lists, and SkillDetail entries
		/// share this grouping wherever SkillList appears.
		/// </summary>
		public SkillList skillList;
	}
	public class SkillList{
		public List<SkillDetail> front;
		public List<SkillDetail> back;
		public List<SkillDetail> support;
	}
	public class SkillDetail {
		public int id;
		public string name;
		public string nameImageUrl;
		public string description;
		public string soulImageUrl;
		public int masterExpBattle;
		public int masterExpTaiman;
		public int exType;
		public bool selected;
		public bool isBattleOnly;
		public bool canUseDragon;
		public int needGutsCost;
		public int limitNumber;
		public bool isLimit;
		public int skillPanelImageType;
		//パーツスキルに付与される。現在は"永続スキル"のみが入る
		public string partsSkillNotice;
	}




	//ソウル変更
	public static void changeSoul(MonoBehaviour m, int soulId,
		Action<error, responseBaseStruct<changeSoulResult>> callback)
	{
		// The soulId argument resolves this call to the private int overload below, not to the
		// base generic getCoroutine.
		m.StartCoroutine (getCoroutine (m, soulId, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m, int soulId,
		Action<error, responseBaseStruct<changeSoulResult>> callback)
	{
		var req = new requestBaseStruct<_changeSoul>();
		// The body must be filled before the request is handed to the base coroutine on the next
		// line.
		req._params.body.soulId = soulId;
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	public class _changeSoul : requestBase{
		public int soulId;
		public string getMethodName()
		{
			return "changeSoul";
		}
	}

	public class changeSoulResult{
		public bool status;
	}







	//スキル装備一覧取得
	public static void getSkillList(MonoBehaviour m,getSkillListRequestDelegate callback)
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}

	private static IEnumerator getCoroutine(MonoBehaviour m,getSkillListRequestDelegate callback)
	{
		var req = new requestBaseStruct<_getSkillList>();
		// Passes no callback to the base coroutine. The response is read afterwards from its last
		// yielded value, because this call's delegate takes only the response and has no error
		// parameter.
		var coroutine = getCoroutine<requestBaseStruct<_getSkillList>, responseBaseStruct<_getSkillListResponseBody>>(req, callback:null);
		yield return m.StartCoroutine(coroutine);
		// The as cast gives null if the last value yielded is not this response type, and the
		// callback then receives that null.
		var result = coroutine.Current as responseBaseStruct<_getSkillListResponseBody>;
		callback(result);
	}

	public delegate void getSkillListRequestDelegate(responseBaseStruct<_getSkillListResponseBody> response);

	public class _getSkillList : requestBase{
		public string getMethodName()
		{
			return "getSkillList";
		}
	}
	public class _getSkillListResponseBody{
		/// <summary>
		/// The field is named skilList, unlike the SkillList fields elsewhere, and any code reading
		/// this response must use that exact name.
		/// </summary>
		public SkillList skilList;
	}




	//スキルセット
	public static void setSkill(MonoBehaviour m, int setType,int skill1,int skill2, Action<error, responseBaseStruct<setSkillResult>> callback)
	{
		m.StartCoroutine (getCoroutine (m, setType, skill1,skill2, callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m, int setType, int skill1,int skill2, Action<error, responseBaseStruct<setSkillResult>> callback)
	{
		var req = new requestBaseStruct<_setSkill>();
		// All three values go into the body together, and nothing here checks that they are valid
		// ids.
		req._params.body.setType = setType;
		req._params.body.skill1 = skill1;
		req._params.body.skill2 = skill2;
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	public class _setSkill : requestBase{
		public int setType;
		public int skill1;
		public int skill2;
		public string getMethodName()
		{
			return "setSkill";
		}
	}
	public class setSkillResult
	{
		public bool status;
	}







	//スキル設定情報取得
	public static void getSkillSettingInfo(MonoBehaviour m, Action<error,responseBaseStruct<_getSkillSettingInfoResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m,callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error,responseBaseStruct<_getSkillSettingInfoResponseBody>> callback)
	{
		var req = new requestBaseStruct<_getSkillSettingInfoRequestBody>();
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	public class _getSkillSettingInfoRequestBody : requestBase{
		public virtual string getMethodName()
		{
			return "getSkillSettingInfo";
		}
	}

	/// <summary>
	/// Skill ids come in pairs for each group. Regular play has front, back and support pairs, pvp
	/// has only front and support, and raid has all three. learnedSkillList and soulSkillList use
	/// the full SkillList grouping.
	/// </summary>
	public class _getSkillSettingInfoResponseBody{
		public int battleExp;
		public int taimanExp;
		public int frontSkillId1;
		public int frontSkillId2;
		public int backSkillId1;
		public int backSkillId2;
		public int supportSkillId1;
		public int supportSkillId2;
		public int pvpFrontSkillId1;
		public int pvpFrontSkillId2;
		public int pvpSupportSkillId1;
		public int pvpSupportSkillId2;
		public int raidFrontSkillId1;
		public int raidFrontSkillId2;
		public int raidBackSkillId1;
		public int raidBackSkillId2;
		public int raidSupportSkillId1;
		public int raidSupportSkillId2;
		public SkillList learnedSkillList;
		public SkillList soulSkillList;
	}




	//戦闘状態切り替え
	public static void confBattleState(MonoBehaviour m, Action<error,responseBaseStruct<_confBattleStateResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m,callback));
	}
	private static IEnumerator getCoroutine(MonoBehaviour m, Action<error,responseBaseStruct<_confBattleStateResponseBody>> callback)
	{
		var req = new requestBaseStruct<_confBattleStateRequestBody>();
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	public class _confBattleStateRequestBody : requestBase{
		public virtual string getMethodName()
		{
			return "confBattleState";
		}
	}
	public class _confBattleStateResponseBody {
		/// <summary>
		/// Two separate flags: isBattleOrPvp covers both normal and pvp battle, and raid battle is
		/// reported on its own.
		/// </summary>
		public bool isBattleOrPvp;
		public bool isRaidBattle;
	}




}
