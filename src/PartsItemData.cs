/*
 * Holds the display data of one part, built by one of four constructors: a server list entry, a
 * garage item, an archive entry with its detail, or just a subcategory and a name. Properties have
 * private setters and are set in the constructors. Afterwards only selectIndex, enhanceCount and
 * texture change, through their setter methods. The server-list constructor derives the main
 * category, display flags and evolution eligibility itself, while the garage constructor copies
 * values that were already derived. total, baseTotal and viewRarity are computed from the stored
 * values on each read.
 */
using UnityEngine;


public class PartsItemData
{
    /// <summary>
    /// Star counts indexed by rarity. viewRarity reads this array only for rarity 1 to 8, because
    /// it has 9 entries.
    /// </summary>
    private readonly int[] starNum = { 0, 1, 1, 2, 3, 4, 5, 6, 6 };

    /// <summary>
    /// Blocks construction without source data.
    /// </summary>
    private PartsItemData ()
    {
    }

    //サーバ側からのデータをパース
    public PartsItemData (partsListApi.partsData data)
    {
        // Fills every property from the list entry, including the base stats and the reset cost.
        // selectIndex is set to -1, which PartsItemNode treats as no badge.
        id = data.id;
        partsId = data.parts_id;
        partsImageUrl = data.imgUrl;
        subCategory = data.category_2;

        // Maps the subcategory to a main category. For example, "visor" gives "top", "katamari"
        // gives "material", and any unlisted value gives an empty string.
        switch (subCategory) {
        case "cabin":
        case "chassis":
            mainCategory = "core";
            break;
        case "visor":
        case "mirrorStay":
            mainCategory = "top";
            break;
        case "andong":
        case "bumper":
            mainCategory = "under";
            break;
        case "boxParts":
        case "sideBumper":
            mainCategory = "box";
            break;
        case "girl":
            mainCategory = "girl";
            // Only "girl" copies the secret fields and the area name; every other subcategory,
            // including "boxPicture", leaves them null or 0.
            secretName = data.secretName;
            secretDescription = data.secretDescription;
            secretLevel = data.level;
            secretMaxLevel = data.maxLevel;
            areaName = data.areaName;
            break;
        case "boxPicture":
            mainCategory = "girl";
            break;
        case "katamari":
            mainCategory = "material";
            break;
        default:
            mainCategory = string.Empty;
            break;
        }

        name = data.name;

        atk = data.atk;
        def = data.def;
        hissatuAtk = data.hissatsu_atk;
        hissatuDef = data.hissatsu_def;
        equipPoint = data.cost;
        rarity = data.rarity;
        price = data.price;

        isSellableOrMaterial = data.isSellableOrMaterial;
        // Any nonzero main_sub counts as equipped, so 2 counts as well as 1.
        isEquiped = (data.main_sub == 0 ? false : true);

        enhanceCount = data.enhance;
        enhanceMax = data.enhanceMax;
        isAtkMax = data.isAtkMax;
        isDefMax = data.isDefMax;
        isHissatsuAtkMax = data.isHissatsuAtkMax;
        isHissatsuDefMax = data.isHissatsuDefMax;

        baseAtk = data.baseAtk;
        baseDef = data.baseDef;
        baseHissatsuAtk = data.baseHissatsuAtk;
        baseHissatsuDef = data.baseHissatsuDef;

        isShowMaxAtk = data.isAtkMax;
        isShowMaxDef = data.isDefMax;
        isShowMaxHissatsuAtk = data.isHissatsuAtkMax;
        isShowMaxHissatsuDef = data.isHissatsuDefMax;

        //値０　は隠す
        if (atk <= 0) {
            // The show flags start as copies of the max flags, and a stat at or below zero turns
            // its flag off. For example, isAtkMax true with atk 0 gives isShowMaxAtk false.
            isShowMaxAtk = false;
        }
        if (def <= 0) {
            isShowMaxDef = false;
        }
        if (hissatuAtk <= 0) {
            isShowMaxHissatsuAtk = false;
        }
        if (hissatuDef <= 0) {
            isShowMaxHissatsuDef = false;
        }

        isAlreadyEvolution = data.isAlreadyEvolution;

        //ステータスが全てMAX
        if ((data.isAtkMax && data.isDefMax && data.isHissatsuAtkMax && data.isHissatsuDefMax) && !data.isAlreadyEvolution) {
            // Eligible only when all four max flags are true and the part has not evolved yet; one
            // stat short of max, or isAlreadyEvolution true, gives false.
            isAbleEvolution = true;
        } else {
            isAbleEvolution = false;
        }

        enhanceResetCost = data.enhanceResetCost;
        partsSkill = data.partsSkill;

        selectIndex = -1;
    }

    //ガレージの一覧　から
    public PartsItemData (GaragePartsItemData data)
    {
        // Copies the derived flags as given instead of working them out. It never sets
        // mainCategory, the base stats, secretName, secretDescription, areaName or
        // enhanceResetCost, so those stay null or 0 and baseTotal is 0.
        id = data.id;
        partsId = data.partsId;
        partsImageUrl = data.partsImageUrl;
        subCategory = data.category;
        name = data.name;

        atk = data.atk;
        def = data.def;
        hissatuAtk = data.hissatuAtk;
        hissatuDef = data.hissatuDef;
        equipPoint = data.equipPoint;
        rarity = data.rarity;
        price = data.price;

        secretLevel = data.level;
        secretMaxLevel = data.maxLevel;

        isSellableOrMaterial = data.isSellableOrMaterial;
        isEquiped = data.isEquiped;
        isAbleEvolution = data.isAbleEvolution;

        enhanceCount = data.enhanceCount;
        enhanceMax = data.maxEnhanceCount;
        isAtkMax = data.isAtkMax;
        isDefMax = data.isDefMax;
        isHissatsuAtkMax = data.isHissatsuAtkMax;
        isHissatsuDefMax = data.isHissatsuDefMax;
        isAlreadyEvolution = data.isAlreadyEvolution;

        isShowMaxAtk = data.isShowMaxAtk;
        isShowMaxDef = data.isShowMaxDef;
        isShowMaxHissatsuAtk = data.isShowMaxHissatsuAtk;
        isShowMaxHissatsuDef = data.isShowMaxHissatsuDef;
        selectIndex = data.selectIndex;
        partsSkill = data.partsSkill;
    }

    // 図鑑のパーツ
    public PartsItemData (PartsArchiveData partsData, partsArchiveApi._getArchiveDetailResponseBody detailData)
    {
        // id is 0 and the stats take the detail's base values. Every max and show flag stays
        // false, and enhanceMax stays 0.
        id = 0;
        partsId = partsData.id;
        partsImageUrl = partsData.imageUrl;
        subCategory = partsData.subCategory;
        mainCategory = partsData.mainCategory;
        name = detailData.name;

        atk = detailData.baseAtk;
        def = detailData.baseDef;
        hissatuAtk = detailData.baseHissatsuAtk;
        hissatuDef = detailData.baseHissatsuDef;
        equipPoint = detailData.cost;
        rarity = (int)partsData.rarity;
        price = detailData.price;

        isSellableOrMaterial = false;
        isEquiped = false;

        enhanceCount = 0;
        isAbleEvolution = false;

        selectIndex = -1;
        partsSkill = detailData.partsSkill;
    }

    public PartsItemData (string subCategory, string name)
    {
        // Every other property keeps its default, so selectIndex is 0 here rather than the -1 the
        // other constructors set, and rarity 0 makes viewRarity return 0.
        this.subCategory = subCategory;
        this.name = name;
    }

    public int id {
        get;
        private set;
    }

    public string partsId {
        get;
        private set;
    }

    public string partsImageUrl {
        get;
        private set;
    }

    public string subCategory {
        get;
        private set;
    }

    public string mainCategory {
        get;
        private set;
    }

    public string name {
        get;
        private set;
    }

    public int atk {
        get;
        private set;
    }

    public int def {
        get;
        private set;
    }

    public int hissatuAtk {
        get;
        private set;
    }

    public int hissatuDef {
        get;
        private set;
    }

    public int baseAtk {
        get;
        private set;
    }

    public int baseDef {
        get;
        private set;
    }

    public int baseHissatsuAtk {
        get;
        private set;
    }

    public int baseHissatsuDef {
        get;
        private set;
    }

    public string secretName {
        get;
        private set;
    }

    public string secretDescription {
        get;
        private set;
    }

    public int secretLevel {
        get;
        private set;
    }

    public int secretMaxLevel {
        get;
        private set;
    }

    public string areaName {
        get;
        private set;
    }

    public int equipPoint {
        get;
        private set;
    }

    public int rarity {
        get;
        private set;
    }

    public int enhanceCount {
        get;
        private set;
    }

    public int enhanceMax {
        get;
        private set;
    }

    public int price {
        get;
        private set;
    }

    public bool isEquiped {
        get;
        private set;
    }

    public int selectIndex {
        get;
        private set;
    }

    public bool isSellableOrMaterial {
        get;
        private set;
    }

    public bool isAtkMax {
        get;
        private set;
    }

    public bool isDefMax {
        get;
        private set;
    }

    public bool isHissatsuAtkMax {
        get;
        private set;
    }

    public bool isHissatsuDefMax {
        get;
        private set;
    }

    public bool isShowMaxAtk {
        get;
        private set;
    }

    public bool isShowMaxDef {
        get;
        private set;
    }

    public bool isShowMaxHissatsuAtk {
        get;
        private set;
    }

    public bool isShowMaxHissatsuDef {
        get;
        private set;
    }

    public bool isAlreadyEvolution {
        get;
        private set;
    }

    public int enhanceResetCost {
        get;
        private set;
    }

    public bool isAbleEvolution {
        get;
        private set;
    }

    public string partsSkill {
        get;
        private set;
    }

    public void setSelectIndex (int index)
    {
        // Stored so PartsItemRowNode can restore the node's badge from the data on its next setup;
        // -1 means no badge.
        selectIndex = index;
    }

    public void resetEnhanceCount ()
    {
        // Changes only this object; the stats stay as they are.
        enhanceCount = 0;
    }

    public int total {
        get {
            // Sum of the four current stats; for example, 100 + 50 + 30 + 20 gives 200.
            return atk + def + hissatuAtk + hissatuDef;
        }
    }

    public int baseTotal {
        get {
            // The same sum over the base stats. It is 0 for objects from the garage or archive
            // constructors, which never set the base stats.
            return baseAtk + baseDef + baseHissatsuAtk + baseHissatsuDef;
        }
    }

    public Texture texture {
        get;
        private set;
    }

    public void setTexture (Texture tex)
    {
        // No constructor sets the texture; it stays null until a caller stores a loaded one here.
        texture = tex;
    }

    public int viewRarity ()
    {
        int num = 0;

        // Guards both ends: rarity 0 or below, and rarity 9 or above, return 0. Rarity 4 returns
        // starNum[4], which is 3.
        if (rarity > 0 && starNum.Length > rarity) {
            num = starNum [rarity];
        }

        return num;
    }

}
