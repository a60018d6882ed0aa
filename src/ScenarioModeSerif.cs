/*
 * Advances through a queue of character lines shown in two bands: each step moves the current line
 * into the previous band and shows the line at the head of the queue. AttachSerif copies the list
 * and shows its first line silently. Each later OnNextSerif fires onPreNextSerif and
 * onSerifUpdate, plays the line sound and removes the shown line. Once the queue is empty,
 * OnNextSerif calls onSerifComplete instead.
 */
using game.common.delivery;
using game.scenario.commands;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シナリオシーンの台詞
/// </summary>
public class ScenarioModeSerif : MonoBehaviour
{
    /// <summary>
    /// 事前に次の台詞を呼ばれるデリゲート
    /// </summary>
    public delegate void OnPreNextSerifDelegate(string nextSerif);

    /// <summary>
    /// 台詞終了を受け取るデリゲート
    /// </summary>
    public delegate void OnSerifCompleteDelegate();

    /// <summary>
    /// 台詞更新を受け取るデリゲート
    /// </summary>
    public delegate void OnSerifUpdateDelegate(ShowCharactersCommand.CharacterSerif serif);

    /// <summary>
    /// 台詞帯（古い）
    /// </summary>
    [SerializeField]
    ScenarioModeSerifItem previousSerif;

    /// <summary>
    /// 台詞帯（新しい）
    /// </summary>
    [SerializeField]
    ScenarioModeSerifItem currentSerif;

    /// <summary>
    /// 台詞音
    /// </summary>
    [SerializeField]
    SEData serifSe;

    /// <summary>
    /// 台詞リスト
    /// </summary>
    List<ShowCharactersCommand.CharacterSerif> serifList;

    /// <summary>
    /// All three callbacks are optional, and each is checked for null before it is called.
    /// </summary>
    public OnPreNextSerifDelegate onPreNextSerif;
    public OnSerifCompleteDelegate onSerifComplete;
    public OnSerifUpdateDelegate onSerifUpdate;

    /// <summary>
    /// True only while AttachSerif shows the first line, so that line is shown without the line
    /// sound.
    /// </summary>
    bool isFirstSerif = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AttachSerif(List<ShowCharactersCommand.CharacterSerif> serifList)
    {
        // Clearing first also sets currentSerif.CurrentSerif to null, so the first OnNextSerif
        // hides the previous band instead of carrying over a line from an earlier list.
        currentSerif.UpdateSerif(null);

        if (previousSerif != null)
        {
            previousSerif.UpdateSerif(null);
            previousSerif.gameObject.SetActive(false);
        }

        if (serifList != null)
        {
            // A copy is taken because OnNextSerif removes entries, and the caller's list must stay
            // untouched.
            this.serifList = new List<ShowCharactersCommand.CharacterSerif>(serifList);

            currentSerif.gameObject.SetActive(true);
            isFirstSerif = true;
            OnNextSerif();
            isFirstSerif = false;
        }
        else
        {
            if(previousSerif!=null)
                previousSerif.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 台詞表示が次に進めたときのコールバック
    /// </summary>
    public void OnNextSerif()
    {
        // serifList is set only by AttachSerif with a non-null list, so that call must come before
        // any OnNextSerif.
        if (0 < this.serifList.Count)
        {
            if (onPreNextSerif != null)
            {
                onPreNextSerif(this.serifList[0].GetWholeSerif());
            }

            UpdatePreviousSerif();
            UpdateSerif(this.serifList[0]);

            if (!isFirstSerif)
            {
                serifSe.play();
            }

            // Removed after display, so index 0 is always the next line that has not been shown.
            serifList.RemoveAt(0);
        }
        else
        {
            if(onSerifComplete!=null)
            {
                onSerifComplete();
                // The completion sound plays only when a completion handler is set.
                serifSe.play();
            }
        }
    }

    void UpdatePreviousSerif()
    {
        if (previousSerif!=null)
        {
            previousSerif.UpdateSerif(currentSerif.CurrentSerif);
            // The previous band is hidden when the current band held nothing, as on the first line
            // of a list.
            previousSerif.gameObject.SetActive(currentSerif.CurrentSerif != null);
        }
    }

    void UpdateSerif(ShowCharactersCommand.CharacterSerif serif)
    {
        currentSerif.UpdateSerif(serif);

        if(onSerifUpdate!=null)
            onSerifUpdate(serif);
    }
}
