using System.Collections.Generic;
using game.common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill in a skill list: name image, plate by image type, cost, use limit, learned state and a
/// selected mark. A press hands the skill and this panel's transform to the registered handler.
/// </summary>
public class SkillPanel : MonoBehaviour {
    [SerializeField] UrlToImage skillNameImage = null;
    [SerializeField] List<Sprite> panelImages = null;
    [SerializeField] Image panelImage = null;
    [SerializeField] Text description = null;
    [SerializeField] Text costNumber = null;
    [SerializeField] Text limitNumber = null;
    [SerializeField] GameObject notLearnedCover = null;   // 未習得の覆い
    [SerializeField] GameObject selectedMark = null;      // 設定中の印

    private OnSelectDelegate onSelect = null;
    private SkillData skillData;

    public void setup(SkillData data, bool isSelect){
        skillData = data;
        description.text = data.description;
        costNumber.text = data.needGutsPoint.ToString();
        if (data.isLimit){
            limitNumber.text = data.limitNumber.ToString() + "回";
        }else{
            limitNumber.text = "∞";
        }
        notLearnedCover.SetActive(!data.isLearn);
        selectedMark.SetActive(isSelect);

        skillNameImage.setUrl(data.nameImageUrl);
        skillNameImage.excute();

        // Same range rule as EquipedSkillPanel: 0 to Count-1, and a null sprite keeps the current one.
        if (data.skillPanelImageType >= 0 && panelImages.Count > data.skillPanelImageType){
            if (panelImages[data.skillPanelImageType] != null)
                panelImage.sprite = panelImages[data.skillPanelImageType];
        }
    }

    //button
    public void OnClickButton(){
        if (onSelect != null)
            onSelect(skillData, transform);
    }

    // Assigning replaces any earlier handler, so a pooled panel calls only its current owner.
    public void setEvent(OnSelectDelegate e){
        this.onSelect = e;
    }

    public delegate void OnSelectDelegate(SkillData data, Transform transform);
}
