/*
 * A Unity component holding only public fields for a gacha draw's settings, tutorial flags and
 * response, which other scripts set and read.
 */
using UnityEngine;

public class GachaData : MonoBehaviour
{
    public int type;
    public int coin_id;
    public int count;
    public bool isMultipleGacha;
    public int copperCoinNum = 0;
    /// <summary>
    /// Starts null, so readers must handle the case where no response body has been assigned.
    /// </summary>
    public gachaApi._executeGachaResponseBody gachaResult = null;
    public gachaApi.AutoSellSetting autoSellSetting = null;
    public bool tutorialGacha;
    public bool tutorialGachaFinished;
    public string imageHolderName;
}
