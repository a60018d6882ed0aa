// Scene arrangements of the home scenes (MyPage, Menu, settings, friends, license card): what Unity's scene files held
// there beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void ArrangeHome(string scene)
	{
		if (scene == "MyPage")
		{
			// The road scenery under the 3D view's environment controller, found by name at its Start.
			foreach (EnvController env in Object.FindObjectsOfType<EnvController>())
				Scenery(env);
			// The mission lists hold the MissionItem row prefab (an asset of its own, wired in full).
			var missionWindow = ((GameObject)HomeField(Object.FindObjectOfType<NewArrivedMenu>(), "missionWindowPrefab")).GetComponent<MissionWindow>();
			foreach (string list in new[] { "dailyMission", "normalMission" })
				HomeSetField(HomeField(missionWindow, list), "missionItemPrefab", Resources.Load<GameObject>("MissionItem"));
		}
	}

	// The scenery an EnvController drives: the sun light, the sky, the reflection probes and the roadside objects
	// (each with a renderer whose shared material the day cycle tints).
	public static void Scenery(EnvController env)
	{
		if (env.transform.Find("DP_dirLight") != null)
			return;
		Part(env, "DP_dirLight").AddComponent<Light>();
		Part(env, "envSky").AddComponent<MeshRenderer>();
		Part(env, "RefProbes");
		Part(env, "RefProbe_sutadon");
		Part(env, "RefProbe_battleTunnel");
		Part(env, "sutadon_tunnel").AddComponent<SkinnedMeshRenderer>();
		foreach (string side in new[] { "left", "right" })
			foreach (string kind in new[] { "buildings_", "trees_", "mountains_" })
				Part(Part(env, kind + side), kind + side + "_mesh").AddComponent<MeshRenderer>();
		Part(env, "road_lights");
	}

	static GameObject Part(Component parent, string name)
	{
		return Part(parent.gameObject, name);
	}

	static GameObject Part(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static object HomeField(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	static void HomeSetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
