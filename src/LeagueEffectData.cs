/*
 * Builds the league-result data from a mypageApi.leagueInfo response. Each raw ranking entry is
 * wrapped in LeagueEffectRankingItemData. When there are more than five entries, RankingList keeps
 * only a five-rank window around the player's own company.
 */
using System.Collections.Generic;

public class LeagueEffectData
{
    int remainDay;
    string period;
    List<LeagueEffectRankingItemData> rankingList = new List<LeagueEffectRankingItemData>();
    private LeagueEffectData() { }
    public LeagueEffectData(mypageApi.leagueInfo data)
    {
        remainDay = data.remainDay;
        period = data.period;

        var allDate = new List<LeagueEffectRankingItemData>();
        foreach (var d in data.rankingList)
        {
            allDate.Add(new LeagueEffectRankingItemData(d));
        }

        var myRanking = allDate.Find((d) => { return d.IsMyCompany; });

        if (allDate.Count > 5)
        {
            // startNum is the offset from the player's rank to the first rank shown, and it is
            // clamped at either end so five ranks still fit. With 10 entries, rank 6 shows ranks 4
            // to 8, rank 2 shows 1 to 5, and rank 10 shows 6 to 10.
            var startNum = -2;
            if (myRanking.Rank == 1) { startNum = 0; }
            else if (myRanking.Rank == 2) { startNum = -1;}
            else if (myRanking.Rank + 1 > allDate.Count) { startNum = -4; }
            else if (myRanking.Rank + 2 > allDate.Count) { startNum = -3; }

            for (int i = 0; i < 5; i++)
            {
                var item = allDate.Find((d) => { return myRanking.Rank + startNum == d.Rank; });

                rankingList.Add(item);
                startNum++;
            }
        }
        else
        {
            rankingList = allDate;
        }
    }

    public int RemainDay { get { return remainDay; } }

    public string Period { get { return period; } }

    public List<LeagueEffectRankingItemData> RankingList { get { return rankingList; } }

}
