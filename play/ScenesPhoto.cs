// Scene arrangements of the truck, avatar and photo parts (and the screenshot test tool): what Unity's scene files held
// there beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangePhoto(string scene)
	{
		if (scene == "Splash")
		{
			// Splash's skeleton avatar is built from part prefabs the scene held; the skeleton comes from the right
			// weapon part, a model (see AvatarManager.setAvatar).
			Splash splash = Object.FindObjectOfType<Splash>();
			Field<AvatarManager.AvatarParts>(splash, "avatarParts").rightWeapon = PhotoModel("splash_skeleton_weapon");
			// Splash's truck is the splash-only red truck.
			Field<TruckController>(splash, "truckController").truckType = TruckManager.TruckType.SplashTruck;
		}
		else if (scene == "MyPage")
		{
			// MyPage's rival truck runs as the enemy truck, copied from the truck model the scene held (its pivot chain
			// and wheels, which TruckController moves); only the user truck is built from the player's parts.
			var enemy = Field<TruckController>(Object.FindObjectOfType<Mypage3D>(), "enemyTruckController");
			enemy.truckType = TruckManager.TruckType.EnemyTruck;
			GameObject truck = Field<GameObject>(enemy, "enemyTruckSrc");
			Transform parent = truck.transform;
			foreach (string pivot in new[] { "accel_pivot", "steer_pivot", "drift_pivot", "roll_pivot", "avatar_pivot" })
			{
				var go = pivot == "accel_pivot" ? new GameObject(pivot, typeof(Animator)) : new GameObject(pivot);
				go.transform.SetParent(parent, false);
				parent = go.transform;
			}
			foreach (string wheel in new[] { "Wheel_FL", "Wheel_FR", "Wheel_RL", "Wheel_RR" })
				new GameObject(wheel).transform.SetParent(truck.transform.Find("accel_pivot"), false);
			PhotoAngles(Field<GameObject>(Object.FindObjectOfType<Mypage>(), "truckPhotographerPrefab"));
		}
		else if (scene == "Garage")
		{
			PhotoAngles(Field<TruckPhotographer>(Object.FindObjectOfType<Garage>(), "truckPhotographer").gameObject);
			// The shown truck is put under the scene's "3D" object (hidden with the 3D view).
			new GameObject("3D");
		}
		else if (scene == "TruckPhotoStudio")
		{
			// The studio's button saving the shot to a file.
			TruckPhotoStudio studio = Object.FindObjectOfType<TruckPhotoStudio>();
			UiButton(studio.transform, "saveButton", "").onClick.AddPersistentListener((UnityAction)studio.onSaveToLocal);
		}
		else if (scene == "ScreenshotTest")
		{
			new GameObject("unity_base_truck_4_baked");   // the studio's stage the truck is put on
			// Each item tests one angle (angle1 to angle4): its take, download and send buttons and its sent checkbox; the
			// send button of the screen sends the shots left unsent.
			ScreenshotTest test = Object.FindObjectOfType<ScreenshotTest>();
			Field<Button>(test, "sendUnsentScreenshotButton").onClick.AddPersistentListener((UnityAction)test.OnSendUnsentScreenshotButton);
			for (int i = 1; i <= 4; i++)
			{
				var item = Field<ScreenshotTestItem>(test, "angle" + i);
				SetField(item, "angle", "angle" + i);
				UiButton(item.transform, "takeShotButton", "").onClick.AddPersistentListener((UnityAction)item.TakeTruckShotTest);
				UiButton(item.transform, "getImageButton", "").onClick.AddPersistentListener((UnityAction)item.GetTruckImageTest);
				UiButton(item.transform, "sendShotButton", "").onClick.AddPersistentListener((UnityAction)item.SendTruckShotTest);
				Field<Toggle>(item, "sentCheckBox").onValueChanged.AddPersistentListener((UnityAction)item.OnToggleSentState);
			}
		}
		if (scene == "AvatarPhotoStudio" || scene == "AvatarDressUp")
		{
			// The avatar photographer's stage: the avatar is put under its "avatarRoot" child.
			foreach (AvatarPhotographer photographer in Object.FindObjectsOfType<AvatarPhotographer>())
				new GameObject("avatarRoot").transform.SetParent(photographer.transform, false);
		}
	}

	// A truck photographer's second assistant takes the second angle.
	static void PhotoAngles(GameObject photographer)
	{
		Field<TruckPhotographerAssistant>(photographer.GetComponent<TruckPhotographer>(), "assistantTruckAngle2").angle = "angle2";
	}

	// A blank model prefab, as an imported model asset is: loaded from a (stand-in) asset bundle.
	static GameObject PhotoModel(string name)
	{
		AssetBundle bundle = AssetBundle.LoadFromMemory(Encoding.ASCII.GetBytes("stand-in model " + name));
		bundle.name = name;
		return bundle.LoadAllAssets<GameObject>()[0];
	}
}
