/*
 * Stateless scenario command whose only member returns the fixed name
 * FirstTutorialInputUserProfile.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialInputUserProfileCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialInputUserProfile";
        }
    }
}
