/*
 * Keeps the gold-event status area in step with server data. It either shows a notice while the
 * boss is missing or shows the remaining wins and a progress gauge. It shows the relief button
 * only when relief requests are waiting. Tapping that button opens a relief window, and the
 * outcome is reported in a message box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGoldStatus : MonoBehaviour
{
	[SerializeField]
	private Work work;

	[SerializeField]
	private GameObject workTextGoldBoss;

	[SerializeField]
	private GameObject bossAttackGauge;

	[SerializeField]
	private Text successCountBossAttackText;

	[SerializeField]
	private Image successGaugeBossAttack;

	[SerializeField]
	private GameObject reliefRecieve;

	[SerializeField]
	private Text reliefUserCountText;

	[SerializeField]
	private GameObject reliefWindowPrefab;

	[SerializeField]
	private GameObject messageBoxPrefab;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void UpdateGoldEventStatus(workEventApi.GoldEventWorkInfo.BossInfo bossInfo)
	{
		// A null bossInfo leaves both the notice and the gauge in their current state.
		if (bossInfo != null)
		{
			if (bossInfo.isBossMissing())
			{
				workTextGoldBoss.SetActive(true);
				bossAttackGauge.SetActive(false);
			}
			else
			{
				workTextGoldBoss.SetActive(false);
				bossAttackGauge.SetActive(true);
				// Example: a max of 5 and a current count of 2 show 3 remaining wins and set the
				// gauge fill to 0.4.
				successCountBossAttackText.text = "あと" + Convert.ToString(bossInfo.successCountUserMax - bossInfo.successCountUser) + "勝";
				successGaugeBossAttack.fillAmount = (float)bossInfo.successCountUser / (float)bossInfo.successCountUserMax;
			}
		}
	}

	public void UpdateGoldEventStatus(workEventApi.GoldEventWorkInfo.Relief relief)
	{
		if (relief != null && relief.reliefedUserList != null && relief.reliefedUserList.Length > 0)
		{
			reliefRecieve.SetActive(true);
			reliefUserCountText.text = Convert.ToString(relief.countRelifed);
			// Old listeners are removed before adding, so repeated status updates do not stack
			// several handlers on the one button.
			reliefRecieve.GetComponent<Button>().onClick.RemoveAllListeners();
			reliefRecieve.GetComponent<Button>().onClick.AddListener(delegate
			{
				onRecieveRelief(relief);
			});
		}
		else
		{
			reliefRecieve.SetActive(false);
			reliefRecieve.GetComponent<Button>().onClick.RemoveAllListeners();
		}
	}

	private void UpdateBossEncounterGauge()
	{
	}

	private void UpdateBossAttackGauge()
	{
	}

	private void onRecieveRelief(workEventApi.GoldEventWorkInfo.Relief relief)
	{
		// The window is parented to this object's parent, and its result callbacks are wired
		// before it is placed.
		WorkEventReriefWindow.Spawn(reliefWindowPrefab, base.transform.parent, delegate(WorkEventReriefWindow c)
		{
			c.Init(relief);
			c.onRecieveReliefSucceeded += onRecieveReliefSucceeded;
			c.onRecieveReliefFailed += onRecieveReliefFailed;
		});
	}

	private void onRecieveReliefSucceeded()
	{
		reliefRecieve.SetActive(false);
		MessageBox.ShowMessageBox(messageBoxPrefab, base.transform.parent, "救援要請", "救援要請を受けました。", "閉じる");
		// After a relief is received, the work scene is refreshed so it reflects the new state.
		work.ForceUpdateWorkScene(false, true);
	}

	private void onRecieveReliefFailed(string message)
	{
		reliefRecieve.SetActive(false);
		MessageBox.ShowMessageBox(messageBoxPrefab, base.transform.parent, "救援要請", "救援要請の受け取りに失敗しました。\n\n" + message, "閉じる");
	}
}
