/*
 * Shows the star attack gauge as a value from 0 to 100 and sets its animation triggers. On click
 * it either launches the attack through the battle manager or shows a dialog. Call setGauge before
 * any click, because it stores the flag and the dialog text that the click handler reads.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドラゴン戦でのゲージ部分のスクリプトです
/// </summary>
public class StarAttackGauge : MonoBehaviour {

	[SerializeField]
	BattleDragonManager manager;
	[SerializeField]
	GameObject canvas;
	[SerializeField]
	Image gaugeImage;
	[SerializeField]
	Text gaugeText;
	[SerializeField]
	EffectAnimation gaugeAnimation;
	[SerializeField]
	EffectAnimation cutinAnimation;
	[SerializeField]
	Text gutsText;

	[SerializeField]
	GameObject messageBoxPrefab;

	bool ichibanFlg;
	string dialogMessage;

	/// <summary>
	/// ゲージの値変動
	/// </summary>
	/// <param name="gaugeValue">Gauge value.</param>
	public void setGauge(int gaugeValue, bool ichibanFlg, int ichibanGuts, string dialogMsg) {
		// The value is a percentage, so 100 fills the image fully and 50 fills half of it.
		this.gaugeImage.fillAmount = (float)gaugeValue * 0.01f;
		this.gaugeText.text = gaugeValue.ToString();
		this.gutsText.text = ichibanGuts.ToString();
		this.ichibanFlg = ichibanFlg;
		this.dialogMessage = dialogMsg;

		// While the active-wait state is playing, the numbers still update but no new trigger is
		// set, so a full gauge keeps its ready animation.
		if (this.gaugeAnimation.compareCurrentStateHash("AttackGaugeUIAnim_ActiveWait", "Base Layer", 0)) return;

		//100以上を確認する
		if (100 <= gaugeValue) {
			this.gaugeAnimation.setTrigger("ActiveStart");
		} else {
			this.gaugeAnimation.setTrigger("Wait");
		}
	}

	/// <summary>
	/// 一番星アタックボタン
	/// </summary>
	public void OnClickAttackButton() {
		// When the flag is false, the stored dialog text is shown instead of attacking. When the
		// flag is true but there is no manager, the click does nothing.
		if (ichibanFlg)
		{
			//攻撃処理
			if (manager != null)
			{
				this.cutinAnimation.play();
				this.gaugeAnimation.setTrigger("End");
				// The display is reset here, before ExecuteStarAttack, without waiting for a new
				// setGauge call.
				this.gaugeImage.fillAmount = 0;
				this.gaugeText.text = "0";
				manager.ExecuteStarAttack();
			}
		}

		else
		{
			MessageBox.ShowMessageBox(
					messageBoxPrefab,
					transform.parent,
					"一番星アタック",
					dialogMessage,
					"閉じる",
					string.Empty,
					string.Empty,
					true,
					false,
					false,
					null,
					null,
					null
				);
		}

		}

		}
