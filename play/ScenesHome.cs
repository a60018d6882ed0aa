// Scene arrangements of the home scenes (MyPage, Menu, settings, friends, license card): what Unity's scene files held
// there beyond the engine stand-in's wiring rules, where the code relies on it (see Scenes.Arrange).
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangeHome(string scene)
	{
		if (scene == "MyPage")
		{
			// The road scenery under the 3D view's environment controller, found by name at its Start.
			foreach (EnvController env in Object.FindObjectsOfType<EnvController>())
				Scenery(env);
			var missionWindow = ((GameObject)HomeField(Object.FindObjectOfType<NewArrivedMenu>(), "missionWindowPrefab")).GetComponent<MissionWindow>();
			// The mission lists hold the MissionItem row prefab (an asset of its own, wired in full); its progress gauge
			// sits in a frame that the row hides once the mission is achieved.
			var row = Resources.Load<GameObject>("MissionItem");
			var gauge = ((Component)HomeField(row.GetComponent<MissionItem>(), "progressGauge")).transform;
			if (gauge.parent == row.transform)
				gauge.SetParent(Part(row, "progressGaugeFrame").transform, false);
			foreach (string list in new[] { "dailyMission", "normalMission" })
				HomeSetField(HomeField(missionWindow, list), "missionItemPrefab", row);
			// The flick gesture on the 3D view hands each flick's direction to the view.
			var view = (Mypage3D)HomeField(Object.FindObjectOfType<Mypage>(), "mypage3d");
			view.gameObject.AddComponent<FlickGesture>().Flicked += (sender, flick) => view.flickDirection = flick.Direction;
			// Its warnings are hidden until it shows one.
			foreach (string alert in new[] { "leftAlert", "rightAlert" })
				((GameObject)HomeField(view, alert)).SetActive(false);
		}
		if (scene == "MyPage" || scene == "FriendsTop")
		{
			// The friends window and its lists hold the Friend row prefab.
			var lists = new System.Collections.Generic.List<Component>(Resources.Load<GameObject>("Friends").GetComponentsInChildren<Component>(true));
			lists.AddRange(Object.FindObjectsOfType<SearchFriends>());
			lists.AddRange(Object.FindObjectsOfType<WaitingFriends>());
			foreach (Component c in lists)
				if (c is Friends || c is SearchFriends || c is WaitingFriends)
					HomeSetField(c, "friendsPrefab", Resources.Load<GameObject>("Friend"));
			// The search's fields show their text on the search's parameter texts and tell it of each change; its
			// buttons' On Click entries.
			foreach (Component c in lists)
				if (c is SearchFriends search && ((InputField)HomeField(search, "userIdInput")).textComponent == null)
				{
					SearchField(search, "userIdInput", "userIdParameter").onValueChanged.AddPersistentListener((UnityAction)search.OnUserIdChanged);
					SearchField(search, "userNameInput", "userNameParameter").onValueChanged.AddPersistentListener((UnityAction)search.OnSearchParameterChanged);
					SearchButton(search, "userIdSerchButton").onClick.AddPersistentListener((UnityAction)search.OnSearchFriendsByUserId);
					SearchButton(search, "serchButton").onClick.AddPersistentListener((UnityAction)search.OnSearchFriendsButton);
					((GameObject)HomeField(search, "moreViewButton")).GetComponent<Button>().onClick.AddPersistentListener((UnityAction)search.onMoreViewButton);
				}
		}
		if (scene == "Menu")
		{
			// The transfer panels: hidden until the migration button is tapped, each with its script and a link to the other.
			var menuPanel = Object.FindObjectOfType<MigrationMenuPanel>();
			var setPanel = (GameObject)HomeField(menuPanel, "setMigrationPanel");
			var getPanel = (GameObject)HomeField(menuPanel, "getMigrationPanel");
			foreach (GameObject panel in new[] { setPanel, getPanel })
			{
				// Beside the menu panel, which hides itself when tapped.
				panel.transform.SetParent(menuPanel.transform.parent, false);
				panel.SetActive(false);
			}
			HomeSetField(setPanel.AddComponent<SetMigrationCode>(), "getMigrationPanel", getPanel);
			HomeSetField(getPanel.AddComponent<GetMigrationCode>(), "setMigrationPanel", setPanel);
		}
	}

	// An input field of the search, showing its text on the search's text of that name.
	static InputField SearchField(SearchFriends search, string field, string text)
	{
		var input = (InputField)HomeField(search, field);
		input.textComponent = (Text)HomeField(search, text);
		return input;
	}

	// The Button of one of the search's button controllers.
	static Button SearchButton(SearchFriends search, string field)
	{
		return (Button)HomeField(HomeField(search, field), "button_");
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
