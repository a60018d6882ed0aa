/*
 * Scenario command with no state of its own that only reports the name FirstTutorialChooseSex.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialChooseSexCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialChooseSex";
        }
    }
}
