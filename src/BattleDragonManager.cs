using UnityEngine;

/// <summary>
/// ドラゴン戦（GhostBattle シーン）の進行管理。
/// 戦況を取得してステータス・一番星ゲージ・救援/降参ボタン・ドラゴンの損傷と攻撃に渡し、
/// プレイヤーの攻撃を送って返ってきた戦況で表示を更新する。戦闘が終わったら結果画面へ進む。
/// </summary>
public class BattleDragonManager : MonoBehaviour {

	[SerializeField]
	DragonStatusView dragonStatusView;
	[SerializeField]
	StarAttackGauge starAttackGauge;
	[SerializeField]
	DragonReliefButton reliefButton;
	[SerializeField]
	DragonRetireButton retireButton;
	[SerializeField]
	ScrapDragonDamageController damageController;
	[SerializeField]
	ScrapDragonAttackController attackController;

	/// <summary>
	/// 最後に受け取った戦況。攻撃はこのゲージ値で送る
	/// </summary>
	dragonInfoApi._getDragonInfoResponseBody battleInfo;

	/// <summary>
	/// 攻撃の返信待ちの間は次の攻撃を送らない
	/// </summary>
	bool attacking = false;

	void Start () {
		dragonInfoApi.getDragonInfo(this, (error, res) => {
			if (error != null || res == null || res.result == null || res.result.body == null) {
				return;
			}
			ApplyBattleInfo(res.result.body, true);
		});
	}

	/// <summary>
	/// 戦況を各表示に反映する。戦闘が終わっていれば結果画面へ
	/// </summary>
	void ApplyBattleInfo(dragonInfoApi._getDragonInfoResponseBody info, bool first) {
		battleInfo = info;
		starAttackGauge.setGauge(info.user.gauge, info.user.ichiban_flg, info.user.ichiban_guts, info.user.ichiban_dialog);
		reliefButton.setup(info.appear_id);
		retireButton.setup(info.appear_id);
		damageController.updateBossDamageInfo(info.vs_boss);
		if (first) {
			dragonStatusView.setDragonStatus(info.own_company.name, info.vs_boss);
		}
		dragonStatusView.UpdateDragonStatus(info.vs_boss, info.game_info.remainTime);

		if (!info.game_info.now_battle_flg) {
			SceneUtils.Instance.LoadScene("ScrapDragonResult", SceneUtils.SceneEffectType.fade);
			return;
		}
		// The dragon's turn plays only when the server reports attacks; each one targets a regular
		// truck, so the count of regular trucks is passed along.
		if (info.boss_atk != null && info.boss_atk.Count > 0) {
			attackController.setOnDamageEvent(() => { attacking = false; });
			attacking = true;
			attackController.updateBossAttackInfo(info.boss_atk, info.users == null ? 0 : info.users.Count);
		}
	}

	/// <summary>
	/// 攻撃ボタン（exType: 使う攻撃の種類）
	/// </summary>
	public void ExecuteAttack(int exType) {
		SendAttack(exType, false);
	}

	/// <summary>
	/// 一番星アタック。ゲージから呼ばれる
	/// </summary>
	public void ExecuteStarAttack() {
		SendAttack(0, true);
	}

	void SendAttack(int exType, bool ichibanAtk) {
		if (attacking || battleInfo == null) {
			return;
		}
		attacking = true;
		dragonAttackApi.getDragonAttack(this, exType, battleInfo.user.gauge, ichibanAtk, (error, res) => {
			attacking = false;
			if (error != null || res == null || res.result == null || res.result.body == null) {
				return;
			}
			// A cancelled attack changes nothing on the server, so the screen keeps its state.
			if (res.result.body.cancelFlag || res.result.body.battleInfo == null) {
				return;
			}
			ApplyBattleInfo(res.result.body.battleInfo, false);
		});
	}
}
