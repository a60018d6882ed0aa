using UnityEngine;

namespace game.scenario.commands
{
    /// <summary>
    /// Reports a tutorial milestone (eventName) to the analytics services.
    /// </summary>
    public class FirstTutorialSendEventCommand : ScenarioCommandBase
    {
        public string eventName;

        public override string GetCommandName()
        {
            return "FirstTutorialSendEvent";
        }
    }
}
