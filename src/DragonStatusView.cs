/*
 * Shows the dragon battle status: the company and boss names, one boss gauge, four minion gauges
 * and a running countdown. Start records each gauge's full width, and setDragonStatus then sizes
 * the gauges from health ratios at once. If setDragonStatus runs before Start, the recorded widths
 * are still 0 and every gauge gets width 0. UpdateDragonStatus stores the new health values,
 * animates only the gauges that changed, plays the countdown sound at most once per update and
 * restarts the countdown from the given seconds. Element 0 of the info list is the boss, and
 * elements 1 to 4 are the minions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドラゴン戦で読み込むドラゴンバトルのステータスを操作します
/// </summary>
public class DragonStatusView : MonoBehaviour {

	[SerializeField]
	Text myCompanyName;
	[SerializeField]
	Text bossName;
	[SerializeField]
	Text level;
	[SerializeField]
	RectTransform bossGauge;
	[SerializeField]
	RectTransform[] zakoGauge;
	[SerializeField]
	Text limitTimeText;

	/// <summary>
	/// Whole seconds left. countDownLimit counts it down, and each UpdateDragonStatus replaces it.
	/// </summary>
	int limitTime = 0;

	[SerializeField]
	SEData countSeData = null;

	/// <summary>
	/// ゲージ増加の速度
	/// </summary>
	float updateSpeed = 1f;

	/// <summary>
	/// ボスゲージのMAX値
	/// </summary>
	float bossGaugeMax = 0f;

	/// <summary>
	/// ザコゲージのMAX値
	/// </summary>
	float zakoGaugeMax = 0f;

	/// <summary>
	/// Cached boss health, compared against each update to decide whether the boss gauge needs
	/// animating.
	/// </summary>
	int bossTaikyu = 0;
	int bossTaikyuMax = 0;

	/// <summary>
	/// Fixed at four slots, matching the four zakoGauge entries that the loops index.
	/// </summary>
	int[] zakoTaikyu = new int[4];
	int[] zakoTaikyuMax = new int[4];

	/// <summary>
	/// Holds the running countdown so an update can stop it before starting a fresh one.
	/// </summary>
	IEnumerator limitTimeCountDownCoroutine = null;

	void Start () {
		//ゲージの大きさを測る
		bossGaugeMax = bossGauge.rect.width;
		// Every minion gauge uses the width of the first one as its full width.
		zakoGaugeMax = zakoGauge[0].rect.width;

		// The coroutine is only created here, not started. The first UpdateDragonStatus call
		// starts the countdown.
		limitTimeCountDownCoroutine = countDownLimit();
	}
	
	/// <summary>
	/// ドラゴン戦に読み込む際のステータス表示
	/// 大きく変わるのはゲージ数値の部分
	/// </summary>
	/// <param name="myName">My name.</param>
	/// <param name="bossInfo">Boss info.</param>
	public void setDragonStatus(string myName, List<dragonInfoApi.bossInfo> bossInfo) {
		myCompanyName.text = myName;
		bossName.text = bossInfo [0].name;
		level.text = "Lv" + bossInfo [0].level;

		//体力の設定
		taikyuSetting(bossInfo);

		//ゲージの大きさの設定
		bossGauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((float)bossTaikyu / (float)bossTaikyuMax) * bossGaugeMax);
		// Gauges are sized at once, with no animation. For example, health 300 of 600 on a gauge
		// 200 wide gives a width of 100.
		for (int i = 0; i < 4; i++) {
			zakoGauge [i].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((float)zakoTaikyu [i] / (float)zakoTaikyuMax [i]) * zakoGaugeMax);
		}
	}

	/// <summary>
	/// Taikyus the setting.
	/// 体力の設定
	/// </summary>
	/// <param name="info">Info.</param>
	void taikyuSetting(List<dragonInfoApi.bossInfo> info) {
		bossTaikyu = info [0].taikyu;
		bossTaikyuMax = info [0].taikyu_max;

		// Copies the entries after the boss, in order, into the minion slots.
		for (int i = 0; i < info.Count-1; i++) {
			zakoTaikyu [i] = info [i + 1].taikyu;
			zakoTaikyuMax [i] = info [i + 1].taikyu_max;
		}
	}

	/// <summary>
	/// ドラゴン戦のゲージを増減
	/// 敵を倒したときやプレイヤーのターン開始時があげられる
	/// </summary>
	/// <param name="bossInfo">Boss info.</param>
	/// <param name="time">Time.</param>
	public void UpdateDragonStatus(List<dragonInfoApi.bossInfo> bossInfo, int time) {

		// Cuts off any countdown sound still playing from the previous update.
		countSeData.stop();

		limitTime = time;

		// Every gauge coroutine started below shares this flag, so the sound plays once even when
		// several gauges change.
		bool sePlayed = false;

		System.Action playCountdownSe = ()=>{
			if(!sePlayed){
				sePlayed = true;
				StartCoroutine(PlayCountdownSe());
			}
		};

		//ボスゲージの計算
		if (bossTaikyu != bossInfo [0].taikyu) {
			bossTaikyu = bossInfo [0].taikyu;
			// Only a changed value starts an animation. Unchanged gauges start no coroutine and
			// trigger no sound.
			StartCoroutine(updateGauge(bossGauge, bossTaikyu, bossTaikyuMax, bossGaugeMax, playCountdownSe));
		}

		//ザコゲージの計算
		for (int i = 0; i < 4; i++) {
			if (zakoTaikyu [i] != bossInfo [i + 1].taikyu) {
				zakoTaikyu [i] = bossInfo [i + 1].taikyu;
				StartCoroutine(updateGauge(zakoGauge [i], zakoTaikyu[i], zakoTaikyuMax[i], zakoGaugeMax, playCountdownSe));
			}
		}

		// Restarting here makes the countdown begin again from the new time on each update.
		StopCoroutine(limitTimeCountDownCoroutine);
		limitTimeCountDownCoroutine = countDownLimit();
		StartCoroutine(limitTimeCountDownCoroutine);
	}

	/// <summary>
	/// カウントダウンのSEを1秒間再生する
	/// </summary>
	/// <returns>The countdown se.</returns>
	IEnumerator PlayCountdownSe() {
		countSeData.play();
		yield return new WaitForSeconds(1);
		countSeData.stop();
	}

	/// <summary>
	/// ゲージを増加・減少のアクション
	/// 敵の安否に合わせてゲージ表示を変更する
	/// </summary>
	/// <returns>The gauge.</returns>
	/// <param name="gauge">Gauge.倒されたまたはHPが減少した敵の種類</param>
	/// <param name="taikyu">Taikyu.倒されたまたはHPが減少した敵の現HP値</param>
	/// <param name="taikyuMax">Taikyu max.倒されたまたはHPが減少した敵の最大HP値</param>
	/// <param name="gaugeMax">Gauge max.ボスまたはザコのゲージ幅</param>
	IEnumerator updateGauge(RectTransform gauge, int taikyu, int taikyuMax, float gaugeMax, System.Action playSe) {

		playSe();

		float time = 0;
		// The animation starts from the gauge's current width as a fraction of full width, so a
		// second animation picks up wherever an earlier one left the gauge.
		float fillAmount = (float)taikyu / (float)taikyuMax;
		float beforeFillAmount = gauge.rect.width / gaugeMax;

		while(time < updateSpeed) {
			time += Time.deltaTime;
			float percentage = time / updateSpeed;
			// The fill moves linearly. For example, going from 0.8 to 0.5 at half of updateSpeed
			// gives 0.65.
			float param = ((fillAmount - beforeFillAmount) * percentage) + beforeFillAmount;
			gauge.SetSizeWithCurrentAnchors(
					RectTransform.Axis.Horizontal,
					param * gaugeMax);

			yield return new WaitForEndOfFrame();
		}

		//保険
		gauge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, fillAmount * gaugeMax);
	}

	/// <summary>
	/// 制限時間のカウントダウン表示
	/// </summary>
	/// <returns>The limit time.</returns>
	IEnumerator countDownLimit() {
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		sw.Start();

		// One second is taken off at once, so a time of 10 first shows 00:09.99, and the loop ends
		// after 00:00.00.
		limitTime--;

		while (limitTime > -1) {

			// Hundredths left in the current second, clamped to 0 through 99. For example, 250 ms
			// elapsed gives 75.
			long milliSecond = Math.Max(0, (1000 - sw.ElapsedMilliseconds) / 10);
			milliSecond = Math.Min(milliSecond, 99);

			limitTimeText.text = SecondsToTimeText(limitTime) + "." + string.Format("{0:D2}", milliSecond);
			// Each tick restarts the stopwatch, so time past 1000 ms in a slow frame is dropped
			// rather than carried into the next second.
			if (sw.ElapsedMilliseconds > 999) {
				sw.Stop();
				sw.Reset();
				sw.Start();
				limitTime--;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 秒数を「分:秒」の文字列に変換
	/// </summary>
	/// <returns>The time text.</returns>
	/// <param name="limitTime">Limit time.</param>
	string SecondsToTimeText(int limitTime) {
		string time = string.Empty;

		int limit = limitTime;

		// For example, 125 seconds gives 02:05. Minutes are not capped, so 3600 seconds gives
		// 60:00.
		int minutes = limit / 60;
		limit %= 60;
		time = string.Format("{0}:{1}", string.Format("{0:D2}", minutes), string.Format("{0:D2}", limit));
		return time;
	}

	void OnDestroy() {
		// Stops the countdown sound if the view is destroyed while the sound is still playing.
		if (countSeData != null) {
			countSeData.stop();
		}
	}
}
