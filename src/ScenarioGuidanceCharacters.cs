/// <summary>
/// Characters that speak the guidance lines (ShowGuidanceA/C); the order matches the guidance
/// image slots of ScenarioModeImages.
/// </summary>
public enum ScenarioGuidanceCharacters
{
	Navigator,
	TutorialMobEnemy,
}
