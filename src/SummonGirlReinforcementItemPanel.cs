/*
 * Keeps one item's data and loads its image from imageUrl. useItem replaces the data with a copy
 * holding one fewer owned item and leaves the earlier object unchanged.
 */
using game.common;
using UnityEngine;
using UnityEngine.UI;

public class SummonGirlReinforcementItemPanel : MonoBehaviour {

	public void setup (SummonGirlReinforcementItemData data) {
			urlToImage.setUrl (data.imageUrl);
		this.data = data;
	}
	public void useItem() {
		this.data = new SummonGirlReinforcementItemData (data.itemId, data.exp, data.userCount - 1, data.imageUrl, data.imageUrl3D, data.itemName);
	}




	public SummonGirlReinforcementItemData getItemData() {
		return data;
	}


	private SummonGirlReinforcementItemData data;

	[SerializeField]
	private UrlToImage urlToImage;
}
