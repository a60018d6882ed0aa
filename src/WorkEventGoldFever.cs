/*
 * Shows a fever banner with the damage multiplier and a countdown to the end time of a
 * workApi.ContinuousResult. Init starts the fever animation and a once-per-second text refresh.
 * Reset swaps in new data and restarts the animation without starting a second refresh. When the
 * end time passes, the refresh stops and the object destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGoldFever : MonoBehaviour
{
	public delegate void InitComponentDelegate(WorkEventGoldFever c);

	[SerializeField]
	private EffectAnimation effectAnimation;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private Text remainTimeText;

	[SerializeField]
	private Text remainTimeStayText;

	private workApi.ContinuousResult drop;

	/// <summary>
	/// The state hash is computed once and shared by every instance, so Play does not hash the name
	/// on each call.
	/// </summary>
	private static int FeverEffect_hash = Animator.StringToHash("FeverEffect");

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Init(workApi.ContinuousResult drop, bool stayNow)
	{
		this.drop = drop;
		animator.Play(FeverEffect_hash);
		// First refresh runs immediately, then every second, until UpdateMessageText cancels it.
		InvokeRepeating("UpdateMessageText", 0f, 1f);
	}

	/// <summary>
	/// The running refresh picks up the new end time on its next tick.
	/// </summary>
	public void Reset(workApi.ContinuousResult drop)
	{
		this.drop = drop;
		animator.Play(FeverEffect_hash, -1, 0f);
	}

	private void UpdateMessageText()
	{
		DateTime now = DateTime.Now;
		if (drop.endTime > UnixTime.FromDateTime(now))
		{
			// The remaining Unix seconds are turned into a DateTime so its Minute and Second can
			// be formatted as two-digit mm:ss.
			DateTime dateTime = UnixTime.FromUnixTime(drop.endTime - UnixTime.FromDateTime(now));
			remainTimeText.text = string.Format("<color='#ff0000'>ダメージ{0}倍！</color> 残り{1:D2}:{2:D2}", drop.times, dateTime.Minute, dateTime.Second);
			string text = string.Format("残り{0:D2}:{1:D2}", dateTime.Minute, dateTime.Second);
			remainTimeStayText.text = text;
		}
		else
		{
			// Stops the repeating call before destroying the object, so no refresh runs on a
			// destroyed instance.
			CancelInvoke("UpdateMessageText");
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public static WorkEventGoldFever Spawn(GameObject prefab, Transform parent, InitComponentDelegate initComponent = null)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
		WorkEventGoldFever component = gameObject.GetComponent<WorkEventGoldFever>();
		if (initComponent != null)
		{
			initComponent(component);
		}
		// Parenting with worldPositionStays false keeps the prefab's local layout under the new
		// parent.
		gameObject.transform.SetParent(parent, false);
		return component;
	}
}
