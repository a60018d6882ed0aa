/*
 * Shows one shop item in a panel: setParam stores the item, writes its equip level and both prices
 * to the labels, and starts loading its image. A tap on the frame passes that stored item to the
 * one handler set through setEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarShopGoodsPanel : MonoBehaviour {

    [SerializeField]
    private game.common.UrlToImage urlToImage;

    [SerializeField]
    private Text levelText;

    [SerializeField]
    private Text moneyText;

    [SerializeField]
    private Text goldText;

    private AvatarShopItemData data;


    public delegate void OnFrameTap( AvatarShopItemData data );
    private event OnFrameTap onFrameTap;
    public void setEvent( OnFrameTap e ) {
        onFrameTap = e;
    }
    public void onFrameButtonPressed() {
        // With no handler set the tap does nothing; before setParam runs, the handler receives
        // null.
        if( onFrameTap != null ) {
            onFrameTap(data);
        }
    }

	void Start () {
        
    }
	
	
    void Update () {
		
	}

    public void setParam( AvatarShopItemData data ) {
        this.data = data;
        levelText.text = data.enableEquipLevel.ToString();
        moneyText.text = toCommaString(data.priceMoney);
        goldText.text  = toCommaString(data.priceGold);
        urlToImage.setUrl(data.partsImageUrl);
        urlToImage.excute();
    }

    /// <summary>
    /// Formats with group separators and no decimals under the current culture, e.g. 1234567
    /// becomes "1,234,567" where the culture groups with commas.
    /// </summary>
    private string toCommaString(int number) {
        return string.Format("{0:#,0}",number);
    }

}
