/// <summary>
/// Both players' side of one duel result, read by the result scene through the getters.
/// </summary>
public class PvpResultData
{
    private bool isWin;  // 勝利したか
    private string userIdOpponent;  // 相手のユーザーID
    private string userNameMyself;  // 自分の名前
    private string userNameOpponent;  // 相手の名前
    private string truckImageUrlMyself;  // 自分のトラック画像URL
    private string truckImageUrlOpponent;  // 相手のトラック画像URL
    private string avatarImageUrlMyself;  // 自分のアバター画像URL
    private string avatarImageUrlOpponent;  // 相手のアバター画像URL
    private int totalBattlePointMyself;  // 自分のバトルパワー
    private int totalBattlePointOpponent;  // 相手のバトルパワー
    private string titleCondition;  // 称号の達成条件
    private int costPvpPoint;  // 消費タイマンP
    private int pvpExp;  // 獲得タイマン魂Exp
    private int totalPvpExp;  // 累計タイマン魂Exp
    private int beforeTitleId;  // 対戦前の称号ID
    private int afterTitleId;  // 対戦後の称号ID

    private PvpResultData () {}

    public PvpResultData (pvpApi._getPvpBattleResultResponseBody body)
    {
        // The client's result words are "win" and "lose"; anything else is not a win.
        this.isWin = body.result == "win";
        this.userIdOpponent = body.vsUserId;
        this.userNameMyself = body.userName;
        this.userNameOpponent = body.vsUserName;
        this.truckImageUrlMyself = body.userImgUrl;
        this.truckImageUrlOpponent = body.vsUserImgUrl;
        this.avatarImageUrlMyself = body.avatarImageUrl;
        this.avatarImageUrlOpponent = body.vsAvatarImageUrl;
        this.totalBattlePointMyself = body.userTrans;
        this.totalBattlePointOpponent = body.vsUserTrans;
        this.titleCondition = body.descriptionForRank;
        this.costPvpPoint = body.pvpGutsConsumed;
        this.pvpExp = body.pvpSoulExp;
        this.totalPvpExp = body.pvpSoulExpAll;
        // Without title change information both ids stay 0, so no title change is shown.
        if (body.dialogInfoRankUpOrDown != null)
        {
            this.beforeTitleId = body.dialogInfoRankUpOrDown.rankBefore;
            this.afterTitleId = body.dialogInfoRankUpOrDown.rankAfter;
        }
    }

    public bool getIsWin ()
    {
        return this.isWin;
    }

    public string getUserIdOpponent ()
    {
        return this.userIdOpponent;
    }

    public string getUserNameMyself ()
    {
        return this.userNameMyself;
    }

    public string getUserNameOpponent ()
    {
        return this.userNameOpponent;
    }

    public string getTruckImageUrlMyself ()
    {
        return this.truckImageUrlMyself;
    }

    public string getTruckImageUrlOpponent ()
    {
        return this.truckImageUrlOpponent;
    }

    public string getAvatarImageUrlMyself ()
    {
        return this.avatarImageUrlMyself;
    }

    public string getAvatarImageUrlOpponent ()
    {
        return this.avatarImageUrlOpponent;
    }

    public int getTotalBattlePointMyself ()
    {
        return this.totalBattlePointMyself;
    }

    public int getTotalBattlePointOpponent ()
    {
        return this.totalBattlePointOpponent;
    }

    public string getTitleCondition ()
    {
        return this.titleCondition;
    }

    public int getCostPvpPoint ()
    {
        return this.costPvpPoint;
    }

    public int getPvpExp ()
    {
        return this.pvpExp;
    }

    public int getTotalPvpExp ()
    {
        return this.totalPvpExp;
    }

    public int getBeforeTitleId ()
    {
        return this.beforeTitleId;
    }

    public int getAfterTitleId ()
    {
        return this.afterTitleId;
    }

    /// <summary>
    /// Title ids rise with the rank (1 is the first rank), so a higher id after the duel is a
    /// promotion, e.g. 2 to 3.
    /// </summary>
    public bool getIsPromotionTitle ()
    {
        return this.afterTitleId > this.beforeTitleId;
    }
}
