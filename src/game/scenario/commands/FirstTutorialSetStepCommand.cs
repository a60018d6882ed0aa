using UnityEngine;

namespace game.scenario.commands
{
    /// <summary>
    /// Records how far the first tutorial has got; FirstTutorial stores the step and sends it with
    /// the choices made so far (sendTutorialProgress).
    /// </summary>
    public class FirstTutorialSetStepCommand : ScenarioCommandBase
    {
        public int step;

        public override string GetCommandName()
        {
            return "FirstTutorialSetStep";
        }
    }
}
