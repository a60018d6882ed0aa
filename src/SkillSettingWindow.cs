/*
 * Picker window for one equipment slot. setupWindow fills the list view with the category's
 * skills, remembers the slot's current skill and its partner's skill, and shows the current
 * skill's description. Each list selection arrives at OnSelectSkill, which refreshes the
 * description and decides whether the decide button is usable. On decide, registered handlers
 * receive the picked skill and the partner skill, but only when the pick differs from the
 * original. The window then closes, and the end of its close animation destroys it.
 */
using System.Collections.Generic;
using game.common.window;
using UnityEngine;
using UnityEngine.UI;

public class SkillSettingWindow : WindowBase
{
    [SerializeField]
    Text skillTypeText;
    [SerializeField]
    Button decideButton;
    [SerializeField]
    SkillListView skillListView;
    [SerializeField]
    GameObject skillInfoPanelPrefab;
    [SerializeField]
    Transform skillInfoPanelParent;

    SkillInfoPanel skillDescriptionView;

    SkillData skillData;
    SkillData anotherData;
    /// <summary>
    /// The skill that was in the slot when the window opened, or an id-0 placeholder.
    /// </summary>
    SkillData defaultData;

    int selectedSkillId;
    int anotherSkillId;
    bool isBattle;
    // ユーザーのバトル経験値
    int userBattleExp;
    // ユーザーのタイマンバトル経験値
    int userPvpExp;


    SkillCategory skillCategory;
    public delegate void OnSelectSkillDelegate( SkillData data , SkillData anotherData);
    private event OnSelectSkillDelegate OnSelectSkillEvent;

    public enum SkillCategory
    {
        companyBattle,  //会社バトル
        pvpBattle,      //タイマンバトル
        dragonBattle,   //鉄屑ドラゴンバトル
    }

    /// <summary>
    /// Deactivates and destroys the window once the close animation finishes, so each opening uses
    /// a fresh instance.
    /// </summary>
    protected override void initialize()
    {
        setOnEndCloseAnimationEvent( () => {
            gameObject.SetActive( false );
            Destroy( gameObject );
        } );
    }

    public void setupWindow( List<SkillData> datas, int skillId, int anotherId, int soulPoint, int taimanPoint, string skillType , string settingText)
    {
        // The mode is inferred from the label text that SkillSetting.getSelectedTypeText supplies;
        // any other text means pvp.
        isBattle = ( settingText == "バトル" );
        bool isRaid = (settingText == "スクラップドラゴン");

        settingText = settingText + skillType + "スキル一覧";
        skillListView.setup( datas, skillId, anotherId , isBattle,isRaid);
        skillListView.setEvent( OnSelectSkill );
        skillTypeText.text = settingText;

        anotherSkillId = anotherId; 
        userBattleExp = soulPoint;
        userPvpExp = taimanPoint;

        SkillData info = null;

        // If datas is null, defaultData and anotherData fall through to id-0 placeholders below.
        if ( datas != null ) {
            defaultData = datas.Find( ( SkillData data ) => {
                return data.id == skillId;
            } );
            info = datas.Find( ( SkillData data ) => {
                return data.id == skillId;
            } );
            anotherData = datas.Find( ( SkillData data ) => {
                return data.id == anotherId;
            } );
        }
        
        if ( anotherData == null ) {
            anotherData = new SkillData( 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, true,false, false, 0, 0, false, -1, string.Empty );
        }


        if ( defaultData == null ) {
            defaultData = new SkillData( 0, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, true,false, false, 0, 0, false, -1, string.Empty );
        }

        GameObject obj = game.common.GameObjectInstantiater.createFitToParent( skillInfoPanelPrefab, skillInfoPanelParent );
        skillDescriptionView = obj.GetComponent<SkillInfoPanel>();
            
        // Raid takes priority, then battle; everything else is pvp.
        skillCategory = isRaid ? SkillCategory.dragonBattle: ( isBattle ? SkillCategory.companyBattle : SkillCategory.pvpBattle );
        if ( info != null ) {
            // For a learned skill, each mode is shown as usable when that mode's threshold is
            // above 0; for an unlearned one, both are shown as unusable.
            skillDescriptionView.setup( info, info.masterExpSoul>0 && info.isLearn, info.masterExpTaiman>0 && info.isLearn, skillCategory );
            skillData = info;
        }
        else {
            skillData = new SkillData(0, string.Empty, string.Empty, "-", "-", 0, 0, false, false, false, 0, 0, false, -1, "-" );
            skillDescriptionView.setup( skillData, false, false, skillCategory );
        }
    }

    void OnSelectSkill( SkillData data )
    {
        // An unlearned skill is usable in a mode when that mode's threshold is above 0 and the
        // user's experience reaches it; e.g. threshold 500 with 300 experience gives false.
        // Learning overrides this, and only the threshold then counts.
        bool enableBattle = data.masterExpSoul > 0 && !( userBattleExp < data.masterExpSoul );
        bool enablePvp = data.masterExpTaiman > 0 && !( userPvpExp < data.masterExpTaiman );

        if ( data.isLearn == true ) {
            enableBattle = data.masterExpSoul > 0;
            enablePvp = data.masterExpTaiman > 0;
        }

        skillDescriptionView.setup( data, enableBattle, enablePvp, skillCategory );
        skillData = data;

        // Picking the partner's skill disables decide unless both are id 0 (empty). Any other pick
        // is allowed only if it is learned.
        if ( skillData.id == anotherData.id ) {
            if ( skillData.id == 0 ) {
                decideButton.interactable = true;
            }
            else {
                decideButton.interactable = false;
            }
        }
        else {
            decideButton.interactable = data.isLearn;
        }
    }


    [SerializeField]
    public void OnCancelButton()
    {
        disableButtons();

        close();
    }

    public void OnDesideButton()
    {
        // Nothing is reported when the pick equals the original. Picking the partner's skill swaps
        // it out: with 3 in this slot and 5 in the partner, picking 5 reports (5, 3). The window
        // always closes afterwards.
        if ( defaultData.id != skillData.id ) {
            if ( anotherSkillId > 0 && skillData.id == anotherData.id ) {
                anotherData = defaultData;
            }

            if ( OnSelectSkillEvent != null ) {
                OnSelectSkillEvent.Invoke( skillData , anotherData );
            }
        }
        
        OnCancelButton();
    }

    public void setEvent( OnSelectSkillDelegate e)
    {
        // Handlers accumulate with +=; since each window is used once, normally only
        // SkillSetting.setSkill is attached.
        OnSelectSkillEvent += e;
    }
}
