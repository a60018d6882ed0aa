/*
 * Drives the skill loadout screen: a server request fills three category skill lists and eight
 * equipped-skill views (three for battle, two for pvp, three for raid), and then a tab is chosen.
 * A tab change re-renders that tab's views and stores the tab name in PlayerPrefs. Tapping an
 * equipped panel opens a SkillSettingWindow on that category's list and records the tapped panel
 * and its partner. The window's decide calls setSkill, which checks battle state, saves through
 * the API, and on success updates both recorded panels. The slot that is saved comes from
 * settingType, which the get*AnotherId helpers set while the window is being opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillSetting : MonoBehaviour
{
    // 1スキルタブ内に装備可能なスキル数
    const int                     kEquipSkillLimit = 2;
    
    [SerializeField]
    game.common.selectTab.SelectTabController selectTabController;
    [SerializeField]
    GameObject battleTabField;
    [SerializeField]
    GameObject pvpTabField;
    [SerializeField]
    GameObject raidTabField;
    [SerializeField]
    EquipedSkillView equipedFrontSkillView;
    [SerializeField]
    EquipedSkillView equipedBackSkillView;
    [SerializeField]
    EquipedSkillView equipedSupportSkillView;
    [SerializeField]
    EquipedSkillView equipedPvpFrontSkillView;
    [SerializeField]
    EquipedSkillView equipedPvpSupportSkillView;
    [SerializeField]
    EquipedSkillView equipedRaidFrontSkillView;
    [SerializeField]
    EquipedSkillView equipedRaidBackSkillView;
    [SerializeField]
    EquipedSkillView equipedRaidSupportSkillView;
    [SerializeField]
    GameObject                      skillSettingWindowPrefab;
    [SerializeField]
    GameObject                      messageBox;
    /// <summary>
    /// Serialized, unlike the back and support lists; Start replaces it only when the response
    /// carries soulSkillList.
    /// </summary>
    [SerializeField]
    List<SkillData>                 frontSkillList;

    List<SkillData>                 backSkillList;
    List<SkillData>                 supportSkillList;
    /// <summary>
    /// Battle experience from the response; the picker compares it with an unlearned skill's battle
    /// threshold.
    /// </summary>
    int userSoulPoint;
    int userTaimanPoint;
    /// <summary>
    /// Written by the get*AnotherId helpers when a picker opens and read by setSkill, so it names
    /// the slot of the most recently opened picker.
    /// </summary>
    SettingType settingType;
    /// <summary>
    /// Panel that opened the picker; settingDecideEvent updates this one and anotherPanel after a
    /// successful save.
    /// </summary>
    EquipedSkillPanel selectPanel;
    /// <summary>
    /// Partner slot of selectPanel in the same view; settingDecideEvent gives it the second skill
    /// from a save.
    /// </summary>
    EquipedSkillPanel anotherPanel;

    [SerializeField]
    game.common.button.ButtonManager buttonManager;
    [SerializeField]
    GameObject                      tabPvpButton;

    
    // 表示しているスキルリストの内容
    List<SkillData>                 currentSelectSkillList  = new List<SkillData>();
    //　現在選択中のタブ名
    string                          selectedTabName         = string.Empty;



    void Start()
    {
        // スキル情報取得
        soulApi.getSkillSettingInfo( this, ( decopriBaseApi.error error, decopriBaseApi.responseBaseStruct<soulApi._getSkillSettingInfoResponseBody> res ) => {
            // On an error or a null response nothing is filled in and the buttons are not enabled.
            if ( error != null ) {
                Debug.LogError( "Error = " + error.message );
                return;
            }
            if ( res == null ) {
                return;
            }

            soulApi._getSkillSettingInfoResponseBody response = res.result.body;

            userSoulPoint = response.battleExp;
            userTaimanPoint = response.taimanExp;
            // Without soulSkillList the lists are not rebuilt, so setEquipedSkill below receives
            // null back and support lists and shows placeholder slots.
            if ( response.soulSkillList == null ) {
                Debug.LogError( "Error - API「getSkillSettingInfo」にて「soulSkillList」の値が受け取れていない為、処理に失敗しました。" );
            }
            else if ( response.learnedSkillList != null ) {
                // Learned skills come first in each list, followed by the soul skills not yet
                // learned.
                frontSkillList = createSkillList( response.learnedSkillList.front, response.soulSkillList.front );
                backSkillList = createSkillList( response.learnedSkillList.back, response.soulSkillList.back );
                supportSkillList = createSkillList( response.learnedSkillList.support, response.soulSkillList.support );
            }
            else {
                frontSkillList = createSkillList( null, response.soulSkillList.front );
                backSkillList =  createSkillList( null, response.soulSkillList.back );
                supportSkillList =  createSkillList( null, response.soulSkillList.support );
            }

            // Each call looks up two ids in the category list; pvp has no back view, and the pvp
            // and raid views share the battle tab's category lists.
            setEquipedSkill( response.frontSkillId1, response.frontSkillId2, equipedFrontSkillView, frontSkillList );
            setEquipedSkill( response.backSkillId1, response.backSkillId2, equipedBackSkillView, backSkillList );
            setEquipedSkill( response.supportSkillId1, response.supportSkillId2, equipedSupportSkillView, supportSkillList );

            setEquipedSkill( response.pvpFrontSkillId1, response.pvpFrontSkillId2, equipedPvpFrontSkillView, frontSkillList );
            setEquipedSkill( response.pvpSupportSkillId1, response.pvpSupportSkillId2, equipedPvpSupportSkillView, supportSkillList );

            setEquipedSkill( response.raidFrontSkillId1, response.raidFrontSkillId2, equipedRaidFrontSkillView, frontSkillList );
            setEquipedSkill( response.raidBackSkillId1, response.raidBackSkillId2, equipedRaidBackSkillView, backSkillList );
            setEquipedSkill( response.raidSupportSkillId1, response.raidSupportSkillId2, equipedRaidSupportSkillView, supportSkillList );

            buttonManager.enableInitializeConnectedDisableButtons();


            // スキル編成画面から戻ってきた場合のタイマンタブ修正対応
            game.common.delivery.Parcels param = game.common.ISingleton<game.common.delivery.Depot>.instance().get( "SkillSetting", true );
            if ( param != null ) {
                // isPvpフラグを取得し、タイマンタブか判定し、trueならタイマンタブをクリックする。
                game.common.delivery.Parcel p = param.get( "isPvp" );
                bool isPvp = p.obtain<bool>( false );
                if ( isPvp == true ) {
                    selectTabController.change( tabPvpButton );
                }
            }

            InitTab();
        } );
        // Every tab change goes through changeTab, which re-renders that tab and stores its name.
        selectTabController.setEvent( changeTab );

    }


    /// <summary>
    /// タブ初期化
    /// </summary>
    void InitTab()
    {
        // The name was saved by changeTab. Pvp uses the serialized button, Battle and Raid are
        // looked up by GameObject name, and Raid falls back to the Battle object when no object
        // named Raid exists. An unknown name or a missing key selects Battle.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefsKeys.TabSkillSettingCategory))
        {
            var name = PlayerPrefs.GetString(Constants.PlayerPrefsKeys.TabSkillSettingCategory);

            GameObject obj = null;
            switch (name)
            {
                case "Pvp":
                    selectTabController.change(tabPvpButton);
                    break;
                case "Battle":
                    obj = GameObject.Find(name);
                    selectTabController.change(obj);
                    break;
                case "Raid":
                    obj = GameObject.Find(name);
                    if (null == obj)
                    {
                        obj = GameObject.Find("Battle");
                    }
                    selectTabController.change(obj);
                    break;
                default:
                    var gm = GameObject.Find("Battle");
                    selectTabController.change(gm.gameObject);
                    break;
            }
        }
        else
        {
            var gm = GameObject.Find("Battle");
            selectTabController.change(gm.gameObject);
        }

    }


    /// <summary>
    /// スキルリスト作成
    /// </summary>
    /// <param name="learnedSkillList">習得済みのスキル一覧</param>
    /// <param name="soulSkillList">魂に紐づくスキル一覧</param>
    List<SkillData> createSkillList( List<soulApi.SkillDetail> learnedSkillList, List<soulApi.SkillDetail> soulSkillList )
    {
        // Marks learned entries by passing true in the position where the soul-only entries below
        // pass false. A soul skill whose id is in the learned list is skipped. Example: learned
        // [3] and soul [1,3,5] give [3 learned, 1, 5]. A null list adds nothing.
        List<SkillData> skillList = new List<SkillData>();

        if ( learnedSkillList != null ) {
            foreach ( soulApi.SkillDetail data in learnedSkillList ) {
                skillList.Add( new SkillData( data.id, data.name, data.nameImageUrl, data.description, data.soulImageUrl,
                    data.masterExpBattle, data.masterExpTaiman, true, data.isBattleOnly, data.canUseDragon, data.needGutsCost, data.limitNumber, data.isLimit, data.skillPanelImageType, data.partsSkillNotice ) );
            }
        }

        if ( soulSkillList != null ) {
            foreach ( soulApi.SkillDetail data in soulSkillList ) {
                if ( learnedSkillList != null ) {
                    if ( learnedSkillList.Find( ( soulApi.SkillDetail learnedData ) => {
                        return learnedData.id == data.id;
                    } ) == null ) {
                        skillList.Add( new SkillData( data.id, data.name, data.nameImageUrl, data.description, data.soulImageUrl,
                         data.masterExpBattle, data.masterExpTaiman, false, data.isBattleOnly, data.canUseDragon, data.needGutsCost, data.limitNumber, data.isLimit, data.skillPanelImageType, data.partsSkillNotice ) );
                    }
                }
                else {
                    skillList.Add( new SkillData( data.id, data.name, data.nameImageUrl, data.description, data.soulImageUrl,
                        data.masterExpBattle, data.masterExpTaiman, false, data.isBattleOnly, data.canUseDragon, data.needGutsCost, data.limitNumber, data.isLimit, data.skillPanelImageType, data.partsSkillNotice ) );
                }
            }
        }
        return skillList;
    }





    
    //----------------------------------------------
    // スキルデータ取得
    //----------------------------------------------
    void setEquipedSkill( int skill1, int skill2, EquipedSkillView view, List<SkillData> skillList ) 
    {
        // Always produces exactly two entries, slot 1 then slot 2. An id with no match in the
        // list, or a null list, becomes a placeholder with id 0, which the picker treats as an
        // empty slot.
        List<SkillData> currentSkillData = new List<SkillData>();
        SkillData equipedData = null;

        if ( skillList != null ) {
            equipedData = skillList.Find( ( SkillData info ) => {
                return info.id == skill1;
            } );
        }

        if ( equipedData != null ) {
            currentSkillData.Add( equipedData );
        }
        else {
            // Placeholder for an empty or unknown slot; its id 0 is what getSettingSkillId and the
            // picker later see.
            currentSkillData.Add( new SkillData( 0, string.Empty, string.Empty, "-", "-", 0, 0, true,true, false, 0, 0, false, -1, "-" ) );
        }

        equipedData = null;
        if ( skillList != null ) {
            equipedData = skillList.Find( ( SkillData info ) => {
                return info.id == skill2;
            } );
        }

        if ( equipedData != null ) {
            currentSkillData.Add( equipedData );
        }
        else {
            currentSkillData.Add( new SkillData( 0, string.Empty, string.Empty, "-", "-", 0, 0, true, true, false, 0, 0, false, -1, "-" ) );
        }

        view.setup( currentSkillData );
        view.setEvent( showSettingSkillWindow );
    }

    //---------------------------------------------------
    // 各パネルから値の取得
    //---------------------------------------------------

    /// <summary>
    /// スキルを設定
    /// </summary>
    void setSkill( SkillData setData1, SkillData setData2 )
    {
        // The server battle state is checked before saving. On the raid tab during a raid battle,
        // a message is shown and nothing is saved. During any battle or pvp, regardless of tab, a
        // message is shown and setSkill returns. Only otherwise is the save sent.
        soulApi.confBattleState( this, ( error, res ) => {
            if ( error != null ) {
                Debug.LogError( "Error = " + error.message );
                return;
            }

            if ( res != null ) {

                // 鉄屑幻龍バトル中
                if ( selectedTabName == "Raid" && res.result.body.isRaidBattle == true ) {
                    MessageBox.ShowMessageBox( messageBox, this.transform, "エラー",
                             "現在は変更内容を保存できません。\n\n<color=red>※鉄屑幻龍バトル参戦中は、\nスキルの変更はできません。</color>", string.Empty, string.Empty, "閉じる",
                             false, false, true, null, null, null );
                }



                // バトル中
                else if ( res.result.body.isBattleOrPvp == true ) {
                    // エラーメッセージ
                    MessageBox.ShowMessageBox( messageBox, this.transform, "エラー",
                             "現在は変更内容を保存できません。\n\n<color=red>※バトル2時間前からバトル終了までは、\nスキルの変更はできません。\n※タイマンバトル中はスキルの変更はできません。</color>", string.Empty, string.Empty, "閉じる",
                             false, false, true, null, null, null );
                    return;
                }

                // バトル情報が取得できた、かつ、スキルを変更できる状態
                else {
                    // Sends settingType as its int value (e.g. raidBack becomes 7) with the picked
                    // skill's id and the partner slot's id; id 0 stands for an empty slot. The
                    // panels are updated only when the server reports status true.
                    soulApi.setSkill( this, (int)settingType, setData1.id, setData2.id, ( error2, result ) => {
                        if ( error2 != null ) {
                            Debug.LogError( "Error = " + error2.message );
                            return;
                        }

                        if ( result != null ) {
                            soulApi.setSkillResult info = result.result.body;
                            if ( info.status == true ) {
                                settingDecideEvent( setData1, setData2 );
                            }
                        }
                    } );
                }
            }
        } );


        
    }

    /// <summary>
    /// The label returned here is also what SkillSettingWindow compares to pick battle or raid
    /// mode, so the two sets of strings must match. An unknown tab yields an empty string, which
    /// the window treats as pvp.
    /// </summary>
    string getSelectedTypeText()
    {
        Dictionary<string, string> names = new Dictionary<string, string>
        {
            { "Battle", "バトル" },
            { "Pvp", "タイマン" },
            { "Raid", "スクラップドラゴン" }
        };

        if( names.ContainsKey( selectedTabName ) == true )
        {
            return names[selectedTabName];
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the id in the other front slot of the current tab's view and sets settingType to
    /// that slot. An unmatched tab returns 0 and leaves settingType unchanged.
    /// </summary>
    int getFrontAnotherId( int skillId )
    {
        int anotherId = 0;
        switch ( selectedTabName ) {
            case "Battle":
            anotherId = equipedFrontSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.battleFront;
            break;
            case "Pvp":
            anotherId = equipedPvpFrontSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.pvpFront;
            break;
            case "Raid":
            anotherId = equipedRaidFrontSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.raidFront;
            break;
        }

        return anotherId;
    }

    /// <summary>
    /// Has no Pvp case because pvp has no back view; on the Pvp tab it returns 0 and leaves
    /// settingType as it was.
    /// </summary>
    int getBackAnotherId( int skillId )
    {
        int anotherId = 0;
        switch ( selectedTabName ) {
            case "Battle":
            anotherId = equipedBackSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.battleBack;
            break;
            case "Raid":
            anotherId = equipedRaidBackSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.raidBack;
            break;
        }

        return anotherId;
    }

    /// <summary>
    /// Same pattern as the front helper, for the support slots of each of the three tabs.
    /// </summary>
    int getSupportAnotherId( int skillId )
    {
        int anotherId = 0;
        switch ( selectedTabName ) {
            case "Battle":
            anotherId = equipedSupportSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.battleSupport;
            break;
            case "Pvp":
            anotherId = equipedPvpSupportSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.pvpSupport;
            break;
            case "Raid":
            anotherId = equipedRaidSupportSkillView.getAnotherSkillId( skillId );
            settingType = SettingType.raidSupport;
            break;
        }

        return anotherId;
    }

    /// <summary>
    /// 設定窓の表示
    /// </summary>
    void showSettingSkillWindow( EquipedSkillPanel panel , EquipedSkillPanel anotherPanel , int skillId, string skillType )
    {
        // Called by the equipped views through setEvent. The two panels are kept so
        // settingDecideEvent can update them after an asynchronous save.
        int anotherId = 0;
        selectPanel = panel;
        this.anotherPanel = anotherPanel;
        string typeName = string.Empty;

        switch ( skillType ) {
            case "front":
            currentSelectSkillList = frontSkillList;
            typeName = "前衛";
            anotherId = getFrontAnotherId( skillId );
            break;
            case "back":
            currentSelectSkillList = backSkillList;
            typeName = "後衛";
            anotherId = getBackAnotherId( skillId );
            break;
            case "support":
            currentSelectSkillList = supportSkillList;
            typeName = "サポート";
            anotherId = getSupportAnotherId( skillId );
            break;
            // An unknown type only logs. The window still opens with the previously selected list,
            // and settingType keeps its last value.
            default:
            Debug.LogError( "Error - 未定義のスキルタイプが設定されています。 type=" + skillType );
            break;
        }

        // A new window is created for each open; the window destroys itself when its close
        // animation ends.
        GameObject obj = game.common.window.WindowInstantiater.create( skillSettingWindowPrefab);
        SkillSettingWindow window = obj.GetComponent<SkillSettingWindow>();
        window.setupWindow( currentSelectSkillList, skillId, anotherId, userSoulPoint, userTaimanPoint, typeName, getSelectedTypeText() );
        // The window's decide passes the picked skill and the partner's skill, which is the order
        // setSkill sends to the server.
        window.setEvent( setSkill );
    }

    /// <summary>
    /// スキルの決定する
    /// </summary>
    void settingDecideEvent( SkillData selectData , SkillData anotherData)
    {
        // Only the two panels change here; the category lists and their learned flags stay as they
        // were.
        selectPanel.setup( selectData );
        anotherPanel.setup( anotherData );
    }


    
    /// <summary>
    /// All three fields are first made active, so a tab name not matched below leaves all three
    /// visible. Each matched case re-reads its views' current ids and re-renders them before
    /// showing only its own field.
    /// </summary>
    void changeTab( string tabName )
    {
        Debug.Log("tabName = " + tabName);
        //現在のカテゴリタブをDeviceに保存する
        PlayerPrefs.SetString(Constants.PlayerPrefsKeys.TabSkillSettingCategory, tabName);

        battleTabField.SetActive( true );
        pvpTabField.SetActive( true );
        raidTabField.SetActive( true );

        selectedTabName = tabName;
        List<int> skillIds;
        switch ( tabName ) {
            case "Battle":
            skillIds = equipedFrontSkillView.getSettingSkillId();
            // Assumes getSettingSkillId returns at least two ids, slot 1 at index 0 and slot 2 at
            // index 1.
            setEquipedSkill( skillIds[0], skillIds[1], equipedFrontSkillView, frontSkillList );

            skillIds = equipedBackSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedBackSkillView, backSkillList );

            skillIds = equipedSupportSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedSupportSkillView, supportSkillList );

            battleTabField.SetActive( true );
            pvpTabField.SetActive( false );
            raidTabField.SetActive( false );
            break;
            case "Pvp":
            skillIds = equipedPvpFrontSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedPvpFrontSkillView, frontSkillList );

            skillIds = equipedPvpSupportSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedPvpSupportSkillView, supportSkillList );

            battleTabField.SetActive( false );
            pvpTabField.SetActive( true );
            raidTabField.SetActive( false );
            break;
            case "Raid":
            skillIds = equipedRaidFrontSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedRaidFrontSkillView, frontSkillList );

            skillIds = equipedRaidBackSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedRaidBackSkillView, backSkillList );

            skillIds = equipedRaidSupportSkillView.getSettingSkillId();
            setEquipedSkill( skillIds[0], skillIds[1], equipedRaidSupportSkillView, supportSkillList );

            battleTabField.SetActive( false );
            pvpTabField.SetActive( false );
            raidTabField.SetActive( true );
            break;
        }
    }

    /// <summary>
    /// Sent to the server as ints 1 to 8, so these values must keep their numbers.
    /// </summary>
    enum SettingType
    {
        battleFront = 1,
        battleBack  = 2,
        battleSupport = 3,
        pvpFront    = 4,
        pvpSupport  = 5,
        raidFront   = 6,
        raidBack    = 7,
        raidSupport = 8
    }
}
