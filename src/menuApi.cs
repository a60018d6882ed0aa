using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー情報 API
/// </summary>
public class menuApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getMenuRequestBody: decopriBaseApi.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getMenuInfo";
		}
	}
	
	/// <summary>
	/// getMenuInfo
	/// </summary>
	public class _getMenuResponseBody
	{
		public bool badgeFlg;
		/// <summary>
		/// MEDALMANフラグ
		/// medalFlg = false => MEDALMANグレー表示
		/// メダル入手済 AND 報酬未受領の場合
		/// medalFlg = true => MEDALMAN黄色表示
		/// </summary>
		public bool medalFlg;

	}

	/// <summary>
	/// メニュー情報を取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void getMenuInfo(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMenuResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}

	/// <summary>
	/// メニュー情報　コルーチン
	/// </summary>
	/// <returns>The menu information coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMenuResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_getMenuRequestBody>();

		var coroutine =
			getCoroutine<requestBaseStruct<_getMenuRequestBody>,
				responseBaseStruct<_getMenuResponseBody>>(req);
		// The nested request must finish before Current holds the response.
		yield return m.StartCoroutine(coroutine);
		// A type mismatch leaves result null, and it is passed on with a null error.
		responseBaseStruct<_getMenuResponseBody> result =
			coroutine.Current
				as responseBaseStruct<_getMenuResponseBody>;
		// The error argument is always null here, so callers must check the result itself for
		// failure.
		callback(null, result);
	}

}
