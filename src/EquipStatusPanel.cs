using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage status panel: the summed stats of the equipped parts, the equip points in use over the
/// categories' limit, and the points still to distribute.
/// </summary>
public class EquipStatusPanel : MonoBehaviour
{
    [SerializeField] private Text atkText;
    [SerializeField] private Text defText;
    [SerializeField] private Text hissatuAtkText;
    [SerializeField] private Text hissatuDefText;
    [SerializeField] private Text equipPointText;
    [SerializeField] private Text availablePointText;

    /// <summary>
    /// Equip points show as equipped over the summed category limits, e.g. "45/100".
    /// </summary>
    public void setParam(EquipStatusPanelData data)
    {
        atkText.text = data.totalAtk.ToString();
        defText.text = data.totalDef.ToString();
        hissatuAtkText.text = data.totalHissatuAtk.ToString();
        hissatuDefText.text = data.totalHissatuDef.ToString();
        equipPointText.text = data.totalEquipPoint.ToString() + "/" + data.totalUsedPoint.ToString();
        availablePointText.text = data.availablePoint.ToString();
    }
}
