/*
 * Fills the event boss panel from a BossInfo and keeps an escape countdown running. Attach writes
 * the name, level, success percent and strength texts, loads the image URL and may start a
 * once-per-second UpdateBossEscapeTime that shows the time left until the escape timestamp.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class WorkEventBoss : MonoBehaviour
{
    [SerializeField] private Text bossNameText;
    [SerializeField] private game.common.UrlToImage bossImage;
    [SerializeField] private Text bossLevelText;
    [SerializeField] private Text bossSuccessText;
    [SerializeField] private Text bossLimitText;
    [SerializeField] private Text bossStrengthText;
    [SerializeField] private Text bossStrengthMaxText;
    private int bossEscapeTimeInitital;
    private int bossEscapeTime;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Attach(workEventApi.GoldEventWorkInfo.BossInfo bossEventInfo)
    {
        bossNameText.text = bossEventInfo.bossName;
        bossLevelText.text = Convert.ToString(bossEventInfo.bossLevel);
        bossSuccessText.text = Convert.ToString(bossEventInfo.success) + "%";
        bossStrengthText.text = Convert.ToString(bossEventInfo.stlength);
        bossStrengthMaxText.text = Convert.ToString(bossEventInfo.maxStlength);
        bossImage.setUrl(bossEventInfo.bossImageUrl);

        // Stopping any earlier countdown first matters for -1 and 0 as well: -1 shows a
        // placeholder, and 0 leaves whatever text was already there.
        CancelInvoke("UpdateBossEscapeTime");
        switch (bossEventInfo.bossEscapeTime){
            case -1:
                bossLimitText.text = "--:--:--";
                break;
            case  0: break;
            default:
                bossEscapeTime = bossEventInfo.bossEscapeTime;
                InvokeRepeating("UpdateBossEscapeTime", 0.0f, 1.0f);
                break;
        }
    }

    private void UpdateBossEscapeTime()
    {
        System.DateTime escapeTime = UnixTime.FromUnixTime(bossEscapeTime);
        System.DateTime currTime = System.DateTime.Now;
        System.TimeSpan spTime = escapeTime.Subtract(currTime);

        // Only the Hours, Minutes and Seconds parts are shown, so 1 day 2 h 3 min left displays as
        // 02:03:00.
        string mString = String.Format("{0:D2}:{1:D2}:{2:D2}", spTime.Hours, spTime.Minutes, spTime.Seconds);
        bossLimitText.text = mString;
    }
}
