/*
 * Wraps the server calls for the player's parts inventory: fetching the parts list, saving a
 * custom sort order and selling parts. Each public entry point starts a coroutine on the given
 * MonoBehaviour. That coroutine fills a requestBaseStruct whose body names its server method
 * through getMethodName, then yields on the inherited generic getCoroutine helper. The
 * Action-style overloads hand the caller's callback straight to that helper. The delegate-style
 * overloads pass it a null callback, wait for it to finish, read the response from its Current
 * value and invoke the delegate themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class partsListApi:decopriBaseApi
{
	/// <summary>
	/// Requests the list with no scene names, so sortOrderSceneName is sent as null. The coroutine
	/// runs on m, so m must stay active until the response arrives.
	/// </summary>
	public static void getPartsList (MonoBehaviour m,System.Action<error,responseBaseStruct<_getPartsListResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, null, callback));
	}

	public static void getPartsList(MonoBehaviour m,List<string> sceneName, System.Action<error,responseBaseStruct<_getPartsListResponseBody>> callback)
	{
		m.StartCoroutine( getCoroutine(m, sceneName, callback) );
	}

	/// <summary>
	/// Shared by both getPartsList overloads. The inner getCoroutine(req, callback, null) call
	/// binds to the inherited helper, not back to this method, because its first argument is a
	/// request struct rather than a MonoBehaviour. The outer yield keeps this coroutine alive until
	/// the helper completes.
	/// </summary>
	static IEnumerator getCoroutine(MonoBehaviour m, List<string> sceneName, System.Action<error,responseBaseStruct<_getPartsListResponseBody>> callback)
	{
		requestBaseStruct<_getPartsListRequestBody> req = new requestBaseStruct<_getPartsListRequestBody>();
		req._params.body.sortOrderSceneName = sceneName;

		IEnumerator coroutine = getCoroutine(req, callback, null);
		yield return m.StartCoroutine(coroutine);
	}

	public class _getPartsListRequestBody : requestBase
	{

		/// <summary>
		/// Scene names sent with the request; this is null when getPartsList is called without a
		/// list.
		/// </summary>
		public List<string> sortOrderSceneName;

		public virtual string getMethodName()
		{
			return "getUserParts";
		}
	}

	public class userInfo
	{
		public long dm;
		public int max_holds_parts;//パーツ所持最大数
	}

	/// <summary>
	/// One owned part in the response's parts_data list. The four plain stats and the four base
	/// stats each have a summing property at the end of the class.
	/// </summary>
	public class partsData
	{
		public int id;//ID
		public string parts_id;//パーツの種類ID
		public string category_2;//カテゴリ
		public string name;//パーツ名
		public int cost;//コスト(レアリティ)
		public int main_sub;//メイン/サブパーツ(数値でなく文字が来たらそのままメイン/サブで表記。1,2なら小文字（足腕頭体）の表記にする
		public int atk;//配置していない時の攻撃力(合計)
		public int def;//配置していない時の守備力(合計)
		public int hissatsu_atk;//配置していない時の必殺攻撃力(合計)
		public int hissatsu_def;//配置していない時の必殺守備力(合計)

		public int baseAtk;//アップグレードした状態の攻撃力
		public int baseDef;//アップグレードした状態の守備力
		public int baseHissatsuAtk;//アップグレードした状態の必殺攻撃力
		public int baseHissatsuDef;//アップグレードした状態の必殺守備力
		public bool isAtkMax;//攻撃力がアップグレードしていて、最大の状態か否か(攻撃がMAXでなくても、全体のボタンは非活性にして、「レベルアップ」マーク）状態
		public bool isDefMax;//守備力がアップグレードしていて、最大の状態か否か(攻撃がMAXでなくても、全体のボタンは非活性にして、「レベルアップ」マーク状態
		public bool isHissatsuAtkMax;//必殺攻撃力がアップグレードしていて、最大の状態か否か(攻撃がMAXでなくても、全体のボタンは非活性にして、「レベルアップ」マーク状態
		public bool isHissatsuDefMax;//必殺守備力がアップグレードしていて、最大の状態か否か(攻撃がMAXでなくても、全体のボタンは非活性にして、「レベルアップ」マーク状態

		// スキル情報
		public int secret_id = -1;//秘伝ID　ない時は-1を返却
		public int ini_secret_level = 0;//	秘伝の初期レベル 数値
		public string secretName;
		public string secretDescription;
		public int level;//パーツのレベル
		public int maxLevel;//パーツの最大レベル
		public string areaName;//出身地

		public int rarity;//レアリティ(主に）決まっている文言
		public int price;//売却時DM

		public int enhance = 0; //追加パーツスロット
		public int enhanceMax = 0; //追加パーツスロットの上限

		public bool isSellableOrMaterial = false; //売却可能かまたは強化素材にして良いか
		public bool isAlreadyEvolution = false; //既に強化されているか
		public int enhanceResetCost = 0; //パーツスロットリセットに必要なDM

		public string imgUrl; //パーツ画像URL
		
		public string partsSkill; //SスキルやRスキルといったテキスト

		/// <summary>
		/// Recomputed on every read and not stored. For example, baseAtk 100, baseDef 80,
		/// baseHissatsuAtk 30 and baseHissatsuDef 20 gives 350.
		/// </summary>
		public int BaseTotal
		{
			get
			{
				return this.baseAtk + this.baseDef + this.baseHissatsuAtk + this.baseHissatsuDef;
			}
		}
		/// <summary>
		/// Same kind of sum over the plain stats: atk 120, def 90, hissatsu_atk 40 and hissatsu_def
		/// 25 gives 275.
		/// </summary>
		public int Total
		{
			get
			{
				return this.atk + this.def + this.hissatsu_atk + this.hissatsu_def;
			}
		}
	}

	public class _getPartsListResponseBody
	{
		public int totalNum;//売却可能パーツ数
		public int partsNum;
		public int lumpNum;
		public bool isHaveREvolutionItem;//Rレアの進化素材を所持してるかどうか
		public bool isHaveSREvolutionItem;//Srレアの進化素材を所持してるかどうか
		public bool isHaveSSREvolutionItem;//SSRレアの進化素材を所持してるかどうか
		public List<Dictionary<string,string>> sortOrder;
		public userInfo user_info;
		public List<partsData> parts_data;


	}

	// 2019/09/18 パーツのソート順を変更する
	public class _execSavePartsSortOrderRequestBody : requestBase
	{
		public string sceneName; // 途中機能なので空でOK
		public string sortOrder; // カンマ区切りのパーツID

		public string getMethodName()
		{
			return "setPartsSortOrder";
		}
	}

	public class _execSavePartsSortOrderResponseBody
	{
		public bool status;
	}
	
	/// <summary>
	/// Both execSavePartsSortOrder overloads differ only in callback type. A call passing a bare
	/// null callback cannot be resolved and does not compile. A one-parameter lambda picks this
	/// delegate, and a two-parameter lambda picks the Action overload.
	/// </summary>
	public delegate void execSavePartsSortOrderDelegate(responseBaseStruct<_execSavePartsSortOrderResponseBody> result);
	public static void execSavePartsSortOrder (MonoBehaviour m,string sceneName,string order, execSavePartsSortOrderDelegate callback)
	{
		m.StartCoroutine(execSavePartsSortOrderCoroutine(m, sceneName, order, callback));
	}
	public static IEnumerator execSavePartsSortOrderCoroutine(MonoBehaviour m,string sceneName,string order, execSavePartsSortOrderDelegate callback)
	{
		requestBaseStruct<_execSavePartsSortOrderRequestBody> req = new requestBaseStruct<_execSavePartsSortOrderRequestBody>();
		req._params.body.sceneName = sceneName;
		req._params.body.sortOrder = order;

		// Passes null as the callback, so the response is read from coroutine.Current once the
		// nested coroutine has finished rather than delivered through the helper.
		IEnumerator coroutine = getCoroutine<requestBaseStruct<_execSavePartsSortOrderRequestBody>, responseBaseStruct<_execSavePartsSortOrderResponseBody>>(req, null,null);
		yield return m.StartCoroutine(coroutine);
		// The as cast gives null when Current is not this response type, and callback is still
		// invoked with that null. callback itself must be non-null because it is called directly.
		responseBaseStruct<_execSavePartsSortOrderResponseBody> result = coroutine.Current as responseBaseStruct<_execSavePartsSortOrderResponseBody>;
		callback(result);
	}


	public static void execSavePartsSortOrder (MonoBehaviour m,string sceneName,string order, System.Action<error,responseBaseStruct<_execSavePartsSortOrderResponseBody>> callback)
	{
		m.StartCoroutine(execSavePartsSortCoroutine(m, sceneName, order, callback));
	}
	/// <summary>
	/// Action-style counterpart. The caller's callback goes to the helper, and this coroutine does
	/// nothing more after waiting for it.
	/// </summary>
	public static IEnumerator execSavePartsSortCoroutine(MonoBehaviour m,string sceneName,string order, System.Action<error,responseBaseStruct<_execSavePartsSortOrderResponseBody>> callback)
	{
		requestBaseStruct<_execSavePartsSortOrderRequestBody> req = new requestBaseStruct<_execSavePartsSortOrderRequestBody>();
		req._params.body.sortOrder = order;
		req._params.body.sceneName = sceneName;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);


	}

	// ◇△パーツ売却
	public class _execPartsSellRequestBody : requestBase
	{
		public List<long> sellList;//パーツユニークID配列
		
		public string getMethodName()
		{
			return "execPartsSell";
		}
	}

	public class _execPartsSellResponseBody
	{
		public bool status;//成功or失敗

	}
	
	/// <summary>
	/// Follows the same pairing as the sort-order calls. The delegate overload reads the result
	/// from Current and calls back itself, while the Action overload forwards its callback to the
	/// helper.
	/// </summary>
	public delegate void execPartsSellDelegate(responseBaseStruct<_execPartsSellResponseBody> result);
	public static void execPartsSell (MonoBehaviour m,List<long> sellList, execPartsSellDelegate callback)
	{
		m.StartCoroutine(execPartsSellCoroutine(m,sellList, callback));
	}
	public static IEnumerator execPartsSellCoroutine(MonoBehaviour m,List<long> sellList, execPartsSellDelegate callback)
	{
		// Logs the device ID before building each sell request; the Action overload below does the
		// same.
		Debug.Log(Constants.deviceId);
		requestBaseStruct<_execPartsSellRequestBody> req = new requestBaseStruct<_execPartsSellRequestBody>();
		req._params.body.sellList = sellList;

		IEnumerator coroutine = getCoroutine<requestBaseStruct<_execPartsSellRequestBody>, responseBaseStruct<_execPartsSellResponseBody>>(req, null,null);
		yield return m.StartCoroutine(coroutine);
		// A null result is passed on to the delegate unchanged, and callback must not be null.
		responseBaseStruct<_execPartsSellResponseBody> result = coroutine.Current as responseBaseStruct<_execPartsSellResponseBody>;
		callback(result);
	}
	
	public static void execPartsSell (MonoBehaviour m, List<long> sellList, System.Action<error,responseBaseStruct<_execPartsSellResponseBody>> callback)
	{
		m.StartCoroutine(execPartsSellCoroutine(m,sellList, callback));
	}
	public static IEnumerator execPartsSellCoroutine(MonoBehaviour m, List<long> sellList, System.Action<error,responseBaseStruct<_execPartsSellResponseBody>> callback)
	{
		Debug.Log(Constants.deviceId);
		requestBaseStruct<_execPartsSellRequestBody> req = new requestBaseStruct<_execPartsSellRequestBody>();
		req._params.body.sellList = sellList;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);

	}


}
