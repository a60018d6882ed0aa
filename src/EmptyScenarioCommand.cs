/*
 * A scenario command whose name comes from its commandName field rather than from its type.
 */
using UnityEngine;

public class EmptyScenarioCommand : ScenarioCommandBase
{
    public string commandName;

	public override string GetCommandName()
	{
		return commandName;
	}
}
