using UnityEngine;

/// <summary>
/// Stats shared by an owned avatar part and a shop item: attack, defence, special attack,
/// special defence and the category the part is worn in. Only the derived data classes set them.
/// </summary>
[System.Serializable]
public class StatusData {

    public int atk { get; protected set; }
    public int def { get; protected set; }
    public int hissatuAtk { get; protected set; }
    public int hissatuDef { get; protected set; }
    public string category { get; protected set; }

    protected StatusData() { }

    /// <summary>
    /// Copies the stats and the category of another item.
    /// </summary>
    protected StatusData(StatusData data) {
        atk = data.atk;
        def = data.def;
        hissatuAtk = data.hissatuAtk;
        hissatuDef = data.hissatuDef;
        category = data.category;
    }
}
