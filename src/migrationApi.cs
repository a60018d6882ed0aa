using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// データ移行 API
/// </summary>
public class migrationApi : decopriBaseApi
{

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _getMigrationPassRequestBody: decopriBaseApi.requestBase
	{
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "getMigrationPass";
		}
	}

	/// <summary>
	/// getMigrationPass
	/// </summary>
	public class _getMigrationPassResponseBody
	{
		public string migrationId;
		public string migrationPass;
		/// <summary>
		/// status and message let the server report a refusal inside a successful response,
		/// separate from the error argument.
		/// </summary>
		public bool status;
		public string message;
	}

	/// <summary>
	/// データ移行ID/PASSを取得
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void getMigrationPass(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMigrationPassResponseBody>> callback)
	{
		m.StartCoroutine(getMigrationPassCoroutine(m, callback));
	}

	/// <summary>
	/// データ移行ID/PASS コルーチン
	/// </summary>
	/// <returns>The get migration pass coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator getMigrationPassCoroutine(MonoBehaviour m,
		Action<error, responseBaseStruct<_getMigrationPassResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_getMigrationPassRequestBody>();

		var coroutine =
			getCoroutine<requestBaseStruct<_getMigrationPassRequestBody>,
				responseBaseStruct<_getMigrationPassResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
	
	/// <summary>
	/// パラメーター
	/// </summary>
	public class _setMigrationPassRequestBody: decopriBaseApi.requestBase
	{
		public string migrationId;
		public string migrationPass;
		public string mail;
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "setMigrationPass";
		}
	}

	/// <summary>
	/// setMigrationPass
	/// </summary>
	public class _setMigrationPassResponseBody
	{
		public string migrationId;
		public string migrationPass;
		public bool status;
		public string message;
	}

	/// <summary>
	/// データ移行ID/PASSのセット
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void setMigrationPass(MonoBehaviour m, string migrationId, string migrationPass, string mail,
		Action<error, responseBaseStruct<_setMigrationPassResponseBody>> callback)
	{
		m.StartCoroutine(setMigrationPassCoroutine(m, migrationId, migrationPass, mail, callback));
	}

	/// <summary>
	/// データ移行ID/PASSのセット コルーチン
	/// </summary>
	/// <returns>The set migration pass coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator setMigrationPassCoroutine(MonoBehaviour m, 
		string migrationId, string migrationPass, string mail,
		Action<error, responseBaseStruct<_setMigrationPassResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_setMigrationPassRequestBody>();
		// ID, password and mail are copied into the body as given; no checks are made here before
		// sending.
		req._params.body.migrationId = migrationId;
		req._params.body.migrationPass = migrationPass;
		req._params.body.mail = mail;

		var coroutine =
			getCoroutine<requestBaseStruct<_setMigrationPassRequestBody>,
				responseBaseStruct<_setMigrationPassResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}

	/// <summary>
	/// パラメーター
	/// </summary>
	public class _execDataMigrationRequestBody: decopriBaseApi.requestBase
	{
		public string migrationId;
		public string migrationPass;
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "execDataMigration";
		}
	}

	/// <summary>
	/// execDataMigration
	/// </summary>
	public class _execDataMigrationResponseBody
	{
		public bool status;
		public string message;
	}

	/// <summary>
	/// データ移行実行
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void execDataMigration(MonoBehaviour m, string migrationId, string migrationPass,
		Action<error, responseBaseStruct<_execDataMigrationResponseBody>> callback)
	{
		m.StartCoroutine(execDataMigrationCoroutine(m, migrationId, migrationPass, callback));
	}

	/// <summary>
	/// データ移行実行 コルーチン
	/// </summary>
	/// <returns>The data migration coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator execDataMigrationCoroutine(MonoBehaviour m, string migrationId, string migrationPass,
		Action<error, responseBaseStruct<_execDataMigrationResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_execDataMigrationRequestBody>();
		// The ID and password are sent as the caller gives them; whether they match is decided by
		// the server and returned in status and message.
		req._params.body.migrationId = migrationId;
		req._params.body.migrationPass = migrationPass;

		var coroutine =
			getCoroutine<requestBaseStruct<_execDataMigrationRequestBody>,
				responseBaseStruct<_execDataMigrationResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}
		
	
	/// <summary>
	/// パラメーター
	/// </summary>
	public class _execMigrationPassMailSendRequestBody : decopriBaseApi.requestBase
	{
		/// <summary>
		/// This field is eMail while setMigrationPass uses mail; each name must match its server
		/// call's key.
		/// </summary>
		public string eMail;
		/// <summary>
		/// メソッド名を返します
		/// </summary>
		/// <returns></returns>
		public virtual string getMethodName()
		{
			return "execMigrationPassMailSend";
		}
	}

	/// <summary>
	/// execMigrationPassMailSend
	/// </summary>
	public class _execMigrationPassMailSendResponseBody
	{
		public bool status;
		public string message;
	}

	/// <summary>
	/// データ移行メールアドレス送信
	/// </summary>
	/// <param name="m">Monobehavior</param>
	/// <param name="callback"></param>
	public static void execMigrationPassMailSend(MonoBehaviour m, string eMail,
		Action<error, responseBaseStruct<_execMigrationPassMailSendResponseBody>> callback)
	{
		m.StartCoroutine(execMigrationPassMailSendCoroutine(m, eMail, callback));
	}

	/// <summary>
	/// データ移行メールアドレス送信 コルーチン
	/// </summary>
	/// <returns>The migration mail send coroutine.</returns>
	/// <param name="m">Monobehavior.</param>
	/// <param name="callback">result.</param>
	private static IEnumerator execMigrationPassMailSendCoroutine(MonoBehaviour m, string eMail,
		Action<error, responseBaseStruct<_execMigrationPassMailSendResponseBody>>
		callback)
	{
		var req = new requestBaseStruct<_execMigrationPassMailSendRequestBody>();
		req._params.body.eMail = eMail;

		var coroutine =
			getCoroutine<requestBaseStruct<_execMigrationPassMailSendRequestBody>,
				responseBaseStruct<_execMigrationPassMailSendResponseBody>>(req, callback);
		yield return m.StartCoroutine(coroutine);
	}

}
