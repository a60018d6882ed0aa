// Scene arrangements of the work area (Work, GhostWork): what the scene files held beyond the engine's placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static partial class Scenes
{
	static void ArrangeWork(string scene)
	{
		if (scene != "Work" && scene != "GhostWork")
			return;
		Work work = Object.FindObjectOfType<Work>();
		Work3D work3d = null;
		foreach (Work3D w in Object.FindObjectsOfType<Work3D>())
			if (w.transform.parent == null)
				work3d = w;
		if (work == null || work3d == null)
			return;

		// The UI refers to the scene's one 3D stage and its scenery, not to copies of its own.
		Object.DestroyImmediate(WorkField<Work3D>(work, "work3d").gameObject);
		SetWorkField(work, "work3d", work3d);
		EnvController env = WorkField<EnvController>(work3d, "userEnvController");
		Object.DestroyImmediate(WorkField<EnvController>(work, "envController").gameObject);
		SetWorkField(work, "envController", env);

		// Twelve enemy holders and their escape stages, one per queue slot.
		foreach (string name in new[] { "enemyHolder", "enemyHolderEscape" })
		{
			GameObject[] holders = WorkField<GameObject[]>(work, name);
			for (int i = 0; i < holders.Length; i++)
				if (holders[i] == null)
				{
					holders[i] = new GameObject(name + i);
					holders[i].transform.SetParent(work.transform, false);
				}
		}

		// The holder Animator's default state is its intro, which then moves on.
		WorkField<Animator>(work, "enemyHolderAnimator").Play("EnemyHolderAnim_Start");

		// The scenery EnvController finds by name under itself.
		GameObject root = env.gameObject;
		WorkPart(root, "DP_dirLight").AddComponent<Light>();
		WorkPart(root, "envSky").AddComponent<MeshRenderer>();
		foreach (string name in new[] { "RefProbes", "RefProbe_sutadon", "RefProbe_battleTunnel", "buildings_right", "trees_right", "mountains_right", "road_lights" })
			WorkPart(root, name);
		foreach (string name in new[] { "mountains_left", "trees_left", "buildings_left" })
			WorkPart(WorkPart(root, name), name + "_mesh").AddComponent<MeshRenderer>();
		WorkPart(root, "sutadon_tunnel").AddComponent<SkinnedMeshRenderer>();

		// The workers' and bosses' trucks are built from prefab parts the scene names: one boss per area.
		foreach (string name in new[] { "enemyTruck1TruckParts", "enemyTruck2TruckParts", "enemyTruck3TruckParts", "enemyTruck4TruckParts", "bossTruckGoldenParts" })
			WorkField<TruckManager.TruckParts>(work3d, name).chassis = Resources.Load<GameObject>("chassis");
		var bosses = new TruckManager.TruckParts[9];
		for (int i = 0; i < bosses.Length; i++)
			bosses[i] = new TruckManager.TruckParts { chassis = Resources.Load<GameObject>("chassis") };
		SetWorkField(work3d, "bossTruckPartsLists", bosses);
		TruckManager.TruckType[] types = { TruckManager.TruckType.EnemyTruck, TruckManager.TruckType.WorkEnemyTruckBlue,
			TruckManager.TruckType.WorkEnemyTruckYellow, TruckManager.TruckType.WorkEnemyTruckRed, TruckManager.TruckType.WorkEnemyTruckRainbow };
		for (int i = 0; i < types.Length; i++)
			WorkField<TruckController>(work3d, "enemyTruckController_" + i).truckType = types[i];

		// The workers' drivers: the avatar's skeleton comes from its right-hand prop's skinned mesh.
		GameObject weapon = Resources.Load<GameObject>("rightWeapon");
		WorkPart(weapon, "prop").AddComponent<SkinnedMeshRenderer>();
		WorkField<AvatarManager.AvatarParts>(work3d, "enemyAvatarParts").rightWeapon = weapon;

		// The enemy truck prefabs hold no madonna swipe handle: the run gives each madonna its own (maddonaSwiperPrefab).
		foreach (FieldInfo f in typeof(Work).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			EnemyTruck truck = f.Name.Contains("nemyTruckPrefab") ? (f.GetValue(work) as GameObject)?.GetComponent<EnemyTruck>() : null;
			if (truck != null && truck.maddonaSwiper != null)
			{
				Object.DestroyImmediate(truck.maddonaSwiper.gameObject);
				truck.maddonaSwiper = null;
			}
		}

		// The bonus chance's swipe ends on its end area: the pointer coming over it, or leaving it, tells the swipe.
		WorkBonusSwipe swipe = WorkField<WorkBonusSwipe>(WorkField<GameObject>(work, "bonusChancePrefab").GetComponent<BonusChance>(), "workBonusSwipe");
		EventTrigger trigger = WorkField<Transform>(swipe, "swipeEndCollider").gameObject.AddComponent<EventTrigger>();
		foreach (bool enter in new[] { true, false })
		{
			var entry = new EventTrigger.Entry { eventID = enter ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit };
			entry.callback.AddPersistentListener((UnityAction<bool>)swipe.setOnTheCollider, enter);
			trigger.triggers.Add(entry);
		}

		// The winning-streak effect's digits 0 to 9.
		var digits = new Sprite[10];
		for (int i = 0; i < digits.Length; i++)
			digits[i] = new Sprite { name = "number_" + i };
		SetWorkField(WorkField<GameObject>(work, "winningStreakEffectPrefab").GetComponent<WorkWinningStreakEffect>(), "numberImages", digits);

		// The user's truck is the object named "TruckController" whose engine sound starts once every truck is built.
		WorkField<TruckController>(work3d, "userTruckController").gameObject.name = "TruckController";
	}

	static GameObject WorkPart(GameObject parent, string name)
	{
		var part = new GameObject(name);
		part.transform.SetParent(parent.transform, false);
		return part;
	}

	static T WorkField<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
	}

	static void SetWorkField(object owner, string name, object value)
	{
		owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}
}
