/*
 * Declares a show and hide pair of stateless scenario commands for the gacha scene, where each
 * GetCommandName override returns a fixed string.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialShowGachaSceneCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialShowGachaScene";
        }
    }

    public class FirstTutorialHideGachaSceneCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialHideGachaScene";
        }
    }
}
