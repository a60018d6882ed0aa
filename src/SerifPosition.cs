/// <summary>
/// Where the dialogue panel of ShowCharacters is placed on the screen.
/// </summary>
public enum SerifPosition
{
	Bottom,
	Above,
}
