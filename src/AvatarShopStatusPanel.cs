using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Status panel of the avatar screens: the summed attack, defence, special attack and special
/// defence of a set of worn parts, and with a second set the change from the first to it.
/// </summary>
public class AvatarShopStatusPanel : MonoBehaviour {

    [SerializeField] private Text atkText;
    [SerializeField] private Text defText;
    [SerializeField] private Text hissatuAtkText;
    [SerializeField] private Text hissatuDefText;

    [SerializeField] private Text atkChangeText;
    [SerializeField] private Text defChangeText;
    [SerializeField] private Text hissatuAtkChangeText;
    [SerializeField] private Text hissatuDefChangeText;

    /// <summary>
    /// Shows the totals of the parts with no change.
    /// </summary>
    public void setParamList(List<AvatarPartsItemData> partsList)
    {
        int[] total = sum(partsList);
        setTotals(total);
        atkChangeText.text = string.Empty;
        defChangeText.text = string.Empty;
        hissatuAtkChangeText.text = string.Empty;
        hissatuDefChangeText.text = string.Empty;
    }

    /// <summary>
    /// Shows the totals after the change, and next to each the difference from before, signed:
    /// 120 before and 135 after shows 135 and "+15", 120 and 110 shows "-10", no change "±0".
    /// </summary>
    public void setParamList(List<AvatarPartsItemData> beforePartsList, List<AvatarPartsItemData> afterPartsList)
    {
        int[] before = sum(beforePartsList);
        int[] after = sum(afterPartsList);
        setTotals(after);
        atkChangeText.text = toChangeString(after[0] - before[0]);
        defChangeText.text = toChangeString(after[1] - before[1]);
        hissatuAtkChangeText.text = toChangeString(after[2] - before[2]);
        hissatuDefChangeText.text = toChangeString(after[3] - before[3]);
    }

    private void setTotals(int[] total)
    {
        atkText.text = total[0].ToString();
        defText.text = total[1].ToString();
        hissatuAtkText.text = total[2].ToString();
        hissatuDefText.text = total[3].ToString();
    }

    // atk, def, hissatuAtk, hissatuDef summed over the parts
    private static int[] sum(List<AvatarPartsItemData> partsList)
    {
        int[] total = new int[4];
        foreach (AvatarPartsItemData data in partsList)
        {
            total[0] += data.atk;
            total[1] += data.def;
            total[2] += data.hissatuAtk;
            total[3] += data.hissatuDef;
        }
        return total;
    }

    private static string toChangeString(int change)
    {
        if (change > 0)
        {
            return "+" + change.ToString();
        }
        if (change < 0)
        {
            return change.ToString();
        }
        return "±0";
    }
}
