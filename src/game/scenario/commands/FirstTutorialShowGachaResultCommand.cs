namespace game.scenario.commands
{
    /// <summary>
    /// Its own type for the element FirstTutorialShowGachaResult, which otherwise reads as EmptyScenarioCommand: .NET's
    /// XmlSerializer refuses two element names for one type in the same list. It behaves as
    /// EmptyScenarioCommand, named by the commandName the data gives.
    /// </summary>
    public class FirstTutorialShowGachaResultCommand : EmptyScenarioCommand
    {
    }
}
