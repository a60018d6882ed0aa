/*
 * Displays the current scrap dragon boss and its countdown, and chooses how the boss appears. Each
 * UpdateBossInfo call refreshes texts and image and restarts a one-second countdown from the
 * server's remaining seconds. When the boss has just become visible or is met for the first time,
 * the emerge animation plays: for the user's own boss the battle button is hidden, the pre-battle
 * hook runs and GhostBattle loads at the end of the effect; for others the button appears at the
 * end of the effect. Otherwise the looping animation plays with the button shown at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using game.common;

public class WorkScrapDragonBoss : MonoBehaviour {
    [SerializeField]
    private Text bossName;
    [SerializeField]
    private Text bossLevel;
    [SerializeField]
    private Text remainTimeText;
    [SerializeField]
    private Text pioneerName;
    [SerializeField]
    private Text entriedMemberCount;
    [SerializeField]
    private UrlToImage bossImage;
    /// <summary>
    /// Seconds left; decremented once per second by countdown and reset on each update.
    /// </summary>
    int remaintime;
    private IEnumerator coutdownCoroutine;

    /// <summary>
    /// Hashed once into static fields so Play takes an int instead of looking up the state name on
    /// each call.
    /// </summary>
    static int hashEmerge = Animator.StringToHash("BossEmerge");
    static int hashEmergeLoop = Animator.StringToHash("BossEmerge_Loop");
    [SerializeField]
    Animator bossGroupAnimator;
    [SerializeField]
    EffectAnimation effectAnimation;

    [SerializeField]
    private Animator battleButtonAnimator;
    [SerializeField]
    private Button battleButton;

    public void UpdateBossInfo(workEventScrapDragonApi.ScrapDragonWorkInfo.BossInfo bossInfo, bool becameBossVisible, System.Action onBeforeGotoBossBattle, System.Action onGotoBossBattle)
    {
        bossName.text = bossInfo.bossName;
        bossLevel.text = bossInfo.bossLevel.ToString();
        pioneerName.text = bossInfo.discoveryUserName;
        entriedMemberCount.text = bossInfo.userCount.ToString();
        bossImage.setUrl(bossInfo.bossImageUrl);
        remaintime = bossInfo.remainSecond;
        // Only one countdown runs at a time: the previous coroutine is stopped before a new one
        // starts from the fresh remaining time.
        if (coutdownCoroutine != null)
        {
            StopCoroutine(coutdownCoroutine);
            coutdownCoroutine = null;
        }
        coutdownCoroutine = countdown();
        StartCoroutine(coutdownCoroutine);

        // A first meeting forces the visible branch even when the container was already shown;
        // with neither flag set, the animation and button are left as they were.
        if(becameBossVisible == false)
        {
            if(bossInfo.firstMeeting)
            {
                becameBossVisible = true;
            }
        }

        if (becameBossVisible == true)
        {
            if (bossInfo.firstMeeting)
            {
                bossGroupAnimator.Play(WorkScrapDragonBoss.hashEmerge);
                if(bossInfo.isMine)
                {
                    battleButtonAnimator.enabled = false;
                    battleButton.gameObject.SetActive(false);
                    onBeforeGotoBossBattle();
                    effectAnimation.setAnimationEndEvent(
                        ()=> {
                            // The handler clears itself before loading so a later EndState cannot
                            // start a second scene load.
                            effectAnimation.clearAnimationEndEvent();
                            SceneUtils.Instance.LoadSceneWithFade("GhostBattle", string.Empty, false);
                        },
                        "EndState"
                        );
                }
                else
                {
                    effectAnimation.setAnimationEndEvent(
                        () =>
                        {
                            battleButtonAnimator.enabled = true;
                            battleButton.gameObject.SetActive(true);
                        },
                        "EndState"
                        );
                }
            }
            else
            {
                bossGroupAnimator.Play(WorkScrapDragonBoss.hashEmergeLoop);
                battleButtonAnimator.enabled = true;
                battleButton.gameObject.SetActive(true);
            }
        }
    }

    IEnumerator countdown()
	{
		WaitForSeconds wfs = new WaitForSeconds (1.0f);

        while (true)
		{
			long h = remaintime / 3600; 
			// Example: 3725 seconds gives h=1, (3725-3600)/60=2 and 3725%60=5, shown as 01:02:05;
			// at zero or below the text is ": --:--:--" while the counter keeps going down.
			string bossLimitText = remaintime <= 0 ? ": --:--:--" : string.Format ("{0:D2}:{1:D2}:{2:D2}", h, (remaintime - (h * 3600)) / 60, remaintime % 60); 
			remainTimeText.text = bossLimitText;
			remaintime--;
			yield return wfs;
		}
	}
}
