/*
 * Defines the scenario catalogue and the XML format that scenario scripts use. A ScenarioConfig
 * asset holds entries, and each entry wraps a text asset whose asset name is the scenario's lookup
 * key. Asking the config for a name finds the first entry with that name and parses its text into
 * a ScenarioData, a name plus a list of command objects. The serializer uses the XML element name
 * of each list item to decide which command class to build. The same format can be written back to
 * a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

using game.scenario.commands;








[Serializable]
public class ScenarioConfig : ScriptableObject
{
    public ScenarioConfigEntry[] entries;


    /// <summary>
    /// Linear search with an ordinal string compare; if two entries share a name the first wins,
    /// and an unknown name gives null.
    /// </summary>
    public ScenarioConfigEntry FindEntry(string scenarioName)
    {
        int index = Array.FindIndex(entries, delegate (ScenarioConfigEntry entry)
        {
            return string.Equals(entry.Name, scenarioName);
        });

        if (index != -1)
        {
            return entries[index];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// True only when some entry's asset name equals scenarioName exactly.
    /// </summary>
    public bool ContainsScenario(string scenarioName)
    {
        return FindEntry(scenarioName) != null;
    }

    /// <summary>
    /// Parses the asset again on each call, so every caller gets a new ScenarioData and command
    /// list.
    /// </summary>
    public ScenarioData GetScenarioData(string scenarioName)
    {
        var entry = FindEntry(scenarioName);
        if (entry != null)
        {
            return entry.createScenarioData();
        }
        else
        {
            return null;
        }
    }
}

/// <summary>
/// One catalogue row: a scenario script asset plus its download flag.
/// </summary>
[Serializable]
public class ScenarioConfigEntry
{
    /// <summary>
    /// Display label only; lookups never read it.
    /// </summary>
    [SerializeField]
    public string FriendryName;
    [SerializeField]
    public bool customAssetBundleDownload;
    [SerializeField]
    public TextAsset scenarioDataSource;


    /// <summary>
    /// The key is the asset's own name, so renaming the asset changes which name finds this entry.
    /// </summary>
    public string Name
    {
        get { return scenarioDataSource.name; }
    }



    /// <summary>
    /// The name and flag are set after parsing, so values for those two fields inside the XML are
    /// always replaced by the entry's own.
    /// </summary>
    public ScenarioData createScenarioData()
    {
        ScenarioData scenarioData = ScenarioData.CreateFromTextAsset(scenarioDataSource);
        scenarioData.scenarioName = Name;
        scenarioData.customAssetBundleDownload = customAssetBundleDownload;

        return scenarioData;
    }
}

/// <summary>
/// Root object for XmlSerializer; its public fields become child elements, so a saved file also
/// contains scenarioName and customAssetBundleDownload.
/// </summary>
public class ScenarioData
{
    public string scenarioName;
    public bool customAssetBundleDownload;
    /// <summary>
    /// Each attribute maps one element name inside scenarioCommands to a concrete command class.
    /// Reading picks the class by element name; writing picks the element name by the object's
    /// runtime class. A new command type can be read or written only once it is listed here.
    /// </summary>
    [XmlArrayItemAttribute("FirstTutorialBattle2Step2", typeof(FirstTutorialBattle2Step2Command))]
    [XmlArrayItemAttribute("FirstTutorialFinish", typeof(FirstTutorialFinishCommand))]
    [XmlArrayItemAttribute("FirstTutorialInputUserProfile", typeof(FirstTutorialInputUserProfileCommand))]
    [XmlArrayItemAttribute("FirstTutorialBattle1Step3", typeof(FirstTutorialBattle1Step3Command))]
    [XmlArrayItemAttribute("FirstTutorialGotoGarage", typeof(FirstTutorialGotoGarageCommand))]
    [XmlArrayItemAttribute("FirstTutorialBattle1Step2", typeof(FirstTutorialBattle1Step2Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle1Step1", typeof(FirstTutorialBattle1Step1Command))]
    [XmlArrayItemAttribute("FirstTutorialShowGacha", typeof(FirstTutorialShowGachaCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideGacha", typeof(FirstTutorialHideGachaCommand))]
    [XmlArrayItemAttribute("FirstTutorialShowGachaGuidance", typeof(FirstTutorialShowGachaGuidanceCommand))]
    [XmlArrayItemAttribute("FirstTutorialShowGarage", typeof(FirstTutorialShowGarageCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideBattle1", typeof(FirstTutorialHideBattle1Command))]
    [XmlArrayItemAttribute("FirstTutorialShowBattle1", typeof(FirstTutorialShowBattle1Command))]
    [XmlArrayItemAttribute("FirstTutorialChooseTruckType", typeof(FirstTutorialChooseTruckTypeCommand))]
    [XmlArrayItemAttribute("FirstTutorialChooseSex", typeof(FirstTutorialChooseSexCommand))]
    [XmlArrayItemAttribute("FirstTutorialOpening", typeof(FirstTutorialOpeningCommand))]
    [XmlArrayItemAttribute("FirstTutorialAgreement", typeof(FirstTutorialAgreementCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideTutorialCommonUI", typeof(EmptyScenarioCommand))]
    [XmlArrayItemAttribute("FirstTutorialShowTutorialCommonUI", typeof(FirstTutorialShowTutorialCommonUICommand))]
    [XmlArrayItemAttribute("FirstTutorialShowGachaScene", typeof(FirstTutorialShowGachaSceneCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideGachaScene", typeof(FirstTutorialHideGachaSceneCommand))]
    [XmlArrayItemAttribute("FirstTutorialShowGachaResult", typeof(FirstTutorialShowGachaResultCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideGachaResult", typeof(FirstTutorialHideGachaResultCommand))]
    [XmlArrayItemAttribute("FirstTutorialSendEvent", typeof(FirstTutorialSendEventCommand))]
    [XmlArrayItemAttribute("FirstTutorialSetStep", typeof(FirstTutorialSetStepCommand))]
    [XmlArrayItemAttribute("ExecFadein", typeof(ExecFadeinCommand))]
    [XmlArrayItemAttribute("ExecFadeout", typeof(ExecFadeoutCommand))]
    [XmlArrayItemAttribute("HideGuidanceIcon", typeof(HideGuidanceIconCommand))]
    [XmlArrayItemAttribute("ShowGuidanceIcon", typeof(ShowGuidanceIconCommand))]
    [XmlArrayItemAttribute("ShowAreaBossAttack", typeof(ShowAreaBossAttackCommand))]
    [XmlArrayItemAttribute("ShowAreaStory", typeof(ShowAreaStoryCommand))]
    [XmlArrayItemAttribute("UnloadSceneComponent", typeof(ScenarioModeScene.UnloadSceneComponentCommand))]
    [XmlArrayItemAttribute("HideFirstPvPGuidance", typeof(HideFirstPvPGuidanceCommand))]
    [XmlArrayItemAttribute("ShowFirstPvPGuidance", typeof(ShowFirstPvPGuidanceCommand))]
    [XmlArrayItemAttribute("HideFirstAvatarGuidance2", typeof(HideFirstAvatarGuidance2Command))]
    [XmlArrayItemAttribute("LoadSceneComponent", typeof(ScenarioModeScene.LoadSceneComponentCommand))]
    [XmlArrayItemAttribute("LoadAdditionalScene", typeof(ScenarioModeScene.LoadAdditionalSceneCommand))]
    [XmlArrayItemAttribute("ShowGuidanceC", typeof(ShowGuidanceCCommand))]
    [XmlArrayItemAttribute("HideFirstAvatarGuidance1", typeof(HideFirstAvatarGuidance1Command))]
    [XmlArrayItemAttribute("ShowGuidanceA", typeof(ShowGuidanceACommand))]
    [XmlArrayItemAttribute("ShowCharacters", typeof(ShowCharactersCommand))]
    [XmlArrayItemAttribute("ShowFirstAvatarGuidance2", typeof(ShowFirstAvatarGuidance2Command))]
    [XmlArrayItemAttribute("ShowFirstAvatarGuidance1", typeof(ShowFirstAvatarGuidance1Command))]
    [XmlArrayItemAttribute("AfterTutorialShowGuidanceArrow", typeof(AfterTutorialShowGuidanceArrowCommand))]
    [XmlArrayItemAttribute("FirstTutorialEnding", typeof(FirstTutorialEndingCommand))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step10", typeof(FirstTutorialBattle2Step10Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step9", typeof(FirstTutorialBattle2Step9Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step8", typeof(FirstTutorialBattle2Step8Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step7", typeof(FirstTutorialBattle2Step7Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step6", typeof(FirstTutorialBattle2Step6Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step5", typeof(FirstTutorialBattle2Step5Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step4", typeof(FirstTutorialBattle2Step4Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step3", typeof(FirstTutorialBattle2Step3Command))]
    [XmlArrayItemAttribute("FirstTutorialBattle2Step1", typeof(FirstTutorialBattle2Step1Command))]
    [XmlArrayItemAttribute("FirstTutorialHideBattle2", typeof(FirstTutorialHideBattle2Command))]
    [XmlArrayItemAttribute("FirstTutorialShowBattle2", typeof(FirstTutorialShowBattle2Command))]
    [XmlArrayItemAttribute("FirstTutorialHideCompanyRoom", typeof(FirstTutorialHideCompanyRoomCommand))]
    [XmlArrayItemAttribute("FirstTutorialShowCompanyRoom", typeof(FirstTutorialShowCompanyRoomCommand))]
    [XmlArrayItemAttribute("FirstTutorialEquipParts", typeof(FirstTutorialEquipPartsCommand))]
    [XmlArrayItemAttribute("FirstTutorialHideGarage", typeof(FirstTutorialHideGarageCommand))]
    public List<ScenarioCommandBase> scenarioCommands;


    /// <summary>
    /// Whitespace-only text between elements is skipped while reading. Malformed XML or an
    /// unexpected root makes Deserialize throw InvalidOperationException. A new serializer is built
    /// on every call.
    /// </summary>
    public static ScenarioData CreateFromTextAsset(TextAsset scenarioDataSource)
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        XmlReader streamReader = XmlReader.Create(new StringReader(scenarioDataSource.text), settings);

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ScenarioData));
        return xmlSerializer.Deserialize(streamReader) as ScenarioData;
    }

    /// <summary>
    /// XmlWriter.Create with a path creates the file or overwrites an existing one. The output is
    /// indented UTF-8, and Close flushes it to disk.
    /// </summary>
    public static void SaveToTextAssetFile(string savedFileName, ScenarioData savedData)
    {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;
        settings.Indent = true;
        XmlWriter streamWriter = XmlWriter.Create(savedFileName, settings);

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ScenarioData));
        xmlSerializer.Serialize(streamWriter, savedData);
        streamWriter.Close();
    }
}
