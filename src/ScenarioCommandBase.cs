/*
 * Base scenario command with an assignable id and a name that defaults to the runtime type name.
 */
using UnityEngine;

public class ScenarioCommandBase
{
    public string CommandId { get; set; }

    public virtual string GetCommandName()
    {
        return GetType().Name;
    }
}
