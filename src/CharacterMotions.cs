/// <summary>
/// Motion a speaking character makes with its line; None keeps it still.
/// </summary>
public enum CharacterMotions
{
	None,
	ShakeHorizontal,
	ShakeVertical,
}
