/*
 * Loads the Scrap Dragon event result once when the screen starts and fills the result view with
 * it. The response sets the company, boss and count texts, starts loading the boss image, and adds
 * one personal reward row per entry plus an optional participation row under content. It then
 * fires an animation trigger that matches the outcome. No request fields are set, and a response
 * without a body leaves the screen unfilled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using game.common;

public class ScrapDragonResult : MonoBehaviour
{
    [SerializeField] private GameObject content;
    [SerializeField] private Text companyNameText;
    [SerializeField] private Text bossInfoText;
    [SerializeField] private UrlToImage bossImage;
    [SerializeField] private Text bossSerifText;
    [SerializeField] private EffectAnimation effectAnimation;
    [SerializeField] private GameObject personalRewardItemPrefab;  // ScrapDragonReward
    [SerializeField] private GameObject participationRewardItemPrefab;  // ScrapDragonReward2
    [SerializeField] private Text palyerCount;
    [SerializeField] private Text bossLevel;
    [SerializeField] private Text eventPoints;

    IEnumerator Start()
    {
        // Start runs as a coroutine and waits for the API call to finish; setResult runs only when
        // the response carries a body.
        yield return workEventScrapDragonApi.getScrapDragonResultCoroutine(
                this,
                requset => { },  // do nothing requset body
                (response => {
                    if (response.result.body != null)
                    {
                        setResult(response.result.body);
                    }
                })
            );
    }

    private void setResult(workEventScrapDragonApi._getScrapDragonResultResponseBody result)
    {
        companyNameText.text = result.companyName;
        bossInfoText.text = result.bossName;
        bossSerifText.text = result.bossSerif;
        palyerCount.text = result.playersCount.ToString();
        bossLevel.text = result.bossLevel.ToString();
        eventPoints.text = result.eventPoints.ToString();
        // The boss image URL is set and then loaded with excute.
        bossImage.setUrl(result.bossImgUrl);
        bossImage.excute();

        // Rows are added in array order, one ScrapDragonReward per personal reward; an empty array
        // adds none.
        foreach (var reward in result.personalRewards)
        {
            ScrapDragonReward.Spawn(personalRewardItemPrefab, content.transform, c => c.Attach(reward));
        }

        // The participation block is optional and is built only when the response contains it.
        if (result.participationReward != null)
        {
            ScrapDragonReward2.Spawn(participationRewardItemPrefab, content.transform, c => c.Attach(result.participationReward));
        }

        // Win, Lose and Giveup fire the triggers "Win", "Lose" and "Retire"; any other value fires
        // no trigger.
        switch (result.result)
        {
        case workEventScrapDragonApi.ScrapDragonResult.Win:
                effectAnimation.setTrigger("Win");
            break;
        case workEventScrapDragonApi.ScrapDragonResult.Lose:
                effectAnimation.setTrigger("Lose");
            break;
        case workEventScrapDragonApi.ScrapDragonResult.Giveup:
                effectAnimation.setTrigger("Retire");
            break;
        }
    }

}
