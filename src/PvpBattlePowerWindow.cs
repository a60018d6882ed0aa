using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Battle power profile: the total the duel uses, and the attack and defence of the avatar and the
/// truck, normal and special.
/// </summary>
public class PvpBattlePowerWindow : WindowBase
{
	[SerializeField]
	private Text totalPvpTransText;
	[SerializeField]
	private Text avatarStatusText;
	[SerializeField]
	private Text truckStatusText;
	[SerializeField]
	private Text noticeText;

	/// <summary>
	/// Called when the close button is pressed, before the close animation starts.
	/// </summary>
	public Action onWindowClose;

	// Window生成
	public static PvpBattlePowerWindow showWindow(GameObject prefab)
	{
		GameObject windowGO = WindowInstantiater.create(prefab);
		PvpBattlePowerWindow window = windowGO.GetComponent<PvpBattlePowerWindow>();
		window.getBattlePower();
		return window;
	}

	/// <summary>
	/// An error is only logged and the window stays empty.
	/// </summary>
	private void getBattlePower()
	{
		pvpApi.getPvpTrans(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body != null) {
				var body = res.result.body;
				totalPvpTransText.text = body.totalPvpTrans.ToString();
				avatarStatusText.text = toText(body.avatarStatusData);
				truckStatusText.text = toText(body.truckStatusData);
				noticeText.text = body.notice;
			}
		});
	}

	private static string toText(pvpApi.statusData status)
	{
		if (status == null) {
			return string.Empty;
		}
		return "通常戦闘力 " + status.attack + "\n通常防御力 " + status.defense
			+ "\n必殺戦闘力 " + status.hissatsuAttack + "\n必殺防御力 " + status.hissatsuDefense;
	}

	public void onCloseButtonPressed()
	{
		if (onWindowClose != null) {
			onWindowClose();
		}
		setOnEndCloseAnimationEvent(delegate () {
			Destroy(this.gameObject);
		});
		disableButtons();
		close();
	}
}
