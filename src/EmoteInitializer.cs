using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads E-mote model data into a player before a scenario shows it.
/// </summary>
public static class EmoteInitializer
{
	/// <summary>
	/// Waits until the player's object is active, so its own start-up has run, then starts the
	/// model's first main timeline. The drawing device is taken by EmoteDeviceManager, not here.
	/// Nothing is loaded when the player or the data is missing; onInitialized runs either way.
	/// </summary>
	public static IEnumerator InitEmotePlayer(EmotePlayer player, M2PSBFile data, Action onInitialized)
	{
		if (player != null && data != null)
		{
			while (player != null && !player.gameObject.activeInHierarchy)
			{
				yield return null;
			}
			if (player != null)
			{
				string[] labels = player.mainTimelineLabels;
				if (labels.Length > 0)
				{
					player.mainTimelineLabel = labels[0];
				}
			}
		}
		if (onInitialized != null)
		{
			onInitialized();
		}
	}
}
