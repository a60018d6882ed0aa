/*
 * Wraps four server calls for summon girls: listing them, reading reinforcement info for one,
 * applying a reinforcement item, and setting the equipped girls. Each public method starts a
 * coroutine on the given MonoBehaviour. That coroutine builds a typed request, copies its
 * arguments into the body and waits on the inherited generic getCoroutine. Only the list call
 * reads the response back and calls the callback itself. The other three hand their callback to
 * the base coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class summonGirlApi : decopriBaseApi {

	// サモンガール一覧取得
	public static void getSummonGirlList(MonoBehaviour m, Action<error,responseBaseStruct<_getSummonGirlListResponseBody>> callback)
	{
		// Returns at once, and the callback runs only after the nested coroutine has finished.
		m.StartCoroutine(getCoroutine(m,callback));
	}
	private static IEnumerator getCoroutine (MonoBehaviour m, Action<error,responseBaseStruct<_getSummonGirlListResponseBody>> callback) {
		var req = new requestBaseStruct<_getSummonGirlListRequestBody>();
		// Passes callback:null, so the response is taken from the coroutine's last yielded value
		// instead.
		var coroutine = getCoroutine<requestBaseStruct<_getSummonGirlListRequestBody>, responseBaseStruct<_getSummonGirlListResponseBody>>(req,callback:null);
        yield return m.StartCoroutine(coroutine);
		var result = coroutine.Current as responseBaseStruct<_getSummonGirlListResponseBody>;
		// The error argument is null in every case here. A failed request shows only through
		// result, which is null when the cast fails.
		callback(null, result);
	}

	//リクエストボディ
	public class _getSummonGirlListRequestBody : requestBase {
		public virtual string getMethodName() {
			return "getSummonGirlList";
		}
	}

	/// <summary>
	/// One entry of the list response. Its userPartsId is the value the reinforcement calls below
	/// expect as primaryId.
	/// </summary>
	public class summonGirlInfo
	{
		public int userPartsId;
		public int partsId;
		public string name;
		public string imageUrl;
		public string areaName;
		public int secretsLevel;            // ゾーンレベル
		public int secretsExp;              // 現在の経験値
		public int nextFullSecretsExp;      // 次のレベルに必要な経験値
		public string secretsName;          // ゾーン名
		public string secretsDescription;   // ゾーンレベルの説明
		public string serif;                // セリフ
	}

	// サモンガール一覧取得の返却値型
	public class _getSummonGirlListResponseBody
	{
		public List<summonGirlInfo> summonGirlList;
	}



	// 強化情報取得
	public static void getSummonGirlReinforcementInfo(MonoBehaviour m, int primaryId, Action<error,responseBaseStruct<_getSummonGirlReinforcementInfoResponseBody>> callback)
	{
		m.StartCoroutine(getSummonGirlReinforcementInfoCoroutine(m, primaryId, callback));
	}

	private static IEnumerator getSummonGirlReinforcementInfoCoroutine (MonoBehaviour m, int primaryId, Action<error,responseBaseStruct<_getSummonGirlReinforcementInfoResponseBody>> callback) {
		var req = new requestBaseStruct<_getSummonGirlReinforcementInfoRequestBody>();
		// primaryId is sent as userPartsId, the same field each summonGirlInfo in the list
		// response carries.
		req._params.body.userPartsId = primaryId;
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	//リクエストボディ
	public class _getSummonGirlReinforcementInfoRequestBody : requestBase {
		public int userPartsId;
		public virtual string getMethodName() {
			return "getSummonGirlReinforcementInfo";
		}
	}

	public class summonGirlLevelUpInfo
	{
		public int level;                       // レベル
		public int nextFullExp;                 // 次のレベルに必要な経験値
		public List<string> reinforcementTextList;   // レベルアップリスト
	}

	public class summonGirlReinforcementItemInfo
	{
		public int itemId;
		public string imageUrl;
		public string imageUrl3D;
		public int secretsExp;                  // 獲得経験値
		public int userNumber;                  // ユーザーが保有している強化アイテム数
		public string name;
	}

	public class summonGIrlSerifData
	{
		public string serif;
		public string voiceDataName;
	}

	// 強化情報取得の返却値型
	public class _getSummonGirlReinforcementInfoResponseBody
	{
		/// <summary>
		/// A per-girl view like summonGirlInfo, plus voice data, level-up lines and a level table.
		/// Here partsId is a string, while summonGirlInfo has it as an int.
		/// </summary>
		public class Girl
		{
			public int userPartsId;
			public string partsId;
			public string name;
			public string imageUrl;
			public string areaName;
			public int secretsLevel;            // ゾーンレベル
			public int secretsExp;              // 現在の経験値
			public int nextFullSecretsExp;      // 次のレベルに必要な経験値
			public string secretsName;          // ゾーン名
			public string secretsDescription;   // ゾーンレベルの説明
			public string serif;                // セリフ
			public string voiceDataName;        // ボイス読み込み用
			public List<summonGIrlSerifData> levelUpSerifList;   // レベルアップ時のセリフリスト
			/// <summary>
			/// One summonGirlLevelUpInfo per level, each giving the experience needed and the texts
			/// shown when that level is reached.
			/// </summary>
			public List<summonGirlLevelUpInfo> secretsLevelTable;// 次のレベルアップに必要な情報
		}
		/// <summary>
		/// girls is an array while items is a List, so the response can hold more than one girl
		/// even though the request names a single userPartsId.
		/// </summary>
		public Girl[] girls;
		public List<summonGirlReinforcementItemInfo> items;
	}



		// サモンガール強化結果取得
	public static void getSummonGirlReinforcementResult(MonoBehaviour m, int primaryId, int itemId, int usedCount, Action<error,responseBaseStruct<_getSummonGirlReinforcementResultResponseBody>> callback)
	{
		m.StartCoroutine(getSummonGirlReinforcementResultCoroutine(m, primaryId, itemId, usedCount, callback));
	}

	private static IEnumerator getSummonGirlReinforcementResultCoroutine (MonoBehaviour m, int primaryId, int itemId, int usedCount, Action<error,responseBaseStruct<_getSummonGirlReinforcementResultResponseBody>> callback) {
		var req = new requestBaseStruct<_getSummonGirlReinforcementResultRequestBody>();
		// usedCount is sent as given, with no check against the userNumber held for that item.
		req._params.body.userPartsId = primaryId;
		req._params.body.itemId = itemId;
		req._params.body.usedCount = usedCount;
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	//リクエストボディ
	public class _getSummonGirlReinforcementResultRequestBody : requestBase {
		public int userPartsId;
		public int itemId;
		public int usedCount;
		public virtual string getMethodName() {
			return "getSummonGirlReinforcementResult";
		}
	}

	// サモンガール強化結果取得の返却値型
	public class _getSummonGirlReinforcementResultResponseBody
	{
		/// <summary>
		/// The new level, experience and line after the items are applied.
		/// </summary>
		public int level;
		public int exp;
		public string serif;
	}



	// サモンガール装備設定
	public static void setSummonGirl(List<garageApi.equipParts> equipList, MonoBehaviour m, Action<error,responseBaseStruct<_setSummonGirlResponseBody>> callback)
	{
		// Unlike the other calls here, equipList comes before the MonoBehaviour in the parameter
		// list.
		m.StartCoroutine(setSummonGirlCoroutine(equipList, m, callback));
	}

	private static IEnumerator setSummonGirlCoroutine (List<garageApi.equipParts> equipList, MonoBehaviour m, Action<error,responseBaseStruct<_setSummonGirlResponseBody>> callback) {
		var req = new requestBaseStruct<_setSummonGirlRequestBody>();
		// The caller's list is assigned to the body as it is, without a copy or a check.
		req._params.body.equipList = equipList;
		yield return m.StartCoroutine(getCoroutine(req, callback));
	}

	//リクエストボディ
	public class _setSummonGirlRequestBody : requestBase {
		public List<garageApi.equipParts> equipList;

		public virtual string getMethodName() {
			return "setSummonGirl";
		}
	}

	//[出撃する]ボタン押下時の返却値型
	public class _setSummonGirlResponseBody
	{
		public bool status;
	}


}
