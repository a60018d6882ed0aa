/*
 * Read-only view of one opponent in the battle list, built either from a battle history entry or
 * from a plain opponent entry of pvpApi. History entries take their appearance id and result from
 * the server, are marked as history users, and allow revenge when buttonType is 2. Plain entries
 * get appearance id 0, result "nothing", cleared battle flags and no revenge. The getters expose
 * these values and turn the result string into win, lose and nothing checks, which
 * PvpUserPanelNode reads to lay out each row.
 */
using static pvpApi;

public class PvpUserData
{
    private string userId;  // ユーザID
    private int appearId;  // アピアランスID
    private string userName;  // ユーザー名
    private string avatarImageUrl;  // アバター画像URL
    private string truckImageUrl;  // トラック画像URL
    private int userLevel;  // ユーザーレベル
    private string companyName;  // 会社名
    private int totalBattlePoint;  // 総合タイマンポイント
    /// <summary>
    /// Compared against "win", "lose" and "nothing"; any other value makes all three checks false.
    /// </summary>
    private string resultType;  // 結果（勝ち、負け、引き分け）
    private int buttonType;  // ボタン種類
    private string buttonMessage;  // ボタンメッセージ
    private int winPoint;  // 増減したタイマンポイント
    private int eventPoint;  // 増減したイベントポイント
    private bool isBattleExistData;  // 戦闘データ保持状態
    private bool isBattleUnresultedData;  // 戦闘未終了データ保持状態
    private bool isHistoryUser;  // タイマン履歴ユーザーか
    private bool isAbleRevenge;  // リベンジ可能か

    private PvpUserData () {}

    /// <summary>
    /// isBattleExist and isBattleUnresulted come from the caller, not from the history entry.
    /// </summary>
    public PvpUserData (pvpHistoryUser data, bool isBattleExist, bool isBattleUnresulted)
    {
        this.userId = data.user_id;
        this.appearId = data.appearId;
        this.userName = data.userName;
        this.avatarImageUrl = data.avatarImageUrl;
        this.truckImageUrl = data.truckImageUrl;
        this.userLevel = data.level;
        this.companyName = data.companyName;
        this.totalBattlePoint = data.totalPvpTrans;
        this.resultType = data.resultType;
        this.buttonType = data.buttonType;
        // History entries supply no button message, so an empty string is stored.
        this.buttonMessage = string.Empty;
        this.winPoint = data.winPoint;
        this.eventPoint = data.eventPoint;
        this.isBattleExistData = isBattleExist;
        this.isBattleUnresultedData = isBattleUnresulted;
        // Marks the row as a history row, which makes PvpUserPanelNode show the result view
        // button.
        this.isHistoryUser = true;
        // buttonType 2 is the only value that allows revenge; buttonType 1, for example, gives
        // false.
        this.isAbleRevenge = data.buttonType == 2 ? true : false;
    }

    public PvpUserData (pvpUser data)
    {
        this.userId = data.user_id;
        // Plain entries carry no appearance id, so 0 is stored.
        this.appearId = 0;
        this.userName = data.userName;
        this.avatarImageUrl = data.avatarImageUrl;
        this.truckImageUrl = data.truckImageUrl;
        this.userLevel = data.level;
        this.companyName = data.companyName;
        this.totalBattlePoint = data.totalPvpTrans;
        // "nothing" makes getIsNothing true and both getIsWin and getIsLose false. With both
        // battle flags false, PvpUserPanelNode then shows the battle button for a new battle.
        this.resultType = "nothing";
        this.buttonType = data.buttonType;
        this.buttonMessage = data.buttonMessage;
        this.winPoint = data.winPoint;
        this.eventPoint = data.eventPoint;
        this.isBattleExistData = false;
        this.isBattleUnresultedData = false;
        this.isHistoryUser = false;
        this.isAbleRevenge = false;
    }

    public string getUserId ()
    {
        return this.userId;
    }

    public int getAppearId ()
    {
        return this.appearId;
    }

    public string getUserName ()
    {
        return this.userName;
    }

    public string getAvatarImageUrl ()
    {
        return this.avatarImageUrl;
    }

    public string getTruckImageUrl ()
    {
        return this.truckImageUrl;
    }

    public int getUserLevel ()
    {
        return this.userLevel;
    }

    public string getCompanyName ()
    {
        return this.companyName;
    }

    public int getTotalBattlePoint ()
    {
        return this.totalBattlePoint;
    }

    public bool getIsWin ()
    {
        // The comparison is exact and case-sensitive, and a null resultType gives false.
        return this.resultType == "win" ? true : false;
    }

    public bool getIsLose ()
    {
        return this.resultType == "lose" ? true : false;
    }

    public bool getIsNothing ()
    {
        return this.resultType == "nothing" ? true : false;
    }

    public int getButtonType ()
    {
        return this.buttonType;
    }

    public string getButtonMessage ()
    {
        return this.buttonMessage;
    }

    public int getWinPoint ()
    {
        return this.winPoint;
    }

    public int getEventPoint ()
    {
        return this.eventPoint;
    }

    public bool getIsBattleExistData ()
    {
        return this.isBattleExistData;
    }

    public bool getIsBattleUnresultedData ()
    {
        return this.isBattleUnresultedData;
    }

    public bool getIsHistoryUser ()
    {
        return this.isHistoryUser;
    }

    public bool getIsAbleRevenge ()
    {
        return this.isAbleRevenge;
    }
}
