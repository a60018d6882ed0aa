/*
 * Holds one avatar part's display, equip and enhancement state on top of the combat stats and
 * category that StatusData carries. Instances come from several sources: an API record, a shop
 * item, an explicit argument list, a copy, or just a category and name. Each constructor fills a
 * different subset of members and leaves the rest at their defaults. The equip and try-on flags
 * stay writable so screens can toggle them on an existing item. Inside the class, only
 * setSelectIndex changes selectIndex after construction.
 */
using UnityEngine;

[System.Serializable]
public class AvatarPartsItemData : StatusData {

    public int id { get; private set; }
    public string partsName { get; private set; }
    public string partsImageUrl { get; private set; }
    public bool isMens { get; private set; }
    public int enableEquipLevel { get; private set; }
    public int reinforcement { get; private set; }
    public int reinforcementMax { get; private set; }
    public int sellPrice { get; private set; }
    public int selectIndex { get; private set; }
    /// <summary>
    /// Writable from outside, unlike most properties here, so the equipped state can be flipped
    /// without rebuilding the item.
    /// </summary>
    public bool isEquiped { get; set; }
    /// <summary>
    /// Every constructor except the copy constructor leaves this try-on flag false.
    /// </summary>
    public bool isFitting { get; set; }
    /// <summary>
    /// A plain public field that only the copy constructor sets here, so items built any other way
    /// start with it false until outside code assigns it.
    /// </summary>
    public bool isEnableEquip;
    public bool isReinforcement { get; private set; }
    private AvatarPartsItemData() { }
    /// <summary>
    /// Copies every member declared in this class and hands data to the base constructor for the
    /// inherited stats. Flipping a flag on the copy does not change the original.
    /// </summary>
    public AvatarPartsItemData(AvatarPartsItemData data):base(data) {
        id = data.id;
        partsName = data.partsName;
        partsImageUrl = data.partsImageUrl;
        isMens = data.isMens;
        enableEquipLevel = data.enableEquipLevel;
        reinforcement = data.reinforcement;
        reinforcementMax = data.reinforcementMax;
        sellPrice = data.sellPrice;
        isEquiped = data.isEquiped;
        isFitting = data.isFitting;
        isEnableEquip = data.isEnableEquip;
        selectIndex = data.selectIndex;
        isReinforcement = data.isReinforcement;
    }

    /// <summary>
    /// isFitting, isEnableEquip and selectIndex are not parameters, so they keep their defaults of
    /// false, false and 0.
    /// </summary>
    public AvatarPartsItemData(int primaryId, string name, string category, string imageUrl, string gender
, int atk, int def, int hissatuAtk, int hissatuDef,int equipLevel,int reinforcement,int reinforcementMax,int sellPrice, bool isEquiped, bool isReinforcement)
    {
        id = primaryId;
        partsName = name;
        this.category = category;
        partsImageUrl = imageUrl;
        this.atk = atk;
        this.def = def;
        this.hissatuAtk = hissatuAtk;
        this.hissatuDef = hissatuDef;
        enableEquipLevel = equipLevel;
        this.reinforcement = reinforcement;
        this.reinforcementMax = reinforcementMax;
        this.sellPrice = sellPrice;
        // Only an exact "mens" gives true; for example "Mens" or null gives false, because string
        // equality is case sensitive.
        isMens = gender == "mens" ? true : false;
        this.isEquiped = isEquiped;
        this.isReinforcement = isReinforcement;
    }

    /// <summary>
    /// Maps an API record and renames its fields: hissatsuAtk becomes hissatuAtk, avatarImageUrl
    /// becomes partsImageUrl, and enhance and enhanceMax become reinforcement and reinforcementMax.
    /// </summary>
    public AvatarPartsItemData(avatarApi.avatarPartsData partsData)
    {
        id = partsData.id;
        atk = partsData.atk;
        def = partsData.def;
        hissatuAtk = partsData.hissatsuAtk;
        hissatuDef = partsData.hissatsuDef;
        category = partsData.category;
        partsName = partsData.name;
        partsImageUrl = partsData.avatarImageUrl;
        isMens = partsData.gender == "mens" ? true : false;
        enableEquipLevel = partsData.enableEquipLevel;
        reinforcement = partsData.enhance;
        reinforcementMax = partsData.enhanceMax;
        isEquiped = partsData.isEquiped;
        //ここで着用状態は着ていないに初期化しておく
        isFitting = false;
        isReinforcement = partsData.isReinforcement;
        sellPrice = partsData.sellPrice;
        // The selection position restarts at 0; callers choose another value with setSelectIndex.
        selectIndex = 0;
    }

    /// <summary>
    /// Shop items start neither equipped nor tried on, and id, isReinforcement and selectIndex are
    /// not taken from the shop data.
    /// </summary>
    public AvatarPartsItemData(AvatarShopItemData data)
    {
        atk = data.atk;
        def = data.def;
        hissatuAtk = data.hissatuAtk;
        hissatuDef = data.hissatuDef;
        category = data.category;
        partsName = data.partsName;
        partsImageUrl = data.partsImageUrl;
        isMens = data.isMens;
        enableEquipLevel = data.enableEquipLevel;
        reinforcement = data.reinforcement;
        reinforcementMax = data.reinforcementMax;
        isEquiped = false;
        isFitting = false;
        sellPrice = data.sellPrice;

    }

    /// <summary>
    /// Sets only category and name, so every member declared here keeps its default, such as 0 for
    /// id and false for the flags.
    /// </summary>
    public AvatarPartsItemData(string category,string name)
    {
        this.category = category;
        this.partsName = name;
    }



    /// <summary>
    /// The only way code outside the class can change selectIndex.
    /// </summary>
    public void setSelectIndex(int number) {
        this.selectIndex = number;
    }
}
