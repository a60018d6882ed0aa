/*
 * Stores the boss reward groups and builds their rows only when Init is called. Only the first row
 * of each group gets the group's name as its header.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WorkEventGhostBossBeatRewards : MonoBehaviour {

	[SerializeField]	GameObject rewardElementPrefab;

	Action initRewards;

	public void Attach(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardBossCrushing[] rewards) {
		// Building is deferred; Init runs the stored action once and then drops it, so further
		// Init calls add no rows.
		initRewards = () => {
			InitReward(rewards);
		};
	}

	public void Init() {
		if(initRewards != null) {
			initRewards();
			initRewards = null;
		}
	}

	void InitReward(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody.RewardBossCrushing[] rewards) {
		var parent = this.GetComponent<Transform>();
		foreach(var r in rewards) {
			for(var i = 0; i < r.rewardTargetList.Length; ++i) {
				var re = r.rewardTargetList[i];
				WorkEventGhostBossBeatRewardElement.Spawn(
					rewardElementPrefab,
					parent,
					(c) => {
						// Spawn calls this callback before it returns, so i still holds the
						// current index; index 0 is the first target of the group.
						if(i == 0) {
							c.Attach(r.rewardName, re);
						} else {
							c.Attach(re);
						}
					}
				);
			}
		}
	}
}
