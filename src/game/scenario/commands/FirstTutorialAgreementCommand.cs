/*
 * Scenario command whose only behavior is returning the fixed name FirstTutorialAgreement.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialAgreementCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialAgreement";
        }
    }
}
