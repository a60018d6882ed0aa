/*
 * Scenario command holding a list of story entries, each with text lines, a voice name and two
 * timings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game.scenario.commands
{
    public class FirstTutorialOpeningCommand : ScenarioCommandBase
    {
        /// <summary>
        /// XmlSerializer names this type OpeningStoryText rather than StoryText.
        /// </summary>
        [System.Xml.Serialization.XmlType("OpeningStoryText")]
        public class StoryText
        {
            public List<string> storyText;
            public string voiceName;
            public float intervalSeconds;
            public float durationSeconds = 4f;
        }

        public List<StoryText> storyTextList;

        public override string GetCommandName()
        {
            return "FirstTutorialOpening";
        }
    }
}
