/*
 * Shows one row of the league ranking animation. setup hides every badge and arrow, then turns on
 * the ones that match the rank and its movement. Rows for other companies start the "other"
 * animation at once. The player's own row waits for playMyRankEffect, and when its animation ends
 * in the expected state it reports back through the callback given to setEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueEffectRankingItem : MonoBehaviour
{
    public delegate void onEndMyRankingEffect();
    /// <summary>
    /// Holds a single handler, because setEvent replaces the handler rather than adding to it.
    /// </summary>
    private event onEndMyRankingEffect onEndMyRankingEffectEvent;

    [SerializeField]
    Text rankingText;
    [SerializeField]
    GameObject rankFirstObject;
    [SerializeField]
    GameObject rankSecondObject;
    [SerializeField]
    GameObject rankThirdObject;
    [SerializeField]
    GameObject rankOtherObject;
    [SerializeField]
    Text companyNameText;
    [SerializeField]
    GameObject upperArrow;
    [SerializeField]
    GameObject downerArrow;
    [SerializeField]
    GameObject nonArrow;
    [SerializeField]
    EffectAnimation effectAnimation;

    public void setEvent(onEndMyRankingEffect e)
    {
        onEndMyRankingEffectEvent = e;
    }

    public void setup(LeagueEffectRankingItemData data)
    {
        rankFirstObject.SetActive(false);
        rankSecondObject.SetActive(false);
        rankThirdObject.SetActive(false);
        rankOtherObject.SetActive(false);

        upperArrow.SetActive(false);
        downerArrow.SetActive(false);
        nonArrow.SetActive(false);

        // Ranks 1 to 3 each get their own badge, and any other rank, including 0 or a negative
        // value, uses the generic badge.
        rankingText.text = "" + data.Rank;
        switch (data.Rank)
        {
            case 1:
                rankFirstObject.SetActive(true);
                break;
            case 2:
                rankSecondObject.SetActive(true);
                break;
            case 3:
                rankThirdObject.SetActive(true);
                break;
            default:
                rankOtherObject.SetActive(true);
                break;
        }

        var rankState = data.RankState;
        // A RankState other than these three, such as null, leaves every arrow hidden.
        switch (rankState)
        {
            case "up":
                upperArrow.SetActive(true);
                break;
            case "down":
                downerArrow.SetActive(true);
                break;
            case "non":
                nonArrow.SetActive(true);
                break;
        }

        companyNameText.text = data.CompanyName;
        if (!data.IsMyCompany)
        {
            effectAnimation.setTrigger("other");
        }
        else
        {
            effectAnimation.setAnimationEndEvent(OnEndMyRankingEffect, "EndState");
        }
    }

    public void playMyRankEffect()
    {
        effectAnimation.setTrigger("my");
    }

    void OnEndMyRankingEffect()
    {
        // The end callback only counts when the animator is in the myCompany state on layer 0, so
        // end events reached from other states do not fire the handler.
        if (effectAnimation.compareCurrentStateHash("myCompany", "Base Layer", 0))
        {
            if (onEndMyRankingEffectEvent != null)
            {
                onEndMyRankingEffectEvent();
            }
        }
    }
}
