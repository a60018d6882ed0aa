using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using game.common;
using game.common.delivery;
using game.common.window;

/// <summary>
/// Company battle scene (Battle). Plays the match BattleStatus queued under "BattleSchedule": both
/// companies' trucks with their HUDs, the player's attacks and the company's document (secrets),
/// each answered with the battle as it stands after it. Each attack costs guts; with none left the
/// guts recovery window offers the ways to get more.
/// </summary>
public class BattleManager : MonoBehaviour
{
	private const int GutsMax = 100;

	[SerializeField] private BattleStatusView battleStatusView;
	[SerializeField] private BattlePlayer[] allyPlayers;
	[SerializeField] private BattlePlayer[] enemyPlayers;
	[SerializeField] private Text gutsText;
	[SerializeField] private Slider attackGauge;
	[SerializeField] private Button secretsButton;
	[SerializeField] private GameObject gutsRecoveryManagerPrefab;
	[SerializeField] private GameObject newComerCheerWindowPrefab;
	[SerializeField] private GameObject messageBoxPrefab;
	[SerializeField] private GameObject salaryWindowPrefab;

	/// <summary>
	/// Kept in the Depot (read without removing), so coming back from work or the shop plays the
	/// same match.
	/// </summary>
	private int scheduleId;
	private battleInfoApi._getBattleInfoResponseBody battleInfo;
	private bool isSending;
	private GutsRecoveryManager gutsRecoveryWindow;

	void Start()
	{
		Parcels parcels = ISingleton<Depot>.instance().get("BattleSchedule", false);
		if (parcels != null) {
			scheduleId = parcels.get("scheduleID").obtain<int>(0);
		}
		secretsButton.interactable = false;
		getBattleInfo();
	}

	private void getBattleInfo()
	{
		battleInfoApi.getBattleInfo(this, scheduleId, (error, res) => {
			if (res == null || res.result == null || res.result.body == null) {
				Debug.LogError("error = no battle info");
				return;
			}
			applyBattleInfo(res.result.body);
		});
	}

	/// <summary>
	/// Shows the battle as the server answered it: a truck seen for the first time starts its HUD
	/// (one that joins after the start comes in with the recovery effect), every truck then takes
	/// its new state and plays the effects of the change.
	/// </summary>
	private void applyBattleInfo(battleInfoApi._getBattleInfoResponseBody info)
	{
		bool isStart = battleInfo == null;
		battleInfo = info;
		battleStatusView.SetBattleStatus(info.own_company.name, info.ptr_company.name);
		battleStatusView.UpdateBattleStatus(damageOf(info.vs_users), damageOf(info.users));
		updatePlayers(allyPlayers, info.users, true, isStart);
		updatePlayers(enemyPlayers, info.vs_users, false, isStart);
		gutsText.text = info.user.guts + "/" + GutsMax;
		secretsButton.interactable = info.secrets_action_flg;
	}

	private void updatePlayers(BattlePlayer[] players, List<battleInfoApi.regularInfo> infos, bool isAlly, bool isStart)
	{
		for (int i = 0; i < players.Length; i++) {
			bool shown = infos != null && i < infos.Count;
			players[i].gameObject.SetActive(shown);
			if (!shown) {
				continue;
			}
			if (!players[i].isActiveTruck) {
				players[i].InitPlayerInfo(infos[i], isStart);
			}
			players[i].UpdatePlayerInfo(infos[i], isAlly);
			players[i].playEffect();
		}
	}

	/// <summary>
	/// Damage taken so far by one side: what its trucks lack of their full durability.
	/// </summary>
	private static int damageOf(List<battleInfoApi.regularInfo> infos)
	{
		int damage = 0;
		if (infos != null) {
			foreach (battleInfoApi.regularInfo info in infos) {
				damage += info.taikyu_max - info.taikyu;
			}
		}
		return damage;
	}

	/// <summary>
	/// exType 0 is a normal attack and 1 a skill attack; the gauge's stop position goes with it.
	/// With no guts left the guts recovery window opens instead and nothing is sent; once the
	/// battle is over nothing is sent either.
	/// </summary>
	public void onAttackButton(int exType)
	{
		if (isSending || battleInfo == null || !battleInfo.game_info.now_battle_flg) {
			return;
		}
		if (battleInfo.user.guts <= 0) {
			showGutsRecoveryWindow();
			return;
		}
		isSending = true;
		battleAttackApi.getBattleAttack(this, scheduleId, exType, (int)attackGauge.value, (error, res) => {
			isSending = false;
			if (res == null || res.result == null || res.result.body == null) {
				Debug.LogError("error = no attack result");
				return;
			}
			// A cancelled attack changes nothing on the server, so the screen keeps its state.
			if (res.result.body.cancelFlag || res.result.body.battleInfo == null) {
				return;
			}
			applyBattleInfo(res.result.body.battleInfo);
		});
	}

	/// <summary>
	/// Puts the company's document (secrets) into effect; only while the battle says it may be
	/// used.
	/// </summary>
	public void onSecretsButton()
	{
		if (isSending || battleInfo == null || !battleInfo.secrets_action_flg) {
			return;
		}
		isSending = true;
		battleSecretsApi.getBattleSecrets(this, scheduleId, battleInfo.own_company.secrets_ex_type, (error, res) => {
			isSending = false;
			if (res == null || res.result == null || res.result.body == null || res.result.body.battleInfo == null) {
				Debug.LogError("error = no secrets result");
				return;
			}
			applyBattleInfo(res.result.body.battleInfo);
		});
	}

	/// <summary>
	/// One window at a time. Salary and a cheer to a newcomer bring guts back here (the battle is
	/// read again after them); work, side business, chat and the crystal shop lead away, this scene
	/// being the way back.
	/// </summary>
	private void showGutsRecoveryWindow()
	{
		if (gutsRecoveryWindow != null) {
			return;
		}
		gutsRecoveryWindow = WindowInstantiater.create(gutsRecoveryManagerPrefab).GetComponent<GutsRecoveryManager>();
		gutsRecoveryWindow.setOnSalaryButtonPressEvent(() => {
			ConfSalary.showConfSalary(messageBoxPrefab, transform, salaryWindowPrefab, getBattleInfo);
		});
		gutsRecoveryWindow.setOnWorkButtonPressEvent(() => loadScene("AreaRouteSelect"));
		gutsRecoveryWindow.setOnSideBizButtonPressEvent(() => loadScene("SideBiz"));
		gutsRecoveryWindow.setOnRookieCheerButtonPressEvent(showNewComerCheerWindow);
		gutsRecoveryWindow.setOnChatButtonPressEvent(() => loadScene("CompanyChat"));
		gutsRecoveryWindow.setOnCrystalButtonPressEvent(() => loadScene("ItemShop"));
		gutsRecoveryWindow.setup(scheduleId);
	}

	/// <summary>
	/// The cheer goes to the first newcomer of the list; once its dialog is closed the cheer
	/// window closes and the battle is read again with the guts it brought.
	/// </summary>
	private void showNewComerCheerWindow()
	{
		NewComerCheerWindow window = WindowInstantiater.create(newComerCheerWindowPrefab).GetComponent<NewComerCheerWindow>();
		window.setPostPersonalChatCallbackEvent(() => {
			window.OnCloseButton();
			getBattleInfo();
		});
		window.setup(scheduleId);
	}

	private void loadScene(string sceneName)
	{
		SceneUtils.Instance.LoadScene(sceneName, SceneUtils.SceneEffectType.fade, SceneManager.GetActiveScene().name);
	}
}
