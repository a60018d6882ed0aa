/*
 * Holds one ranking row in display form and turns the server's current and previous rank into an
 * up, down or non movement label. The second constructor copies an existing row field by field.
 */
using UnityEngine;

public class LeagueEffectRankingItemData
{
    int rank;
    string rankState;

    string companyName;

    bool isMyCompany;


    private LeagueEffectRankingItemData() { }

    public LeagueEffectRankingItemData(mypageApi.leagueRankingInfo data)
    {
        rank = data.rank;

        // A smaller number is a better rank, so rank 3 after beforeRank 5 is "up", and rank 5
        // after beforeRank 3 is "down".
        if (data.rank < data.beforeRank)
        {
            rankState = "up";
        }
        else if (data.rank > data.beforeRank)
        {
            rankState = "down";
        }
        else if (data.rank == data.beforeRank)
        {
            rankState = "non";
        }

        companyName = data.companyName;
        isMyCompany = data.isMine;
    }

    public LeagueEffectRankingItemData(LeagueEffectRankingItemData data)
    {
        rank = data.Rank;
        rankState = data.RankState;

        companyName = data.CompanyName;

        isMyCompany = data.IsMyCompany;
    }

    public int Rank { get { return rank; } }

    public string RankState { get { return rankState; } }

    public string CompanyName { get { return companyName; } }

    public bool IsMyCompany { get { return isMyCompany; } }
}
