// The duel scenes' arrangement: what Unity's scene files held beyond the controllers and the engine's wiring rules,
// where the code relies on it.
using System.Reflection;
using game.common;
using game.common.selectTab;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void ArrangePvp(string scene)
	{
		if (scene == "PvP_list")
		{
			// The two tab buttons, found by name when a saved tab is restored; a press selects its tab.
			SelectTabController tabs = Object.FindObjectOfType<pvp_list>().transform.Find("tabController").GetComponent<SelectTabController>();
			foreach (string name in new[] { "Pvp", "BattleHistory" })
			{
				var tab = new GameObject(name);
				tab.transform.SetParent(tabs.transform, false);
				tab.AddComponent<Image>();
				tab.AddComponent<Button>().onClick.AddListener(() => tabs.OnClick(tab));
			}
		}
		else if (scene == "PvP_battle")
		{
			// The rival's truck runs as the enemy truck; only the user's is the player's own.
			var rival = typeof(pvp_battle).GetField("rivalTruckController", BindingFlags.Instance | BindingFlags.NonPublic);
			((TruckController)rival.GetValue(Object.FindObjectOfType<pvp_battle>())).truckType = TruckManager.TruckType.EnemyTruck;
		}
		else if (scene == "PvP_result")
		{
			// The total's count-up counts on the total's own text and, when it ends, tells the result screen
			// (which then shows a title change).
			pvp_result result = Object.FindObjectOfType<pvp_result>();
			var count = result.transform.Find("totalTaimanExpTextCountAnimation").GetComponent<NumericTextCountAnimation>();
			const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
			typeof(NumericTextCountAnimation).GetField("target_", field).SetValue(count, result.transform.Find("totalTaimanExpText").GetComponent<Text>());
			((UnityEvent)typeof(NumericTextCountAnimation).GetField("onEndCount_", field).GetValue(count)).AddListener(result.OnEndTotalTaimanPointCountAnimation);
			// The event result window stays hidden until the result animation's end opens it.
			result.transform.Find("pvpEventResultWindow").gameObject.SetActive(false);
		}
	}
}
