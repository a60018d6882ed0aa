/// <summary>
/// Speech-bubble frame of a line; the order matches the frame image slots of ScenarioModeImages.
/// </summary>
public enum SerifFrameType
{
	Normal,
	Emphasis,
	Thought,
}
