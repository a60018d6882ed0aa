/// <summary>
/// One line of a battle log, built either from a duel's log entry or from a company battle's log
/// entry; the rows of both log windows read it through the getters.
/// </summary>
public class PvpHistoryData
{
    private int id;  // ログID
    private string truckImageUrl;  // トラック画像URL
    private string avatarImageUrl;  // アバター画像URL
    private string title;  // 見出し（名前）
    private string logStr;  // ログ内容
    private string time;  // 時間
    private bool isMine;  // 自分のログか

    private PvpHistoryData () {}

    public PvpHistoryData (pvpApi.pvpHistory data)
    {
        this.id = data.id;
        this.truckImageUrl = data.trackImageUrl;
        this.avatarImageUrl = data.avatarImageUrl;
        this.title = data.title;
        this.logStr = data.logStr;
        // Duel log entries carry no time; an empty string keeps the getter from returning null.
        this.time = string.Empty;
        this.isMine = data.isMine;
    }

    public PvpHistoryData (battleLogApi.battleLog data)
    {
        this.id = data.id;
        this.truckImageUrl = data.img_url;
        this.avatarImageUrl = data.avatarImageUrl;
        // The staff name heads a company battle entry where a duel entry has its title.
        this.title = data.user_name;
        this.logStr = data.log_str;
        this.time = data.time;
        this.isMine = data.own_flg;
    }

    public int getId ()
    {
        return this.id;
    }

    public string getTruckImageUrl ()
    {
        return this.truckImageUrl;
    }

    public string getAvatarImageUrl ()
    {
        return this.avatarImageUrl;
    }

    public string getTitle ()
    {
        return this.title;
    }

    public string getLogStr ()
    {
        return this.logStr;
    }

    public string getTime ()
    {
        return this.time;
    }

    public bool getIsMine ()
    {
        return this.isMine;
    }
}
