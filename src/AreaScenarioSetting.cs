using System;
using UnityEngine;

/// <summary>
/// The scenarios of one work area, set in the Inspector: the one played when the area starts, the
/// one played when it is cleared, and the route scenarios that play once a route's work count is
/// reached.
/// </summary>
[Serializable]
public class AreaScenarioSetting
{
	[Serializable]
	public class Entry
	{
		[SerializeField]
		public int routeId;
		/// <summary>
		/// Successful works in the route needed before this scenario plays.
		/// </summary>
		[SerializeField]
		public int workCount;
		[SerializeField]
		public ScenarioConfigEntry scenarioData;
	}

	[SerializeField]
	public int areaId;
	[SerializeField]
	public ScenarioConfigEntry areaStartScenario;
	[SerializeField]
	public ScenarioConfigEntry areaClearScenario;
	[SerializeField]
	public Entry[] entries;
}
