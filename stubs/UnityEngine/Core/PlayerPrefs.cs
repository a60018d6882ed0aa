// Stand-in for Unity's PlayerPrefs: typed key/value settings kept in <EngineHost.DataPath>/PlayerPrefs.json, written on every Set and on Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value is stored as "i:<int>", "f:<float>" or "s:<string>".
		private static Dictionary<string, string> s_Values;

		private static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

		internal static void Reload() { s_Values = null; }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, string>();
				try
				{
					if (File.Exists(FilePath))
						s_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_Values;
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
				}
				return s_Values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out var v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}

		/// <summary>
		/// Only int and string setters exist here; Unity also has SetFloat, GetFloat, DeleteKey and
		/// DeleteAll, and its Set calls are not written to disk until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) { Set(key, "s:" + (value ?? "")); }

		private static void Set(string key, string stored)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			Values[key] = stored;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
