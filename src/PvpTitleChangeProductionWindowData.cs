/// <summary>
/// Input for PvpTitleChangeProductionWindow.setup: whether the title went up, and the title ids
/// before and after.
/// </summary>
public class PvpTitleChangeProductionWindowData
{
    private bool isPromotion;  // 昇格か
    private int beforeTitleId;  // 変更前の称号ID
    private int afterTitleId;  // 変更後の称号ID

    private PvpTitleChangeProductionWindowData () {}

    public PvpTitleChangeProductionWindowData (bool isPromotion, int beforeTitleId, int afterTitleId)
    {
        this.isPromotion = isPromotion;
        this.beforeTitleId = beforeTitleId;
        this.afterTitleId = afterTitleId;
    }

    public bool getIsPromotion ()
    {
        return this.isPromotion;
    }

    public int getBeforeTitleId ()
    {
        return this.beforeTitleId;
    }

    public int getAfterTitleId ()
    {
        return this.afterTitleId;
    }
}
