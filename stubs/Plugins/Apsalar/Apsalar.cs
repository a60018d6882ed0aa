// Stand-in for the Apsalar analytics SDK: sends nothing; each call is kept in Sent and logged.
using System.Collections.Generic;
using UnityEngine;

public static class Apsalar
{
	public static readonly List<string> Sent = new List<string>();

	public static bool AllowAutoIAPComplete { get; private set; }

	public static void SetAllowAutoIAPComplete(bool allow)
	{
		AllowAutoIAPComplete = allow;
	}

	public static void SendEvent(string eventName)
	{
		Sent.Add(eventName);
		Debug.Log("Apsalar event: " + eventName);
	}
}
