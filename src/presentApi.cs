/*
 * Client calls for the present box: saving a sort order for a scene, listing presents, and opening
 * selected presents. Each public method starts a coroutine on the given MonoBehaviour. That
 * coroutine fills a requestBaseStruct body, whose getMethodName gives the server method name, and
 * yields on the inherited getCoroutine helper with the caller's callback. The open-present
 * response extends the list response, so it carries presentOrder and presentData as well as its
 * own counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class presentApi:decopriBaseApi
{
	// 2019/09/18 プレゼントの並び順を変更する
	public class _getPresentQueryConditionsRequestBody : requestBase
	{
		public string sortOrder;
		public string sceneName;
		public virtual string getMethodName()
		{
			// The server method sent is setPresentQueryConditions, a write, even though the class
			// and its wrapper use a get prefix.
			return "setPresentQueryConditions";
		}
	}

	public class _getPresentQueryConditionsResponseBody
	{
		public bool result;
		public string message;
	}

	public static void getPresentQueryConditions (MonoBehaviour m,string sceneName, string order,System.Action<error, responseBaseStruct<_getPresentQueryConditionsResponseBody>> callback)
	{
		m.StartCoroutine(getPresentQueryConditionsCoroutine(m, sceneName, order,callback));
	}

	/// <summary>
	/// Being public, this coroutine can also be yielded on directly from another coroutine instead
	/// of going through getPresentQueryConditions.
	/// </summary>
	public static IEnumerator getPresentQueryConditionsCoroutine(MonoBehaviour m,string sceneName, string order,System.Action<error, responseBaseStruct<_getPresentQueryConditionsResponseBody>> callback)
	{
		requestBaseStruct<_getPresentQueryConditionsRequestBody> req = new requestBaseStruct<_getPresentQueryConditionsRequestBody>();
		req._params.body.sortOrder = order;
		req._params.body.sceneName = sceneName;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);

	}

	public class _getPresentListRequestBody : requestBase {
		public bool receiveFlg;// プレゼントの内容 [false:未受取プレゼント true:受取済みプレゼント] プレゼントの内容

		public string sceneName;//おはこびシートで送る文字列の整理している種類
		public int perPage;//一ページ内に表示するプレゼント数
		public int offset;//表示するページの位置情報

		public virtual string getMethodName()
		{
			return "getPresentList";
		}
	}

	public class presentData
	{
		public int id;//IDs(ユニーク）
		public int itemType;//1:カード、2:パーツ、3:カスタムパーツ、4:ＤＭ
		public string name;//アイテム名
		public long value;//パーツのユニークID or DM数
		public string description;//アイテムの詳細
		public string imgUrl;//アイテム画像URL
		public int dateTime;
		public int expireDate;
	}

	public class _getPresentListResponseBody
	{
		private int holdParts;		//プレゼントが開けられるかを判定するのに残り所持数を扱います
		private int roomForParts;

		public Dictionary<string, string> presentOrder;
		public List<presentData> presentData;
	}


	/// <summary>
	/// scenename defaults to an empty string and is forwarded into the request as is.
	/// </summary>
	public static void getPresentList (MonoBehaviour m,bool receiveFlg,System.Action<error,responseBaseStruct<_getPresentListResponseBody>> callback,string scenename="")
	{
		m.StartCoroutine(getPresentListCoroutine(m,receiveFlg, callback,scenename));
	}
	public static IEnumerator getPresentListCoroutine(MonoBehaviour m,bool receiveFlg,System.Action<error,responseBaseStruct<_getPresentListResponseBody>> callback, string scenename="")
	{
		requestBaseStruct<_getPresentListRequestBody> req = new requestBaseStruct<_getPresentListRequestBody>();
		// Fixed to offset 0 and perPage 1000. Each call asks for the first page of up to 1000
		// presents, and this method offers no way to request a later page.
		req._params.body.offset = 0;
		req._params.body.perPage = 1000;
		req._params.body.receiveFlg = receiveFlg;
		req._params.body.sceneName = scenename;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);


	}
	/*(プレゼントを開封した時)
	*/
	public class _openPresentRequestBody : requestBase{
		public List<int>receiveIdList;
		public virtual string getMethodName()
		{
			return "execReceivePresent";
		}
	}

	/// <summary>
	/// Inherits presentOrder and presentData from the list response, so opening presents can return
	/// an updated list in the same reply.
	/// </summary>
	public class  _openPresentResponseBody : _getPresentListResponseBody{
		public bool isExistPresent;//true:プレゼントあり。false:なし
		public int successReceivedCount;//所持できたプレゼントの数
	}

	/*(プレゼントを開封した時)
	*/
	public static void openPresent (List<int>ids,MonoBehaviour m,System.Action<error,responseBaseStruct<_openPresentResponseBody>> callback)
	{
		// Takes the id list first and the MonoBehaviour second, the reverse of the other calls in
		// this file.
		m.StartCoroutine(openPresentCoroutine(ids,m,callback));
	}
	static IEnumerator openPresentCoroutine(List<int>ids,MonoBehaviour m,System.Action<error,responseBaseStruct<_openPresentResponseBody>> callback)
	{
		requestBaseStruct<_openPresentRequestBody> req = new requestBaseStruct<_openPresentRequestBody>();
		req._params.body.receiveIdList = ids;

		IEnumerator coroutine = getCoroutine(req, callback,null);
		yield return m.StartCoroutine(coroutine);
	}

}
