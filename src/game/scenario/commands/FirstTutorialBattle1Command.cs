/*
 * Declares five scenario commands for the first tutorial battle: a show and hide pair plus three
 * numbered steps. Each adds no state to ScenarioCommandBase and only overrides GetCommandName with
 * its own constant string.
 */
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialShowBattle1Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialShowBattle1";
        }
    }

    public class FirstTutorialHideBattle1Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialHideBattle1";
        }
    }

    /// <summary>
    /// Step numbers exist only in class names and returned strings, so nothing here enforces their
    /// order.
    /// </summary>
    public class FirstTutorialBattle1Step1Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialBattle1Step1";
        }
    }

    public class FirstTutorialBattle1Step2Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialBattle1Step2";
        }
    }

    public class FirstTutorialBattle1Step3Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "FirstTutorialBattle1Step3";
        }
    }
}
