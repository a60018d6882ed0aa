/// <summary>
/// How a character slot is drawn: None leaves it empty, Normal shows the character's sprite and
/// Emote plays the E-mote model.
/// </summary>
public enum CharacterType
{
	None,
	Normal,
	Emote,
}
