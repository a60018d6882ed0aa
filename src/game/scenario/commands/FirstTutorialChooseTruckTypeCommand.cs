/*
 * Scenario command carrying no data, identified solely by the constant name
 * FirstTutorialChooseTruckType.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialChooseTruckTypeCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialChooseTruckType";
        }
    }
}
