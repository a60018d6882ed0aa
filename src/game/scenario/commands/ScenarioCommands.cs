/*
 * Defines scenario commands that add nothing to ScenarioCommandBase but a name. Each one overrides
 * GetCommandName to return a fixed string. The names cover showing and hiding the two first-avatar
 * guidances and the first PvP guidance, plus turning on the arrow guide after the tutorial.
 */
using UnityEngine;

namespace game.scenario.commands
{
    /// <summary>
    /// チュートリアル終了後の矢印ガイドをONにするシナリオコマンド
    /// </summary>
    public class AfterTutorialShowGuidanceArrowCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "AfterTutorialShowGuidanceArrow";
        }
    }

    /// <summary>
    /// アバターガイドを表示するシナリオコマンド
    /// </summary>
    public class ShowFirstAvatarGuidance1Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "ShowFirstAvatarGuidance1";
        }
    }

    /// <summary>
    /// Show and hide commands come in pairs whose names differ only in their Show or Hide prefix.
    /// </summary>
    public class ShowFirstAvatarGuidance2Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "ShowFirstAvatarGuidance2";
        }
    }

    public class HideFirstAvatarGuidance1Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "HideFirstAvatarGuidance1";
        }
    }

    public class HideFirstAvatarGuidance2Command : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "HideFirstAvatarGuidance2";
        }
    }


    /// <summary>
    /// PVPアバターガイドを表示するシナリオコマンド
    /// </summary>
    public class ShowFirstPvPGuidanceCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "ShowFirstPvPGuidance";
        }
    }

    public class HideFirstPvPGuidanceCommand : ScenarioCommandBase
    {
        public override string GetCommandName()
        {
            return "HideFirstPvPGuidance";
        }
    }


}
