namespace game.scenario.commands
{
    /// <summary>
    /// Screen transition at the start or end of a scenario command.
    /// </summary>
    public enum TransitionType
    {
        FadeInBlack,
        FadeOutBlack,
        FadeInWhite,
        FadeOutWhite,
    }
}
