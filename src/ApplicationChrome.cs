/// <summary>
/// The OS status bar. No device is on this machine: the state asked for is kept.
/// </summary>
public static class ApplicationChrome {

	public enum States {
		Visible,
		TranslucentOverContent,
		Hidden,
	}

	public static States statusBarState { get; set; } = States.Visible;
}
