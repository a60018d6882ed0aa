// Scene arrangements of the truck, avatar and photo parts: what Unity's scene files held there beyond the engine
// stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	static void ArrangePhoto(string scene)
	{
		if (scene == "Splash")
		{
			// Splash's skeleton avatar is built from part prefabs the scene held; the skeleton comes from the right
			// weapon part, a model (see AvatarManager.setAvatar).
			Splash splash = Object.FindObjectOfType<Splash>();
			PhotoField<AvatarManager.AvatarParts>(splash, "avatarParts").rightWeapon = PhotoModel("splash_skeleton_weapon");
			// Splash's truck is the splash-only red truck.
			PhotoField<TruckController>(splash, "truckController").truckType = TruckManager.TruckType.SplashTruck;
		}
		else if (scene == "MyPage")
		{
			// MyPage's rival truck runs as the enemy truck; only the user truck is built from the player's parts.
			PhotoField<TruckController>(Object.FindObjectOfType<Mypage3D>(), "enemyTruckController").truckType =
				TruckManager.TruckType.EnemyTruck;
		}
	}

	static T PhotoField<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.GetValue(target);
	}

	// A blank model prefab, as an imported model asset is: loaded from a (stand-in) asset bundle.
	static GameObject PhotoModel(string name)
	{
		AssetBundle bundle = AssetBundle.LoadFromMemory(Encoding.ASCII.GetBytes("stand-in model " + name));
		bundle.name = name;
		return bundle.LoadAllAssets<GameObject>()[0];
	}
}
