/// <summary>
/// Which of the three character slots speaks a line.
/// </summary>
public enum SerifCharacterPosition
{
	Left,
	Middle,
	Right,
}
