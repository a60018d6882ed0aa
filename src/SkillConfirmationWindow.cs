using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Shows the skills the duel will use: the equipped front skills and support skills, each with its
/// cost in duel points.
/// </summary>
public class SkillConfirmationWindow : WindowBase
{
	[SerializeField]
	private Text frontSkillListText;
	[SerializeField]
	private Text supportSkillListText;

	/// <summary>
	/// Called when the close button is pressed, before the close animation starts.
	/// </summary>
	public Action onWindowClose;

	// Window生成
	public static SkillConfirmationWindow showWindow(GameObject prefab)
	{
		GameObject windowGO = WindowInstantiater.create(prefab);
		SkillConfirmationWindow window = windowGO.GetComponent<SkillConfirmationWindow>();
		window.getEquipedSkillList();
		return window;
	}

	/// <summary>
	/// An error is only logged and the window stays empty.
	/// </summary>
	private void getEquipedSkillList()
	{
		pvpApi.getEquipedSkillList(this, (error, res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null && res.result.body != null) {
				frontSkillListText.text = toText(res.result.body.frontSkillList);
				supportSkillListText.text = toText(res.result.body.supportSkillList);
			}
		});
	}

	private static string toText(List<pvpApi.pvpBattleUserSkill> skills)
	{
		if (skills == null) {
			return string.Empty;
		}
		return string.Join("\n", skills.ConvertAll(s => s.name + "　消費" + s.costPvpPoint + "P").ToArray());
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
