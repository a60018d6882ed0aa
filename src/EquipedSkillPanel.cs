/*
 * Shows one equipped-skill slot. setup fills the cost, use-limit and description texts from a
 * SkillData, then switches between the equipped plate and the empty-slot plate depending on
 * whether the skill name is empty. A button press is passed on to the single handler installed by
 * setEvent, along with this panel and the stored skill's id.
 */
using System.Collections.Generic;
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class EquipedSkillPanel : MonoBehaviour {
    [SerializeField] UrlToImage skillNameImage = null;
    [SerializeField] List<Sprite> panelImages = null;
    [SerializeField] Image panelImage = null;   // スキル解禁済みプレート画像
    [SerializeField] GameObject skillPanelObject = null; // スキル解禁済みプレート
    [SerializeField] GameObject noneSelectPanel = null;  // スキル未解禁プレート
    [SerializeField] Text description = null;
    [SerializeField] Text costNumber = null;
    [SerializeField] Text limitNumber = null;
    [SerializeField] GameObject settingField = null;
    [SerializeField] GameObject noneSettingField = null;

    private event OnClickButtonDelegate OnClickButtonEvent {
        add { ceb += value; }
        remove { ceb -= value; }
    }
    private OnClickButtonDelegate ceb = null;
    public SkillData skillData { get; private set; }

    public void setup(SkillData data){
        skillData = data;
        description.text = data.description;
        costNumber.text = data.needGutsPoint.ToString();
        // A limited skill shows its count with a suffix, so limitNumber 3 gives "3回". An unlimited
        // skill shows an infinity sign.
        if (data.isLimit){
            limitNumber.text = data.limitNumber.ToString() + "回";
        }else{
            limitNumber.text = "∞";
        }

        // The texts above are filled before this branch, so the empty slot shows them too. A null
        // name takes the else branch.
        if (data.name == string.Empty){ // スキルが空ならスキル未装着プレートへ
            skillPanelObject.SetActive(false);
            noneSelectPanel.SetActive(true);
            settingField.SetActive(false);
            noneSettingField.SetActive(true);
        }else{ // スキル解禁済みプレートを表示
            skillPanelObject.SetActive(true);
            noneSelectPanel.SetActive(false);
            settingField.SetActive(true);
            noneSettingField.SetActive(false);

            skillNameImage.setUrl(data.nameImageUrl);
            skillNameImage.excute();

            // With three sprites, type 2 picks index 2, while 3 or -1 logs an error and keeps the
            // current sprite. A null entry is skipped without logging.
            if (data.skillPanelImageType >= 0 && panelImages.Count > data.skillPanelImageType){
                if (panelImages[data.skillPanelImageType] != null)
                    panelImage.sprite = panelImages[data.skillPanelImageType];
            }else{
                Debug.LogError("Error = 範囲外の数値です！");
            }
        }
    }
    //button
    public void OnClickButton(){
        if (ceb != null)
            ceb(this, skillData.id);
    }
    //親
    public void setEvent(OnClickButtonDelegate e){
        // Replaces any earlier handler rather than adding to it.
        this.ceb = e;
    }
    public delegate void OnClickButtonDelegate(EquipedSkillPanel panel, int skillId);
}
