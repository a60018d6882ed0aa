/// <summary>
/// The OS clipboard. No device is on this machine: the text last copied is kept here.
/// </summary>
public static class ClipBoard {

	public static string text { get; private set; }

	public static void ExportString(string value) {
		text = value;
	}
}
