// Scene arrangements of the company battle (Battle) and its windows (guts recovery, rookie cheer), and of the personal
// chat on the license card: what Unity's scene and prefab files held there beyond the engine stand-in's wiring rules,
// where the code relies on it, including the buttons' On Click entries (see Scenes.Arrange).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeBattle(string scene)
	{
		if (scene == "Battle")
		{
			// The attack buttons (a normal and a skill attack) and the document's button.
			BattleManager battle = Object.FindObjectOfType<BattleManager>();
			for (int exType = 0; exType < 2; exType++)
				WorkClick(Part(battle.gameObject, exType == 0 ? "attackButton" : "skillAttackButton"), (UnityAction<int>)battle.onAttackButton, exType);
			WorkClick(((Button)Field(battle, "secretsButton")).gameObject, (UnityAction)battle.onSecretsButton);
			// The attack gauge's range, the one the attack request takes.
			SetField(Field(battle, "attackGauge"), "m_MaxValue", 100f);
			Back(battle.transform);
		}
		else if (scene == "License")
		{
			// The personal chat on the card: its field, the send button, and the check window (hidden until the post is
			// answered) whose OK button closes it.
			License card = Object.FindObjectOfType<License>();
			var chat = Part(card, "personalChat").AddComponent<PostPersonalChatController>();
			SetField(chat, "licenseInfo", card);	// the card whose user the chat is sent to
			var check = (GameObject)Field(chat, "checkWindow");
			check.SetActive(false);
			WorkClick(Part(chat.gameObject, "postButton"), (UnityAction)chat.postPersonalChat);
			GameObject ok = Part(check, "okButton");
			WorkClick(ok, (UnityAction)chat.onCheckWindowOKButtonPressed);
			WorkClick(ok, (UnityAction<bool>)check.SetActive, false);
		}
	}

	static void ArrangeBattlePrefab(GameObject prefab)
	{
		foreach (GutsRecoveryManager window in prefab.GetComponents<GutsRecoveryManager>())
		{
			// The buttons the server may enable, and those always there: work, side business, close.
			foreach (var (field, handler) in new (string, UnityAction)[] { ("salaryButton", window.onSalaryButtonPressed),
				("rookieCheerButton", window.onRookieCheerButtonPressed), ("chatButton", window.onChatButtonPressed), ("crystalbutton", window.onCrystalButtonPressed) })
				WorkClick(((Component)Field(Field(window, field), "button_")).gameObject, handler);
			UiButton(prefab.transform, "workButton", "仕事").onClick.AddPersistentListener((UnityAction)window.onWorkButtonPressed);
			UiButton(prefab.transform, "sideBizButton", "副業").onClick.AddPersistentListener((UnityAction)window.onSideBizButtonPressed);
			UiButton(prefab.transform, "closeButton", "閉じる").onClick.AddPersistentListener((UnityAction)window.onCloseButtonPressed);
		}
		foreach (NewComerCheerWindow window in prefab.GetComponents<NewComerCheerWindow>())
		{
			// The field tells the window of each change; the send button stays off until a message is typed. The close
			// button is held off by the window's button manager until the newcomer has arrived.
			((InputField)Field(window, "inputField")).onValueChanged.AddPersistentListener((UnityAction<string>)window.onValueChanged);
			var send = (Button)Field(window, "sendButton");
			send.interactable = false;
			WorkClick(send.gameObject, (UnityAction)window.OnSendButton);
			Button close = UiButton(prefab.transform, "closeButton", "閉じる");
			close.onClick.AddPersistentListener((UnityAction)window.OnCloseButton);
			var controller = close.gameObject.AddComponent<game.common.button.ButtonController>();
			Object.DestroyImmediate(((Component)Field(controller, "button_")).gameObject);
			SetField(controller, "button_", close);
			((System.Collections.Generic.List<game.common.button.ButtonController>)Field(Field(window, "buttonManager"), "initializeConnectedDisableButtons_")).Add(controller);
		}
	}
}
