using System;
using System.Collections;

/// <summary>
/// A custom command that a web page sends by opening a "unity:" URL, e.g.
/// unity://showEventResult?event=gold gives command "showEventResult" and args["event"] = "gold".
/// args is a Hashtable, so a missing argument reads as null.
/// </summary>
public class UnitySchemeParser {

	private const string Scheme = "unity:";

	public string command { get; private set; }
	public Hashtable args { get; private set; }

	public UnitySchemeParser(string url) {
		args = new Hashtable ();
		string rest = url ?? string.Empty;
		if (rest.StartsWith (Scheme, StringComparison.OrdinalIgnoreCase)) {
			rest = rest.Substring (Scheme.Length);
		}
		rest = rest.TrimStart ('/');

		string query = string.Empty;
		int q = rest.IndexOf ('?');
		if (q >= 0) {
			query = rest.Substring (q + 1);
			rest = rest.Substring (0, q);
		}
		command = Uri.UnescapeDataString (rest.TrimEnd ('/'));

		foreach (string pair in query.Split ('&')) {
			if (pair.Length == 0) {
				continue;
			}
			int eq = pair.IndexOf ('=');
			string key = eq >= 0 ? pair.Substring (0, eq) : pair;
			string value = eq >= 0 ? pair.Substring (eq + 1) : string.Empty;
			// A repeated key keeps its last value.
			args [Uri.UnescapeDataString (key.Replace ('+', ' '))] = Uri.UnescapeDataString (value.Replace ('+', ' '));
		}
	}
}
