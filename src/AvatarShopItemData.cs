/*
 * Holds one shop part built from an avatar API parts record. The constructor copies the record's
 * combat stats into the inherited StatusData members and its shop details into properties that
 * only this class can set. Afterwards, of these properties only isHave can still change, through
 * setIsHaveState.
 */
using UnityEngine;
using game.common;
public class AvatarShopItemData : StatusData{

    public bool isEnableEquip;

    /// <summary>
    /// Being private, this parameterless constructor stops code outside the class from creating an
    /// item without a source record.
    /// </summary>
    private AvatarShopItemData( ) { }
    public AvatarShopItemData( avatarApi.avatarShopPartsData data ) {
        atk = data.atk;
        def = data.def;
        hissatuAtk = data.hissatsuAtk;
        hissatuDef = data.hissatsuDef;
        category = data.category;
        partsId = data.avatarId;
        partsName = data.name;
        partsImageUrl = data.avatarImageUrl;
        // Only the exact string "mens" gives true; any other value, including null, gives false.
        isMens = (data.gender == "mens" ? true : false );
        enableEquipLevel = data.enableEquipLevel;
        reinforcement = data.enhance;
        reinforcementMax = data.enhanceMax;
        priceMoney = data.priceMoney;
        priceGold = data.priceGold;
        sellPrice = data.sellPrice;
        isHave = data.isHave;
        specifInfo = data.specifInfo;
        specifLink = data.specifLink;
    }
    public string partsId { get; private set; }
    public string partsName { get; private set; }
    public string partsImageUrl { get; private set; }
    public bool isMens { get; private set; }
    public int enableEquipLevel { get; private set; }
    public int reinforcement { get; private set; }
    public int reinforcementMax { get; private set; }
    public int priceMoney { get; private set; }
    public int priceGold { get; private set; }
    public int sellPrice { get; private set; }
    public bool isHave { get; private set; }
    
    public string specifInfo { get; private set; }
    public string specifLink { get; private set; }


    public void setIsHaveState(bool isHave) {
        this.isHave = isHave;
        
    }

}
