using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common.window;

/// <summary>
/// Window with the top 10 staff of a company, one tab per ranking: total, attack, defense,
/// special attack and special defense. All five lists come in one response; a tab only rebuilds
/// the rows from the list already held.
/// </summary>
public class CompanyUserRankingWindow : WindowBase
{
	public enum Tab { Total = 0, Attack = 1, Defense = 2, HissatsuAttack = 3, HissatsuDefense = 4 }

	[SerializeField] GameObject rankingItemPrefab;
	[SerializeField] Transform rankingListRoot;
	[SerializeField] GameObject emptyText;

	companyApi._getCompanyRankingDataResponseBody ranking;
	Tab currentTab = Tab.Total;

	/// <summary>
	/// Makes the window from its prefab and hands it to onSpawned at once.
	/// </summary>
	public static void Spawn(GameObject prefab, Action<CompanyUserRankingWindow> onSpawned)
	{
		GameObject window = WindowInstantiater.create(prefab);
		CompanyUserRankingWindow controller = window.GetComponent<CompanyUserRankingWindow>();
		onSpawned(controller);
	}

	public void initCompanyUserRankingWindow(int companyId)
	{
		emptyText.SetActive(false);
		companyApi.getCompanyRankingData(this, companyId, (decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<companyApi._getCompanyRankingDataResponseBody> res) => {
			if (error != null) {
				Debug.LogError("error = " + error.message);
			} else if (res != null) {
				ranking = res.result.body;
				showTab(currentTab);
			}
		});
	}

	/// <summary>
	/// Tab buttons pass the Tab number (0 total to 4 special defense). Before the data arrives only
	/// the choice is kept.
	/// </summary>
	public void OnClickTab(int tab)
	{
		currentTab = (Tab)tab;
		if (ranking != null) {
			showTab(currentTab);
		}
	}

	void showTab(Tab tab)
	{
		foreach (Transform row in rankingListRoot) {
			row.gameObject.SetActive(false);
			Destroy(row.gameObject);
		}
		List<companyApi.rankingUser> users = listOf(tab);
		emptyText.SetActive(users == null || users.Count == 0);
		if (users == null) {
			return;
		}
		foreach (var user in users) {
			GameObject item = Instantiate(rankingItemPrefab, rankingListRoot, false);
			item.GetComponent<CompanyUserRankingItem>().setup(user, valueOf(tab, user));
			item.SetActive(true);
		}
	}

	List<companyApi.rankingUser> listOf(Tab tab)
	{
		switch (tab) {
		case Tab.Attack: return ranking.attackRankingList;
		case Tab.Defense: return ranking.defenseRankingList;
		case Tab.HissatsuAttack: return ranking.hissatsuAttackRankingList;
		case Tab.HissatsuDefense: return ranking.hissatsuDefenseRankingList;
		default: return ranking.totalRankingList;
		}
	}

	/// <summary>
	/// The total tab shows the sum of the four powers.
	/// </summary>
	int valueOf(Tab tab, companyApi.rankingUser user)
	{
		switch (tab) {
		case Tab.Attack: return user.attackPoint;
		case Tab.Defense: return user.defensePoint;
		case Tab.HissatsuAttack: return user.hissatuAttackPoint;
		case Tab.HissatsuDefense: return user.hissatuDefensePoint;
		default: return user.attackPoint + user.defensePoint + user.hissatuAttackPoint + user.hissatuDefensePoint;
		}
	}

	public void onCloseButtonPressed()
	{
		setOnEndCloseAnimationEvent(() => {
			Destroy(gameObject);
		});
		disableButtons();
		close();
	}
}
