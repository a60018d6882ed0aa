/// <summary>
/// Holds the opponent name, remaining free battle count and ticket count that
/// PvpUserConfirmationWindow.setup reads to choose between its battle and shortage layouts. Only
/// the three-argument constructor sets the fields, and the parameterless one is private, so every
/// instance carries all three values.
/// </summary>
public class PvpUserConfirmationWindowData {

    private string userName;

    private int freePvpNum;

    private int pvpTicketNum;

    private PvpUserConfirmationWindowData () {}

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="userName">ユーザー名</param>
    /// <param name="freePvpNum">無料タイマンの残り回数</param>
    /// <param name="pvpTicketNum">タイマンチケットの保有数</param>
    public PvpUserConfirmationWindowData (string userName, int freePvpNum, int pvpTicketNum)
    {
        this.userName = userName;
        this.freePvpNum = freePvpNum;
        this.pvpTicketNum = pvpTicketNum;
    }

    /// <summary>
    /// ユーザー名を取得
    /// </summary>
    public string getUserName ()
    {
        return this.userName;
    }

    /// <summary>
    /// 無料タイマンの残り回数を取得
    /// </summary>
    public int getFreePvpNum ()
    {
        return this.freePvpNum;
    }

    /// <summary>
    /// タイマンチケットの所持数を取得
    /// </summary>
    public int getPvpTicketNum ()
    {
        return this.pvpTicketNum;
    }

}
