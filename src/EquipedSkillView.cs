/*
 * Groups the equipped-skill panels for one skill type. setup gives each panel its SkillData by
 * position and routes every panel's click to OnClickButton, which adds the other panel and the
 * type name before calling the handler from setEvent. The query methods read ids straight from the
 * panels, so each panel needs data from setup first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipedSkillView : MonoBehaviour {
    [SerializeField] List<EquipedSkillPanel> skillPanels = null;
    [SerializeField] SkillType skillType = SkillType.front;

    private event OnClickButtonDelegate OnClickButtonEvent {
        add { cec += value; }
        remove { cec -= value; }
    }
    private OnClickButtonDelegate cec = null;

    //今の装着してるスキルを取得
    public List<int> getSettingSkillId(){
        List<int>nowSetSkillIds = new List<int>();
        foreach (EquipedSkillPanel equipPanel in skillPanels){
            nowSetSkillIds.Add(equipPanel.skillData.id);
        }
        return nowSetSkillIds;
    }
    //一番初め表示する別のスキル
    public int getAnotherSkillId(int skillId){
        int anotherSkillId = 0;
        // Returns the first panel id that differs from skillId, or 0 when none differs. With ids 3
        // and 7, asking for 3 gives 7.
        foreach (EquipedSkillPanel equipPanel in skillPanels) {
            //設定済みのスキルと違うスキルを表示する（スキル未設定に対応させた　7/19）
            if(skillId != equipPanel.skillData.id){
                anotherSkillId = equipPanel.skillData.id;
                break;
            }
        }
        return anotherSkillId;
    }
    /// <summary>
    /// 戦闘設定している時、渡したpanelを除いた内の他のpanelを返す
    /// </summary>
    public EquipedSkillPanel getAnotherSkillPanel(EquipedSkillPanel panel){
        // Starts from the first panel and keeps the last panel that differs. With two panels it
        // returns the other one, and with a single panel it returns that same panel. The list
        // needs at least one panel.
        EquipedSkillPanel anotherPanel = skillPanels[0];
        foreach (EquipedSkillPanel equipPanel in skillPanels){
            if(panel != equipPanel){ // 渡されたパネルと違うスキルパネルをanotherPanelへ格納
                anotherPanel = equipPanel;
            }
        }
        return anotherPanel;
    }
    //今装着しているスキル（１個目と２個目選択された時使用する）
    public List<int> getSkillIds(){
        List<int> skillIds = new List<int>();
        foreach (EquipedSkillPanel panel in skillPanels){
            skillIds.Add(panel.skillData.id);
        }
        return skillIds;
    }

    public void setup(List<SkillData> datas){
        int index = 0;
        foreach (EquipedSkillPanel equipPanel in skillPanels)
        {
            // datas needs an entry for each panel. A null entry skips setup for that panel, but
            // the panel still gets the click handler.
            if (datas[index] != null)
                equipPanel.setup(datas[index]);

             equipPanel.setEvent(OnClickButton);
             index++;
        }
    }

    //Button すでに装着してるスキルって表示するため
    void OnClickButton(EquipedSkillPanel panel, int skillId) {
        if (cec != null){
            //スキルを切り替える時１、２スキルを決めたスキルは保持するため。
            cec(panel, getAnotherSkillPanel(panel), skillId, Enum.GetName(typeof(SkillType), skillType));
        }
    }
    //画面に表示する
    public void setEvent(OnClickButtonDelegate e){
        this.cec = e;
    }

    [SerializeField]
    private enum SkillType {
        front, //前衛
        back, //後衛
        support, //支援
    }
    public delegate void OnClickButtonDelegate(EquipedSkillPanel panel, EquipedSkillPanel anotherPanel, int skillId, string skillType);
}
