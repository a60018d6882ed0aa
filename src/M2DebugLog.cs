/// <summary>
/// Static wrapper over Unity's Debug.Log that appends a newline to each message; printf runs
/// string.Format on the message first.
/// </summary>
public static class M2DebugLog
{
	static M2DebugLog()
	{
		open();
	}

	public static void open()
	{
	}

	public static void close()
	{
	}

	public static void print(string str)
	{
		UnityEngine.Debug.Log(str + "\n");
	}

	public static void printf(string format, params object[] args)
	{
		string str = string.Format(format + "\n", args);
		UnityEngine.Debug.Log(str + "\n");
	}
}
