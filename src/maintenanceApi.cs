using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メンテナンス情報 API
/// </summary>
public class maintenanceApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getMaintenanceInfoRequestBody: decopriBaseApi.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getMaintenanceInfo";
		}
	}

	/// <summary>
	/// getMaintenanceInfo
	/// </summary>
	public class _getMaintenanceInfoResponseBody
	{
		public string message;
		/// <summary>
		/// maintenance and forceUpdate are separate flags and can both be set in one response.
		/// </summary>
		public bool maintenance;
		public bool forceUpdate;
	}

	/// <summary>
	/// メンテナンス情報を取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void getMaintenanceInfo(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMaintenanceInfoResponseBody>> callback)
	{
		m.StartCoroutine(getCoroutine(m, callback));
	}

	/// <summary>
	/// メンテナンス情報　コルーチン
	/// </summary>
	/// <returns>The maintenance information coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMaintenanceInfoResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_getMaintenanceInfoRequestBody>();

		var coroutine =
			getCoroutine<requestBaseStruct<_getMaintenanceInfoRequestBody>,
				responseBaseStruct<_getMaintenanceInfoResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}

}
