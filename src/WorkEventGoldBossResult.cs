/*
 * Shows the animated result of a gold-event boss fight, with one Attach overload per kind of
 * result data. Each Attach chooses which panels and text groups are visible, fills their texts,
 * and restarts one named Animator state from its beginning. It then starts
 * WaitForBossBeatAnimationEnd for that same state name. When that animation reaches its end state,
 * the coroutine runs any queued end action once and turns on tapping. After that, onTap forwards
 * to whatever was registered through setOnTapEvent. Spawn creates the instance through
 * WindowInstantiater and lets the caller run an Attach before it is returned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGoldBossResult : MonoBehaviour
{
	[SerializeField]
	private GameObject bossAttackSuccess;

	[SerializeField]
	private GameObject bossAttackFailed;

	[SerializeField]
	private GameObject bossBeat;

	[SerializeField]
	private GameObject rewardWindowPrefab;

	[SerializeField]
	private GameObject bossBeatText;

	[SerializeField]
	private GameObject bossAttackSucceededTextGroup;

	[SerializeField]
	private GameObject bossAttackSucceededTitle;

	[SerializeField]
	private GameObject bossAttackSucceededEventPointMessage;

	[SerializeField]
	private GameObject bossAttackMissedTextGroup;

	[SerializeField]
	private GameObject bossAttackMissedTitle;

	[SerializeField]
	private Text bossAttackMissedTitleText;

	[SerializeField]
	private GameObject bossAttackMissedMessage;

	[SerializeField]
	private GameObject bossOthersBossBeatTextGroup;

	[SerializeField]
	private Text damagePointText;

	[SerializeField]
	private Text damageSummaryText;

	[SerializeField]
	private Text eventPointText;

	[SerializeField]
	private Text eventPointMissedText;

	[SerializeField]
	private Text bossLevetText;

	[SerializeField]
	private Text bossBeatOthersNameText;

	[SerializeField]
	private Text bossLevelOthersText;

	[SerializeField]
	private Text bossNameOthersText;

	[SerializeField]
	private Text beatDragonNameText;

	[SerializeField]
	private Text eventPointOnMissText;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private EffectAnimation effectAnimation;

	/// <summary>
	/// Stays false until the current result animation has finished, so taps made during the
	/// animation are ignored by onTap.
	/// </summary>
	private bool canTap;

	private Action onTapEvent;

	/// <summary>
	/// One-shot action run after the result animation ends; the coroutine clears it after running
	/// it. Only the own-kill branch of the response overload sets it, to open the reward window.
	/// </summary>
	private Action onBossBeatEffectEndEvent;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// With kill info, defers to the kill overload and, for the player's own kill, queues the
	/// reward window. Without kill info, it shows either the attack or the miss layout depending on
	/// response.isSuccess. In every case the damage and point texts are filled at the end.
	/// </summary>
	public void Attach(workEventApi._executeGoldEventBossResponseBody response, workEventApi.GoldEventWorkInfo.BossBeatInfo bossBeatInfo)
	{
		if (bossBeatInfo != null)
		{
			Attach(bossBeatInfo);
			if (bossBeatInfo.isMine)
			{
				// Assigning this after Attach(bossBeatInfo) has started the coroutine still works,
				// because the coroutine reads the field only after the animation has ended, on a
				// later frame.
				onBossBeatEffectEndEvent = delegate
				{
					WorkEventGoldGetItemWindow.Spawn(rewardWindowPrefab, delegate(WorkEventGoldGetItemWindow c)
					{
						c.Init(response);
					});
				};
			}
		}
		else
		{
			// No boss was beaten, so the kill panels and the other-player text group are hidden
			// before the attack or miss layout is chosen.
			bossOthersBossBeatTextGroup.SetActive(false);
			bossBeat.SetActive(false);
			bossBeatText.gameObject.SetActive(false);
			if (response.isSuccess)
			{
				bossAttackSucceededTextGroup.SetActive(true);
				bossAttackMissedTextGroup.SetActive(false);
				bossAttackSuccess.SetActive(true);
				bossAttackFailed.SetActive(false);
				animator.enabled = true;
				// Layer -1 with normalized time 0 restarts the state from its first frame, even if
				// it was already playing.
				animator.Play("EventBossResult_Attack", -1, 0f);
				StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_Attack"));
			}
			else
			{
				bossAttackSucceededTextGroup.SetActive(false);
				bossAttackMissedTextGroup.SetActive(true);
				bossAttackSuccess.SetActive(false);
				bossAttackFailed.SetActive(true);
				// The miss layout shows the earned points in its own text, in addition to
				// eventPointText, which is set below for both cases.
				eventPointMissedText.text = Convert.ToString(response.getPoint);
				animator.enabled = true;
				animator.Play("EventBossResult_AttackMiss", -1, 0f);
				StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_AttackMiss"));
			}
		}
		damageSummaryText.text = string.Format("の{0}", response.message);
		damagePointText.text = Convert.ToString(response.damage);
		eventPointText.text = Convert.ToString(response.getPoint);
	}

	/// <summary>
	/// Kill layout: isMine picks between the player's own kill, which shows the boss level, and
	/// another player's kill, which shows their name, the boss level and the boss name.
	/// </summary>
	public void Attach(workEventApi.GoldEventWorkInfo.BossBeatInfo bossBeatInfo)
	{
		bossAttackSuccess.SetActive(true);
		bossAttackSucceededTextGroup.SetActive(bossBeatInfo.isMine);
		bossAttackMissedTextGroup.SetActive(false);
		bossOthersBossBeatTextGroup.SetActive(false);
		bossBeat.SetActive(true);
		bossBeatText.gameObject.SetActive(true);
		// This line overrides the false set a few lines above, so the other-player group ends up
		// visible exactly when isMine is false.
		bossOthersBossBeatTextGroup.SetActive(!bossBeatInfo.isMine);
		if (bossBeatInfo.isMine)
		{
			bossLevetText.text = "Lv." + Convert.ToString(bossBeatInfo.bossLevel);
			animator.enabled = true;
			animator.Play("EventBossResult_Kill", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_Kill"));
		}
		else
		{
			bossBeatOthersNameText.text = bossBeatInfo.userName;
			bossLevelOthersText.text = "Lv." + Convert.ToString(bossBeatInfo.bossLevel);
			bossNameOthersText.text = "が" + bossBeatInfo.bossName;
			animator.enabled = true;
			animator.Play("EventBossResult_KillOtherPlayer", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_KillOtherPlayer"));
		}
	}

	/// <summary>
	/// Same kill layout driven by resultFlag, where 1 counts as the player's own kill. For any
	/// other value it plays the other-player animation without filling any name or level text.
	/// </summary>
	public void Attach(workEventScrapDragonApi.ScrapDragonWorkInfo.BossPrevious bossBeatInfo)
	{
		bossAttackSuccess.SetActive(true);
		bossAttackSucceededTextGroup.SetActive(bossBeatInfo.resultFlag == 1);
		bossAttackMissedTextGroup.SetActive(false);
		bossOthersBossBeatTextGroup.SetActive(false);
		bossBeat.SetActive(true);
		bossBeatText.gameObject.SetActive(true);
		bossOthersBossBeatTextGroup.SetActive(bossBeatInfo.resultFlag != 1);
		if (bossBeatInfo.resultFlag == 1)
		{
			bossLevetText.text = "Lv." + Convert.ToString(bossBeatInfo.bossLevel);
			animator.enabled = true;
			animator.Play("EventBossResult_Kill", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_Kill"));
		}
		else
		{
			animator.enabled = true;
			animator.Play("EventBossResult_KillOtherPlayer", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_KillOtherPlayer"));
		}
	}

	/// <summary>
	/// Scrap-dragon result: Win shows the boss level and dragon name with the success title and
	/// point message hidden. Lose and Giveup set a different missed-title text and play the lose
	/// animation. Any other result value plays no animation.
	/// </summary>
	public void Attach(workEventScrapDragonApi.ScrapDragonWorkInfo info)
	{
		bossAttackSuccess.SetActive(true);
		bossAttackSucceededTextGroup.SetActive(false);
		bossAttackMissedTextGroup.SetActive(false);
		bossOthersBossBeatTextGroup.SetActive(false);
		bossBeat.SetActive(true);
		bossBeatText.gameObject.SetActive(true);
		bossBeatOthersNameText.gameObject.SetActive(false);
		beatDragonNameText.gameObject.SetActive(true);
		animator.enabled = true;
		switch (info.bossBeatInfo.result)
		{
		case workEventScrapDragonApi.ScrapDragonResult.Win:
			bossLevetText.text = $"Lv.{Convert.ToString(info.bossBeatInfo.bossLevel)}";
			beatDragonNameText.text = info.bossBeatInfo.bossName;
			bossAttackSucceededTitle.SetActive(false);
			bossAttackSucceededEventPointMessage.SetActive(false);
			animator.Play("EventBossResult_Kill", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_Kill"));
			break;
		case workEventScrapDragonApi.ScrapDragonResult.Lose:
		case workEventScrapDragonApi.ScrapDragonResult.Giveup:
			// The inner switch only picks the missed-title text; both cases then share the rest of
			// the lose setup.
			switch (info.bossBeatInfo.result)
			{
			case workEventScrapDragonApi.ScrapDragonResult.Lose:
				bossAttackMissedTitleText.text = "討伐に失敗しました。";
				break;
			case workEventScrapDragonApi.ScrapDragonResult.Giveup:
				bossAttackMissedTitleText.text = "降参しました。";
				break;
			}
			bossAttackMissedTitle.SetActive(true);
			bossAttackMissedMessage.SetActive(false);
			animator.Play("EventBossResult_AttackLose", -1, 0f);
			StartCoroutine(WaitForBossBeatAnimationEnd("EventBossResult_AttackLose"));
			break;
		}
	}

	/// <summary>
	/// Waits each frame until the effect's EndState event fires while animationName is the current
	/// state on Base Layer. End events that fire while a different state is playing are ignored.
	/// </summary>
	private System.Collections.IEnumerator WaitForBossBeatAnimationEnd(string animationName)
	{
		bool animationEnd = false;
		effectAnimation.setAnimationEndEvent(delegate
		{
			if (effectAnimation.compareCurrentStateHash(animationName, "Base Layer", 0))
			{
				animationEnd = true;
			}
		}, "EndState");
		while (!animationEnd)
		{
			yield return null;
		}
		// Cleared after it runs so a later animation does not open the reward window a second
		// time.
		if (onBossBeatEffectEndEvent != null)
		{
			onBossBeatEffectEndEvent();
			onBossBeatEffectEndEvent = null;
		}
		canTap = true;
	}

	/// <summary>
	/// Uses +=, so every registered handler runs on each accepted tap.
	/// </summary>
	public void setOnTapEvent(Action onTapEvent)
	{
		this.onTapEvent += onTapEvent;
	}

	/// <summary>
	/// initComponent runs before the instance is returned, so a caller can run Attach inside it.
	/// </summary>
	public static WorkEventGoldBossResult Spawn(GameObject prefab, Action<WorkEventGoldBossResult> initComponent)
	{
		GameObject gameObject = game.common.window.WindowInstantiater.create(prefab);
		WorkEventGoldBossResult component = gameObject.GetComponent<WorkEventGoldBossResult>();
		if (initComponent != null)
		{
			initComponent(component);
		}
		return component;
	}

	public void onTap()
	{
		if (canTap)
		{
			onTapEvent();
		}
	}
}
