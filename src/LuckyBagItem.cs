using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lucky-bag prize shown at the head of the gacha result list: its name and image.
/// </summary>
public class LuckyBagItem : MonoBehaviour
{
	[SerializeField]
	private Text itemNameText;
	[SerializeField]
	private game.common.UrlToImage itemImage;

	/// <summary>
	/// Creates the item from prefab under parent and hands it to onSpawned to be filled.
	/// </summary>
	public static void Spawn(GameObject prefab, Transform parent, Action<LuckyBagItem> onSpawned)
	{
		GameObject itemObject = Instantiate(prefab);
		itemObject.transform.SetParent(parent, false);
		var item = itemObject.GetComponent<LuckyBagItem>();
		if (onSpawned != null)
		{
			onSpawned(item);
		}
	}

	public void Attach(gachaApi.LuckyBag luckyBag)
	{
		itemNameText.text = luckyBag.itemName;
		itemImage.setUrl(luckyBag.imgUrl);
		itemImage.excute();
	}
}
