/// <summary>
/// Characters a scenario can show. ScenarioModeImages.GetCharacterImage relies on this declared
/// order matching its image array, and ScenarioCharacter maps each value to its asset bundle.
/// </summary>
public enum ScenarioCharacters
{
	TutorialMobEnemy,
	DonShadowed,
	DonFull,
	SummonGirl1,
	SummonGirl2,
	SummonGirl3,
	SummonGirl4,
	SummonGirl5,
	SummonGirl6,
	SummonGirl7,
	SummonGirl8,
	SummonGirl9,
	SummonGirl10,
	AreaBoss1,
	AreaBoss2,
	AreaBoss3,
	AreaBoss4,
	AreaBoss5,
	AreaBoss6,
	AreaBoss7,
	AreaBoss8,
	AreaBoss9,
	AreaBoss10,
}
