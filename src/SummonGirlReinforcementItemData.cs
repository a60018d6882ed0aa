/*
 * Holds one reinforcement item's id, exp value, owned count, name and image URLs; only the count
 * can change after construction, through setItemNum. imageNumber indexes the item view's sprite
 * list: itemId 203 gives 3, and any id below 200 gives 0.
 */
using UnityEngine;

public class SummonGirlReinforcementItemData {

	private SummonGirlReinforcementItemData () {}

	public SummonGirlReinforcementItemData (int itemId, int exp, int userCount, string imageUrl, string imageUrl3D, string itemName) {

		this.itemId = itemId;
		this.exp = exp;
		this.userCount = userCount;
		this.imageUrl = imageUrl;
		this.imageUrl3D = imageUrl3D;
		this.itemName = itemName;


		imageNumber = itemId - 200;
		if (imageNumber < 0) {
			imageNumber = 0;
		}
	}

	public int itemId { get; private set; }
	public int exp { get; private set; }
	public int userCount{ get; private set; }
	public string itemName  { get; private set; }
	public string imageUrl { get; private set; }
    public string imageUrl3D { get; private set; }
	public int imageNumber { get; private set; }

	public void setItemNum(int num) {
		this.userCount = num;
	}

}
