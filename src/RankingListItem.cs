/*
 * Shows one row of the league ranking: company name, points with the win/loss record and win rate,
 * dp, a rank badge and a movement cursor. Awake hides every badge and cursor, so SetRank only
 * needs to switch on the ones that apply. Clicking the name stores the company id in the Depot
 * under "Company" and fades to the CompanyData scene.
 */
using UnityEngine;
using UnityEngine.UI;
using game.common.delivery;
using game.common;
public class RankingListItem : MonoBehaviour
{
	[SerializeField]
	private Text companyName;
	[SerializeField]
	private Text point;
	[SerializeField]
	private Text dp;
	[SerializeField]
	private GameObject[] rankLavel;
	[SerializeField]
	private GameObject[] corsor;
	[SerializeField]
	private Animator animator;

	private int companyId;

	void Awake ()
	{
		// 初期化
		foreach (GameObject obj in rankLavel){
			// Every badge and cursor starts off, because SetRank only ever activates them.
			obj.SetActive(false);
		}
		foreach (GameObject obj in corsor){
			obj.SetActive(false);
		}
	}

	public void SetRankingInfo(leagueRankingApi.rankingInfo info)
	{
		companyId = info.companyId;
		companyName.text = info.companyName;
		// Zero games gives a rate of 0 instead of dividing by zero. Three wins and one loss give
		// 0.75, formatted as "75%".
		float totalGames = (float)info.win + (float)info.lose;
		float winRate = totalGames > 0 ? (float)info.win / totalGames : 0f;
		point.text = "勝点" + info.point + "　(" + info.win + "勝　" + info.lose + "敗　勝率" + winRate.ToString("0%") + ")";
		dp.text = info.dp.ToString();
		SetRank(info.rank, info.rankBefore);
	}

	/**
	 * 戦績からランキング情報をセットする
	 */
	public void SetResultRankingInfo(battleScheduleApi.leagueRankingList info)
	{
		companyName.text = info.companyName;
		SetRank(info.rank, info.rankBefore);
	}

	/**
	 * 順位をセットする
	 */
	private void SetRank(int rank,int rankBefore)
	{
		//順位を表示
		if (rank == 1){
			// Ranks 1 to 3 use the dedicated badges at indices 0 to 2. Every other rank uses the
			// text badge at index 3, which shows the aggregating label for -1 or the number
			// itself; for example, 12 is shown as "12\n位".
			rankLavel[0].SetActive(true);
		}else if (rank == 2){
			rankLavel[1].SetActive(true);
		}else if (rank == 3){
			rankLavel[2].SetActive(true);
		}else if (rank == -1){//集計中だったら
			rankLavel[3].SetActive(true);
			rankLavel[3].GetComponent<Text>().text = "集計中";
		}else{
			rankLavel[3].SetActive(true);
			rankLavel[3].GetComponent<Text>().text = rank+"\n位";
		}
		//カーソルを表示
		if (rank < rankBefore && rankBefore != -1){
			// A smaller rank number than before means the company moved up and uses cursor 0, a
			// larger number uses cursor 1, and an equal one uses cursor 2. No cursor is shown when
			// the previous rank is -1.
			corsor[0].SetActive(true);
		}else if (rank > rankBefore && rankBefore != -1){
			corsor[1].SetActive(true);
		}else if (rank == rankBefore && rankBefore != -1){
			corsor[2].SetActive(true);
		}
	}

	public void PlayOtherCompanyAnim()
	{
		animator.SetTrigger("other");
	}

	public void PlayMyCompanyAnim()
	{
		animator.SetTrigger("my");
	}

	/**
	 * 会社名をクリックした際に会社情報画面に遷移させる
	 */
	public void OnClickCompanyButton()
	{
		Parcels packs = new Parcels();
		packs.add(Parcel.create("companyID", companyId));
		ISingleton<Depot>.instance().add("Company", packs);
		
		//仮のシーン遷移
		string beforeSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// The current scene's name is passed as the scene to return to.
		SceneUtils.Instance.LoadScene("CompanyData", SceneUtils.SceneEffectType.fade, beforeSceneName, false);
	}
}
