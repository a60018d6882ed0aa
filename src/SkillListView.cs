/*
 * Builds the selectable skill list. setup filters the SkillData by setting kind, creates a
 * SkillPanel for each remaining skill, marks the default and the other equipped skill, and parks
 * the selection cursor on the default skill's panel or on the no-setting panel. Picking a panel or
 * the no-setting button moves the cursor there and passes the chosen SkillData to the handler from
 * setEvent.
 */
using System.Collections.Generic;
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SkillListView : MonoBehaviour {
    [SerializeField] GameObject skillPanelPrefab = null;
    [SerializeField] Transform panelParentObject = null;
    [SerializeField] GameObject selectedCursor = null;
    [SerializeField] GameObject noneSettingPanel = null;

    private event OnSelectSkillDelegate OnSelectEvent {
        add { ced += value; }
        remove { ced -= value; }
    }
    private OnSelectSkillDelegate ced = null;

    public void setup(List<SkillData> datas, int defaultSkillId, int anotherSkillId, bool isBattleSetting, bool isRaidSetting){
        selectedCursor.SetActive(true);
        // The cursor starts on the no-setting panel, so it stays there when no listed skill
        // matches defaultSkillId.
        selectedCursor.transform.SetParent(noneSettingPanel.transform);
        selectedCursor.transform.localPosition = Vector3.zero;
        // Sibling index 1 places the cursor right after the first child of its new parent.
        selectedCursor.transform.SetSiblingIndex(1);

        // 対戦・レイド設定かどうか
        bool commonFlag = false;
        // When it is neither a battle nor a raid setting, battle-only skills are dropped. In a
        // raid setting, skills without canUseDragon are dropped instead.
        if (!isBattleSetting && !isRaidSetting){
            commonFlag = true;
        }

        if (datas != null){
            foreach (SkillData data in datas){
                // 渡された設定の種類で表示するかしないか選ぶ
                if (commonFlag && data.isBattleOnly){
                    Debug.Log(data.name + " is not allowed on pvp setting.");
                    continue;
                }else if(isRaidSetting && !data.canUseDragon){
                    Debug.Log(data.name + " is not allowed on raid setting.");
                    continue;
                }

                GameObject panel = GameObjectInstantiater.create(skillPanelPrefab, panelParentObject);
                SkillPanel skillPanel = panel.GetComponent<SkillPanel>();
                bool selectFlag = false;
                // With defaultSkillId 5 and anotherSkillId 8, both panels get selectFlag true, but
                // only panel 5 gets the cursor.
                if (data.id == defaultSkillId){
                    selectFlag = true;
                    selectedCursor.transform.SetParent(panel.transform);
                    selectedCursor.transform.localPosition = Vector3.zero;
                    selectedCursor.transform.SetSiblingIndex(1);
                }else{
                    selectFlag = false;
                }
                if (data.id == anotherSkillId){
                    selectFlag = true;
                }
                skillPanel.setup(data, selectFlag);
                skillPanel.setEvent(OnSelectSkill);
            }
        }
    }

    void OnSelectSkill(SkillData data, Transform transform){
        if (ced != null)
            ced(data);

        selectedCursor.SetActive(true);
        selectedCursor.transform.SetParent(transform);
        selectedCursor.transform.localPosition = Vector3.zero;
        selectedCursor.transform.SetSiblingIndex(1);
    }

    public void setEvent(OnSelectSkillDelegate e){
        this.ced = e;
    }

    public void onNoneSettingButton() {
        // Placeholder for an empty slot. The empty name is what the panels check to show the
        // unequipped layout, and image type -1 falls outside every sprite list.
        SkillData none_data = new SkillData(
            0,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            0,
            0,
            true,
            false,
            false,
            0,
            0,
            false,
            -1,
            string.Empty
        );
        if (ced != null)
            ced(none_data);

        selectedCursor.SetActive(true);
        selectedCursor.transform.SetParent(noneSettingPanel.transform);
        selectedCursor.transform.localPosition = Vector3.zero;
        selectedCursor.transform.SetSiblingIndex(1);
    }

    public delegate void OnSelectSkillDelegate(SkillData data);
}
