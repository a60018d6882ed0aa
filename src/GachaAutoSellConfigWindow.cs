using System;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Auto-sell settings of the gacha: which rarities (normal, rare, S-rare) parts drawn are sold at
/// once, and the optional point limit. The decide button sends the setting with setAutoSellSetting
/// and reports the server's copy through OnAutoSellSettingCompleted; cancel closes without a change.
/// </summary>
public class GachaAutoSellConfigWindow : WindowBase
{
	[SerializeField]
	private Toggle normalToggle;
	[SerializeField]
	private Toggle rareToggle;
	[SerializeField]
	private Toggle sRareToggle;
	[SerializeField]
	private Toggle pointSetupToggle;
	[SerializeField]
	private InputField pointLimitInput;
	[SerializeField]
	private GameObject messageBoxPrefab;

	/// <summary>
	/// Raised with the setting the server accepted, before the window closes.
	/// </summary>
	public event Action<gachaApi.AutoSellSetting> OnAutoSellSettingCompleted;

	// The window edits its own copy, so the caller's setting stays as it was until completion.
	private gachaApi.AutoSellSetting autoSellSetting = new gachaApi.AutoSellSetting();

	protected override void initialize()
	{
		this.setOnEndCloseAnimationEvent(() =>
		{
			this.gameObject.SetActive(false);
			Destroy(this.gameObject);
		});
	}

	public void Attach(gachaApi.AutoSellSetting setting)
	{
		// A list that failed to load leaves no setting; everything then starts switched off.
		autoSellSetting = setting != null ? new gachaApi.AutoSellSetting(setting) : new gachaApi.AutoSellSetting();

		normalToggle.isOn = autoSellSetting.normal;
		rareToggle.isOn = autoSellSetting.rare;
		sRareToggle.isOn = autoSellSetting.sRare;
		pointSetupToggle.isOn = autoSellSetting.pointSetup;
		pointLimitInput.text = autoSellSetting.pointLimit.ToString();
	}

	public void OnDecideButtonPressed()
	{
		autoSellSetting.normal = normalToggle.isOn;
		autoSellSetting.rare = rareToggle.isOn;
		autoSellSetting.sRare = sRareToggle.isOn;
		autoSellSetting.pointSetup = pointSetupToggle.isOn;
		int pointLimit;
		// Text that is not a number keeps the limit that was shown.
		if (int.TryParse(pointLimitInput.text, out pointLimit))
		{
			autoSellSetting.pointLimit = pointLimit;
		}

		disableButtons();
		gachaApi.setAutoSellSetting(this, autoSellSetting, (result) =>
		{
			if (result == null || result.result.error != null || !result.result.body.status)
			{
				// Not saved: the old setting stays in use and the window closes after the message.
				MessageBox.ShowMessageBox(messageBoxPrefab, this.transform.parent, "エラー", "自動売却設定を変更できませんでした。", "閉じる", string.Empty, string.Empty, true, false, false, () =>
				{
					close();
				});
				return;
			}

			if (OnAutoSellSettingCompleted != null)
			{
				OnAutoSellSettingCompleted(result.result.body.autoSellSetting ?? autoSellSetting);
			}
			close();
		});
	}

	public void OnCancelButtonPressed()
	{
		disableButtons();
		close();
	}
}
