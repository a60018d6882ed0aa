/*
 * Counts a number of seconds down on screen once per second as hours:minutes:seconds, firing
 * TimerStart on setup and TimerEnd at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SidebizTimer : MonoBehaviour
{
	[SerializeField] private Animator anim;
	[SerializeField] private Text timeText;

	private int remainingTime;

	public void setup( int remainingTime )
	{
		this.remainingTime = remainingTime;
		StartCoroutine(countDownRemainingTime());

		// 購入時に動作
		anim.SetTrigger("TimerStart");
	}

	// 残り時間を端末に表示する
	private System.Collections.IEnumerator countDownRemainingTime()
	{
		// Zero or negative input skips straight to the end. The last value shown is 00:00:01.
		while (remainingTime > 0)
		{
			timeText.text = SecondsToTimeText(remainingTime);
			remainingTime--;

			yield return new WaitForSeconds(1);
		}

		// 購入した副業の効果が終了すると動作する
		anim.SetTrigger("TimerEnd");

		timeText.text = "完了";
	}

	// 時：分：秒に変換する
	private string SecondsToTimeText(int time)
	{
        string  resultTimeText = string.Empty;

		var total = time;

		// For example, 3725 gives s=5, m=2, h=1, which displays as "01:02:05". Hours never wrap.
		var s = total % 60;
		total = total / 60;
		var m = total % 60;
		total = total / 60;
		var h = total;

		resultTimeText = $"{string.Format($"{h:D2}")}:{string.Format($"{m:D2}")}:{string.Format($"{s:D2}")}";

		return resultTimeText;
	}
}
