/*
 * Shows the result of one match: which match it was, both company names, the time range, points,
 * win or lose visuals, and two rewards. The overload with a ranking list also builds ranking rows.
 * When its end animation finishes, it plays the other companies' rows one after another and then
 * the player's own row. The overload without rankings only starts the reward images when the
 * animation ends. Closing destroys the window and then calls one static callback shared by all
 * instances.
 */
using UnityEngine;

public class BattleResultWindow : game.common.window.WindowBase 
{
    /// <summary>
    /// Frames between ranking rows, turned into seconds by dividing by Application.targetFrameRate.
    /// At 30 fps, 5 frames is about 0.167 s.
    /// </summary>
    const float kRankingAnimFrame = 5.0f;
    [SerializeField]
    UnityEngine.UI.Text time;
    [SerializeField]
    GameObject[] battleTextMatch;
    [SerializeField]
    UnityEngine.UI.Text companyName;
    [SerializeField]
    UnityEngine.UI.Text enemyCompanyName;
    [SerializeField]
    UnityEngine.UI.Text companyPoint;
    [SerializeField]
    UnityEngine.UI.Text enemyPoint;
    [SerializeField]
    Transform rankingListTrans;
    [SerializeField]
    GameObject itemPrefab;
    [SerializeField]
    GameObject winObj;
    [SerializeField]
    GameObject loseObj;
    [SerializeField]
    EffectAnimation resultEffectAnimation;
    [SerializeField]
    UnityEngine.UI.Text winRewardText;
    [SerializeField]
    UnityEngine.UI.Text loseRewardText;
    [SerializeField]
    game.common.UrlToImage[] winRewardImages;
    [SerializeField]
    game.common.UrlToImage[] loseRewardImages;
    /// <summary>
    /// Ranking rows of other companies, in response order, animated one by one.
    /// </summary>
    System.Collections.Generic.List<RankingListItem> otherRankingItem = new System.Collections.Generic.List<RankingListItem>();
    /// <summary>
    /// Replaced by the row flagged isMyCompany, which is animated last.
    /// </summary>
    RankingListItem myRankingItem = new RankingListItem();
    /// <summary>
    /// Set by the first end-animation callback, so rankings and images start only once.
    /// </summary>
    bool isAnim;

    public delegate void OnEndCloseAnimationDelegate();
    /// <summary>
    /// Static, so one subscriber is shared by every result window, and setting it replaces the
    /// previous one.
    /// </summary>
    public static event OnEndCloseAnimationDelegate onEndCloseAnimationEvent;
	/// <summary>
	/// All match labels start hidden, and SetResultInfo shows exactly one of them.
	/// </summary>
	private void Awake()
    {
        foreach(GameObject textObj in battleTextMatch)
        {
            textObj.SetActive(false);
        }
    }

    public static void showWindow(GameObject prefab, battleScheduleApi.dialogInfo dialogInfo, System.Collections.Generic.List<battleScheduleApi.leagueRankingList> rankingInfo)
    {
        GameObject window = game.common.window.WindowInstantiater.create(prefab);
        var battleResultWindow = window.GetComponent<BattleResultWindow>();
        battleResultWindow.SetResultInfo(dialogInfo, rankingInfo);
    }

    public static void showWindow(GameObject prefab, battleScheduleApi.dialogInfo dialogInfo)
    {
        GameObject window = game.common.window.WindowInstantiater.create(prefab);
        var battleResultWindow = window.GetComponent<BattleResultWindow>();
        battleResultWindow.SetResultInfo(dialogInfo);
    }

    public void SetResultInfo(battleScheduleApi.dialogInfo dialogInfo, System.Collections.Generic.List<battleScheduleApi.leagueRankingList> rankingInfo)
    {
        // game_count_display is 1-based, so a value of 2 shows battleTextMatch[1].
        battleTextMatch[dialogInfo.game_count_display - 1].SetActive(true);
        companyName.text = dialogInfo.company_name;
        enemyCompanyName.text = dialogInfo.vs_company_name;
        time.text = dialogInfo.game_info.start_disp + "～" + dialogInfo.game_info.end_disp; 
        companyPoint.text = dialogInfo.deko_p.ToString();
        enemyPoint.text = dialogInfo.vs_deko_p.ToString();
        // The end hook is registered before the win or lose trigger fires the animation.
        resultEffectAnimation.setAnimationEndEvent(onEndAnimation, "EndState");
        // Only "win" and "lose" are handled. Any other value leaves both winObj and loseObj active
        // and sets no trigger. Both branches read exactly reward[0] and reward[1].
        if(dialogInfo.victory_or_defeat == "win")
        {
            loseObj.SetActive(false);
            resultEffectAnimation.setTrigger("win");
            // Win text puts each of the two rewards on its own line.
            winRewardText.text = dialogInfo.reward[0].name + "×" + dialogInfo.reward[0].count + "\n";
            winRewardText.text += dialogInfo.reward[1].name + "×" + dialogInfo.reward[1].count;
            winRewardImages[0].setUrl(dialogInfo.reward[0].imgUrl);
            winRewardImages[1].setUrl(dialogInfo.reward[1].imgUrl);
            
        }
        else if(dialogInfo.victory_or_defeat == "lose")
        {
            winObj.SetActive(false);
            resultEffectAnimation.setTrigger("lose");
            // Lose text places both rewards on one line between two fixed lines.
            loseRewardText.text = "勝利すると翌日給与に\n";
            loseRewardText.text += dialogInfo.reward[0].name + "×" + dialogInfo.reward[0].count 
                            + dialogInfo.reward[1].name + "×" + dialogInfo.reward[1].count 
                            + "\nが付与されるぞ！"; 
            loseRewardImages[0].setUrl(dialogInfo.reward[0].imgUrl);
            loseRewardImages[1].setUrl(dialogInfo.reward[1].imgUrl);
            
        }
        // SetParent with false keeps the prefab's local layout values under the list. If several
        // rows are flagged isMyCompany, the last one becomes myRankingItem.
        foreach(battleScheduleApi.leagueRankingList rankingValue in rankingInfo)
        {
            GameObject ranking = Instantiate<GameObject>(itemPrefab);
            ranking.transform.SetParent(rankingListTrans, false);
            ranking.GetComponent<RankingListItem>().SetResultRankingInfo(rankingValue);
            if (rankingValue.isMyCompany)
            {
                myRankingItem = ranking.GetComponent<RankingListItem>();
            }
            else
            {
                otherRankingItem.Add(ranking.GetComponent<RankingListItem>());
            }
        }
    }

    /// <summary>
    /// Ranking rows animate only if the base layer is in the ResultWin or ResultLose state. The
    /// images of both reward sets are started either way, including the set whose object was
    /// hidden.
    /// </summary>
    void onEndAnimation()
    {
        if(!isAnim)
        {
            if(resultEffectAnimation.compareCurrentStateHash("ResultWin", "Base Layer") || resultEffectAnimation.compareCurrentStateHash("ResultLose", "Base Layer"))
            {
                StartCoroutine(playListNodeAnim(otherRankingItem));    
            }
            isAnim = true; 
            
            winRewardImages[0].excute();
            winRewardImages[1].excute();
            loseRewardImages[0].excute();
            loseRewardImages[1].excute();
        }
    }

    /// <summary>
    /// End hook for the no-ranking overload, which loads reward images without any ranking
    /// animation.
    /// </summary>
    void onEndAnimationTran()
    {
        if(!isAnim)
        {
            isAnim = true;

            winRewardImages[0].excute();
            winRewardImages[1].excute();
            loseRewardImages[0].excute();
            loseRewardImages[1].excute();
        }
    }

    /// <summary>
    /// Starts one other-company row, then waits kRankingAnimFrame frames, and repeats. It then
    /// waits the rest of a 30-frame span before the player's row. At 30 fps with 3 other rows, they
    /// start at 0, 0.167 and 0.333 s, the loop ends at 0.5 s, and the player's row starts at about
    /// 1.333 s.
    /// </summary>
    System.Collections.IEnumerator playListNodeAnim(System.Collections.Generic.List<RankingListItem> otherList)
    {
        int animCount = 0;
        while(otherList.Count > animCount)
        {
            otherRankingItem[animCount].PlayOtherCompanyAnim();
            animCount++;
             
            yield return new WaitForSeconds(kRankingAnimFrame / Application.targetFrameRate);
            Debug.Log(animCount);
        }

        yield return new WaitForSeconds((30.0f - kRankingAnimFrame) / Application.targetFrameRate);
        myRankingItem.PlayMyCompanyAnim();
    }

    /// <summary>
    /// Same display as the ranking overload, but with no ranking rows and a different end hook.
    /// </summary>
    public void SetResultInfo(battleScheduleApi.dialogInfo dialogInfo)
    {
        battleTextMatch[dialogInfo.game_count_display - 1].SetActive(true);
        resultEffectAnimation.setAnimationEndEvent(onEndAnimationTran, "EndState");
        companyName.text = dialogInfo.company_name;
        enemyCompanyName.text = dialogInfo.vs_company_name;
        time.text = dialogInfo.game_info.start_disp + "～" + dialogInfo.game_info.end_disp; 
        companyPoint.text = dialogInfo.deko_p.ToString();
        enemyPoint.text = dialogInfo.vs_deko_p.ToString();
        if(dialogInfo.victory_or_defeat == "win")
        {
            loseObj.SetActive(false);
            resultEffectAnimation.setTrigger("win");
            winRewardText.text = dialogInfo.reward[0].name + "×" + dialogInfo.reward[0].count + "\n";
            winRewardText.text += dialogInfo.reward[1].name + "×" + dialogInfo.reward[1].count;
            winRewardImages[0].setUrl(dialogInfo.reward[0].imgUrl);
            winRewardImages[1].setUrl(dialogInfo.reward[1].imgUrl);
        }
        else if(dialogInfo.victory_or_defeat == "lose")
        {
            winObj.SetActive(false);
            resultEffectAnimation.setTrigger("lose");
            loseRewardText.text = "勝利すると翌日給与に\n";
            loseRewardText.text += dialogInfo.reward[0].name + "×" + dialogInfo.reward[0].count 
                            + dialogInfo.reward[1].name + "×" + dialogInfo.reward[1].count 
                            + "\nが付与されるぞ！"; 
            loseRewardImages[0].setUrl(dialogInfo.reward[0].imgUrl);
            loseRewardImages[1].setUrl(dialogInfo.reward[1].imgUrl);
        }
    }

    /// <summary>
    /// Destroys the window after its close animation and then calls the static callback, if one is
    /// set.
    /// </summary>
    public void onCloseButtonPressed()
    {
        base.setOnEndCloseAnimationEvent(
            () => {
                Destroy (this.gameObject);

                if(onEndCloseAnimationEvent != null) {
                    onEndCloseAnimationEvent();	
                }
            }
        );
        disableButtons();
        close();
    }

    /// <summary>
    /// Replaces, rather than adds to, the single static callback.
    /// </summary>
    public static void setOnEndCloseAnimationEvent(OnEndCloseAnimationDelegate e)	{
        onEndCloseAnimationEvent = e;
    }



}
