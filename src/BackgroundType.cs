/// <summary>
/// Background behind the characters of ShowCharacters: plain colours, a translucent cover over the
/// current screen, or one of the four background images of ScenarioModeImages.
/// </summary>
public enum BackgroundType
{
	Translucent,
	Black,
	White,
	Type1,
	Type2,
	Type3,
	Type4,
}
