/*
 * Holds one skill's display and rule data as read-only properties. One constructor takes every
 * value directly; the other copies them from a soulApi.SkillDetail and adds the learn state and
 * setting type. The panels treat an empty name as "no skill in this slot".
 */
using UnityEngine;

[System.Serializable]
public class SkillData {
    /// <summary>
    /// Parameterless construction is possible only from inside the class.
    /// </summary>
    private SkillData() { }

    /// <summary>
    /// This constructor has no settingType parameter, so settingType stays 0.
    /// </summary>
    public SkillData(
        int id,
        string name,
        string nameImageUrl,
        string description,
        string soulImageUrl,
        int masterExpSoul,
        int masterExpTaiman,
        bool isLearn,
        bool isBattleOnly,
        bool canUseDragon,
        int needGutsPoint,
        int limitNumber,
        bool isLimit,
        int skillPanelImageType,
        string partsSkillNotice
    ){
        this.id = id;
        this.name = name;
        this.nameImageUrl = nameImageUrl;
        this.description = description;
        this.soulImageUrl = soulImageUrl;
        this.masterExpSoul = masterExpSoul;
        this.masterExpTaiman = masterExpTaiman;
        this.isLearn = isLearn;
        this.isBattleOnly = isBattleOnly;
        this.canUseDragon = canUseDragon;
        this.needGutsPoint = needGutsPoint;
        this.limitNumber = limitNumber;
        this.isLimit = isLimit;
        this.skillPanelImageType = skillPanelImageType;
        this.partsSkillNotice = partsSkillNotice;
    }
    /// <summary>
    /// Names differ from the source: masterExpBattle becomes masterExpSoul, and needGutsCost
    /// becomes needGutsPoint.
    /// </summary>
    public SkillData(soulApi.SkillDetail data, bool isLearn, int settingType){
        this.id = data.id;
        this.name = data.name;
        this.nameImageUrl = data.nameImageUrl;
        this.description = data.description;
        this.soulImageUrl = data.soulImageUrl;
        this.masterExpSoul = data.masterExpBattle;
        this.masterExpTaiman = data.masterExpTaiman;
        this.isLearn = isLearn;
        this.isBattleOnly = data.isBattleOnly;
        this.canUseDragon = data.canUseDragon;
        this.needGutsPoint = data.needGutsCost;
        this.limitNumber = data.limitNumber;
        this.isLimit = data.isLimit;
        this.skillPanelImageType = data.skillPanelImageType;
        this.settingType = settingType;
        this.partsSkillNotice = data.partsSkillNotice;
    }

    /// <summary>
    /// Setters are private, so from outside the class the values are fixed once a constructor has
    /// run.
    /// </summary>
    public int id { get; private set; }
    public string name { get; private set; }
    public string nameImageUrl { get; private set; }
    public string description { get; private set; }
    public string soulImageUrl { get; private set; }
    public int masterExpSoul { get; private set; }
    public int masterExpTaiman { get; private set; }
    public bool isLearn { get; private set; }
    public bool isBattleOnly { get; private set; }
    public bool canUseDragon { get; private set; }
    public int needGutsPoint { get; private set; }
    /// <summary>
    /// limitNumber matters only when isLimit is true; otherwise the panels show an infinity sign.
    /// </summary>
    public int limitNumber { get; private set; }
    public bool isLimit { get; private set; }
    /// <summary>
    /// An index into a panel's sprite list. -1 marks the empty-slot placeholder built by
    /// SkillListView.
    /// </summary>
    public int skillPanelImageType { get; private set; }
    public int settingType { get; private set; }
    public string partsSkillNotice {get;private set;} // パーツスキル
}
