/*
 * Scenario command named FirstTutorialFinish that also exposes one public read-write string
 * property, UserNameInputCommandId, which is null unless set.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialFinishCommand : ScenarioCommandBase
    {
        public string UserNameInputCommandId { set; get; }

        public override string GetCommandName()
        {
            return "FirstTutorialFinish";
        }
    }
}
