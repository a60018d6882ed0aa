/*
 * Declares three stateless scenario commands named for showing the tutorial gacha, showing its
 * guidance, and hiding it. Each only returns its own constant name from GetCommandName.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialShowGachaCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialShowGacha";
        }
    }

    public class FirstTutorialShowGachaGuidanceCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialShowGachaGuidance";
        }
    }

    public class FirstTutorialHideGachaCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialHideGacha";
        }
    }
}
