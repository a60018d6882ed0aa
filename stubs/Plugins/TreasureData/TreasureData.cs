// Stand-in for the Treasure Data Unity SDK: sends nothing. AddEvent queues an event for a table,
// UploadEvents moves the queue to Uploaded (and logs it once EnableLogging was called).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreasureData
{
	public class Event
	{
		public string Database;
		public string Table;
		public Dictionary<string, object> Record;
	}

	public static readonly List<Event> Uploaded = new List<Event>();

	private static string apiEndpoint;
	private static string defaultDatabase;
	private static bool logging;
	/// <summary>
	/// A new id is made each time the process starts, while the Treasure Data SDK keeps one td_uuid
	/// for the device across launches.
	/// </summary>
	private static readonly string uniqId = System.Guid.NewGuid().ToString();

	private readonly string apiKey;
	private readonly List<Event> queue = new List<Event>();
	private bool appendUniqId;
	private bool appendAppInformation;
	private bool appendModelInformation;

	public TreasureData(string apiKey)
	{
		this.apiKey = apiKey;
	}

	public static void InitializeApiEndpoint(string endpoint)
	{
		apiEndpoint = endpoint;
	}

	public static void InitializeDefaultDatabase(string database)
	{
		defaultDatabase = database;
	}

	public static void EnableLogging()
	{
		logging = true;
	}

	public void EnableAutoAppendUniqId()
	{
		appendUniqId = true;
	}

	public void EnableAutoAppendAppInformation()
	{
		appendAppInformation = true;
	}

	public void EnableAutoAppendModelInformation()
	{
		appendModelInformation = true;
	}

	public void AddEvent(string table, Dictionary<string, object> record)
	{
		Dictionary<string, object> copy = record != null ? new Dictionary<string, object>(record) : new Dictionary<string, object>();
		if (appendUniqId)
		{
			copy["td_uuid"] = uniqId;
		}
		if (appendAppInformation)
		{
			copy["td_app_name"] = System.AppDomain.CurrentDomain.FriendlyName;
		}
		if (appendModelInformation)
		{
			copy["td_os_ver"] = System.Environment.OSVersion.ToString();
		}
		queue.Add(new Event { Database = defaultDatabase, Table = table, Record = copy });
	}

	public void UploadEvents()
	{
		foreach (Event e in queue)
		{
			Uploaded.Add(e);
			if (logging)
			{
				Debug.Log("TreasureData event " + e.Database + "." + e.Table + " (not sent to " + apiEndpoint + "): {"
					+ string.Join(", ", e.Record.Select(v => v.Key + "=" + v.Value)) + "}");
			}
		}
		queue.Clear();
	}
}
