/// <summary>
/// Emotion icon shown beside a speaking character; None shows no icon.
/// </summary>
public enum CharacterEmotions
{
	None,
	Joy,
	Sad,
	Happy,
	Angry,
	Blush,
}
