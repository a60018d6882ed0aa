/*
 * Fills one gacha news row from a gachaApi.GachaNewsItem record and later passes that row's user
 * ID on. Attach copies the text fields and image URLs into the serialized UI references and keeps
 * user_id, which onNode reads, so Attach must run first.
 */
using UnityEngine;
using UnityEngine.UI;

using game.common;
using game.common.delivery;

public class GachaNewsItem : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{}

	// Update is called once per frame
	void Update()
	{}

    public void Attach(gachaApi.GachaNewsItem gachaNewsItem)
    {
        userName.text = gachaNewsItem.p_name;
        partsName.text = gachaNewsItem.name;
        rarity.text = gachaNewsItem.rarity;
        userId = gachaNewsItem.user_id;

        avatarImage.setUrl(gachaNewsItem.avatarImageUrl);
        truckImage.setUrl(gachaNewsItem.truckImageUrl);
        parttsImage.setUrl(gachaNewsItem.partsImageUrl);
    }

    /// <summary>
    /// If Attach has not run yet, userId is still null, and that null is what gets stored.
    /// </summary>
    public void onNode()
    {
        Parcels p = new Parcels();
        p.add(Parcel.create<string>("userID", userId));

        // The parcel holding the ID is stored in the Depot under the key "License".
        ISingleton<Depot>.instance().add("License", p);
    }

    [SerializeField]
    private UrlToImage avatarImage;
    [SerializeField]
    private UrlToImage truckImage;
    [SerializeField]
    private UrlToImage parttsImage;

    [SerializeField]
    private Text userName;
    [SerializeField]
    private Text partsName;
    [SerializeField]
    private Text rarity;

    private string userId;
}
