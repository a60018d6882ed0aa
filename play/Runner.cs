// The start's command runner: carries out the player's actions, one line each (the button wiring that Unity's
// scenes hold, typing, waiting, printing the objects). Used by play (standard input) and by the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Runner
{
	readonly TextWriter output;

	public Runner(TextWriter output)
	{
		this.output = output;
	}

	// Milliseconds slept after each frame that a command runs (play paces at about 60 frames a second).
	public int FrameSleepMs { get; set; }

	// Set by "quit".
	public bool Quit { get; private set; }

	public void Execute(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0 || words[0].StartsWith("#"))
			return;
		try
		{
			if (words[0] == "tap" || words[0] == "type" || words[0] == "press" || words[0] == "move" || words[0] == "release")
				EngineHost.RunPendingStarts();
			switch (words[0])
			{
			case "call": Call(words); break;
			case "tap": Tap(Need(words, 1)); break;
			case "type": Type(Need(words, 1), RestAfter(line, 2)); break;
			case "press": Input.Press(float.Parse(Need(words, 1), System.Globalization.CultureInfo.InvariantCulture), float.Parse(Need(words, 2), System.Globalization.CultureInfo.InvariantCulture), words.Count > 3 ? Active(words[3]) : null); break;
			case "move": Input.Move(float.Parse(Need(words, 1), System.Globalization.CultureInfo.InvariantCulture), float.Parse(Need(words, 2), System.Globalization.CultureInfo.InvariantCulture), words.Count > 3 ? Active(words[3]) : null); break;
			case "release": Input.Release(); break;
			case "wait": RunFrames(words.Count > 1 ? int.Parse(words[1]) : 1); break;
			case "until": Until(Need(words, 1), words.Count > 2 ? double.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 20); break;
			case "scene": LoadScene(Need(words, 1)); break;
			case "dump": Dump(words.Count > 1 ? words[1] : null); break;
			case "quit": Quit = true; break;
			default: output.WriteLine("[error] unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			output.WriteLine("[error] " + line + ": " + e.GetType().Name + ": " + e.Message);
		}
	}

	// call <object> <ComponentType> <Method> [args...]
	void Call(List<string> words)
	{
		GameObject go = Object(Need(words, 1));
		string typeName = Need(words, 2);
		string methodName = Need(words, 3);
		Component component = go.GetComponents<Component>().FirstOrDefault(c => c != null && (c.GetType().Name == typeName || c.GetType().FullName == typeName));
		if (component == null)
			throw new ArgumentException(go.name + " has no component " + typeName);
		string[] args = words.Skip(4).ToArray();
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null)
			throw new ArgumentException(typeName + " has no public method " + methodName + " taking " + args.Length + " argument(s)");
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
			values[i] = Convert(args[i], parameters[i].ParameterType);
		object result = method.Invoke(component, values);
		output.WriteLine("[call] " + go.name + " " + typeName + "." + methodName + (method.ReturnType == typeof(void) ? "" : " -> " + result));
	}

	static object Convert(string text, System.Type type)
	{
		if (type == typeof(string))
			return text;
		if (type.IsEnum)
			return Enum.Parse(type, text);
		return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	// tap <object>: what a touch on that object's Button or Toggle does (or on the one it holds, where it has none itself).
	void Tap(string name)
	{
		GameObject go = Active(name);
		if (Has<Button>(go) == null && Has<Toggle>(go) == null)
		{
			Selectable[] inside = go.GetComponentsInChildren<Selectable>().Where(c => c is Button || c is Toggle).ToArray();
			if (inside.Length == 1)
				go = inside[0].gameObject;
		}
		Button button = Has<Button>(go);
		Toggle toggle = Has<Toggle>(go);
		Selectable selectable = (Selectable)button ?? toggle;
		if (selectable == null)
			throw new ArgumentException(go.name + " has no Button or Toggle");
		if (!selectable.interactable || !selectable.enabled)
			throw new InvalidOperationException(go.name + " is not interactable");
		if (button != null)
			button.onClick.Invoke();
		else
			toggle.isOn = !toggle.isOn;
		output.WriteLine("[tap] " + go.name);
	}

	// type <object> <text>: the text an input field ends up with after an edit.
	void Type(string name, string text)
	{
		InputField field = Has<InputField>(Active(name));
		if (field == null)
			throw new ArgumentException(name + " has no InputField");
		field.text = text;
		field.onEndEdit.Invoke(text);
		output.WriteLine("[type] " + name + " \"" + text + "\"");
	}

	void RunFrames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			EngineHost.Frame();
			if (FrameSleepMs > 0)
				Thread.Sleep(FrameSleepMs);
		}
	}

	void Until(string name, double seconds)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (Find(name, true) == null && clock.Elapsed.TotalSeconds < seconds)
			RunFrames(1);
		output.WriteLine(Find(name, true) != null ? "[until] " + name + " found" : "[until] " + name + " not found after " + seconds + " s");
	}

	// scene <Name>: as the Debug scene's selector loads a scene.
	void LoadScene(string scene)
	{
		SceneUtils.Instance.LoadScene(scene, SceneUtils.SceneEffectType.fade);
		output.WriteLine("[scene] requested " + scene);
	}

	// dump [object]: the object tree with each object's components, texts, button, toggle and slider states.
	void Dump(string name)
	{
		IEnumerable<GameObject> roots = name == null ? EngineHost.RootObjects() : new[] { Object(name) };
		var text = new StringBuilder();
		foreach (GameObject root in roots)
			Dump(root, 0, text);
		output.Write(text.ToString());
	}

	static void Dump(GameObject go, int depth, StringBuilder text)
	{
		text.Append(' ', depth * 2).Append(go.name);
		if (!go.activeSelf)
			text.Append(" (inactive)");
		var parts = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c == null || c is Transform)
				continue;
			string part = c.GetType().Name;
			if (c is Text t)
				part += " \"" + t.text.Replace("\n", "\\n") + "\"";
			else if (c is InputField f)
				part += " \"" + f.text + "\"";
			else if (c is Button b && !b.interactable)
				part += " (not interactable)";
			else if (c is Toggle g)
				part += g.isOn ? " (on)" : " (off)";
			else if (c is Slider sl)
				part += " (" + sl.value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
			parts.Add(part);
		}
		if (parts.Count > 0)
			text.Append(": ").Append(string.Join(", ", parts));
		text.Append('\n');
		for (int i = 0; i < go.transform.childCount; i++)
			Dump(go.transform.GetChild(i).gameObject, depth + 1, text);
	}

	// An object by path ("/A/B", "A/B") or by name, the active one first; "Name#n" is the n-th active object of that name, counted
	// in the order dump lists them.
	public static GameObject Find(string name, bool activeOnly)
	{
		int at = name.LastIndexOf('#');
		if (at > 0 && int.TryParse(name.Substring(at + 1), out int n))
			return InTreeOrder(EngineHost.RootObjects()).Where(go => go.name == name.Substring(0, at) && go.activeInHierarchy).Skip(n - 1).FirstOrDefault();
		if (name.Contains('/'))
			return GameObject.Find(name);
		GameObject inactive = null;
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (go.name != name)
				continue;
			if (go.activeInHierarchy)
				return go;
			inactive = inactive ?? go;
		}
		return activeOnly ? null : inactive;
	}

	// The component the object holds, without the engine stand-in adding one to a blank object (GetComponent does).
	public static T Has<T>(GameObject go) where T : Component
	{
		return go.GetComponents<Component>().OfType<T>().FirstOrDefault();
	}

	// Objects and their descendants, depth first, in the order dump lists them.
	public static IEnumerable<GameObject> InTreeOrder(IEnumerable<GameObject> objects)
	{
		foreach (GameObject go in objects)
		{
			yield return go;
			foreach (GameObject child in InTreeOrder(go.transform.Cast<Transform>().Select(t => t.gameObject)))
				yield return child;
		}
	}

	static GameObject Object(string name)
	{
		GameObject go = Find(name, false);
		if (go == null)
			throw new ArgumentException("no object " + name);
		return go;
	}

	// What the player touches or types into: an object on screen.
	static GameObject Active(string name)
	{
		GameObject go = Object(name);
		if (!go.activeInHierarchy)
			throw new InvalidOperationException(go.name + " is not active");
		return go;
	}

	static string Need(List<string> words, int index)
	{
		if (words.Count <= index)
			throw new ArgumentException("missing argument " + index);
		return words[index];
	}

	// Words split at spaces; "double quotes" keep spaces.
	static List<string> Split(string line)
	{
		var words = new List<string>();
		var word = new StringBuilder();
		bool quoted = false, any = false;
		foreach (char ch in line ?? "")
		{
			if (ch == '"')
			{
				quoted = !quoted;
				any = true;
			}
			else if (char.IsWhiteSpace(ch) && !quoted)
			{
				if (any)
					words.Add(word.ToString());
				word.Clear();
				any = false;
			}
			else
			{
				word.Append(ch);
				any = true;
			}
		}
		if (any)
			words.Add(word.ToString());
		return words;
	}

	// The text after the first n words (for "type", whose text may hold spaces); quotes around it are dropped.
	static string RestAfter(string line, int n)
	{
		string rest = line.Trim();
		for (int i = 0; i < n; i++)
		{
			rest = rest.TrimStart();
			int end = rest.IndexOfAny(new[] { ' ', '\t' });
			rest = end < 0 ? "" : rest.Substring(end + 1);
		}
		rest = rest.Trim();
		if (rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"')
			rest = rest.Substring(1, rest.Length - 2);
		return rest;
	}
}
