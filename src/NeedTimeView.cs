/*
 * Counts a stored number of seconds down once a second in a coroutine, shows it as hh:mm:ss, and
 * calls the finish handler when it reaches zero; setTime can change the counter while the
 * coroutine runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NeedTimeView : MonoBehaviour {
	[SerializeField] Text needText;
	private int remainingTime;
	public delegate void onFinishEvent();

	public event onFinishEvent finishEvent;

	public void setTime(int time){
		remainingTime = time;
		setText (remainingTime);
	}

	private void setText(int time){
		needText.text = timeToText (time);
	}

	public void execCountDown(){
		StartCoroutine ("countCoroutine");
	}

	private IEnumerator countCoroutine() {
        // A counter already at 0 or below fires the handler without waiting.
        while (remainingTime > 0) {
			yield return new WaitForSeconds(1.0f);
			remainingTime--;
			setText(remainingTime);
		}
        if (finishEvent != null) {
            finishEvent();
        }
    }

    /**
	 * 時間の表示に変換
	 */
    private string timeToText(int time){
		string resultString = string.Empty;

		if (time <= 0) {
			resultString = "00:00:00";
		} else {
			// E.g. 3725 gives 5 s, 2 min and 1 h, shown as 01:02:05; hours are not capped.
			int s = time % 60;
			time /= 60;
			int m = time % 60;
			int h = time / 60;

			resultString = h.ToString ("00") + ":" + m.ToString ("00") + ":" + s.ToString ("00");
		}
		return resultString;
	}


	/*
	 *	イベントの設定
	 */
	public void setEvent(onFinishEvent e){
		finishEvent = e;
	}
}
