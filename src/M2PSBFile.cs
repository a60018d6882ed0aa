using UnityEngine;

/// <summary>
/// E-mote model data asset (the exported .psb file). ScenarioModeCharacters holds one in the
/// Inspector and hands it to EmoteInitializer to load into the character's EmotePlayer.
/// </summary>
public class M2PSBFile : ScriptableObject
{
}
