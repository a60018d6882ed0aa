/// <summary>
/// One row of the No.1 tracker ranking shown on MyPage: name, rank, transport points and
/// whether the row is the player's own.
/// </summary>
public class RankingData
{
	RankingData(){}

	public RankingData( string name, int rank, int points, bool isMine )
	{
		this.Name = name;
		this.Rank = rank;
		this.Points = points;
		this.IsMine = isMine;
	}

	/// <summary>
	/// ユーザー名.
	/// </summary>
	public string Name { get; private set; }

	/// <summary>
	/// 順位.
	/// </summary>
	public int Rank { get; private set; }

	/// <summary>
	/// 稼ぎ.
	/// </summary>
	public int Points { get; private set; }

	/// <summary>
	/// 自分かどうか.
	/// </summary>
	public bool IsMine { get; private set; }
}
