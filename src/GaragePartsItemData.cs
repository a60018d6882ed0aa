/*
 * Holds one garage part's display and stat values, read by the detail window, item node and row
 * node. Three constructors map different sources onto the same read-only properties. The
 * garage-API constructor also derives the equipped, evolution and MAX-badge flags, the
 * PartsItemData one copies them as given, and the archive one leaves most flags at their defaults.
 * After construction only equipNumber can change, through setEquipNumber, while helper methods
 * turn the stats into totals, per-cost values and a star count.
 */
using UnityEngine;

public class GaragePartsItemData
{
    /// <summary>
    /// Maps rarity to the number of stars shown and is read only through viewRarity. Index 0 is
    /// never read there, because rarity must be positive.
    /// </summary>
    private readonly int[] starNum = {
        0, // 基本＋第×改造前や初期値は固定にしておく
        1, // 基本＋第×改造前や初期値は固定にしておく
        1, // ★1
        2, // ★2
        3, // ★3
        4, // ★4
        5, // ★5
        6, // ★6
        6  // 基本＋第×改造前or改造後は固定にしておく
    };
    public int id { get; private set; }
    public string partsId { get; private set; }
    public string partsImageUrl { get; private set; }
    public string name { get; private set; }
    public string category { get; private set; }
    public int atk { get; private set; }
    public int def { get; private set; }
    public int hissatuAtk { get; private set; }
    public int hissatuDef { get; private set; }
    public int equipPoint { get; private set; }
    public int equipNumber { get; private set; }
    public int rarity { get; private set; }
    public int price { get; private set; }
    public int enhanceCount { get; private set; }
    public int maxEnhanceCount { get; private set; }
    public int level { get; private set; }
    public int maxLevel { get; private set; }
    public string secretName { get; private set; }
    public string secretDescription { get; private set; }
    public string areaName { get; private set; }
    public bool isAbleEvolution { get; private set; }
    public bool isEquiped { get; private set; }
    public bool isSellableOrMaterial { get; private set; }
    public bool isAtkMax { get; private set; }
    public bool isDefMax { get; private set; }
    public bool isHissatsuAtkMax { get; private set; }
    public bool isHissatsuDefMax { get; private set; }
    public bool isShowMaxAtk { get; private set; }
    public bool isShowMaxDef { get; private set; }
    public bool isShowMaxHissatsuAtk { get; private set; }
    public bool isShowMaxHissatsuDef { get; private set; }
    public bool isAlreadyEvolution { get; private set; }
    public int selectIndex { get; private set; }
    public string partsSkill { get; private set; }

    /// <summary>
    /// Prevents code outside the class from creating an instance without a source object.
    /// </summary>
    private GaragePartsItemData() { }

    public GaragePartsItemData(garageApi.garagePartsData data)
    {
        this.id = data.id;
        this.partsId = data.partsId;
        this.partsImageUrl = data.partsImageUrl;
        this.name = data.name;
        this.category = data.category;
        this.atk = data.atk;
        this.def = data.def;
        this.hissatuAtk = data.hissatuAtk;
        this.hissatuDef = data.hissatuDef;
        this.equipPoint = data.equipPoint;
        this.equipNumber = data.equipNumber;
        this.rarity = data.rarity;
        this.price = data.price;
        this.level = data.level;
        this.maxLevel = data.maxLevel;
        this.secretName = data.secretName;
        this.secretDescription = data.secretDescription;
        this.areaName = data.areaName;
        // Any positive equipNumber counts as equipped, while 0 or a negative one does not.
        this.isEquiped = (data.equipNumber > 0) ? true : false;
        this.enhanceCount = data.enhance;
        this.maxEnhanceCount = data.enhanceMax;
        this.isSellableOrMaterial = data.isSellableOrMaterial;
        this.isAtkMax = data.isAtkMax;
        this.isDefMax = data.isDefMax;
        this.isHissatsuAtkMax = data.isHissatsuAtkMax;
        this.isHissatsuDefMax = data.isHissatsuDefMax;
        this.isAlreadyEvolution = data.isAlreadyEvolution;
        // Evolution is offered only when all four stats are at max and the part has not evolved
        // yet. Otherwise isAbleEvolution keeps its default of false.
        if (isAtkMax && isDefMax && isHissatsuAtkMax && isHissatsuDefMax && !isAlreadyEvolution) {
            this.isAbleEvolution = true;
        }
        this.isShowMaxAtk = data.isAtkMax;
        this.isShowMaxDef = data.isDefMax;
        this.isShowMaxHissatsuAtk = data.isHissatsuAtkMax;
        this.isShowMaxHissatsuDef = data.isHissatsuDefMax;
        // パラメータが0なら強制的に非表示
        if (this.atk <= 0) {
            this.isShowMaxAtk = false;
        }
        if (this.def <= 0) {
            this.isShowMaxDef = false;
        }
        if (this.hissatuAtk <= 0) {
            this.isShowMaxHissatsuAtk = false;
        }
        if (this.hissatuDef <= 0) {
            this.isShowMaxHissatsuDef = false;
        }
        this.partsSkill = data.partsSkill;
    }

    /// <summary>
    /// Copies every value as given, including the precomputed show-MAX and evolution flags.
    /// equipNumber is not copied and stays 0 until setEquipNumber is called, even when isEquiped is
    /// true.
    /// </summary>
    public GaragePartsItemData(PartsItemData data)
    {
        this.id = data.id;
        this.partsId = data.partsId;
        this.partsImageUrl = data.partsImageUrl;
        this.name = data.name;
        // The level fields come from the secret-level values, and category comes from subCategory.
        this.maxLevel = data.secretMaxLevel;
        this.level = data.secretLevel;
        this.rarity = data.rarity;
        this.category = data.subCategory;
        this.atk = data.atk;
        this.def = data.def;
        this.hissatuAtk = data.hissatuAtk;
        this.hissatuDef = data.hissatuDef;
        this.equipPoint = data.equipPoint;
        this.price = data.price;
        this.enhanceCount = data.enhanceCount;
        this.maxEnhanceCount = data.enhanceMax;
        this.secretName = data.secretName;
        this.secretDescription = data.secretDescription;
        this.areaName = data.areaName;
        this.isEquiped = data.isEquiped;
        this.isAtkMax = data.isAtkMax;
        this.isDefMax = data.isDefMax;
        this.isHissatsuAtkMax = data.isHissatsuAtkMax;
        this.isHissatsuDefMax = data.isHissatsuDefMax;
        this.isAbleEvolution = data.isAbleEvolution;
        this.isAlreadyEvolution = data.isAlreadyEvolution;
        this.isSellableOrMaterial = data.isSellableOrMaterial;
        this.isShowMaxAtk = data.isShowMaxAtk;
        this.isShowMaxDef = data.isShowMaxDef;
        this.isShowMaxHissatsuAtk = data.isShowMaxHissatsuAtk;
        this.isShowMaxHissatsuDef = data.isShowMaxHissatsuDef;
        this.selectIndex = data.selectIndex;
        this.partsSkill = data.partsSkill;
    }

    /// <summary>
    /// Builds a display-only entry from archive data with base stats, cost as equipPoint, id 0, and
    /// no equipped or sellable flag. Enhance counts, all max and show flags, evolution flags and
    /// selectIndex stay at their defaults, so no MAX badge appears.
    /// </summary>
    public GaragePartsItemData(PartsArchiveData partsData, partsArchiveApi._getArchiveDetailResponseBody detailData)
    {
        this.id = 0;
        this.partsId = partsData.id.ToString();
        this.partsImageUrl = partsData.imageUrl;
        this.name = detailData.name;
        this.category = partsData.subCategory;
        this.atk = detailData.baseAtk;
        this.def = detailData.baseDef;
        this.hissatuAtk = detailData.baseHissatsuAtk;
        this.hissatuDef = detailData.baseHissatsuDef;
        this.equipPoint = detailData.cost;
        this.equipNumber = 0;
        // The cast turns the archive rarity into an int that can index the star table.
        this.rarity = (int)partsData.rarity;
        this.price = detailData.price;
        this.level = 0;
        this.maxLevel = 0;
        this.secretName = detailData.secretName;
        this.secretDescription = detailData.secretDescription;
        this.areaName = detailData.areaName;
        this.isEquiped = false;
        this.isSellableOrMaterial = false;
        this.partsSkill = detailData.partsSkill;
    }

    /// <summary>
    /// Updates only equipNumber; isEquiped keeps the value set at construction.
    /// </summary>
    public void setEquipNumber(int equipNumber)
    {
        this.equipNumber = equipNumber;
    }

    public int totalPower()
    {
        // Plain sum of the four stats; for example, 10 + 20 + 5 + 5 gives 40.
        var totalPower = this.atk + this.def + this.hissatuAtk + this.hissatuDef;
        return totalPower;
    }

    public int oneCostPower(int status)
    {
        // Integer division truncates toward zero, so status 25 with equipPoint 4 gives 6. An
        // equipPoint of 0 throws DivideByZeroException.
        var oneCostStatus = status / this.equipPoint;
        return oneCostStatus;
    }
    public int viewRarity () {
        int rarity = 0;
        // Only rarities 1 through 8 index the nine-entry table, and 0, negatives and 9 or more
        // return 0 stars. For example, rarity 2 gives 1 star and rarity 8 gives 6.
        if (this.rarity > 0 && this.starNum.Length > this.rarity) {
            rarity = this.starNum[this.rarity];
        }

        return rarity;
    }
}
