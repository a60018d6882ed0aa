// Stand-in for the AppsFlyer analytics SDK: sends nothing; each event is kept in Sent and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Sent = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static string CustomerUserID { get; private set; }

	public static void setCustomerUserID(string id)
	{
		// The id is only kept and logged here; AppsFlyer passes it to its native SDK, which
		// attaches it to the events it reports.
		CustomerUserID = id;
		Debug.Log("AppsFlyer customer user id: " + id);
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Dictionary<string, string> values = eventValues != null ? new Dictionary<string, string>(eventValues) : new Dictionary<string, string>();
		Sent.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, values));
		Debug.Log("AppsFlyer event: " + eventName + " {" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}");
	}
}
