// Scene arrangements for the avatar, gacha and shop scenes: what Unity's scene files held beyond the engine's rules,
// where the code relies on it.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void ArrangeShop(string scene)
	{
		if (scene == "AvatarReinforcement")
		{
			// The enhancement top's empty field is the panel the player taps to pick a part for enhancement.
			Object.FindObjectOfType<AvatarReinforcementTop>().transform.Find("reinforcementEmptyField").gameObject
				.AddComponent<EmptyReinforcementPanel>();
		}
		if (scene == "GachaAnim" || scene == "Gacha")
		{
			// The draw scene plays its "shutter" and "card" clips on its own legacy Animation, and shows the rarity
			// badges found by name under "rarity".
			GachaSceneManager manager = Object.FindObjectOfType<GachaSceneManager>();
			manager.gameObject.AddComponent<Animation>();
			foreach (string badge in new[] { "SR", "SSR" })
				new GameObject(badge).transform.SetParent(manager.rarity.transform, false);
		}
	}

	// The ItemShop scene's item lists each held their content object as first child before any script woke
	// (ItemShopManager.Awake reads it); a root of the scene placed before the manager, so it wakes first.
	public sealed class ItemShopLists : MonoBehaviour
	{
		void Awake()
		{
			ItemShopManager shop = FindObjectOfType<ItemShopManager>();
			var lists = (GameObject[])typeof(ItemShopManager).GetField("listGrp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop);
			foreach (GameObject list in lists)
				new GameObject("Content").transform.SetParent(list.transform, false);
		}
	}
}
