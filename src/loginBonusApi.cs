using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ログインボーナス APi
/// </summary>
[Serializable]
public class loginBonusApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getLoginBonusRequestBody: decopriBaseApi.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getLoginBonus";
		}
	}

	/// <summary>
	///  ログインボーナス取得時の通知データ
	/// </summary>
	[Serializable]
	public class LoginBonusData
	{
		/// <summary>
		/// タイトル
		/// </summary>
		public string title;
		/// <summary>
		///  ログインボーナステーブル
		/// </summary>
		public List<LoginBonusItemData> loginBonusTable;

		/// <summary>
		/// イメージurl
		/// </summary>
		public string imageUrl;
		/// <summary>
		/// 受け取り判定
		/// </summary>
		public bool isRecieve;
		/// <summary>
		/// 連続ログイン回数
		/// </summary>
		public int countLogin;
		/// <summary>
		/// 日付テキスト
		/// </summary>
		public string dateText;
		/// <summary>
		/// 残り日数
		/// </summary>
		public string nokoriDay;
		/// <summary>
		/// ナビゲート
		/// </summary>
		public List<LoginBonusNavigationData> serif;

	}

	/// <summary>
	///  ログインボーナステーブル
	/// </summary>
	[Serializable]
	public class LoginBonusItemData
	{
		/// <summary>
		/// 名前
		/// </summary>
		public string name;
		/// <summary>
		/// 画像url
		/// </summary>
		public string imageUrl;
		/// <summary>
		/// 数量
		/// </summary>
		public int value;
	}

	/// <summary>
	///  ナビゲートデータ
	/// </summary>
	[Serializable]
	public class LoginBonusNavigationData
	{
	    public string title;
	    /// <summary>
		/// 名前
		/// </summary>
		public string name;
		/// <summary>
		/// 画像url
		/// </summary>
		public string imageUrl;
		/// <summary>
		/// ３D画像URL
		/// </summary>
		public string imageUrl3D;
		/// <summary>
		/// テキスト
		/// </summary>
		public string text;
		/// <summary>
		/// 数量
		/// </summary>
		public int value;
		/// <summary>
		/// 受け取ったかどうか
		/// </summary>
		public bool recieved;
		
	}

	/// <summary>
	/// getLoginBonus
	/// </summary>
	[Serializable]
	public class _getLoginBonusResponseBody
	{
		/// <summary>
		/// bonus is a list, so several login bonus campaigns can arrive in one response.
		/// </summary>
		public List<LoginBonusData> bonus;

	}

	/// <summary>
	/// ログインボーナスを取得する
	/// </summary>
	/// <param name="m">Mono</param>
	/// <param name="callback">Callback</param>
	public static void getLoginBonus(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLoginBonusResponseBody>>
		callback)
	{
		m.StartCoroutine(getLoginBonusCoroutine(m, callback));
	}

	/// <summary>
	/// ログインボーナス情報コルーチン
	/// </summary>
	/// <returns>The login bonus coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getLoginBonusCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getLoginBonusResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_getLoginBonusRequestBody>();
		var co =
			getCoroutine<requestBaseStruct<_getLoginBonusRequestBody>,
				responseBaseStruct<_getLoginBonusResponseBody>>(req,
					(apiError, result) => {
						// The lambda only forwards both values, so the error from the base request
						// reaches the caller unchanged.
						callback(apiError, result);
					});
		yield return m.StartCoroutine(co);
	}
}
