/*
 * Reward overview built in one setup call. The next raise reward and the next victory reward each
 * fill a fixed panel when given and hide it when null. The "next reward" heading shows when at
 * least one of them is present. The raise and victory reward lists then each get one new
 * RewardPanel per entry under their own parent transform.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 報酬統括パネル
/// </summary>
public class RewardPanelView : MonoBehaviour
{
	/// <summary>
	/// 次レイズ報酬情報
	/// </summary>
	[SerializeField]
	private RewardPanel nextRewardPanel;

	/// <summary>
	/// 次戦勝報酬情報
	/// </summary>
	[SerializeField]
	private RewardPanel nextVictoryRewardPanel;

	/// <summary>
	/// 次レイズ報酬情報オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject nextRewardPanelObject;

	/// <summary>
	/// 次戦勝報酬情報オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject nextVictoryRewardPanelObject;

	/// <summary>
	/// 次の報酬情報オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject nextRewardTextObject;

	/// <summary>
	/// 報酬情報パネルプレハブ
	/// </summary>
	[SerializeField]
	private GameObject rewardPanelPrefab;

	/// <summary>
	/// 報酬情報パネル親トランスフォーム
	/// </summary>
	[SerializeField]
	private Transform parentTransform;

	/// <summary>
	/// 戦勝報酬情報パネル親トランスフォーム
	/// </summary>
	[SerializeField]
	private Transform victoryRewardParentTransform;
	
	
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="raiseRewardDatas">レイズ報酬情報リスト</param>
	/// <param name="victoryRewardDatas">戦勝報酬情報リスト</param>
	/// <param name="nextRaiseRewardData">次レイズ報酬情報</param>
	/// <param name="nextVictoryRewardData">次戦勝報酬情報</param>
	public void setup (List<RewardData> raiseRewardDatas, List<RewardData> victoryRewardDatas, RewardData nextRaiseRewardData, RewardData nextVictoryRewardData)
	{
		// Stays false only when both next rewards are null, which hides the heading.
		bool isNextReward = false;

		if (nextRaiseRewardData != null) {
			isNextReward = true;

			this.nextRewardPanelObject.SetActive (true);
			this.nextRewardPanel.setup (nextRaiseRewardData);
		} else {
			this.nextRewardPanelObject.SetActive (false);
		}

		if (nextVictoryRewardData != null) {
			isNextReward = true;

			this.nextVictoryRewardPanelObject.SetActive (true);
			this.nextVictoryRewardPanel.setup (nextVictoryRewardData);
		} else {
			this.nextVictoryRewardPanelObject.SetActive (false);
		}

		this.nextRewardTextObject.SetActive (isNextReward);

		// Both lists use the same prefab and differ only in the parent transform passed.
		this.createRewardList (raiseRewardDatas, this.parentTransform);

		this.createRewardList (victoryRewardDatas, this.victoryRewardParentTransform);
	}

	/// <summary>
	/// A null or empty list creates nothing; otherwise each entry becomes one panel instantiated
	/// from rewardPanelPrefab and filled by RewardPanel.setup.
	/// </summary>
	private void createRewardList (List<RewardData> rewardDatas, Transform parentTransform)
	{
		// 戦歴が存在するなら作成する
		if (rewardDatas != null && rewardDatas.Count > 0) {
			foreach (var rewardData in rewardDatas) {
				GameObject instObj = Instantiate (rewardPanelPrefab);
				// The parameter hides the field of the same name, so panels go under the transform
				// passed in.
				instObj.transform.SetParent (parentTransform);
				// Reset to scale 1 after reparenting, because SetParent keeps the world scale by
				// default.
				instObj.transform.localScale = Vector3.one;

				RewardPanel p = instObj.GetComponent<RewardPanel> ();

				p.setup (rewardData);
			}
		}
	}
}
